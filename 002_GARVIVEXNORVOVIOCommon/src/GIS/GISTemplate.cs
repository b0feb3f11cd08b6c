/*
 * Reads a GIS project template from an XML file into a property dictionary template and a list of
 * map layer descriptions. The constructor only records the path and derives the file name. Nothing
 * is read until Load is called, so PropertyDictionaryTemplate and MapLayers stay null until a Load
 * succeeds. Load checks the document shape, then hands the second section's nodes to
 * PropertyDictionary.Template.Load and the third section's nodes to LoadMapLayers. LoadMapLayers
 * calls LoadThemaLabel for each layer's label element. Every failure inside Load surfaces to the
 * caller as a LoadTemplateException.
 */
using Garvivex.Gis;
using GARVIVEX.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class GISTemplate
    {
        private string _templatePath;

        private PropertyDictionary.Template _template;

        private string _templateFileName = "";

        /// <summary>
        /// Load replaces this list each time it runs; it holds one entry per LayerInfo element, in
        /// document order.
        /// </summary>
        public List<LayerInfo> MapLayers { get; set; }

        public string TemplateFileName
        {
            get
            {
                return _templateFileName;
            }
        }

        public GISTemplate(string path)
        {
            _templatePath = path;
            // Only the name is derived here; the file's existence is checked later, in Load.
            _templateFileName = FileUtils.GetNameFromFullPath(path);
        }

        public PropertyDictionary.Template PropertyDictionaryTemplate
        {
            get
            {
                return _template;
            }
        }

        public void Load()
        {
            // A missing file is reported with the same exception type as a malformed one, so
            // callers cannot tell the two apart by type.
            if (!File.Exists(_templatePath))
            {
                throw new ProjectBase.LoadTemplateException();
            }
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                using (XmlReader reader = XmlReader.Create(_templatePath))
                {
                    xmlDocument.Load(reader);
                }
                // Item(1) is the second top-level node, which is the root element in a file that
                // starts with an XML declaration. If the document has only one top-level node,
                // this is null, and the resulting NullReferenceException is turned into a
                // LoadTemplateException by the catch below.
                XmlNode xmlNode = xmlDocument.ChildNodes.Item(1);
                // The root's first child must have exactly three children: the second holds the
                // property dictionary and the third holds the map layers, while the first is not
                // read.
                if (xmlNode.ChildNodes.Count > 0 && xmlNode.ChildNodes.Item(0).ChildNodes.Count == 3)
                {
                    XmlNodeList dictionaryNodes = xmlNode.ChildNodes.Item(0).ChildNodes.Item(1).ChildNodes;
                    XmlNodeList mapLayerNodes = xmlNode.ChildNodes.Item(0).ChildNodes.Item(2).ChildNodes;
                    _template = new PropertyDictionary.Template();
                    _template.Load(dictionaryNodes);
                    LoadMapLayers(mapLayerNodes);
                }
                else
                {
                    // This is thrown inside the try, so it is caught below, logged and replaced by
                    // a new LoadTemplateException.
                    throw new ProjectBase.LoadTemplateException();
                }
            }
            catch (Exception ex)
            {
                // Parse errors from the nested loaders also end up here, such as a FormatException
                // from Convert; the original exception is only logged, not attached to the new
                // one.
                AppBase.Log.Error("ProjectTemplate.Load():" + ex.Message);
                throw new ProjectBase.LoadTemplateException();
            }
        }

        private void LoadMapLayers(XmlNodeList nodelist)
        {
            // The list is assigned before parsing, so a failure partway through leaves MapLayers
            // holding only the layers read so far.
            MapLayers = new List<LayerInfo>();
            foreach (XmlNode item in nodelist)
            {
                // Nodes with any other name, such as XML comments, are skipped.
                if (!item.Name.Equals("LayerInfo"))
                {
                    continue;
                }
                LayerInfo layerInfo = new LayerInfo();
                foreach (XmlNode childNode in item.ChildNodes)
                {
                    // Child names are matched case-sensitively, unknown children are ignored, and
                    // a repeated child overwrites the earlier value.
                    if (childNode.Name.Equals("LayerName"))
                    {
                        layerInfo.Name = childNode.InnerText;
                    }
                    else if (childNode.Name.Equals("DataSourceName"))
                    {
                        layerInfo.DataSourceName = childNode.InnerText;
                    }
                    else if (childNode.Name.Equals("DatasetName"))
                    {
                        layerInfo.DataSetName = childNode.InnerText;
                    }
                    else if (childNode.Name.Equals("DatasetType"))
                    {
                        // The text must parse as an integer, and it is cast to DatasetType without
                        // a range check.
                        layerInfo.DatasetType = (DatasetType)Convert.ToInt32(childNode.InnerText);
                    }
                    else if (childNode.Name.Equals("VisibleScaleMin"))
                    {
                        layerInfo.VisibleScaleMin = Convert.ToDouble(childNode.InnerText);
                    }
                    else if (childNode.Name.Equals("VisibleScaleMax"))
                    {
                        layerInfo.VisibleScaleMax = Convert.ToDouble(childNode.InnerText);
                    }
                    else if (childNode.Name.Equals("IsVisible"))
                    {
                        // Only the integer 1 means true: "0" or "2" give false, while non-numeric
                        // text such as "true" throws and aborts Load.
                        layerInfo.IsVisible = Convert.ToInt32(childNode.InnerText) == 1;
                    }
                    else if (childNode.Name.Equals("IsEditable"))
                    {
                        layerInfo.IsEditable = Convert.ToInt32(childNode.InnerText) == 1;
                    }
                    else if (childNode.Name.Equals("IsSelectable"))
                    {
                        layerInfo.IsSelectable = Convert.ToInt32(childNode.InnerText) == 1;
                    }
                    else if (childNode.Name.Equals("IsSnapable"))
                    {
                        layerInfo.IsSnapable = Convert.ToInt32(childNode.InnerText) == 1;
                    }
                    else if (childNode.Name.Equals("Description"))
                    {
                        layerInfo.Description = childNode.InnerText;
                    }
                    else if (childNode.Name.Equals("ThemeLabel"))
                    {
                        layerInfo.ThemeLabel = LoadThemaLabel(childNode.ChildNodes);
                    }
                }
                MapLayers.Add(layerInfo);
            }
        }

        /// <summary>
        /// Builds a label from the children of a ThemeLabel element. FieldName supplies the label
        /// expression, and the text style is collected in a local and assigned once after the loop.
        /// </summary>
        private ThemeLabel LoadThemaLabel(XmlNodeList nodelist)
        {
            ThemeLabel themeLabel = new ThemeLabel();
            TextStyle textStyle = default(TextStyle);
            foreach (XmlNode current in nodelist)
            {
                if (current.Name.Equals("Caption"))
                {
                    themeLabel.Caption = current.InnerText;
                }
                else if (current.Name.Equals("FieldName"))
                {
                    themeLabel.Expression = current.InnerText;
                }
                else if (!current.Name.Equals("FontName"))
                {
                    if (current.Name.Equals("TextAlign"))
                    {
                        textStyle.Align = (TextAlign)Convert.ToInt32(current.InnerText);
                    }
                    else if (!current.Name.Equals("FontColor") && !current.Name.Equals("Offset"))
                    {
                        if (current.Name.Equals("FontHeight"))
                        {
                            textStyle.Height = Convert.ToDouble(current.InnerText);
                        }
                        else if (current.Name.Equals("FontWidth"))
                        {
                            textStyle.Width = Convert.ToDouble(current.InnerText);
                        }
                        else if (!current.Name.Equals("FixedSize") && !current.Name.Equals("IsFixed"))
                        {
                            if (current.Name.Equals("IsFlow"))
                            {
                                textStyle.IsHalo = current.InnerText.Equals("1");
                            }
                            else if (current.Name.Equals("IsBOLD"))
                            {
                                // Unlike the layer flags, these flags compare the raw text with
                                // "1". Other values such as " 1" or "true" yield false instead of
                                // throwing.
                                textStyle.IsBold = current.InnerText.Equals("1");
                            }
                            else if (current.Name.Equals("IsItalic"))
                            {
                                textStyle.IsItalic = current.InnerText.Equals("1");
                            }
                            else if (current.Name.Equals("IsUnderline"))
                            {
                                textStyle.IsUnderline = current.InnerText.Equals("1");
                            }
                            else if (current.Name.Equals("IsStroke"))
                            {
                                textStyle.IsStrikeOut = current.InnerText.Equals("1");
                            }
                        }
                    }
                }
            }
            themeLabel.LabelStyle = textStyle;
            return themeLabel;
        }

        public void SaveAs(string path)
        {
        }
    }
}
