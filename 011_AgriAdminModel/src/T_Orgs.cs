using System;

namespace AgriAdmin.Model
{
    public class  T_Orgs:GARVIVEX.Base.TreeBaseModel
    {
        /// <summary>
        /// 组织中心点坐标
        /// </summary>
        public string centerpoint { get; set; }
        /// <summary>
        /// 组织名称
        /// </summary>
        public string platname { get; set; }

        public string discription { get; set; }
        /// <summary>
        /// 组织区域范围
        /// </summary>
        public string boundary { get; set; }
        /// <summary>
        /// 子集是否拥有父集权限
        /// </summary>
        public Int16? inheritparent { get; set; }
        public int? coopcount {get;set;} 
    }
}
