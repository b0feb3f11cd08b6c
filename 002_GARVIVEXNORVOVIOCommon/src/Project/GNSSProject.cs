/*
 * Manages a GNSS project stored as a folder holding three XML settings files: advanced settings,
 * network type and time model. Create makes sure the folder exists and builds fresh default
 * settings in memory without writing any files. Open reads the three files in order, and Save
 * writes them back in the same order, both under a configuration subpath of FullPath. Open and
 * Save stop at the first failing step, log any exception and report the outcome as a bool. Save
 * therefore depends on FullPath having been set by an earlier Create or Open.
 */
using System;
using static System.AppBase;
using System.IO;

using GARVIVEX.Common;


namespace GARVIVEX.NORVOVIO.Common.Project
{
    public class GNSSProject : ProjectBase
    {
        #region property
        public string FullPath { get; set; }

        public GNSSProjectAdvancedSetting AdvanceSetting { get; set; }

        public GNSSProjectNetType       NetWorkSetting { get; set; }

        public GNSSProjectTimeModel     TimeModel { get; set; }
        #endregion


        #region method

        /// <summary>
        /// 创建项目文件
        /// </summary>
        /// <param name="path"></param>
        public override void Create(string path)
        {
            // Runs first, so if the folder cannot be created, the thrown exception leaves FullPath
            // and the settings unchanged.
            MakeDirectoryStructure(path);

            FullPath = path;

            AdvanceSetting = new GNSSProjectAdvancedSetting();

            NetWorkSetting = new GNSSProjectNetType();

            TimeModel      = new GNSSProjectTimeModel();

        }

        /// <summary>
        /// 打开项目文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public override bool Open(string path)
        {
            bool enable = false;

            try
            {
                // Assigned before any loading, so FullPath changes even when Open later returns
                // false.
                FullPath = path;

                // Joined by plain concatenation rather than Path.Combine, so any separator between
                // the two parts must already be in path or the constant.
                string pathofConfiguration = path + Common.ConstantPath.ProjectConfigurationPath;
                if(FileUtils.CreateDirs(pathofConfiguration))
                {
                    string pathofAdvanceSetting = Path.Combine(pathofConfiguration, Common.ConstantPath.ProjectAdvanceSettingPath);

                    AdvanceSetting = (GNSSProjectAdvancedSetting)XmlSerializerUtil.LoadFromXml(pathofAdvanceSetting, typeof(GNSSProjectAdvancedSetting));
                    if (AdvanceSetting != null)
                    {
                        string pathofNetworkSetting = Path.Combine(pathofConfiguration, Common.ConstantPath.ProjectNetWorkSettingPath);

                        // Loaded only when the advanced settings came back non-null.
                        NetWorkSetting = (GNSSProjectNetType)XmlSerializerUtil.LoadFromXml(pathofNetworkSetting, typeof(GNSSProjectNetType));
                    }

                    if (NetWorkSetting != null)
                    {
                        string pathofTimeSetting = Path.Combine(pathofConfiguration, Common.ConstantPath.ProjectTimeSettingPath);

                        // Loaded only when NetWorkSetting is non-null at this point.
                        TimeModel = (GNSSProjectTimeModel)XmlSerializerUtil.LoadFromXml(pathofTimeSetting, typeof(GNSSProjectTimeModel));
                    }

                    if (TimeModel != null)
                    {
                        // Open succeeds only if the time model loaded as non-null. enable is set
                        // nowhere else in Open, so any exception yields false.
                        enable = true;
                    }
                }
            }
            catch (Exception msg)
            {
                // The exception is logged and not rethrown.
                Log.Error(msg);

            }

            return enable;
        }


        /// <summary>
        /// 保存项目文件
        /// </summary>
        /// <returns></returns>
        public override bool Save()
        {
            bool enable = false;

            try
            {
                string pathofConfiguration = FullPath + Common.ConstantPath.ProjectConfigurationPath;
                if (FileUtils.CreateDirs(pathofConfiguration))
                {
                    string pathofAdvanceSetting = Path.Combine(pathofConfiguration, Common.ConstantPath.ProjectAdvanceSettingPath);

                    // Each file is written only if the previous write returned true. If a write
                    // fails, files already written stay on disk and the method returns false.
                    enable = XmlSerializerUtil.SaveToXml(pathofAdvanceSetting, AdvanceSetting, typeof(GNSSProjectAdvancedSetting), null);
                    if (enable)
                    {
                        string pathofNetworkSetting = Path.Combine(pathofConfiguration, Common.ConstantPath.ProjectNetWorkSettingPath);

                        enable = XmlSerializerUtil.SaveToXml(pathofNetworkSetting, NetWorkSetting, typeof(GNSSProjectNetType), null);
                    }

                    if (enable)
                    {
                        string pathofTimeSetting = Path.Combine(pathofConfiguration, Common.ConstantPath.ProjectTimeSettingPath);

                        enable = XmlSerializerUtil.SaveToXml(pathofTimeSetting, TimeModel, typeof(GNSSProjectTimeModel), null);
                    }
                }
            }
            catch (Exception msg)
            {
                // The exception is logged and not rethrown.
                Log.Error(msg);
            }

            return enable;
        }

        /// <summary>
        /// 将当前文件另存为指定文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public override bool SaveAs(string path)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 关闭当前项目
        /// </summary>
        public override void Close()
        {
            throw new NotImplementedException();
        }




        /// <summary>
        /// 创建项目结构的目录
        /// </summary>
        /// <returns></returns>
        private void MakeDirectoryStructure(string path)
        {
            // An existing folder is accepted as is. Only a missing one is created, and a failed
            // creation throws ProjectCreateFolderException out of Create.
            if (!System.IO.Directory.Exists(path))
            {
                if (!FileUtils.CreateDirs(path))
                {
                    throw new ProjectCreateFolderException();
                }
            }
        }
        #endregion
    }
}
