/*
 * Builds a tree of field values. Each node holds a FieldInfo, an IConvertible value and its
 * children in a ValueNodeCollection. The collection writes the owning node into a child's Parent
 * when the child is inserted or replaced, and clears Parent when it is removed. ParentPath walks
 * those links upward to describe where a node sits.
 */
using Garvivex.Gis;
using System;
using System.Linq;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class ValueNode
    {
        public ValueNode()
        {
            // The collection is given this node as its Parent, so children added through
            // AddChildren get linked back to it.
            _children = new ValueNodeCollection { Parent = this };
        }

        public FieldInfo Field { get; set; }

        public IConvertible Value { get; set; }

        public ValueNode Parent { get; set; }

        private readonly ValueNodeCollection _children;

        public System.Collections.Generic.IEnumerable<ValueNode> Children
        {
            get { return _children; }
        }

        public void AddChildren(ValueNode node)
        {
            _children.Add(node);
        }

        public void RemoveChildren(ValueNode node)
        {
            _children.Remove(node);
        }

        public string FormattedValue
        {
            // FormattedValue throws NullReferenceException when Value is null.
            get { return Value.ToString(); }
        }

        public string ParentPath
        {
            get
            {
                System.Collections.Generic.List<string> parentNames = new System.Collections.Generic.List<string>();
                // Walks from the direct parent up to the root, inserting at the front so the root
                // comes first. A node under B under root A gives "A@B", and a root node gives "".
                // Every ancestor needs a non-null Value.
                for (ValueNode n = Parent; n != null; n = n.Parent)
                {
                    parentNames.Insert(0, n.Value.ToString());
                }
                return string.Join("@", parentNames);
            }
        }

        public class ValueNodeCollection : System.Collections.ObjectModel.Collection<ValueNode>
        {
            public ValueNode Parent { get; set; }

            protected override void SetItem(int index, ValueNode item)
            {
                // The replaced node is detached before the new one is stored and linked.
                AboutToRemove(index);
                base.SetItem(index, item);
                item.Parent = Parent;
            }

            protected override void InsertItem(int index, ValueNode item)
            {
                base.InsertItem(index, item);
                item.Parent = Parent;
            }

            protected override void RemoveItem(int index)
            {
                AboutToRemove(index);
                base.RemoveItem(index);
            }

            protected override void ClearItems()
            {
                // Every child is detached before the list is emptied.
                foreach (ValueNode n in this)
                {
                    n.Parent = null;
                }
                base.ClearItems();
            }

            private void AboutToRemove(int index)
            {
                ValueNode n = this[index];
                // Collection<T> allows null entries, so the check skips them.
                if (n != null)
                {
                    n.Parent = null;
                }
            }
        }
    }
}
