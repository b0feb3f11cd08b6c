/*
 * Reads and writes a project template as an XML file, and keeps a separate XML list of recently
 * used project folders and template files. The constructor fixes the template path and the
 * NORVOVIOProject that Load fills and Save reads. Project and its nested BasicInfo, UnitsInfo,
 * PrecisionInfo, SceneInfo and CoordinateInfo objects must already exist, because the loaders only
 * assign into them. Save writes NORVOVIOTemplate/ProjectProperty with five sections. Load walks
 * the children of ProjectProperty by name and hands each section to a private loader, except
 * SceneInfo, whose flags are taken from RegisterModuleManager instead. SaveRecentInfo does not
 * touch the template fields and works only from the path it is given.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using static System.AppBase;
using System.Windows;

namespace GARVIVEX.NORVOVIO.Common
{
    /// <summary>
    /// An instance is tied to one template path for its whole lifetime. The path has no setter, so
    /// saving to another file needs a new instance.
    /// </summary>
    public class NORVOVIOProjectTemplate
    {
        /// <summary>
        /// Full path of the template file. It is null when the parameterless constructor is used;
        /// then Load throws LoadTemplateException because File.Exists returns false for null, and
        /// Save logs the failure and returns false.
        /// </summary>
        private string _templatePath;
        /// <summary>
        /// Starts as an empty string, so TemplateFileName returns empty rather than null when the
        /// parameterless constructor was used.
        /// </summary>
        private string _templateFileName = "";
        public string TemplateFileName
        {
            get
            {
                return _templateFileName;
            }
        }

        /// <summary>
        /// The object that Load writes into and Save reads from. The loaders change its nested
        /// objects in place and never create new ones, so those nested objects must be non-null
        /// before either call.
        /// </summary>
        public NORVOVIOProject Project
        {
            get;
            set;
        }

        public NORVOVIOProjectTemplate() { }
        /// <summary>
        /// The file name is derived once from the path through FileUtils. It is never recomputed,
        /// which holds because the path cannot change after construction.
        /// </summary>
        public NORVOVIOProjectTemplate(string path, NORVOVIOProject norvovioProject)
        {
            this._templatePath = path;
            this._templateFileName = GARVIVEX.Common.FileUtils.GetNameFromFullPath(path);
            this.Project = norvovioProject;
        }

        /// <summary>
        /// Fills Project from the template file. A missing file throws before anything is logged.
        /// Every other failure, such as malformed XML, a root with no children or a number that
        /// does not parse, is logged and then replaced by a fresh LoadTemplateException, so the
        /// original exception type does not reach the caller.
        /// </summary>
        public void Load()
        {
            // File.Exists also returns false for a null or empty path and for a file the process
            // may not read, so all of those cases end here.
            if (!File.Exists(_templatePath))
            {
                throw new ProjectBase.LoadTemplateException();
            }
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // The reader is disposed as soon as parsing finishes, so the file is not held open
                // while the nodes are processed.
                using (XmlReader reader = XmlReader.Create(_templatePath))
                {
                    xmlDoc.Load(reader);
                }
                // Index 1 expects an XML declaration as the first child, as Save writes one
                // through WriteStartDocument, so the root element is the second child. In a file
                // without a declaration, Item(1) can return null; the ChildNodes access below then
                // throws NullReferenceException, which the catch turns into LoadTemplateException.
                XmlNode xmlRoot = xmlDoc.ChildNodes.Item(1);
                // A root with no children has no ProjectProperty section, so control falls through
                // to the throw after this block.
                if (xmlRoot.ChildNodes.Count > 0)
                {
                    // Only the first child of the root is read, which is where Save puts
                    // ProjectProperty. Its children are matched by name in any order. Unknown
                    // names are ignored, and a section that appears twice is applied twice, so the
                    // later values win.
                    foreach (XmlNode node in xmlRoot.ChildNodes[0].ChildNodes)
                    {
                        if (node.Name.Equals("BasicInfo"))
                        {
                            XmlNodeList nodeBaseList = node.ChildNodes;
                            LoadBasicInfo(nodeBaseList);
                        }
                        // The SceneInfo children in the file are not read. The scene flags come
                        // from the registered modules instead, so the values Save wrote for them
                        // are overwritten on each load that meets this element.
                        if (node.Name.Equals("SceneInfo"))
                        {
                            XmlNodeList nodeSenceList = node.ChildNodes;
                            LoadSenseFromRegisterModule();
                        }
                        if (node.Name.Equals("UnitsInfo"))
                        {
                            XmlNodeList nodeUnitList = node.ChildNodes;
                            LoadUnits(nodeUnitList);
                        }
                        if (node.Name.Equals("PrecisionInfo"))
                        {
                            XmlNodeList nodePrecisonList = node.ChildNodes;
                            LoadPrecision(nodePrecisonList);
                        }
                        if (node.Name.Equals("CoordinateInfo"))
                        {
                            XmlNodeList nodeCoordinateList = node.ChildNodes;
                            LoadCoordinate(nodeCoordinateList);
                        }
                    }
                    // Reaching the end of the loop counts as success even when no expected section
                    // name was found. In that case Project is left unchanged.
                    return;
                }
                // This throw is inside the try, so the catch below also catches it, logs its own
                // message and throws a new LoadTemplateException in its place.
                throw new ProjectBase.LoadTemplateException();
            }
            catch (System.Exception ex)
            {
                System.AppBase.Log.Error("ProjectTemplate.Load():" + ex.Message);
                throw new ProjectBase.LoadTemplateException();
            }
        }

        /// <summary>
        /// Writes all of Project to the template path, overwriting any existing file. It reports
        /// the outcome as a bool instead of throwing. Any exception, including a
        /// NullReferenceException from a missing nested object in Project, is logged and yields
        /// false.
        /// </summary>
        public bool Save()
        {
            // Declared outside the try so the finally block can reach it on both the success and
            // the failure path.
            XmlTextWriter textWriter = null;
            try
            {
                textWriter = new XmlTextWriter(this._templatePath, System.Text.Encoding.UTF8);
                // Indented output puts each element on its own line. Load is not affected, because
                // XmlDocument drops whitespace-only text between elements by default.
                textWriter.Formatting = Formatting.Indented;
                //开始写入
                textWriter.WriteStartDocument();
                //根元素CGOTemplate
                textWriter.WriteStartElement("NORVOVIOTemplate");
                textWriter.WriteAttributeString("xmlns", "http://www.vendor.example");
                // Load reads neither this attribute nor the namespace one. It finds elements by
                // their Name alone.
                textWriter.WriteAttributeString("version", "1000");
                //根元素ProjectProperty
                textWriter.WriteStartElement("ProjectProperty");
                //第一个节点
                textWriter.WriteStartElement("BasicInfo");
                //第一个子节点
                textWriter.WriteStartElement("Name");
                // WriteString escapes characters such as ampersand and less-than, so text holding
                // them reads back unchanged through InnerText. LoadBasicInfo has no branch for
                // Name, so this value is written but never read back into Project.
                textWriter.WriteString(Project.BasicInfo.Name);
                textWriter.WriteEndElement();
                //第二个子节点
                textWriter.WriteStartElement("Zone");
                // Read back with Convert.ToInt32. An empty element loads as zone 8, and
                // non-integer text fails the whole load.
                textWriter.WriteString(Project.BasicInfo.Zone.ToString());
                textWriter.WriteEndElement();
                //第三个子节点
                textWriter.WriteStartElement("Azimuth");
                // The enum name, North or South, is written. LoadBasicInfo maps exactly North to
                // North and any other text, including an empty one, to South.
                textWriter.WriteString(Project.BasicInfo.Azimuth.ToString());
                textWriter.WriteEndElement();
                //第四个子节点
                textWriter.WriteStartElement("OutterOperator");
                textWriter.WriteString(Project.BasicInfo.OutterOperator);
                textWriter.WriteEndElement();
                //第五个子节点
                textWriter.WriteStartElement("OutterTime");
                // DateTime.ToString uses the current culture's short date and long time patterns.
                // Seconds survive a save and reload, but fractions of a second are lost.
                textWriter.WriteString(Project.BasicInfo.OutterTime.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("InnerOperator");
                textWriter.WriteString(Project.BasicInfo.InnerOperator);
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("InnerTime");
                textWriter.WriteString(Project.BasicInfo.InnerTime.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteEndElement();

                //第二个节点
                textWriter.WriteStartElement("UnitsInfo");
                textWriter.WriteStartElement("UnitCoordinate");
                // Unit and format values are free text. LoadUnits copies them back verbatim with
                // no check and no default.
                textWriter.WriteString(Project.UnitsInfo.UnitCoordinate);
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("UnitHeight");
                textWriter.WriteString(Project.UnitsInfo.UnitHeight);
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("UnitDistance");
                textWriter.WriteString(Project.UnitsInfo.UnitDistance);
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("FormatAngle");
                textWriter.WriteString(Project.UnitsInfo.FormatAngle);
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("FormatGeoCoordinate");
                textWriter.WriteString(Project.UnitsInfo.FormatGeoCoordinate);
                textWriter.WriteEndElement();
                //结束UnitsInfo节点
                textWriter.WriteEndElement();

                //第三个节点
                textWriter.WriteStartElement("PrecisionInfo");
                textWriter.WriteStartElement("GeoCoordinatePrecision");
                // Precisions are written as integers. On load an empty element falls back to 6,
                // and any non-integer text makes the whole load fail.
                textWriter.WriteString(Project.PrecisionInfo.GeoCoordinatePrecision.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("HeightPrecision");
                textWriter.WriteString(Project.PrecisionInfo.HeightPrecision.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("DistancePrecision");
                textWriter.WriteString(Project.PrecisionInfo.DistancePrecision.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("AngleDMSPrecision");
                textWriter.WriteString(Project.PrecisionInfo.AngleDMSPrecision.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("AngleDPrecision");
                textWriter.WriteString(Project.PrecisionInfo.AngleDPrecision.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("AngleRadPrecision");
                textWriter.WriteString(Project.PrecisionInfo.AngleRadPrecision.ToString());
                textWriter.WriteEndElement();
                //结束PrecisionInfo节点
                textWriter.WriteEndElement();

                //第四个节点
                textWriter.WriteStartElement("SceneInfo");
                textWriter.WriteStartElement("UseGNSSScene");
                // bool.ToString writes True or False, the exact text LoadSense compares against.
                // Load itself takes these flags from RegisterModuleManager rather than from this
                // section.
                textWriter.WriteString(Project.SceneInfo.UseGNSSScene.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("UseRTKScene");
                textWriter.WriteString(Project.SceneInfo.UseRTKScene.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("UsePowerScene");
                textWriter.WriteString(Project.SceneInfo.UsePowerScene.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("UseRoadScene");
                textWriter.WriteString(Project.SceneInfo.UseRoadScene.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("UseGISScene");
                textWriter.WriteString(Project.SceneInfo.UseGISScene.ToString());
                textWriter.WriteEndElement();
                //结束SceneInfo节点
                textWriter.WriteEndElement();

                //第五个节点
                textWriter.WriteStartElement("CoordinateInfo");
                // System, the ellipsoid name, the projection and datum types, the calibration
                // methods and the grid entries are strings. Every other coordinate value is a
                // double and must parse on load, because LoadCoordinate has no default for empty
                // text.
                textWriter.WriteStartElement("System");
                textWriter.WriteString(Project.CoordinateInfo.System);
                textWriter.WriteEndElement();
                //Ellipsoid
                textWriter.WriteStartElement("Ellipsoid");
                textWriter.WriteStartElement("Name");
                textWriter.WriteString(Project.CoordinateInfo.Ellipsod.Name);
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("A");
                textWriter.WriteString(Project.CoordinateInfo.Ellipsod.A.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("F");
                textWriter.WriteString(Project.CoordinateInfo.Ellipsod.F.ToString());
                textWriter.WriteEndElement();
                //end of the Ellipsoid
                textWriter.WriteEndElement();
                //Projection
                textWriter.WriteStartElement("Projection");
                textWriter.WriteStartElement("Type");
                textWriter.WriteString(Project.CoordinateInfo.Projection.Type.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("CentralMeridian");
                textWriter.WriteString(Project.CoordinateInfo.Projection.CentralMeridian.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("OriginLatitude");
                textWriter.WriteString(Project.CoordinateInfo.Projection.OriginLatitude.ToString());
                textWriter.WriteEndElement();
                // This Scale shares its name with the ones in DatumTransform and PlaneCalibration.
                // LoadCoordinate keeps them apart because it looks for children only inside the
                // enclosing section.
                textWriter.WriteStartElement("Scale");
                textWriter.WriteString(Project.CoordinateInfo.Projection.Scale.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("FalseNorthing");
                textWriter.WriteString(Project.CoordinateInfo.Projection.FalseNorthing.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("FalseEasting");
                textWriter.WriteString(Project.CoordinateInfo.Projection.FalseEasting.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("AverageLatitude");
                textWriter.WriteString(Project.CoordinateInfo.Projection.AverageLatitude.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("ProjectionHeight");
                textWriter.WriteString(Project.CoordinateInfo.Projection.ProjectionHeight.ToString());
                textWriter.WriteEndElement();
                //end of the Projection
                textWriter.WriteEndElement();
                //DatumTransform
                textWriter.WriteStartElement("DatumTransform");
                textWriter.WriteStartElement("Type");
                textWriter.WriteString(Project.CoordinateInfo.Datum.Type.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("Dx");
                textWriter.WriteString(Project.CoordinateInfo.Datum.Dx.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("Dy");
                textWriter.WriteString(Project.CoordinateInfo.Datum.Dy.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("Dz");
                textWriter.WriteString(Project.CoordinateInfo.Datum.Dz.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("Rx");
                textWriter.WriteString(Project.CoordinateInfo.Datum.Rx.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("Ry");
                textWriter.WriteString(Project.CoordinateInfo.Datum.Ry.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("Rz");
                textWriter.WriteString(Project.CoordinateInfo.Datum.Rz.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("Scale");
                textWriter.WriteString(Project.CoordinateInfo.Datum.Scale.ToString());
                textWriter.WriteEndElement();
                //end of the DatumTransform
                textWriter.WriteEndElement();
                //PlaneCalibration
                textWriter.WriteStartElement("PlaneCalibration");
                // Plane and elevation calibration both use the Method, OriginNorth and OriginEast
                // names. On load, the parent element decides which object receives each value.
                textWriter.WriteStartElement("Method");
                textWriter.WriteString(Project.CoordinateInfo.PlaneCalib.Method.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("OriginNorth");
                textWriter.WriteString(Project.CoordinateInfo.PlaneCalib.OriginNorth.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("OriginEast");
                textWriter.WriteString(Project.CoordinateInfo.PlaneCalib.OriginEast.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("TranslationNorth");
                textWriter.WriteString(Project.CoordinateInfo.PlaneCalib.TranslationNorth.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("TranslationEast");
                textWriter.WriteString(Project.CoordinateInfo.PlaneCalib.TranslationEast.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("Rotation");
                textWriter.WriteString(Project.CoordinateInfo.PlaneCalib.Rotation.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("Scale");
                textWriter.WriteString(Project.CoordinateInfo.PlaneCalib.Scale.ToString());
                textWriter.WriteEndElement();
                //end of the PlaneCalibration
                textWriter.WriteEndElement();
                //ElevationCalibration
                textWriter.WriteStartElement("ElevationCalibration");
                textWriter.WriteStartElement("Method");
                textWriter.WriteString(Project.CoordinateInfo.ElevCalib.Method.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("OriginNorth");
                textWriter.WriteString(Project.CoordinateInfo.ElevCalib.OriginNorth.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("OriginEast");
                textWriter.WriteString(Project.CoordinateInfo.ElevCalib.OriginEast.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("SlopeNorth");
                textWriter.WriteString(Project.CoordinateInfo.ElevCalib.SlopeNorth.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("SlopeEast");
                textWriter.WriteString(Project.CoordinateInfo.ElevCalib.SlopeEast.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("ElevationDifference");
                textWriter.WriteString(Project.CoordinateInfo.ElevCalib.ElevationDifference.ToString());
                textWriter.WriteEndElement();
                //end of the ElevationCalibration
                textWriter.WriteEndElement();
                //GridFile
                textWriter.WriteStartElement("GridFile");
                textWriter.WriteStartElement("PlaneGridNorth");
                // Grid entries are written and read as plain text. Neither Save nor Load opens or
                // checks the files they name.
                textWriter.WriteString(Project.CoordinateInfo.GridFiles.PlaneGridNorth.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("PlaneGridEast");
                textWriter.WriteString(Project.CoordinateInfo.GridFiles.PlaneGridEast.ToString());
                textWriter.WriteEndElement();
                textWriter.WriteStartElement("ElevationGrid");
                textWriter.WriteString(Project.CoordinateInfo.GridFiles.ElevationGrid.ToString());
                textWriter.WriteEndElement();
                //end of the GridFile
                textWriter.WriteEndElement();
                //结束CoordinateInfo
                textWriter.WriteEndElement();

                //结束ProjectProperty
                textWriter.WriteEndElement();
                // Close flushes the buffered output to disk before true is returned. An exception
                // raised during that flush is still caught and turns the result into false.
                textWriter.Close();
                return true;
            }
            catch (System.Exception ex)
            {
                System.AppBase.Log.Error(ex.Message);
                // The writer truncated the file when it opened it, so after a failure the file
                // holds at most a partial template, which a later Load may reject.
                return false;
            }
            finally
            {
                // Releases the file handle when an exception interrupts writing. It runs after a
                // successful return as well.
                if (textWriter != null)
                {
                    textWriter.Close();
                }
            }
        }

        /// <summary>
        /// Records a template file and the folder one level above it in the recent-items XML under
        /// the template root. An entry matching both name and path is moved to the end, so the last
        /// Folder and the last File child are the ones just recorded. Unlike Load and Save, this
        /// method catches nothing, so XML and IO errors reach the caller.
        /// </summary>
        public void SaveRecentInfo(string filePath) 
        {
            // The path is split twice: fileName and templatePath are the name and path parts of
            // filePath, then projectName and projectPath are the name and path parts of
            // templatePath. The folder entry is therefore taken one level further up than the file
            // entry, as FileUtils splits paths.
            string fileName = GARVIVEX.Common.FileUtils.GetNameFromFullPath(filePath);
            string templatePath= GARVIVEX.Common.FileUtils.GetPathFromFullPath(filePath);
            string projectName = GARVIVEX.Common.FileUtils.GetNameFromFullPath(templatePath);
            string projectPath= GARVIVEX.Common.FileUtils.GetPathFromFullPath(templatePath);
            // This is plain concatenation, so the root path constant must already end with a
            // directory separator; otherwise the file name is joined onto the folder name.
            string recentProjectInfoPath = ConstantPath.NORVOVIOProjectTemplateRootPath + ConstantFile.RecentProjectConfigName;
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement root = null;
            XmlNode folders;
            XmlNode files;
            // Set only when the document is built from scratch. It delays attaching Folders and
            // Files to the root until the new entries have been added.
            bool toCreate = false;

            if (File.Exists(recentProjectInfoPath))
            {
                xmlDoc.Load(recentProjectInfoPath);
                // If an existing file lacks either path, the node is null and the first ChildNodes
                // access below throws NullReferenceException. A file that is not well-formed XML
                // already throws from Load on the line above.
                folders = xmlDoc.SelectSingleNode("RecentInfo/Folders");
                files = xmlDoc.SelectSingleNode("RecentInfo/Files");
            }
            else//create xml
            {
                XmlDeclaration xmldecl;
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(xmldecl);

                root = xmlDoc.CreateElement("RecentInfo");
                xmlDoc.AppendChild(root);

                // These elements start detached from the tree but are owned by xmlDoc, so elements
                // created by xmlDoc can be appended to them before they are attached to the root
                // at the end.
                folders = xmlDoc.CreateElement("Folders");
                files = xmlDoc.CreateElement("Files");
                
                toCreate = true;
            }

            // The four flags are independent: a name match in one entry and a path match in
            // another both count. The flags only decide whether the removal loops below run, and
            // those loops then look for one entry that matches both.
            bool projetNameHas = false, projectPathHas = false;
            bool fileNameHas = false, filePathHas = false;
            XmlNodeList allFolders = folders.ChildNodes;
            foreach (XmlNode folder in allFolders)
            {
                // Scans the child elements of each Folder. A flag once set is never cleared, so
                // later entries are checked only for the part still missing.
                foreach (XmlNode ele in folder)
                {
                    if (!projetNameHas)
                    {
                        if (ele.Name.Equals("Name") && ele.InnerText == projectName)
                        {
                            projetNameHas = true;
                        }
                    }
                    if (!projectPathHas)
                    {
                        if (ele.Name.Equals("Path") && ele.InnerText == projectPath)
                        {
                            projectPathHas = true;
                        }
                    }
                }
            }
            XmlNodeList allFiles = files.ChildNodes;
            foreach(XmlNode file in allFiles)
            {
                foreach(XmlNode ele in file)
                {
                    if (!fileNameHas)
                    {
                        if (ele.Name.Equals("Name") && ele.InnerText == fileName)
                        {
                            fileNameHas = true;
                        }
                    }
                    if (!filePathHas)
                    {
                        // File entries store templatePath, the path part of filePath, not filePath
                        // itself. A file entry matches only when both its name and that directory
                        // match.
                        if (ele.Name.Equals("Path") && ele.InnerText == templatePath)
                        {
                            filePathHas = true;
                        }
                    }
                }
            }

            // Example: Folders holds A at P1 and B at P2, and B at P1 is recorded. Both flags
            // become true, but no single entry matches B and P1, so nothing is removed and a third
            // entry, B at P1, is appended.
            if (projetNameHas && projectPathHas)//nearest result
            {
                // The descendant search finds the first Folders element anywhere in the document,
                // which in this layout is the same node as folders. The loop stops at the first
                // match because it removes from the collection it is iterating.
                XmlNode foldersNode = xmlDoc.SelectSingleNode("//Folders");
                XmlNodeList list = foldersNode.ChildNodes;
                foreach (XmlNode targetNode in list)
                {
                    // SelectSingleNode returns null for an entry with no Name or Path child, so
                    // such an entry makes this line throw when InnerText is read.
                    if (targetNode.SelectSingleNode("Name").InnerText == projectName && targetNode.SelectSingleNode("Path").InnerText == projectPath)
                    {
                        targetNode.ParentNode.RemoveChild(targetNode);
                        break;
                    }
                }
               
            }
            // A new entry is appended whether or not an old one was removed, so the most recent
            // use is always the last Folder child. Nothing here limits the number of entries.
            XmlElement folderEle = xmlDoc.CreateElement("Folder");//level1 node
            XmlElement folderNameEle = xmlDoc.CreateElement("Name");
            folderNameEle.InnerText = projectName;
            XmlElement folderPathEle = xmlDoc.CreateElement("Path");
            folderPathEle.InnerText = projectPath;
            XmlElement folderTimeEle = xmlDoc.CreateElement("DateTime");
            // Local time in the current culture's default format. Nothing in this method parses it
            // back.
            folderTimeEle.InnerText = DateTime.Now.ToString();
            folderEle.AppendChild(folderNameEle);
            folderEle.AppendChild(folderPathEle);
            folderEle.AppendChild(folderTimeEle);
            folders.AppendChild(folderEle);

            // Same move-to-end handling as for folders, keyed on fileName and templatePath.
            if (fileNameHas && filePathHas)//nearest result
            {
                XmlNode filesNode = xmlDoc.SelectSingleNode("//Files");
                XmlNodeList list = filesNode.ChildNodes;
                foreach (XmlNode targetNode in list)
                {
                    if (targetNode.SelectSingleNode("Name").InnerText == fileName && targetNode.SelectSingleNode("Path").InnerText == templatePath)
                    {
                        targetNode.ParentNode.RemoveChild(targetNode);
                        break;
                    }
                }

            }
            XmlElement fileEle = xmlDoc.CreateElement("File");//level1 node
            XmlElement fileNameEle = xmlDoc.CreateElement("Name");
            fileNameEle.InnerText = fileName;
            XmlElement filePathEle = xmlDoc.CreateElement("Path");
            filePathEle.InnerText = templatePath;
            XmlElement fileTimeEle = xmlDoc.CreateElement("DateTime");
            fileTimeEle.InnerText = DateTime.Now.ToString();
            fileEle.AppendChild(fileNameEle);
            fileEle.AppendChild(filePathEle);
            fileEle.AppendChild(fileTimeEle);
            files.AppendChild(fileEle);

            // Attaching here, after the new Folder and File were added, puts Folders before Files
            // under RecentInfo, matching the paths the load branch selects.
            if (toCreate)
            {
                root.AppendChild(folders);
                root.AppendChild(files);
            }

            // Writes the whole document back, replacing the previous recent-items file. A newly
            // built document keeps the declaration created above.
            xmlDoc.Save(recentProjectInfoPath);
        }
        #region 加载工程模板信息

        /// <summary>
        /// Copies the BasicInfo children into Project.BasicInfo by name. A child missing from the
        /// template leaves the existing value in place, and Name has no branch, so the project name
        /// is never taken from a template.
        /// </summary>
        void LoadBasicInfo(XmlNodeList nodelist)
        {
            foreach (XmlNode element in nodelist)
            {
                if (element.Name.Equals("Zone"))
                {
                    // Empty text gives zone 8. Other text must be an integer: 50 gives 50, while
                    // 50.5 throws FormatException and fails the whole load through the catch in
                    // Load.
                    Project.BasicInfo.Zone = element.InnerText == "" ? 8 : Convert.ToInt32(element.InnerText);
                }
                else if (element.Name.Equals("OutterTime"))
                {
                    // An empty time is replaced by the moment of loading rather than left
                    // unchanged. Non-empty text is parsed with the current culture, the same
                    // culture Save formats it with.
                    Project.BasicInfo.OutterTime = element.InnerText == "" ? DateTime.Now : Convert.ToDateTime(element.InnerText);
                }
                else if (element.Name.Equals("OutterOperator"))
                {
                    Project.BasicInfo.OutterOperator = element.InnerText;
                }
                else if (element.Name.Equals("InnerTime"))
                {
                    Project.BasicInfo.InnerTime = element.InnerText == "" ? DateTime.Now : Convert.ToDateTime(element.InnerText);
                }
                else if (element.Name.Equals("InnerOperator"))
                {
                    Project.BasicInfo.InnerOperator = element.InnerText;
                }
                else if (element.Name.Equals("Azimuth"))
                {
                    // The comparison is case-sensitive, so north, an empty element or any other
                    // text gives South.
                    Project.BasicInfo.Azimuth = element.InnerText == "North" ? Enums.AzimuthType.North : Enums.AzimuthType.South;
                }
            }
        }

        /// <summary>
        /// Maps each scene child to a bool by exact comparison with True, the text bool.ToString
        /// produces. False, lowercase true, empty text and anything else give false.
        /// </summary>
        void LoadSense(XmlNodeList nodelist)
        {
            foreach (XmlNode element in nodelist)
            {
                if (element.Name.Equals("UseGNSSScene"))
                {
                    Project.SceneInfo.UseGNSSScene = element.InnerText == "True" ? true : false;
                }
                else if (element.Name.Equals("UseRTKScene"))
                {
                    Project.SceneInfo.UseRTKScene = element.InnerText == "True" ? true : false;
                }
                else if (element.Name.Equals("UsePowerScene"))
                {
                    Project.SceneInfo.UsePowerScene = element.InnerText == "True" ? true : false;
                }
                else if (element.Name.Equals("UseRoadScene"))
                {
                    Project.SceneInfo.UseRoadScene = element.InnerText == "True" ? true : false;
                }
                else if (element.Name.Equals("UseGISScene"))
                {
                    Project.SceneInfo.UseGISScene = element.InnerText == "True" ? true : false;
                }
            }
        }

        /// <summary>
        /// 从RegisterModule中读取内容
        /// </summary>
        void LoadSenseFromRegisterModule()
        {
            // Reads the module flags from the shared RegisterModuleManager instance at the moment
            // Load runs. The scene settings therefore follow the modules registered then, whatever
            // the template says. This happens only when the template contains a SceneInfo element.
            RegisterModuleManager regModule = RegisterModuleManager.Instance;
            Project.SceneInfo.UseGNSSScene = regModule.GNSS_Choosed;
            Project.SceneInfo.UseRTKScene = regModule.RTK_Choosed;
            Project.SceneInfo.UsePowerScene = regModule.POWER_Choosed;
            Project.SceneInfo.UseRoadScene = regModule.ROAD_Choosed;
            Project.SceneInfo.UseGISScene = regModule.GIS_Choosed;
        }

        /// <summary>
        /// Copies the unit and format strings unchanged. Empty text also overwrites the previous
        /// value, leaving an empty string.
        /// </summary>
        void LoadUnits(XmlNodeList nodelist)
        {
            foreach (XmlNode element in nodelist)
            {
                if (element.Name.Equals("UnitCoordinate"))
                {
                    Project.UnitsInfo.UnitCoordinate = element.InnerText;
                }
                else if (element.Name.Equals("UnitHeight"))
                {
                    Project.UnitsInfo.UnitHeight = element.InnerText;
                }
                else if (element.Name.Equals("UnitDistance"))
                {
                    Project.UnitsInfo.UnitDistance = element.InnerText;
                }
                else if (element.Name.Equals("FormatAngle"))
                {
                    Project.UnitsInfo.FormatAngle = element.InnerText;
                }
                else if (element.Name.Equals("FormatGeoCoordinate"))
                {
                    Project.UnitsInfo.FormatGeoCoordinate = element.InnerText;
                }
            }
        }

        /// <summary>
        /// Each of the six precisions reads empty text as 6. For example, an empty HeightPrecision
        /// element gives 6 and one holding 3 gives 3. Negative integers are accepted, and any
        /// non-integer text throws and fails the load.
        /// </summary>
        void LoadPrecision(XmlNodeList nodelist)
        {
            foreach (XmlNode element in nodelist)
            {
                if (element.Name.Equals("GeoCoordinatePrecision"))
                {
                    Project.PrecisionInfo.GeoCoordinatePrecision = element.InnerText == "" ? 6 : Convert.ToInt32(element.InnerText);
                }
                else if (element.Name.Equals("HeightPrecision"))
                {
                    Project.PrecisionInfo.HeightPrecision = element.InnerText == "" ? 6 : Convert.ToInt32(element.InnerText);
                }
                else if (element.Name.Equals("DistancePrecision"))
                {
                    Project.PrecisionInfo.DistancePrecision = element.InnerText == "" ? 6 : Convert.ToInt32(element.InnerText);
                }
                else if (element.Name.Equals("AngleDMSPrecision"))
                {
                    Project.PrecisionInfo.AngleDMSPrecision = element.InnerText == "" ? 6 : Convert.ToInt32(element.InnerText);
                }
                else if (element.Name.Equals("AngleDPrecision"))
                {
                    Project.PrecisionInfo.AngleDPrecision = element.InnerText == "" ? 6 : Convert.ToInt32(element.InnerText);
                }
                else if (element.Name.Equals("AngleRadPrecision"))
                {
                    Project.PrecisionInfo.AngleRadPrecision = element.InnerText == "" ? 6 : Convert.ToInt32(element.InnerText);
                }
            }
        }

        /// <summary>
        /// Walks the CoordinateInfo children. For each known sub-section it scans that section's
        /// children by index and copies matching values into the matching object under
        /// Project.CoordinateInfo. Children are looked up only inside their own section, so the
        /// three Scale elements and the two OriginNorth and OriginEast pairs do not clash. A value
        /// missing from the file keeps its previous value.
        /// </summary>
        void LoadCoordinate(XmlNodeList nodelist)
        {
            foreach (XmlNode element in nodelist)
            {
                if (element.Name.Equals("System"))
                {
                    Project.CoordinateInfo.System = element.InnerText;
                }
                if (element.Name.Equals("Ellipsoid"))
                {
                    XmlNodeList el = element.ChildNodes;
                    for (int et = 0; et < el.Count; et++)
                    {
                        if (el.Item(et).Name.Equals("Name"))
                        {
                            Project.CoordinateInfo.Ellipsod.Name = el.Item(et).InnerText;
                        }
                        if (el.Item(et).Name.Equals("A"))
                        {
                            // Unlike Zone and the precisions, there is no fallback for empty text
                            // here. An empty A or F throws FormatException, and the whole load
                            // fails.
                            Project.CoordinateInfo.Ellipsod.A = Convert.ToDouble(el.Item(et).InnerText);
                        }
                        if (el.Item(et).Name.Equals("F"))
                        {
                            Project.CoordinateInfo.Ellipsod.F = Convert.ToDouble(el.Item(et).InnerText);
                        }
                    }
                }
                if (element.Name.Equals("Projection"))
                {
                    XmlNodeList proR = element.ChildNodes;
                    for (int pr = 0; pr < proR.Count; pr++)
                    {
                        if (proR.Item(pr).Name.Equals("Type"))
                        {
                            // Type is copied as raw text. Nothing here checks that it names a
                            // known projection.
                            Project.CoordinateInfo.Projection.Type = proR.Item(pr).InnerText;
                        }
                        if (proR.Item(pr).Name.Equals("CentralMeridian"))
                        {
                            Project.CoordinateInfo.Projection.CentralMeridian = Convert.ToDouble(proR.Item(pr).InnerText);
                        }
                        if (proR.Item(pr).Name.Equals("OriginLatitude"))
                        {
                            Project.CoordinateInfo.Projection.OriginLatitude = Convert.ToDouble(proR.Item(pr).InnerText);
                        }
                        if (proR.Item(pr).Name.Equals("Scale"))
                        {
                            Project.CoordinateInfo.Projection.Scale = Convert.ToDouble(proR.Item(pr).InnerText);
                        }
                        if (proR.Item(pr).Name.Equals("FalseNorthing"))
                        {
                            Project.CoordinateInfo.Projection.FalseNorthing = Convert.ToDouble(proR.Item(pr).InnerText);
                        }
                        if (proR.Item(pr).Name.Equals("FalseEasting"))
                        {
                            Project.CoordinateInfo.Projection.FalseEasting = Convert.ToDouble(proR.Item(pr).InnerText);
                        }
                        if (proR.Item(pr).Name.Equals("AverageLatitude"))
                        {
                            Project.CoordinateInfo.Projection.AverageLatitude = Convert.ToDouble(proR.Item(pr).InnerText);
                        }
                        if (proR.Item(pr).Name.Equals("ProjectionHeight"))
                        {
                            Project.CoordinateInfo.Projection.ProjectionHeight = Convert.ToDouble(proR.Item(pr).InnerText);
                        }
                    }
                }
                if (element.Name.Equals("DatumTransform"))
                {
                    XmlNodeList dt = element.ChildNodes;
                    for (int t = 0; t < dt.Count; t++)
                    {
                        if (dt.Item(t).Name.Equals("Type"))
                        {
                            // The datum type is also copied as raw text. The seven numeric
                            // parameters that follow each must parse as a double.
                            Project.CoordinateInfo.Datum.Type = dt.Item(t).InnerText;
                        }
                        if (dt.Item(t).Name.Equals("Dx"))
                        {
                            Project.CoordinateInfo.Datum.Dx = Convert.ToDouble(dt.Item(t).InnerText);
                        }
                        if (dt.Item(t).Name.Equals("Dy"))
                        {
                            Project.CoordinateInfo.Datum.Dy = Convert.ToDouble(dt.Item(t).InnerText);
                        }
                        if (dt.Item(t).Name.Equals("Dz"))
                        {
                            Project.CoordinateInfo.Datum.Dz = Convert.ToDouble(dt.Item(t).InnerText);
                        }
                        if (dt.Item(t).Name.Equals("Rx"))
                        {
                            Project.CoordinateInfo.Datum.Rx = Convert.ToDouble(dt.Item(t).InnerText);
                        }
                        if (dt.Item(t).Name.Equals("Ry"))
                        {
                            Project.CoordinateInfo.Datum.Ry = Convert.ToDouble(dt.Item(t).InnerText);
                        }
                        if (dt.Item(t).Name.Equals("Rz"))
                        {
                            Project.CoordinateInfo.Datum.Rz = Convert.ToDouble(dt.Item(t).InnerText);
                        }
                        if (dt.Item(t).Name.Equals("Scale"))
                        {
                            Project.CoordinateInfo.Datum.Scale = Convert.ToDouble(dt.Item(t).InnerText);
                        }
                    }
                }
                if (element.Name.Equals("PlaneCalibration"))
                {
                    XmlNodeList pc = element.ChildNodes;
                    for (int pct = 0; pct < pc.Count; pct++)
                    {
                        if (pc.Item(pct).Name.Equals("Method"))
                        {
                            // The calibration method is copied as text. The numeric fields that
                            // follow have no empty-text default.
                            Project.CoordinateInfo.PlaneCalib.Method = pc.Item(pct).InnerText;
                        }
                        if (pc.Item(pct).Name.Equals("OriginNorth"))
                        {
                            Project.CoordinateInfo.PlaneCalib.OriginNorth = Convert.ToDouble(pc.Item(pct).InnerText);
                        }
                        if (pc.Item(pct).Name.Equals("OriginEast"))
                        {
                            Project.CoordinateInfo.PlaneCalib.OriginEast = Convert.ToDouble(pc.Item(pct).InnerText);
                        }
                        if (pc.Item(pct).Name.Equals("TranslationNorth"))
                        {
                            Project.CoordinateInfo.PlaneCalib.TranslationNorth = Convert.ToDouble(pc.Item(pct).InnerText);
                        }
                        if (pc.Item(pct).Name.Equals("TranslationEast"))
                        {
                            Project.CoordinateInfo.PlaneCalib.TranslationEast = Convert.ToDouble(pc.Item(pct).InnerText);
                        }
                        if (pc.Item(pct).Name.Equals("Rotation"))
                        {
                            Project.CoordinateInfo.PlaneCalib.Rotation = Convert.ToDouble(pc.Item(pct).InnerText);
                        }
                        if (pc.Item(pct).Name.Equals("Scale"))
                        {
                            Project.CoordinateInfo.PlaneCalib.Scale = Convert.ToDouble(pc.Item(pct).InnerText);
                        }
                    }
                }
                if (element.Name.Equals("ElevationCalibration"))
                {
                    XmlNodeList ec = element.ChildNodes;
                    for (int ect = 0; ect < ec.Count; ect++)
                    {
                        if (ec.Item(ect).Name.Equals("Method"))
                        {
                            // As in PlaneCalibration, Method is text and every other child must
                            // parse as a double.
                            Project.CoordinateInfo.ElevCalib.Method = ec.Item(ect).InnerText;
                        }
                        if (ec.Item(ect).Name.Equals("OriginNorth"))
                        {
                            Project.CoordinateInfo.ElevCalib.OriginNorth = Convert.ToDouble(ec.Item(ect).InnerText);
                        }
                        if (ec.Item(ect).Name.Equals("OriginEast"))
                        {
                            Project.CoordinateInfo.ElevCalib.OriginEast = Convert.ToDouble(ec.Item(ect).InnerText);
                        }
                        if (ec.Item(ect).Name.Equals("SlopeNorth"))
                        {
                            Project.CoordinateInfo.ElevCalib.SlopeNorth = Convert.ToDouble(ec.Item(ect).InnerText);
                        }
                        if (ec.Item(ect).Name.Equals("SlopeEast"))
                        {
                            Project.CoordinateInfo.ElevCalib.SlopeEast = Convert.ToDouble(ec.Item(ect).InnerText);
                        }
                        if (ec.Item(ect).Name.Equals("ElevationDifference"))
                        {
                            Project.CoordinateInfo.ElevCalib.ElevationDifference = Convert.ToDouble(ec.Item(ect).InnerText);
                        }
                    }
                }
                if (element.Name.Equals("GridFile"))
                {
                    XmlNodeList gf = element.ChildNodes;
                    for (int gft = 0; gft < gf.Count; gft++)
                    {
                        if (gf.Item(gft).Name.Equals("PlaneGridNorth"))
                        {
                            // Grid entries are stored as given, including empty text.
                            Project.CoordinateInfo.GridFiles.PlaneGridNorth = gf.Item(gft).InnerText;
                        }
                        if (gf.Item(gft).Name.Equals("PlaneGridEast"))
                        {
                            Project.CoordinateInfo.GridFiles.PlaneGridEast = gf.Item(gft).InnerText;
                        }
                        if (gf.Item(gft).Name.Equals("ElevationGrid"))
                        {
                            Project.CoordinateInfo.GridFiles.ElevationGrid = gf.Item(gft).InnerText;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
