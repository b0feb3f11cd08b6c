/*
 * The localized property-grid pattern: a GlobalizedObject hands a property grid its properties
 * wrapped in GlobalizedPropertyDescriptor, which reads display names and descriptions from the
 * resource table named after the class (or named by the attributes below). GlobalizedCategory
 * does the same for the category key, from the table that GlobalizedPropertyDescriptor writes
 * into TableName.
 */
using System;
using System.ComponentModel;
using System.Resources;

namespace BriveLio
{
    /// <summary>
    /// Base of the classes shown in a property grid with localized names, descriptions and
    /// categories.
    /// </summary>
    [Serializable]
    public class GlobalizedObject : ICustomTypeDescriptor
    {
        [NonSerialized]
        private PropertyDescriptorCollection globalizedProps;

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// The properties of the object, each wrapped so that its name and description are read
        /// from the resources. Built once per object.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            if (globalizedProps == null)
            {
                PropertyDescriptorCollection baseProps = TypeDescriptor.GetProperties(this, attributes, true);
                globalizedProps = new PropertyDescriptorCollection(null);
                foreach (PropertyDescriptor oProp in baseProps)
                {
                    globalizedProps.Add(new GlobalizedPropertyDescriptor(oProp));
                }
            }
            return globalizedProps;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(new Attribute[] { BrowsableAttribute.Yes });
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }
    }

    /// <summary>
    /// A category given by a resource key; the text shown is read from the table in TableName.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class GlobalizedCategoryAttribute : CategoryAttribute
    {
        private string table = "";

        public GlobalizedCategoryAttribute(string name) : base(name)
        {
        }

        /// <summary>
        /// Full name of the resource table (namespace + class), set by GlobalizedPropertyDescriptor.
        /// </summary>
        public string TableName
        {
            get { return table; }
            set { table = value; }
        }

        /// <summary>
        /// The text for the key; null (the key itself is shown) when the table or key is missing.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            if (table.Length == 0)
                return null;
            try
            {
                ResourceManager rm = new ResourceManager(table, typeof(GlobalizedCategoryAttribute).Assembly);
                return rm.GetString(value);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Names the resource keys (and optionally the table) for a property's name and description.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class GlobalizedPropertyAttribute : Attribute
    {
        private string resourceName = "";
        private string resourceDescription = "";
        private string resourceTable = "";

        public GlobalizedPropertyAttribute(string name)
        {
            resourceName = name;
        }

        public string Name
        {
            get { return resourceName; }
        }

        public string Description
        {
            get { return resourceDescription; }
            set { resourceDescription = value; }
        }

        public string Table
        {
            get { return resourceTable; }
            set { resourceTable = value; }
        }
    }

    /// <summary>
    /// Names the resource table of a class whose table is not named after the class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class GlobalizedObjectAttribute : Attribute
    {
        private string resourceTable = "";

        public GlobalizedObjectAttribute(string name)
        {
            resourceTable = name;
        }

        public string Table
        {
            get { return resourceTable; }
        }
    }
}
