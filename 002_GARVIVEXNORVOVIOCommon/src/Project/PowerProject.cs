using GARVIVEX.NORVOVIO.Common.Area.Power.Model;
using System;
using static System.AppBase;
using GARVIVEX.Common;

namespace GARVIVEX.NORVOVIO.Common.Project
{
    public class PowerProject : ProjectBase
    {
        private PowerItem _item;

        public PowerItem PowerDate
        {
            get { return this._item; }
        }

        /// <summary>
        /// Current power project
        /// </summary>
        public PowerProject CurrentProject { get; private set; }

        /// <summary>
        /// Create power file in designated path
        /// </summary>
        /// <param name="path">power file path</param>
        public override void Create(string path)
        {
            throw new System.NotImplementedException();
        }


        /// <summary>
        /// Open a power file, the file will be load to memory through this method
        /// </summary>
        /// <param name="path">power file path</param>
        /// <returns></returns>
        public override bool Open(string path)
        {
            this._item = PowerTranslator.LoadPowerFile(path);
            return this._item != null;
        }

        /// <summary>
        /// Save modify in memory to file buy old filepath
        /// </summary>
        /// <returns></returns>
        public override bool Save()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Save modify in memory to new power file and set new power file as current power file
        /// </summary>
        /// <param name="path">power file path</param>
        /// <returns></returns>
        public override bool SaveAs(string path)
        {
            return PowerTranslator.Save(path, this._item);
        }

        /// <summary>
        /// 合并数据
        /// </summary>
        /// <param name="mergeItem">要合并的PowerItem对象</param>
        /// <param name="dx">X方向偏移量</param>
        /// <param name="dy">Y方向偏移量</param>
        /// <param name="dh">H方向偏移量</param>
        /// <returns></returns>
        public bool MergeData(PowerItem mergeItem, double dx, double dy, double dh)
        {
            PowerItem item = PowerTranslator.MergePowerFile(this._item, mergeItem, dx, dy, dh);
            if (item != null)
            {
                this._item = item;
                return true;
            }
            return false;

        }

        /// <summary>
        /// 导出CSV文件
        /// </summary>
        /// <param name="electricpointPath">导线标准点CSV路径</param>
        /// <param name="towerpointPath">杆塔标准点CSV路径</param>
        /// <returns></returns>
        public bool ExportCSV(string electricpointPath, string towerpointPath)
        {
            if (this._item != null)
            {
                return PowerTranslator.ExportCSV(this._item, electricpointPath, towerpointPath);
            }
            return false;
        }

        /// <summary>
        /// 关闭当前power文件
        /// </summary>
        public override void Close()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// 生成KML文件
        /// </summary>
        /// <param name="filePath">生成的kml文件路径</param>
        /// <returns></returns>
        public bool GenerateKML(string filePath)
        {
            if (this._item != null)
            {
                return PowerTranslator.GenerateKML(this._item, filePath);
            }
            return false;
        }

        /// <summary>
        /// 生成KMZ文件
        /// </summary>
        /// <param name="filePath">生成的kml文件路径</param>
        /// <returns></returns>
        public bool GenerateKMZ(string filePath)
        {
            if (this._item != null)
            {
                return PowerTranslator.GenerateKMZ(this._item, filePath);
            }
            return false;
        }

        /// <summary>
        /// 导出结果文件
        /// </summary>
        /// <param name="folderPath">导出的结果文件文件夹路径</param>
        /// <returns></returns>
        public bool ExportResult(string folderPath)
        {
            if (this._item != null)
            {
                if (this._item.ProjectType == 0)
                {
                    return PowerTranslator.ExportSynevia(this._item, folderPath);
                }
                else if (this._item.ProjectType == 1)
                {
                    return PowerTranslator.ExportValsato(this._item, folderPath);
                }
            }

            return false;
        }

    }
}
