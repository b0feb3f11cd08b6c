/*
 * Represents one record of a vector dataset. The constructor copies the record's ID, every field
 * listed in the property dictionary, and its geometry out of the recordset. SetValue edits values
 * in memory and records which fields changed. CommitEdit seeks back to the record by ID and writes
 * only those fields, while CommitGeometry writes the held geometry. In batch mode the Edit and
 * Update calls are left to whoever drives the shared recordset, and Release leaves that recordset
 * open. AvailableValues lists the choices for a field, filtered by the values of its chain of
 * parent fields.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class Feature
    {
        private Garvivex.Gis.Recordset _recordset;
        private DatasetPropertyDictionary _dict;
        private Garvivex.Gis.Geometry _geometry;
        /// <summary>
        /// Field names changed since the last commit. Each appears at most once, in order of the
        /// latest change.
        /// </summary>
        private List<string> _editedProperties =
            new List<string>();
        /// <summary>
        /// Keyed by the dictionary's field names; GetValue throws KeyNotFoundException for any
        /// other name.
        /// </summary>
        private IDictionary<string, IConvertible> _properties =
            new Dictionary<string, IConvertible>();
        //批量模式
        private bool _isBatchMode = false;

        public int ID { get; set; }
        public DatasetPropertyDictionary Dictionary => _dict;

        public Garvivex.Gis.Geometry Geometry
        {
            get
            {
                return _geometry;
            }
            set
            {
                _geometry = value;
            }
        }
        #region ctro
        public Feature(Garvivex.Gis.Recordset rs, DatasetPropertyDictionary dict,bool batch=false)
        {
            _dict = dict;
            _recordset = rs;
            // The ID is taken from the cursor now because the recordset may move later. Every
            // commit seeks back by this ID.
            ID = rs.CurrentID;

            foreach (var fi in dict.Fields) {
                // A duplicate field name in the dictionary throws here.
                _properties.Add(fi.Name, rs.GetValue(fi.Name));
            }

            _geometry = _recordset.GetGeometry();
            _isBatchMode = batch;
        }

        public Feature(int id, string n)
        {
           
        }

        #endregion

        #region 接口

        public void CommitEdit()
        {
            //有修改, 如果只修改几何对象这里不会发生回滚
            if(_editedProperties.Count > 0) {
                if (_recordset != null)
                {
                   
                    // If the seek fails nothing is written, but the edited list is still cleared
                    // below, so those changes are dropped.
                    if (_recordset.SeekID(ID))
                    {
                        if (!_isBatchMode)
                            _recordset.Edit();

                        foreach (var propName in _editedProperties)
                        {
                            // The dictionary entry's Name is the column written, and the stored
                            // value is looked up under the edited key.
                            _recordset.SetValue(_dict[propName].Name, _properties[propName]);
                        }

                        if (!_isBatchMode)
                            _recordset.Update();
                    }
                }

                // The list is cleared even when no recordset is held.
                _editedProperties.Clear();
            }
        }

        public void CommitGeometry(bool force=false)
        {
            if (_recordset != null)
            {
                if (_recordset.SeekID(ID))
                {
                    // The non-short-circuit | gives the same result as ||: force makes Edit and
                    // Update run even in batch mode.
                    if(!_isBatchMode | force)
                       _recordset.Edit();
                    
                    _recordset.SetGeometry(_geometry);
                    if (!_isBatchMode | force)
                        _recordset.Update();
                }
            }
        }

        /// <summary>
        /// Discards any unsaved geometry by disposing it and rereading from the record. This needs
        /// a recordset, so it fails after Release.
        /// </summary>
        public void ResetGeometry()
        {
            if (_geometry != null)
            {
                _geometry.Dispose();
            }
            _recordset.SeekID(ID);
            _geometry = _recordset.GetGeometry();
        }


        public void CancelEdit()
        {

        }
        public void Release()
        {
            // After Release the recordset is null, so the commit methods and LoadGeometry do
            // nothing.
            _geometry.Dispose();

            if (!_isBatchMode)
                _recordset.Dispose();

            _recordset = null;
        }

        public Garvivex.Gis.Geometry LoadGeometry()
        {
            if (_recordset != null)
            {
                _recordset.SeekID(ID);
                // Reads a geometry from the record without replacing the held one, and moves the
                // shared cursor.
                return _recordset.GetGeometry();
            }
            return null;
        }

        public IEnumerable<IConvertible> AvailableValues(int fieldIndex)
        {
            FieldInfo fi = _dict[fieldIndex];
            return AvailableValues(fi);
        }

        public IEnumerable<IConvertible> AvailableValues(string fieldName)
        {
            FieldInfo fi = _dict[fieldName];
            return AvailableValues(fi);
        }

        public IConvertible GetValue(string fieldName)
        {
            return _properties[fieldName];
        }

        public void SetValue(string fieldName, IConvertible value)
        {
            if (ValidationCheck(fieldName, value))
            {
                _properties[fieldName] = value;
                // Removing before adding moves the name to the end. For example, SetValue on A,
                // then B, then A leaves the list as [B, A].
                _editedProperties.Remove(fieldName);
                _editedProperties.Add(fieldName);
            }
        }
        #endregion
        /// <summary>
        /// 代码后续再循环，不能值得递归调用
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        private IEnumerable<IConvertible> AvailableValues(FieldInfo fi)
        {
            // A null field gives null rather than an empty sequence.
            if (fi == null) return null;

            if (!string.IsNullOrEmpty(fi.ParentField))
            {
                List<string> filters = new List<string>();

                string parentField = fi.ParentField;

                var pi = _dict[parentField];
                // Walks up the parent chain, inserting each parent's current value at the front,
                // so the root comes first.
                while (pi != null)
                {
                    filters.Insert(0, GetValue(pi.Name).ToString());
                    parentField = pi.ParentField;
                    pi = string.IsNullOrEmpty(parentField) ? null : _dict[parentField];
                }

                // With C's parent B and B's parent A holding "X" and "Y", the filter is "/X/Y". If
                // the parent name is not in the dictionary, the filter is just "/".
                var filter = "/" + string.Join("/", filters);

                return fi.GetValues(filter);
            }
            // Fields without a parent are queried with a null filter.
            return fi.GetValues(null);
        }

        #region 
       
        /// <summary>
        /// 属性编辑的校验
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool ValidationCheck(string fieldName,IConvertible value)
        {
            return true;
        }
        #endregion
    }

    public static class FeatureExtension
    {
        /// <summary>
        /// A null feature gives null instead of throwing.
        /// </summary>
        public static object GetValueNullChecked(this Feature feature, string fieldName)
        {
            if (feature != null)
            {
                return feature.GetValue(fieldName);
            }
            return null;
        }

        public static void SetValueNullChecked(this Feature feature, string fieldName,object value)
        {
            if(feature!=null)
            {
                // Values that are not IConvertible are stored as null.
                feature.SetValue(fieldName, value as IConvertible);
            }
        }

        public static Garvivex.Gis.Geometry GetGeometryNullChecked(this Feature feature)
        {
            // A null feature gives a null geometry.
            if (feature == null) return null;

            return feature.Geometry;
        }
    }

}
