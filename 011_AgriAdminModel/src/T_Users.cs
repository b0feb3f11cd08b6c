using System;

namespace AgriAdmin.Model
{
    public class T_Users : GARVIVEX.Base.BaseModel<int>
    {
        public string sysname { get; set; }
       
        /// <summary>
        /// 登录名
        /// </summary>
        public string username { get; set; }
       
        /// <summary>
        /// 用户密码
        /// </summary>
        public string passwords { get; set; }
       
        /// <summary>
        /// 性别
        /// 1--男
        /// 2--女
        /// </summary>
        public Int16? sex { get; set; }
       
        /// <summary>
        /// 民族
        /// </summary>
       public string nation { get; set; }
       
        /// <summary>
        /// 手机
        /// </summary>
        public string phoneno { get; set; }
      
        /// <summary>
        /// 最后一次登录时间
        /// </summary>
        public DateTime? lastlogtime { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? crttime { get; set; }
       
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? modtime { get; set; }
        /// <summary>
        /// 是否允许app登录
        /// 1--允许 0--不允许
        /// </summary>
        public Int16? isappuser { get; set; }
        public Int16? accounttype { get; set; }
        public Int16?  ispayment { get; set; }
        public decimal? payvalue { get; set; }
        public DateTime? paystarttime { get; set; }
        public DateTime? payendtime { get; set; }
        public string relation { get; set; }
        public string address { get; set; }
    }
}
