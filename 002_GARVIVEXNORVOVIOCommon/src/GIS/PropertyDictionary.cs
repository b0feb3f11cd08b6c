/*
 * Keeps per-data-source, per-dataset property dictionaries in memory and moves them to and from an
 * XML file. Load rebuilds a two-level map from the file at the stored path, keyed first by data
 * source name and then by dataset name. Save or SaveAs writes the same map back in the element
 * layout that Load expects. The nested Template class holds one dataset template per dataset type.
 * It can clone a single dataset, or write a whole new data source file and reload it as a fresh
 * PropertyDictionary.
 */
using Garvivex.Gis;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    /// 属性库
    /// 数据源
    /// -
    /// </summary>
    public class PropertyDictionary
    {
        /// <summary>
        /// Only records the path; nothing is read until Load is called.
        /// </summary>
        public PropertyDictionary(string path)
        {
            _path = path;
        }
        /// <summary>
        /// 加载属性库文件
        /// </summary>
        /// <returns></returns>
        public bool Load()
        {
            // Starts from empty so a reload drops entries no longer in the file; if parsing later
            // fails, entries added before the error remain and Load returns false.
            _dataSources.Clear();

            System.Xml.XmlReader reader = null;
            try
            {
                System.Xml.XmlDocument xmlDoc = new XmlDocument();
                reader = System.Xml.XmlReader.Create(_path);
                xmlDoc.Load(reader);
                // The document's first child is the XML declaration that SaveAs writes, so index 1
                // is the root element; its first child is the workspace element, whose children
                // are the data source elements.
                System.Xml.XmlNode rootNode = xmlDoc.ChildNodes.Item(1);
                if (rootNode.ChildNodes.Count > 0)
                {
                    XmlNodeList dsNodeList = rootNode.ChildNodes.Item(0).ChildNodes;
                    foreach (XmlNode dsNode in dsNodeList)
                    {
                        // Inside a data source element the name element must come before the
                        // dataset list, because each dataset dictionary is built with the name
                        // read so far; otherwise it gets an empty data source name.
                        string _dsName = "";

                        DataSourceNode dsnode = new DataSourceNode();
                        foreach (XmlNode childNode in dsNode.ChildNodes)
                        {
                            if (childNode.Name.Equals(PropertyDictionaryTags.DataSourceNamaTag))
                            {
                                _dsName = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(PropertyDictionaryTags.DataSetInfosTag))
                            {
                                DatasetPropertyDictionary dict = null;
                                foreach (XmlNode dataNode in childNode.ChildNodes)
                                {
                                    // Other children, such as the count element SaveAs writes, are
                                    // skipped; the count is never checked against the datasets
                                    // actually read.
                                    if (dataNode.Name.Equals(PropertyDictionaryTags.DataSetTag))
                                    {
                                        // The dataset element's first child supplies the dataset
                                        // name, which is also its key in the data source node.
                                        dict = new DatasetPropertyDictionary(_dsName, dataNode.FirstChild.InnerText);
                                        dict.Load(dataNode);
                                        // Dictionary.Add throws on a repeated dataset name within
                                        // one data source, as does the Add below on a repeated
                                        // data source name; the catch logs it and Load returns
                                        // false.
                                        dsnode.Add(dataNode.FirstChild.InnerText, dict);
                                    }
                                }
                            }
                        }
                        _dataSources.Add(_dsName, dsnode);
                    }
                }
                reader.Close();
                return true;
            }
            catch (Exception e)
            {
                AppBase.Log.Error(e.Message);
                return false;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }
        /// <summary>
        /// 保存属性库文件
        /// </summary>
        public void Save()
        {
            SaveAs(_path);
        }
        /// <summary>
        /// 属性库另存为
        /// </summary>
        /// <param name="path"></param>
        public void SaveAs(string path)
        {
            XmlTextWriter writer = null;
            try
            {
                // Creates or overwrites the file at the given path.
                writer = new XmlTextWriter(path, Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                // Writes root, then workspace, then one data source element per entry holding its
                // name and a dataset list that starts with a count element, mirroring what Load
                // reads.
                writer.WriteStartElement(PropertyDictionaryTags.RootTag);
                writer.WriteAttributeString("version", "1000");
                writer.WriteAttributeString("xmlns", "http://www.schema.example");
                writer.WriteStartElement(PropertyDictionaryTags.WorkSpaceTag);

                for (int n = 0; n < _dataSources.Keys.Count; n++)
                {
                    string dsName = _dataSources.Keys.ElementAt(n);
                    DataSourceNode dsNode = _dataSources[dsName];
                    writer.WriteStartElement(PropertyDictionaryTags.DataSourceTag);

                    writer.WriteStartElement(PropertyDictionaryTags.DataSourceNamaTag);
                    writer.WriteString(dsName);
                    writer.WriteEndElement();

                    writer.WriteStartElement(PropertyDictionaryTags.DataSetInfosTag);
                    writer.WriteStartElement(PropertyDictionaryTags.CountTag);
                    writer.WriteString(dsNode.Count.ToString());
                    writer.WriteEndElement();
                    foreach (DatasetPropertyDictionary dsetDict in dsNode.Values)
                    {
                        // Each dataset writes its own element through the shared writer, inside
                        // the dataset list element closed next.
                        dsetDict.Save(writer);
                    }
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.Close();

                // The stored path changes only after the whole file is written, so later Save
                // calls go to the new file; on failure the error is logged and rethrown and the
                // old path is kept.
                _path = path;
            }
            catch (Exception e)
            {
                AppBase.Log.Error(e.Message);
                throw;
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }
        /// <summary>
        /// 添加数据集属性
        /// </summary>
        /// <param name="dictionary"></param>
        public void AddDatasetDictionary(DatasetPropertyDictionary dictionary)
        {
            // Groups the dictionary by its own DataSource and DataSet values, creating the data
            // source entry on first use; a dataset name already present under that source makes
            // Dictionary.Add throw ArgumentException.
            string datasource = dictionary.DataSource;
            string dataset = dictionary.DataSet;
            if (_dataSources.ContainsKey(datasource))
            {
                _dataSources[datasource].Add(dataset, dictionary);

            }
            else
            {
                DataSourceNode dsNode = new DataSourceNode();
                dsNode.Add(dataset, dictionary);
                _dataSources.Add(datasource, dsNode);
            }
        }
        /// <summary>
        /// 获取数据集属性
        /// </summary>
        /// <param name="datasourceName"></param>
        /// <param name="datasetName"></param>
        /// <returns></returns>
        public DatasetPropertyDictionary GetDatasetProperties(string datasourceName, string datasetName)
        {
            try
            {
                // A missing data source or dataset throws KeyNotFoundException here, which is
                // logged and turned into a null result; the indexer below gives the same.
                return _dataSources[datasourceName][datasetName];
            }
            catch (Exception e)
            {
                AppBase.Log.Error("GetDatasetProperties:" + e.Message);
                return null;
            }
        }
        /// <summary>
        /// 删除数据集属性
        /// </summary>
        /// <param name="dataSource"></param>
        /// <param name="dataSet"></param>
        public void RemoveDatasetProperties(string dataSource, string dataSet)
        {
            // Unknown data source or dataset names are ignored.
            if (_dataSources.ContainsKey(dataSource))
            {
                if (_dataSources[dataSource].ContainsKey(dataSet))
                {
                    _dataSources[dataSource].Remove(dataSet);
                }
            }
        }
        /// <summary>
        /// 删除数据源
        /// </summary>
        /// <param name="dataSource"></param>
        public void RemoveDatasetProperties(string dataSource)
        {
            // Drops the data source with all its datasets; unknown names are ignored.
            if (_dataSources.ContainsKey(dataSource))
            {
                _dataSources.Remove(dataSource);
            }
        }
        /// <summary>
        /// 获取某个数据源的数据集数量
        /// </summary>
        /// <param name="dataSource"></param>
        /// <returns></returns>
        public int GetDataSetCount(string dataSource)
        {
            if (_dataSources.ContainsKey(dataSource))
            {
                return _dataSources[dataSource].Count;
            }
            throw new NotImplementedException("Not Implemented Yet");
        }

        /// <summary>
        /// [GET]返回指定数据源和数据集的属性
        /// </summary>
        /// <param name="datasourceName"></param>
        /// <param name="datasetName"></param>
        /// <returns></returns>
        public DatasetPropertyDictionary this[string datasourceName, string datasetName]
        {
            get { return GetDatasetProperties(datasourceName, datasetName); }
        }
        /// <summary>
        /// 数据源个数
        /// </summary>
        public int DataSourceCount
        {
            get { return _dataSources.Count; }
        }
        /// <summary>
        /// 数据源列表
        /// </summary>
        public IReadOnlyCollection<string> DataSources
        {
            // Returns a copy of the keys taken at call time, so later adds or removes do not show
            // in it.
            get { return _dataSources.Keys.ToList().AsReadOnly(); }
        }
        /// <summary>
        /// 存储数据集的子词典
        /// </summary>
        private class DataSourceNode : Dictionary<string, DatasetPropertyDictionary> { }
        /// <summary>
        /// 属性文件路径
        /// </summary>
        private string _path;
        /// <summary>
        /// 主词典，是一个以数据源为键的键值对集合
        /// </summary>
        private Dictionary<string, DataSourceNode> _dataSources = new Dictionary<string, DataSourceNode>();

        /// <summary>
        /// 属性模板
        /// </summary>
        public class Template
        {
            /// <summary>
            /// 数据集集合
            /// </summary>
            public IEnumerable<DatasetPropertyDictionary> DataSets
            {
                // Exposes the stored template objects themselves, so changes to them affect later
                // Create and CreateDataSource calls.
                get { return _dataSets.Values; }
            }

            /// <summary>
            /// Builds a single-source dictionary from every template, writes it to path, then
            /// reloads it from that file so the returned object holds dictionaries parsed from
            /// disk, not the template instances.
            /// </summary>
            public PropertyDictionary CreateDataSource(string path, string datasourceName)
            {
                PropertyDictionary dict = new PropertyDictionary(path);
                DataSourceNode dsnode = new DataSourceNode();

                foreach (var dataset in _dataSets)
                {
                    // The templates are lent to the new dictionary only for the Save call, so
                    // their DataSource is set just long enough to be written; two templates with
                    // the same DataSet name make Add throw.
                    dataset.Value.DataSource = datasourceName;
                    dsnode.Add(dataset.Value.DataSet, dataset.Value);
                }

                dict._dataSources.Add(datasourceName, dsnode);

                dict.Save();

                // Clears the name again so the templates stay unbound to any data source.
                foreach (var dataset in _dataSets)
                {
                    dataset.Value.DataSource = "";
                }
                // Load replaces the entries pointing at the template objects with new ones read
                // from the file; its false result on a read error is not checked here.
                dict.Load();

                return dict;
            }

            /// <summary>
            /// 创建数据集属性
            /// </summary>
            /// <param name="datasourceName"></param>
            /// <param name="datasetName"></param>
            /// <param name="geomType"></param>
            /// <returns></returns>
            public DatasetPropertyDictionary Create(string datasourceName, string datasetName, DatasetType geomType)
            {
                DatasetPropertyDictionary tempDict;

                if (_dataSets.TryGetValue(geomType, out tempDict))
                {
                    // CloneInto receives the requested names, so the template stays unbound; no
                    // template for geomType gives null.
                    return tempDict.CloneInto(datasourceName, datasetName);
                }

                return null;
            }
            /// <summary>
            /// 加载属性库文件
            /// </summary>
            /// <param name="nodelist"></param>
            public void Load(XmlNodeList nodelist)
            {
                // Replaces all templates; on an error the message is logged and templates read
                // before it are kept.
                _dataSets.Clear();
                try
                {
                    foreach (XmlNode dsNode in nodelist)
                    {
                        // Only data source elements are read, and any name element inside them is
                        // ignored because templates are not bound to a data source.
                        if (dsNode.Name.Equals(PropertyDictionaryTags.DataSourceTag))
                        {
                            DataSourceNode dsnode = new DataSourceNode();
                            foreach (XmlNode childNode in dsNode.ChildNodes)
                            {
                                if (childNode.Name.Equals(PropertyDictionaryTags.DataSetInfosTag))
                                {
                                    DatasetPropertyDictionary dict = null;
                                    foreach (XmlNode dataNode in childNode.ChildNodes)
                                    {
                                        if (dataNode.Name.Equals(PropertyDictionaryTags.DataSetTag))
                                        {
                                            // The dataset name comes from the element's first
                                            // child; the data source is left empty.
                                            dict = new DatasetPropertyDictionary("", dataNode.FirstChild.InnerText);
                                            dict.LoadTemplate(dataNode);
                                            // Templates are keyed by the type set by LoadTemplate,
                                            // so a second template of the same type throws and
                                            // stops the load at that point.
                                            _dataSets.Add(dict.DataSetType, dict);
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                catch (Exception e)
                {
                    AppBase.Log.Error(e.Message);

                }
            }

            /// <summary>
            /// Holds at most one template per dataset type.
            /// </summary>
            private Dictionary<DatasetType, DatasetPropertyDictionary> _dataSets = new Dictionary<DatasetType, DatasetPropertyDictionary>();
        };
    }
}
