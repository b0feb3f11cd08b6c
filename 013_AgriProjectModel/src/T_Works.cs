/*
 * Holds one record of an agricultural machinery job, with cooperative and region ids, owner and
 * vehicle details, work type and time window, areas, fees, track text and two status flags. Each
 * value sits in a nullable private field behind a public get/set property, which stores and
 * returns it unchanged. Nothing here checks or derives any value, so any validation or calculation
 * is done by the code that fills or reads the object.
 */
using System;


namespace AgriProject.Model
{
    /// <summary>
    /// 实体类T_Works 。
    /// </summary>
    public class T_Works : GARVIVEX.Base.BaseModel<int>
    {
        
        #region Model

        /// <summary>
        /// Every backing field starts as null, so a new instance reports each id, amount and time
        /// as missing until it is set. The nullable types keep null apart from a real zero.
        /// </summary>
        private int? _orgid;
        /// <summary>
        /// 农机合作社
        /// </summary>
        public int? orgid
        {
            set{ _orgid=value;}
            get{return _orgid;}
        }
        /// <summary>
        /// The region ids are stored independently: setting one does not clear or check the others,
        /// so a county id can be held without any province or city id.
        /// </summary>
        private int? _provid;
        /// <summary>
        /// 省
        /// </summary>
        public int? provid
        {
            set{ _provid=value;}
            get{return _provid;}
        }
        private int? _cityid;
        /// <summary>
        /// 市
        /// </summary>
        public int? cityid
        {
            set{ _cityid=value;}
            get{return _cityid;}
        }
        private int? _countyid;
        /// <summary>
        /// 县
        /// </summary>
        public int? countyid
        {
            set{ _countyid=value;}
            get{return _countyid;}
        }
        private int? _townid;
        /// <summary>
        /// 镇
        /// </summary>
        public int? townid
        {
            set{ _townid=value;}
            get{return _townid;}
        }
        private string _ownplace;
        /// <summary>
        /// 业主地址
        /// </summary>
        public string ownplace
        {
            set{ _ownplace=value;}
            get{return _ownplace;}
        }
        private int? _machineid;
        /// <summary>
        /// 机械设备类型编号
        /// </summary>
        public int? machineid
        {
            set{ _machineid=value;}
            get{return _machineid;}
        }
        private string _machinetypetext;
        /// <summary>
        /// 机械设备类型
        /// </summary>
        public string machinetypetext
        {
            set{ _machinetypetext=value;}
            get{return _machinetypetext;}
        }
        /// <summary>
        /// machinetype is a 16-bit value, so it holds -32768 to 32767 or null. Nothing ties it to
        /// machineid or machinetypetext, which are set separately.
        /// </summary>
        private short? _machinetype;
        /// <summary>
        /// 机械设备编码
        /// </summary>
        public short? machinetype
        {
            set{ _machinetype=value;}
            get{return _machinetype;}
        }
        private string _carno;
        /// <summary>
        /// 拖拉机车牌号
        /// </summary>
        public string carno
        {
            set{ _carno=value;}
            get{return _carno;}
        }
        private string _phoneno;
        /// <summary>
        /// 业主联系电话
        /// </summary>
        public string phoneno
        {
            set{ _phoneno=value;}
            get{return _phoneno;}
        }
        private string _ownername;
        /// <summary>
        /// 业主
        /// </summary>
        public string ownername
        {
            set{ _ownername=value;}
            get{return _ownername;}
        }
        private short? _worktype;
        /// <summary>
        /// 作业类型
        /// </summary>
        public short? worktype
        {
            set{ _worktype=value;}
            get{return _worktype;}
        }
        /// <summary>
        /// The start and end times are never compared, so an end earlier than the start is stored
        /// as given.
        /// </summary>
        private DateTime? _starttime;
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? starttime
        {
            set{ _starttime=value;}
            get{return _starttime;}
        }
        private DateTime? _endtime;
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? endtime
        {
            set{ _endtime=value;}
            get{return _endtime;}
        }
        private string _workpositon;
        /// <summary>
        /// 作业位置
        /// </summary>
        public string workpositon
        {
            set{ _workpositon=value;}
            get{return _workpositon;}
        }
        /// <summary>
        /// Areas are kept as decimal, so a work area of 12.5 and a qualified area of 10 are held
        /// exactly, without binary rounding.
        /// </summary>
        private decimal? _workarea;
        /// <summary>
        /// 作业面积
        /// </summary>
        public decimal? workarea
        {
            set{ _workarea=value;}
            get{return _workarea;}
        }
        private decimal? _qualifiedarea;
        /// <summary>
        /// 合格面积
        /// </summary>
        public decimal? qualifiedarea
        {
            set{ _qualifiedarea=value;}
            get{return _qualifiedarea;}
        }
        /// <summary>
        /// qualifiedscale is not derived from the two areas. With the values above, it stays null
        /// unless a caller computes a ratio such as 10 / 12.5 = 0.8 and stores it.
        /// </summary>
        private decimal? _qualifiedscale;
        /// <summary>
        /// 合格率
        /// </summary>
        public decimal? qualifiedscale
        {
            set{ _qualifiedscale=value;}
            get{return _qualifiedscale;}
        }
        private decimal? _workhour;
        /// <summary>
        /// 作业时长
        /// </summary>
        public decimal? workhour
        {
            set{ _workhour=value;}
            get{return _workhour;}
        }
        private decimal? _subsidy;
        /// <summary>
        /// 补贴金额
        /// </summary>
        public decimal? subsidy
        {
            set{ _subsidy=value;}
            get{return _subsidy;}
        }
        private decimal? _workfee;
        /// <summary>
        /// 作业费用
        /// </summary>
        public decimal? workfee
        {
            set{ _workfee=value;}
            get{return _workfee;}
        }
        /// <summary>
        /// sumfee is likewise only stored, and setting subsidy or workfee does not update it.
        /// </summary>
        private decimal? _sumfee;
        /// <summary>
        /// 合计费用
        /// </summary>
        public decimal? sumfee
        {
            set{ _sumfee=value;}
            get{return _sumfee;}
        }
        /// <summary>
        /// workpoint and workpolygon hold raw text that the class never parses, so their format is
        /// fixed by whatever code writes and reads them.
        /// </summary>
        private string _workpoint;
        /// <summary>
        /// 质量检查统计
        /// </summary>
        public string workpoint
        {
            set{ _workpoint=value;}
            get{return _workpoint;}
        }
        private string _workpolygon;
        /// <summary>
        /// 作业轨迹点
        /// </summary>
        public string workpolygon
        {
            set{ _workpolygon=value;}
            get{return _workpolygon;}
        }
        /// <summary>
        /// crttime is not filled in when the object is constructed, and it stays null until
        /// assigned.
        /// </summary>
        private DateTime? _crttime;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? crttime
        {
            set{ _crttime=value;}
            get{return _crttime;}
        }
        private string _policyvalue;
        /// <summary>
        /// 补贴项目及标准
        /// </summary>
        public string policyvalue
        {
            set{ _policyvalue=value;}
            get{return _policyvalue;}
        }
        /// <summary>
        /// Both flags are short rather than bool, so besides null any value in the short range can
        /// be stored. The class attaches no meaning to particular values.
        /// </summary>
        private short? _iscompliance;
        /// <summary>
        /// 是否合规
        /// </summary>
        public short? iscompliance
        {
            set{ _iscompliance=value;}
            get{return _iscompliance;}
        }
        private short? _ispassed;
        /// <summary>
        /// 是否通过
        /// </summary>
        public short? ispassed
        {
            set{ _ispassed=value;}
            get{return _ispassed;}
        }
        #endregion Model

    }
}
