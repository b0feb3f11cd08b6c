/*
 * Holds ten fixed tables that map integer codes to display labels and answers three lookups on
 * them: every label of a table, the label for a code, and the code for a label. The tables form
 * two sets of five, one set for each dataType value (0 or 1), with one table per supported
 * POINT_TYPE_MATTER category. The constructor fills all ten once, and after that the public
 * methods only read them, so one instance can serve any number of queries. Each public method
 * branches on dataType, casts pointType to the enum and switches on it. When either choice matches
 * no table, it returns an empty list, an empty string or -1.
 */
using GARVIVEX.NORVOVIO.Common.Area.Power.Enum;
using System.Collections.Generic;

namespace GARVIVEX.NORVOVIO.Common.Area.Power.Model.Config
{

    /// <summary>
    /// Every public method picks its table from the same (dataType, pointType) pair. A label from
    /// GetStringList or GetCodeName turns back into its code through GetCodeKey only if the caller
    /// passes that same pair again.
    /// </summary>
    public class CodeMap
    {
        /// <summary>
        /// Tables for dataType 0, named with the SyneVia suffix; the public methods read them only
        /// in their dataType == 0 branch. Each starts empty here and is filled by one Init method
        /// called from the constructor.
        /// </summary>
        private Dictionary<int, string> _yidianNoteAcrossFeatureSyneVia = new Dictionary<int, string>();
        private Dictionary<int, string> _yidianLuHeTangFangSyneVia = new Dictionary<int, string>();
        private Dictionary<int, string> _erdianLuHeTangFangSyneVia = new Dictionary<int, string>();
        private Dictionary<int, string> _sandianFangSyneVia = new Dictionary<int, string>();
        private Dictionary<int, string> _auxiliaryPointSynevia = new Dictionary<int, string>();
        /// <summary>
        /// Tables for dataType 1, named with the Valsato suffix, paired one to one with the five
        /// fields above and read only in the dataType == 1 branch. Paired tables often use
        /// different key ranges, for example 30–89 against 201–228 for the across-feature pair, so
        /// a code means something only together with its dataType.
        /// </summary>
        private Dictionary<int, string> _yidianNoteAcrossFeatureValsato = new Dictionary<int, string>();
        private Dictionary<int, string> _yidianLuHeTangFangValsato = new Dictionary<int, string>();
        private Dictionary<int, string> _erdianLuHeTangFangValsato = new Dictionary<int, string>();
        private Dictionary<int, string> _sandianFangValsato = new Dictionary<int, string>();
        private Dictionary<int, string> _auxiliaryPointValsato = new Dictionary<int, string>();
        /// <summary>
        /// Runs the five Init methods, each filling one SyneVia table and its Valsato partner.
        /// Their order does not matter because no Init method reads another's table. All five must
        /// have run before any lookup, since the public methods treat a missing entry as no match
        /// rather than as an error.
        /// </summary>
        public CodeMap()
        {
            // Each call writes only its own two fields, so adding a category means adding a pair
            // of fields, one Init method here, and a case in each of the three public methods.
            InitYidianNotAcrossFeature();
            InitYidianLuHeTangFang();
            InitErdianLuHeTangFang();
            InitSandianFang();
            InitAuxiliaryPoint();
        }

        /// <summary>
        /// Fills the pair used for POINT_TYPE_MATTER.NOTED_ACROSS_FEATURE. The dataType 0 keys run
        /// from 30 to 89 with gaps: 48, 60, 69, 70, 73–80 and 85–87 are absent. The dataType 1 keys
        /// run from 201 to 228 with no gaps.
        /// </summary>
        private void InitYidianNotAcrossFeature()
        {
            // Clear comes before the Adds because Dictionary.Add throws ArgumentException when the
            // key is already present. Emptying the table first means a second call rebuilds it
            // instead of failing on the first key.
            _yidianNoteAcrossFeatureSyneVia.Clear();
            // Labels in this table begin with the key and three hyphens, so key 31 maps to
            // "31---380v". GetCodeKey compares whole strings, so a caller must pass "31---380v",
            // not "380v", to get 31 back.
            _yidianNoteAcrossFeatureSyneVia.Add(30, "30---220v");
            _yidianNoteAcrossFeatureSyneVia.Add(31, "31---380v");
            _yidianNoteAcrossFeatureSyneVia.Add(32, "32---10kv");
            _yidianNoteAcrossFeatureSyneVia.Add(33, "33---35kv");
            _yidianNoteAcrossFeatureSyneVia.Add(34, "34---110kv");
            _yidianNoteAcrossFeatureSyneVia.Add(35, "35---220kv");
            _yidianNoteAcrossFeatureSyneVia.Add(36, "36---330kv");
            _yidianNoteAcrossFeatureSyneVia.Add(37, "37---500kv");
            _yidianNoteAcrossFeatureSyneVia.Add(38, "38---66kv");
            _yidianNoteAcrossFeatureSyneVia.Add(39, "39---154kv");
            _yidianNoteAcrossFeatureSyneVia.Add(40, "40---通信线");
            _yidianNoteAcrossFeatureSyneVia.Add(41, "41---一级通信线");
            _yidianNoteAcrossFeatureSyneVia.Add(42, "42---二级通信线");
            _yidianNoteAcrossFeatureSyneVia.Add(43, "43---三级通信线");
            _yidianNoteAcrossFeatureSyneVia.Add(44, "44---四级通信线");
            _yidianNoteAcrossFeatureSyneVia.Add(45, "45---渡槽");
            _yidianNoteAcrossFeatureSyneVia.Add(46, "46---索道");
            _yidianNoteAcrossFeatureSyneVia.Add(47, "47---特殊管道");
            // Key 48 is never added between 47 and 49, so GetCodeName(0, NOTED_ACROSS_FEATURE, 48)
            // returns an empty string rather than a neighbouring label.
            _yidianNoteAcrossFeatureSyneVia.Add(49, "49---架空光缆");
            _yidianNoteAcrossFeatureSyneVia.Add(50, "50---地下通讯电缆");
            _yidianNoteAcrossFeatureSyneVia.Add(51, "51---地下电缆380v");
            _yidianNoteAcrossFeatureSyneVia.Add(52, "52---地下电缆10kv");
            _yidianNoteAcrossFeatureSyneVia.Add(53, "53---地下电缆35kv");
            _yidianNoteAcrossFeatureSyneVia.Add(54, "54---地下电缆110kv");
            _yidianNoteAcrossFeatureSyneVia.Add(55, "55---架空管道");
            _yidianNoteAcrossFeatureSyneVia.Add(56, "56---架空管道：气管");
            _yidianNoteAcrossFeatureSyneVia.Add(57, "57---架空管道：水管");
            _yidianNoteAcrossFeatureSyneVia.Add(58, "58---架空管道：油管");
            _yidianNoteAcrossFeatureSyneVia.Add(59, "59---架空管道：污管");
            _yidianNoteAcrossFeatureSyneVia.Add(61, "61---地下管道");
            _yidianNoteAcrossFeatureSyneVia.Add(62, "62---地下电缆");
            _yidianNoteAcrossFeatureSyneVia.Add(63, "63---通航河流");
            _yidianNoteAcrossFeatureSyneVia.Add(64, "64---不通航河流");
            _yidianNoteAcrossFeatureSyneVia.Add(65, "65---地下油管");
            _yidianNoteAcrossFeatureSyneVia.Add(66, "66---地下天然气管");
            _yidianNoteAcrossFeatureSyneVia.Add(67, "67---地下光缆");
            _yidianNoteAcrossFeatureSyneVia.Add(68, "68---地下水管");
            _yidianNoteAcrossFeatureSyneVia.Add(71, "71---铁路");
            _yidianNoteAcrossFeatureSyneVia.Add(72, "72---非标准铁路");
            _yidianNoteAcrossFeatureSyneVia.Add(81, "81---ⅰ级公路");
            _yidianNoteAcrossFeatureSyneVia.Add(82, "82---ⅱ级公路");
            _yidianNoteAcrossFeatureSyneVia.Add(83, "83---ⅲ级公路");
            _yidianNoteAcrossFeatureSyneVia.Add(84, "84---ⅳ级公路");
            _yidianNoteAcrossFeatureSyneVia.Add(88, "88---跨围墙");
            _yidianNoteAcrossFeatureSyneVia.Add(89, "89---跨行树");

            // The dataType 1 labels keep the key-prefix form but write voltages in upper case, for
            // example "210---380V". GetCodeKey uses ==, which is case-sensitive, so looking up the
            // dataType 0 label "31---380v" under dataType 1 finds nothing and returns -1.
            _yidianNoteAcrossFeatureValsato.Clear();
            _yidianNoteAcrossFeatureValsato.Add(201, "201---通讯线");
            _yidianNoteAcrossFeatureValsato.Add(202, "202---一级通讯线");
            _yidianNoteAcrossFeatureValsato.Add(203, "203---二级通讯线");
            _yidianNoteAcrossFeatureValsato.Add(204, "204---三级通讯线");
            _yidianNoteAcrossFeatureValsato.Add(205, "205---四级通讯线");
            _yidianNoteAcrossFeatureValsato.Add(206, "206---地下光缆");
            _yidianNoteAcrossFeatureValsato.Add(207, "207---架空光缆");
            _yidianNoteAcrossFeatureValsato.Add(208, "208---地下通讯线");
            _yidianNoteAcrossFeatureValsato.Add(209, "209---220V");
            _yidianNoteAcrossFeatureValsato.Add(210, "210---380V");
            _yidianNoteAcrossFeatureValsato.Add(211, "211---10KV");
            _yidianNoteAcrossFeatureValsato.Add(212, "212---110KV");
            _yidianNoteAcrossFeatureValsato.Add(213, "213---220KV");
            _yidianNoteAcrossFeatureValsato.Add(214, "214---330KV");
            _yidianNoteAcrossFeatureValsato.Add(215, "215---500KV");
            _yidianNoteAcrossFeatureValsato.Add(216, "216---750KV");
            _yidianNoteAcrossFeatureValsato.Add(217, "217---66KV");
            _yidianNoteAcrossFeatureValsato.Add(218, "218---154KV");
            _yidianNoteAcrossFeatureValsato.Add(219, "219---电力边");
            _yidianNoteAcrossFeatureValsato.Add(220, "220---地下电力线");
            _yidianNoteAcrossFeatureValsato.Add(221, "221---35KV");
            _yidianNoteAcrossFeatureValsato.Add(222, "222---标准铁路");
            _yidianNoteAcrossFeatureValsato.Add(223, "223---非标准铁路");
            _yidianNoteAcrossFeatureValsato.Add(224, "224---高速公路");
            _yidianNoteAcrossFeatureValsato.Add(225, "225---一级公路");
            _yidianNoteAcrossFeatureValsato.Add(226, "226---二级公路");
            _yidianNoteAcrossFeatureValsato.Add(227, "227---三级公路");
            _yidianNoteAcrossFeatureValsato.Add(228, "228---四级公路");
        }

        /// <summary>
        /// Fills the pair used for POINT_TYPE_MATTER.YIDIANCE_LU_DENG. These labels put the key in
        /// parentheses at the end, for example key 184 gives "公路(184)", instead of the key-prefix
        /// form of the across-feature tables.
        /// </summary>
        private void InitYidianLuHeTangFang()
        {
            // Cleared before filling for the same reason as the across-feature table: a repeated
            // call refills rather than throwing on its first duplicate key.
            _yidianLuHeTangFangSyneVia.Clear();
            // Key 0 is a real code in this table, so callers cannot use 0 to mean "no code".
            // GetCodeKey signals a miss with -1, not 0.
            _yidianLuHeTangFangSyneVia.Add(0, "单笔实线(0)");
            _yidianLuHeTangFangSyneVia.Add(1, "水下等高线(1)");
            _yidianLuHeTangFangSyneVia.Add(2, "虚线(2)");
            _yidianLuHeTangFangSyneVia.Add(3, "点画线(3)");
            _yidianLuHeTangFangSyneVia.Add(7, "水边线(7)");
            _yidianLuHeTangFangSyneVia.Add(10, "中心断面虚线(10)");
            _yidianLuHeTangFangSyneVia.Add(11, "中心断面粗线(11)");
            _yidianLuHeTangFangSyneVia.Add(12, "左边线专用细虚线(12)");
            _yidianLuHeTangFangSyneVia.Add(13, "右边线专用细点划线(13)");
            _yidianLuHeTangFangSyneVia.Add(14, "纵断面实线(14)");
            _yidianLuHeTangFangSyneVia.Add(15, "细虚线(15)");
            _yidianLuHeTangFangSyneVia.Add(16, "细点划线(16)");
            _yidianLuHeTangFangSyneVia.Add(17, "分偏断面线(17)");
            _yidianLuHeTangFangSyneVia.Add(18, "竖直的虚线(18)");
            _yidianLuHeTangFangSyneVia.Add(19, "跨越窄道路在断面图上的虚线(19)");
            _yidianLuHeTangFangSyneVia.Add(20, "河水虚线(20)");
            _yidianLuHeTangFangSyneVia.Add(21, "断面围墙(21)");
            _yidianLuHeTangFangSyneVia.Add(22, "钻孔(22)");
            _yidianLuHeTangFangSyneVia.Add(173, "大坎沟(173)");
            _yidianLuHeTangFangSyneVia.Add(175, "小坎沟(175)");
            _yidianLuHeTangFangSyneVia.Add(183, "大坎路(183)");
            _yidianLuHeTangFangSyneVia.Add(184, "公路(184)");
            _yidianLuHeTangFangSyneVia.Add(185, "小坎路(185)");
            _yidianLuHeTangFangSyneVia.Add(186, "乡道（186）");
            _yidianLuHeTangFangSyneVia.Add(191, "双线沟(191)");
            _yidianLuHeTangFangSyneVia.Add(201, "房屋(201)");
            _yidianLuHeTangFangSyneVia.Add(203, "棚房(203)");
            _yidianLuHeTangFangSyneVia.Add(206, "建筑中房屋(206)");
            _yidianLuHeTangFangSyneVia.Add(211, "温室(211)");
            _yidianLuHeTangFangSyneVia.Add(212, "菜窑(212)");
            _yidianLuHeTangFangSyneVia.Add(213, "花房(213)");
            _yidianLuHeTangFangSyneVia.Add(317, "散坟(317)");
            // Key 408 is also in this category's dataType 1 table, with a different label.
            // GetCodeName(0, YIDIANCE_LU_DENG, 408) and GetCodeName(1, YIDIANCE_LU_DENG, 408)
            // therefore return different strings, because each lookup searches only one table.
            _yidianLuHeTangFangSyneVia.Add(408, "铁路(408)");
            _yidianLuHeTangFangSyneVia.Add(710, "宁波路(710)");
            _yidianLuHeTangFangSyneVia.Add(904, "窄垄(904)");
            _yidianLuHeTangFangSyneVia.Add(905, "宽垄(905)");
            _yidianLuHeTangFangSyneVia.Add(906, "单垄(906)");
            _yidianLuHeTangFangSyneVia.Add(914, "右加固的坎(914)");
            _yidianLuHeTangFangSyneVia.Add(915, "右未加固坎(915)");
            _yidianLuHeTangFangSyneVia.Add(937, "左加固的坎(937)");
            _yidianLuHeTangFangSyneVia.Add(938, "左未加固坎(938)");
            _yidianLuHeTangFangSyneVia.Add(1000, "塘(1000)");

            // The dataType 1 table for this category uses keys 401–408, 501–505, 601–614, 701–719,
            // 721 and 1067. Two of them, 408 and 710, also appear in the dataType 0 table with
            // unrelated labels.
            _yidianLuHeTangFangValsato.Clear();
            _yidianLuHeTangFangValsato.Add(401, "一般房屋(401)");
            _yidianLuHeTangFangValsato.Add(402, "棚房(402)");
            _yidianLuHeTangFangValsato.Add(403, "建筑中的房屋(403)");
            _yidianLuHeTangFangValsato.Add(404, "学校(404)");
            _yidianLuHeTangFangValsato.Add(405, "医院(405)");
            _yidianLuHeTangFangValsato.Add(406, "庙宇(406)");
            _yidianLuHeTangFangValsato.Add(407, "土地庙(407)");
            _yidianLuHeTangFangValsato.Add(408, "教堂(408)");
            _yidianLuHeTangFangValsato.Add(501, "水塘(501)");
            _yidianLuHeTangFangValsato.Add(502, "湖泊(502)");
            _yidianLuHeTangFangValsato.Add(503, "储水池、水窖(503)");
            _yidianLuHeTangFangValsato.Add(504, "水井(504)");
            _yidianLuHeTangFangValsato.Add(505, "粪池、沙地(505)");
            _yidianLuHeTangFangValsato.Add(601, "冰面高程(601)");
            _yidianLuHeTangFangValsato.Add(602, "常年洪水线(602)");
            _yidianLuHeTangFangValsato.Add(603, "多年平均低水位(603)");
            _yidianLuHeTangFangValsato.Add(604, "其他水位(604)");
            _yidianLuHeTangFangValsato.Add(605, "五年一遇洪水线(605)");
            _yidianLuHeTangFangValsato.Add(606, "最高航行水位(606)");
            _yidianLuHeTangFangValsato.Add(607, "最高洪水线(607)");
            _yidianLuHeTangFangValsato.Add(608, "最高设计航行水位(608)");
            _yidianLuHeTangFangValsato.Add(609, "大坎沟(609)");
            _yidianLuHeTangFangValsato.Add(610, "小坎沟(610)");
            _yidianLuHeTangFangValsato.Add(611, "沟渠(611)");
            _yidianLuHeTangFangValsato.Add(612, "双线河(612)");
            _yidianLuHeTangFangValsato.Add(613, "沟延长线2(613)");
            _yidianLuHeTangFangValsato.Add(614, "干沟(614)");
            _yidianLuHeTangFangValsato.Add(701, "公路(701)");
            _yidianLuHeTangFangValsato.Add(702, "小坎路(702)");
            _yidianLuHeTangFangValsato.Add(703, "乡村道(703)");
            _yidianLuHeTangFangValsato.Add(704, "铁路（依比例尺）(704)");
            _yidianLuHeTangFangValsato.Add(705, "铁路（不依比例尺）(705)");
            _yidianLuHeTangFangValsato.Add(706, "电气化铁路(706)");
            _yidianLuHeTangFangValsato.Add(707, "窄轨铁路（依比例尺）(707)");
            _yidianLuHeTangFangValsato.Add(708, "窄轨铁路（不依比例尺）(708)");
            _yidianLuHeTangFangValsato.Add(709, "轻便铁路(依比例尺)(709)");
            _yidianLuHeTangFangValsato.Add(710, "轻便铁路（不依比例尺）(710)");
            _yidianLuHeTangFangValsato.Add(711, "缆车轨道（依比例尺）(711)");
            _yidianLuHeTangFangValsato.Add(712, "建筑中的铁路(712)");
            _yidianLuHeTangFangValsato.Add(713, "建筑中的铁路（不依比例尺）(713)");
            _yidianLuHeTangFangValsato.Add(714, "建筑中的公路(714)");
            _yidianLuHeTangFangValsato.Add(715, "简易公路(715)");
            _yidianLuHeTangFangValsato.Add(716, "乡村路（不依比例尺）(716)");
            _yidianLuHeTangFangValsato.Add(717, "小路(717)");
            _yidianLuHeTangFangValsato.Add(718, "乡村路（依比例尺）(718)");
            _yidianLuHeTangFangValsato.Add(719, "田间道(719)");
            _yidianLuHeTangFangValsato.Add(721, "路(721)");
            _yidianLuHeTangFangValsato.Add(1067, "钻孔(1067)");
        }

        /// <summary>
        /// Fills the pair used for POINT_TYPE_MATTER.ERDIANCE_LU_DENG with the same keys and labels
        /// as the YIDIANCE_LU_DENG pair, but in separate dictionary objects. Editing one of the two
        /// Init methods therefore changes only its own category.
        /// </summary>
        private void InitErdianLuHeTangFang()
        {
            // Clearing first makes a repeated call rebuild this table instead of hitting Add's
            // duplicate-key exception.
            _erdianLuHeTangFangSyneVia.Clear();
            _erdianLuHeTangFangSyneVia.Add(0, "单笔实线(0)");
            _erdianLuHeTangFangSyneVia.Add(1, "水下等高线(1)");
            _erdianLuHeTangFangSyneVia.Add(2, "虚线(2)");
            _erdianLuHeTangFangSyneVia.Add(3, "点画线(3)");
            _erdianLuHeTangFangSyneVia.Add(7, "水边线(7)");
            _erdianLuHeTangFangSyneVia.Add(10, "中心断面虚线(10)");
            _erdianLuHeTangFangSyneVia.Add(11, "中心断面粗线(11)");
            _erdianLuHeTangFangSyneVia.Add(12, "左边线专用细虚线(12)");
            _erdianLuHeTangFangSyneVia.Add(13, "右边线专用细点划线(13)");
            _erdianLuHeTangFangSyneVia.Add(14, "纵断面实线(14)");
            _erdianLuHeTangFangSyneVia.Add(15, "细虚线(15)");
            _erdianLuHeTangFangSyneVia.Add(16, "细点划线(16)");
            _erdianLuHeTangFangSyneVia.Add(17, "分偏断面线(17)");
            _erdianLuHeTangFangSyneVia.Add(18, "竖直的虚线(18)");
            _erdianLuHeTangFangSyneVia.Add(19, "跨越窄道路在断面图上的虚线(19)");
            _erdianLuHeTangFangSyneVia.Add(20, "河水虚线(20)");
            _erdianLuHeTangFangSyneVia.Add(21, "断面围墙(21)");
            _erdianLuHeTangFangSyneVia.Add(22, "钻孔(22)");
            _erdianLuHeTangFangSyneVia.Add(173, "大坎沟(173)");
            _erdianLuHeTangFangSyneVia.Add(175, "小坎沟(175)");
            _erdianLuHeTangFangSyneVia.Add(183, "大坎路(183)");
            _erdianLuHeTangFangSyneVia.Add(184, "公路(184)");
            _erdianLuHeTangFangSyneVia.Add(185, "小坎路(185)");
            _erdianLuHeTangFangSyneVia.Add(186, "乡道（186）");
            _erdianLuHeTangFangSyneVia.Add(191, "双线沟(191)");
            _erdianLuHeTangFangSyneVia.Add(201, "房屋(201)");
            _erdianLuHeTangFangSyneVia.Add(203, "棚房(203)");
            _erdianLuHeTangFangSyneVia.Add(206, "建筑中房屋(206)");
            _erdianLuHeTangFangSyneVia.Add(211, "温室(211)");
            _erdianLuHeTangFangSyneVia.Add(212, "菜窑(212)");
            _erdianLuHeTangFangSyneVia.Add(213, "花房(213)");
            _erdianLuHeTangFangSyneVia.Add(317, "散坟(317)");
            _erdianLuHeTangFangSyneVia.Add(408, "铁路(408)");
            _erdianLuHeTangFangSyneVia.Add(710, "宁波路(710)");
            _erdianLuHeTangFangSyneVia.Add(904, "窄垄(904)");
            _erdianLuHeTangFangSyneVia.Add(905, "宽垄(905)");
            _erdianLuHeTangFangSyneVia.Add(906, "单垄(906)");
            _erdianLuHeTangFangSyneVia.Add(914, "右加固的坎(914)");
            _erdianLuHeTangFangSyneVia.Add(915, "右未加固坎(915)");
            _erdianLuHeTangFangSyneVia.Add(937, "左加固的坎(937)");
            _erdianLuHeTangFangSyneVia.Add(938, "左未加固坎(938)");
            _erdianLuHeTangFangSyneVia.Add(1000, "塘(1000)");

            // Same keys and labels as _yidianLuHeTangFangValsato. For example, GetCodeName(1,
            // ERDIANCE_LU_DENG, 704) and GetCodeName(1, YIDIANCE_LU_DENG, 704) return the same
            // text.
            _erdianLuHeTangFangValsato.Clear();
            _erdianLuHeTangFangValsato.Add(401, "一般房屋(401)");
            _erdianLuHeTangFangValsato.Add(402, "棚房(402)");
            _erdianLuHeTangFangValsato.Add(403, "建筑中的房屋(403)");
            _erdianLuHeTangFangValsato.Add(404, "学校(404)");
            _erdianLuHeTangFangValsato.Add(405, "医院(405)");
            _erdianLuHeTangFangValsato.Add(406, "庙宇(406)");
            _erdianLuHeTangFangValsato.Add(407, "土地庙(407)");
            _erdianLuHeTangFangValsato.Add(408, "教堂(408)");
            _erdianLuHeTangFangValsato.Add(501, "水塘(501)");
            _erdianLuHeTangFangValsato.Add(502, "湖泊(502)");
            _erdianLuHeTangFangValsato.Add(503, "储水池、水窖(503)");
            _erdianLuHeTangFangValsato.Add(504, "水井(504)");
            _erdianLuHeTangFangValsato.Add(505, "粪池、沙地(505)");
            _erdianLuHeTangFangValsato.Add(601, "冰面高程(601)");
            _erdianLuHeTangFangValsato.Add(602, "常年洪水线(602)");
            _erdianLuHeTangFangValsato.Add(603, "多年平均低水位(603)");
            _erdianLuHeTangFangValsato.Add(604, "其他水位(604)");
            _erdianLuHeTangFangValsato.Add(605, "五年一遇洪水线(605)");
            _erdianLuHeTangFangValsato.Add(606, "最高航行水位(606)");
            _erdianLuHeTangFangValsato.Add(607, "最高洪水线(607)");
            _erdianLuHeTangFangValsato.Add(608, "最高设计航行水位(608)");
            _erdianLuHeTangFangValsato.Add(609, "大坎沟(609)");
            _erdianLuHeTangFangValsato.Add(610, "小坎沟(610)");
            _erdianLuHeTangFangValsato.Add(611, "沟渠(611)");
            _erdianLuHeTangFangValsato.Add(612, "双线河(612)");
            _erdianLuHeTangFangValsato.Add(613, "沟延长线2(613)");
            _erdianLuHeTangFangValsato.Add(614, "干沟(614)");
            _erdianLuHeTangFangValsato.Add(701, "公路(701)");
            _erdianLuHeTangFangValsato.Add(702, "小坎路(702)");
            _erdianLuHeTangFangValsato.Add(703, "乡村道(703)");
            _erdianLuHeTangFangValsato.Add(704, "铁路（依比例尺）(704)");
            _erdianLuHeTangFangValsato.Add(705, "铁路（不依比例尺）(705)");
            _erdianLuHeTangFangValsato.Add(706, "电气化铁路(706)");
            _erdianLuHeTangFangValsato.Add(707, "窄轨铁路（依比例尺）(707)");
            _erdianLuHeTangFangValsato.Add(708, "窄轨铁路（不依比例尺）(708)");
            _erdianLuHeTangFangValsato.Add(709, "轻便铁路(依比例尺)(709)");
            _erdianLuHeTangFangValsato.Add(710, "轻便铁路（不依比例尺）(710)");
            _erdianLuHeTangFangValsato.Add(711, "缆车轨道（依比例尺）(711)");
            _erdianLuHeTangFangValsato.Add(712, "建筑中的铁路(712)");
            _erdianLuHeTangFangValsato.Add(713, "建筑中的铁路（不依比例尺）(713)");
            _erdianLuHeTangFangValsato.Add(714, "建筑中的公路(714)");
            _erdianLuHeTangFangValsato.Add(715, "简易公路(715)");
            _erdianLuHeTangFangValsato.Add(716, "乡村路（不依比例尺）(716)");
            _erdianLuHeTangFangValsato.Add(717, "小路(717)");
            _erdianLuHeTangFangValsato.Add(718, "乡村路（依比例尺）(718)");
            _erdianLuHeTangFangValsato.Add(719, "田间道(719)");
            _erdianLuHeTangFangValsato.Add(721, "路(721)");
            _erdianLuHeTangFangValsato.Add(1067, "钻孔(1067)");
        }

        /// <summary>
        /// Fills the pair used for POINT_TYPE_MATTER.SANDIANCE_FANG. Its six dataType 0 entries
        /// repeat keys 201–213 of the YIDIANCE_LU_DENG dataType 0 table with identical labels. Its
        /// eight dataType 1 entries repeat keys 401–408 of that category's dataType 1 table.
        /// </summary>
        private void InitSandianFang()
        {
            // A key outside these six, such as 184, misses here even though the YIDIANCE_LU_DENG
            // table has it, so GetCodeName(0, SANDIANCE_FANG, 184) returns an empty string.
            _sandianFangSyneVia.Clear();
            _sandianFangSyneVia.Add(201, "房屋(201)");
            _sandianFangSyneVia.Add(203, "棚房(203)");
            _sandianFangSyneVia.Add(206, "建筑中房屋(206)");
            _sandianFangSyneVia.Add(211, "温室(211)");
            _sandianFangSyneVia.Add(212, "菜窑(212)");
            _sandianFangSyneVia.Add(213, "花房(213)");

            // Key 401 resolves only under dataType 1. Under dataType 0 this category holds only
            // the keys from 201 to 213, so GetCodeName(0, SANDIANCE_FANG, 401) returns an empty
            // string.
            _sandianFangValsato.Clear();
            _sandianFangValsato.Add(401, "一般房屋(401)");
            _sandianFangValsato.Add(402, "棚房(402)");
            _sandianFangValsato.Add(403, "建筑中的房屋(403)");
            _sandianFangValsato.Add(404, "学校(404)");
            _sandianFangValsato.Add(405, "医院(405)");
            _sandianFangValsato.Add(406, "庙宇(406)");
            _sandianFangValsato.Add(407, "土地庙(407)");
            _sandianFangValsato.Add(408, "教堂(408)");
        }

        /// <summary>
        /// Fills the pair used for POINT_TYPE_MATTER.AUXILIARY_POINT, the largest pair. The
        /// dataType 0 keys span 13–998 and the dataType 1 keys span 801–1066. Several keys from
        /// other categories reappear here with other labels, for example 937 and 938 mean different
        /// things here than in the YIDIANCE_LU_DENG table.
        /// </summary>
        private void InitAuxiliaryPoint()
        {
            // Emptied before filling so that a second call does not throw on its first duplicate
            // key.
            _auxiliaryPointSynevia.Clear();
            _auxiliaryPointSynevia.Add(13, "中心断面点(13)");
            _auxiliaryPointSynevia.Add(21, "左边线点(21)");
            _auxiliaryPointSynevia.Add(31, "右边线点(31)");
            _auxiliaryPointSynevia.Add(40, "围墙顶点(40)");
            _auxiliaryPointSynevia.Add(41, "跨越线顶点(41)");
            _auxiliaryPointSynevia.Add(42, "边线杆顶(42)");
            _auxiliaryPointSynevia.Add(43, "危险点（43）");
            _auxiliaryPointSynevia.Add(44, "左风偏点(44)");
            _auxiliaryPointSynevia.Add(45, "右风偏点(45)");
            _auxiliaryPointSynevia.Add(46, "电线跨越边线顶点(46)");
            _auxiliaryPointSynevia.Add(47, "电线跨越中心断面电杆定点(47)");
            _auxiliaryPointSynevia.Add(48, "房角点(48)");
            _auxiliaryPointSynevia.Add(51, "补测的中心断面点(51)");
            _auxiliaryPointSynevia.Add(52, "补测的左断面点(52)");
            _auxiliaryPointSynevia.Add(53, "补测的右断面点(53)");
            _auxiliaryPointSynevia.Add(60, "前视沟边点(60)");
            _auxiliaryPointSynevia.Add(66, "后视山坡点(66)");
            _auxiliaryPointSynevia.Add(70, "后视沟边点(70)");
            _auxiliaryPointSynevia.Add(76, "前视山坡点(76)");
            _auxiliaryPointSynevia.Add(80, "中线桩(80)");
            _auxiliaryPointSynevia.Add(89, "点房顶点(89)");
            _auxiliaryPointSynevia.Add(249, "燃料库（煤气）(249)");
            _auxiliaryPointSynevia.Add(251, "气象站(251)");
            _auxiliaryPointSynevia.Add(254, "变电站（室）(254)");
            _auxiliaryPointSynevia.Add(307, "亭子(307)");
            _auxiliaryPointSynevia.Add(308, "岗亭、岗楼、岗墩(308)");
            _auxiliaryPointSynevia.Add(309, "钟楼、城楼、鼓楼(309)");
            _auxiliaryPointSynevia.Add(310, "旧碉堡(310)");
            _auxiliaryPointSynevia.Add(312, "土地庙(312)");
            _auxiliaryPointSynevia.Add(313, "教堂(313)");
            // Key 317 carries the same label here as in the YIDIANCE_LU_DENG dataType 0 table, but
            // the two entries are independent, so changing one leaves the other as it is.
            _auxiliaryPointSynevia.Add(317, "散坟(317)");
            _auxiliaryPointSynevia.Add(319, "塔形建筑物(319)");
            _auxiliaryPointSynevia.Add(320, "水塔(320)");
            _auxiliaryPointSynevia.Add(321, "水塔烟囱(321)");
            _auxiliaryPointSynevia.Add(326, "雷达站(326)");
            _auxiliaryPointSynevia.Add(328, "堆式窑、台式窑、屋式窑(328)");
            _auxiliaryPointSynevia.Add(329, "粮仓(329)");
            _auxiliaryPointSynevia.Add(332, "水磨房、水车(332)");
            _auxiliaryPointSynevia.Add(333, "水泵站、抽水机站(333)");
            _auxiliaryPointSynevia.Add(921, "半荒植物地(921)");
            _auxiliaryPointSynevia.Add(922, "芦苇地(922)");
            _auxiliaryPointSynevia.Add(924, "小面积树林(924)");
            _auxiliaryPointSynevia.Add(925, "零星树木(925)");
            _auxiliaryPointSynevia.Add(926, "散树(926)");
            _auxiliaryPointSynevia.Add(927, "阔叶独立树(927)");
            _auxiliaryPointSynevia.Add(928, "针叶独立树(928)");
            _auxiliaryPointSynevia.Add(929, "果树独立树(929)");
            _auxiliaryPointSynevia.Add(931, "幼林(931)");
            _auxiliaryPointSynevia.Add(932, "疏林(932)");
            _auxiliaryPointSynevia.Add(933, "大面积竹林(933)");
            _auxiliaryPointSynevia.Add(935, "稀疏灌木林(935)");
            _auxiliaryPointSynevia.Add(936, "大面积灌木丛(936)");
            _auxiliaryPointSynevia.Add(937, "独立灌木丛(937)");
            _auxiliaryPointSynevia.Add(938, "小面积树林(938)");
            _auxiliaryPointSynevia.Add(941, "苗圃(941)");
            _auxiliaryPointSynevia.Add(942, "草地(942)");
            _auxiliaryPointSynevia.Add(943, "湿草地(943)");
            _auxiliaryPointSynevia.Add(945, "植物稀少地(945)");
            _auxiliaryPointSynevia.Add(946, "经济林(946)");
            _auxiliaryPointSynevia.Add(947, "经济作物地(947)");
            _auxiliaryPointSynevia.Add(948, "水生经济作物地(948)");
            _auxiliaryPointSynevia.Add(950, "耕地、旱地(950)");
            _auxiliaryPointSynevia.Add(981, "高树(981)");
            _auxiliaryPointSynevia.Add(982, "矮树(982)");
            _auxiliaryPointSynevia.Add(993, "荒草地(993)");
            _auxiliaryPointSynevia.Add(994, "(耕地)菜地(994)");
            _auxiliaryPointSynevia.Add(995, "(耕地)水稻田(995)");
            _auxiliaryPointSynevia.Add(996, "半荒草地(996)");
            _auxiliaryPointSynevia.Add(997, "高草地(997)");
            _auxiliaryPointSynevia.Add(998, "花圃(998)");

            // Keys 904, 905 and 906 also exist in the dataType 0 YIDIANCE_LU_DENG table. Each
            // lookup reads only one table, so the overlap causes no conflict.
            _auxiliaryPointValsato.Clear();
            _auxiliaryPointValsato.Add(801, "散树(801)");
            _auxiliaryPointValsato.Add(802, "阔叶独立林(802)");
            _auxiliaryPointValsato.Add(803, "针叶独立树(803)");
            _auxiliaryPointValsato.Add(804, "果树(804)");
            _auxiliaryPointValsato.Add(805, "高树(805)");
            _auxiliaryPointValsato.Add(806, "矮树(806)");
            _auxiliaryPointValsato.Add(901, "小草丘地(901)");
            _auxiliaryPointValsato.Add(902, "苗圃(902)");
            _auxiliaryPointValsato.Add(903, "疏林(903)");
            _auxiliaryPointValsato.Add(904, "芦苇地(904)");
            _auxiliaryPointValsato.Add(905, "花圃(905)");
            _auxiliaryPointValsato.Add(906, "人工草地(906)");
            _auxiliaryPointValsato.Add(907, "果园(907)");
            _auxiliaryPointValsato.Add(908, "其他园地(908)");
            _auxiliaryPointValsato.Add(909, "水生经济作物地(909)");
            _auxiliaryPointValsato.Add(910, "稻田(910)");
            _auxiliaryPointValsato.Add(911, "旱地(911)");
            _auxiliaryPointValsato.Add(912, "菜地(912)");
            _auxiliaryPointValsato.Add(1001, "开采矿井(1001)");
            _auxiliaryPointValsato.Add(1002, "废弃的矿井(1002)");
            _auxiliaryPointValsato.Add(1003, "土堆上的导线点(1003)");
            _auxiliaryPointValsato.Add(1004, "风连点(1004)");
            _auxiliaryPointValsato.Add(1005, "风中(1005)");
            _auxiliaryPointValsato.Add(1006, "中心断面点(1006)");
            _auxiliaryPointValsato.Add(1007, "水文站(1007)");
            _auxiliaryPointValsato.Add(1008, "地面上窑洞(1008)");
            _auxiliaryPointValsato.Add(1009, "地面下窑洞(1009)");
            _auxiliaryPointValsato.Add(1010, "蒙古包(1010)");
            _auxiliaryPointValsato.Add(1011, "铁塔(1011)");
            _auxiliaryPointValsato.Add(1012, "石油井、盐井、天然气井(1012)");
            _auxiliaryPointValsato.Add(1013, "起重机(1013)");
            _auxiliaryPointValsato.Add(1014, "不依比例尺的燃料库（煤气）(1014)");
            _auxiliaryPointValsato.Add(1015, "加油站(1015)");
            _auxiliaryPointValsato.Add(1016, "气象台(1016)");
            _auxiliaryPointValsato.Add(1017, "烟囱(1017)");
            _auxiliaryPointValsato.Add(1018, "变电室(1018)");
            _auxiliaryPointValsato.Add(1019, "露天设备(1019)");
            _auxiliaryPointValsato.Add(1020, "路灯(1020)");
            _auxiliaryPointValsato.Add(1021, "照射灯(1021)");
            _auxiliaryPointValsato.Add(1022, "独立石(1022)");
            _auxiliaryPointValsato.Add(1023, "碑、柱、墩(1023)");
            _auxiliaryPointValsato.Add(1024, "牌坊、彩楼、牌楼(1024)");
            _auxiliaryPointValsato.Add(1025, "亭子(1025)");
            _auxiliaryPointValsato.Add(1026, "岗亭、岗楼、岗墩(1026)");
            _auxiliaryPointValsato.Add(1027, "钟楼、城楼、鼓楼(1027)");
            _auxiliaryPointValsato.Add(1028, "旧碉堡(1028)");
            _auxiliaryPointValsato.Add(1029, "敖包，经堆(1029)");
            _auxiliaryPointValsato.Add(1030, "宝塔、经塔(1030)");
            _auxiliaryPointValsato.Add(1031, "独立坟(1031)");
            // Unlike its neighbours, this label begins with its key and has a different number in
            // parentheses, so GetCodeKey returns 1032 only for exactly "1032(803坟地)".
            _auxiliaryPointValsato.Add(1032, "1032(803坟地)");
            _auxiliaryPointValsato.Add(1033, "塔形建筑物(1033)");
            _auxiliaryPointValsato.Add(1034, "水塔(1034)");
            _auxiliaryPointValsato.Add(1035, "水塔烟囱(1035)");
            _auxiliaryPointValsato.Add(1036, "雷达站(1036)");
            _auxiliaryPointValsato.Add(1037, "堆式窑、台式窑、屋式窑(1037)");
            _auxiliaryPointValsato.Add(1038, "不依比例尺的粮仓(1038)");
            _auxiliaryPointValsato.Add(1039, "水磨房、水车(1039)");
            _auxiliaryPointValsato.Add(1040, "水泵站、抽水机站(1040)");
            _auxiliaryPointValsato.Add(1042, "无线电杆、塔(1042)");
            _auxiliaryPointValsato.Add(1043, "路标、里程碑(1043)");
            _auxiliaryPointValsato.Add(1044, "汽车站(1044)");
            _auxiliaryPointValsato.Add(1045, "独立电杆(1045)");
            _auxiliaryPointValsato.Add(1046, "前视沟边点(1046)");
            _auxiliaryPointValsato.Add(1047, "信号灯、柱(1047)");
            _auxiliaryPointValsato.Add(1048, "井(1048)");
            _auxiliaryPointValsato.Add(1049, "水鹤(1049)");
            _auxiliaryPointValsato.Add(1050, "电视发射塔(1050)");
            _auxiliaryPointValsato.Add(1051, "后视沟边点(1051)");
            _auxiliaryPointValsato.Add(1053, "疏林(1053)");
            _auxiliaryPointValsato.Add(1054, "大面积竹林(1054)");
            _auxiliaryPointValsato.Add(1055, "大面积灌木丛(1055)");
            _auxiliaryPointValsato.Add(1056, "独立灌木丛(1056)");
            _auxiliaryPointValsato.Add(1057, "草地(1057)");
            _auxiliaryPointValsato.Add(1058, "湿草地(1058)");
            _auxiliaryPointValsato.Add(1059, "植物稀少地(1059)");
            _auxiliaryPointValsato.Add(1060, "经济林(1060)");
            _auxiliaryPointValsato.Add(1061, "水生作物(1061)");
            _auxiliaryPointValsato.Add(1062, "耕地、旱地(1062)");
            _auxiliaryPointValsato.Add(1063, "菜地(1063)");
            _auxiliaryPointValsato.Add(1064, "水稻(1064)");
            _auxiliaryPointValsato.Add(1065, "荒草地(1065)");
            _auxiliaryPointValsato.Add(1066, "方形的支柱（架）、（墩）(1066)");
        }
        /// <summary>
        /// 根据数据类型获取点类型的码
        /// 0 道恒 1 博士
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="pointType"></param>
        /// <returns></returns>
        public List<string> GetStringList(int dataType,int pointType)
        {
            // Builds a new list of every label in the one table chosen by dataType and pointType,
            // in the dictionary's enumeration order, and drops the keys. A caller that needs the
            // code for a chosen label passes it back through GetCodeKey with the same pair. The
            // list is a new object on each call, so adding to or removing from it leaves the table
            // unchanged.
            List<string> result = new List<string>();
            // Only 0 and 1 are handled. Any other dataType skips both branches and yields an empty
            // list, not null.
            if (dataType == 0)
            {
                // The cast accepts any int without checking that it names a defined enum member. A
                // value that matches no case falls into default and leaves the list empty.
                switch ((POINT_TYPE_MATTER)pointType)
                {
                    // JSTAKE and ZSTAKE, like YIDIANCE_FANGD_DENG and ERDIANCE_FANG_DENG further
                    // down, have no table, so these point types also produce an empty list.
                    case POINT_TYPE_MATTER.JSTAKE:
                        break;
                    case POINT_TYPE_MATTER.ZSTAKE:
                        break;
                    case POINT_TYPE_MATTER.NOTED_ACROSS_FEATURE:
                        // Copies each label of the dataType 0 across-feature table. With the
                        // entries added in InitYidianNotAcrossFeature, the list gets 45 items.
                        foreach (KeyValuePair<int, string> value in _yidianNoteAcrossFeatureSyneVia)
                        {
                            result.Add(value.Value);
                        }
                        break;
                    case POINT_TYPE_MATTER.YIDIANCE_LU_DENG:
                        foreach (KeyValuePair<int, string> value in _yidianLuHeTangFangSyneVia)
                        {
                            result.Add(value.Value);
                        }
                        break;
                    case POINT_TYPE_MATTER.ERDIANCE_LU_DENG:
                        foreach (KeyValuePair<int, string> value in _erdianLuHeTangFangSyneVia)
                        {
                            result.Add(value.Value);
                        }
                        break;
                    case POINT_TYPE_MATTER.SANDIANCE_FANG:
                        foreach (KeyValuePair<int, string> value in _sandianFangSyneVia)
                        {
                            result.Add(value.Value);
                        }
                        break;
                    case POINT_TYPE_MATTER.AUXILIARY_POINT:
                        foreach (KeyValuePair<int, string> value in _auxiliaryPointSynevia)
                        {
                            result.Add(value.Value);
                        }
                        break;
                    case POINT_TYPE_MATTER.YIDIANCE_FANGD_DENG:
                        break;
                    case POINT_TYPE_MATTER.ERDIANCE_FANG_DENG:
                        break;
                    default:
                        break;
                }
            }
            else if (dataType == 1)
            {
                // Same dispatch as the dataType 0 branch, but over the Valsato tables. Here
                // NOTED_ACROSS_FEATURE yields the 28 labels keyed 201 to 228.
                switch ((POINT_TYPE_MATTER)pointType)
                {
                    case POINT_TYPE_MATTER.JSTAKE:
                        break;
                    case POINT_TYPE_MATTER.ZSTAKE:
                        break;
                    case POINT_TYPE_MATTER.NOTED_ACROSS_FEATURE:
                        foreach (KeyValuePair<int, string> value in _yidianNoteAcrossFeatureValsato)
                        {
                            result.Add(value.Value);
                        }
                        break;
                    case POINT_TYPE_MATTER.YIDIANCE_LU_DENG:
                        foreach (KeyValuePair<int, string> value in _yidianLuHeTangFangValsato)
                        {
                            result.Add(value.Value);
                        }
                        break;
                    case POINT_TYPE_MATTER.ERDIANCE_LU_DENG:
                        foreach (KeyValuePair<int, string> value in _erdianLuHeTangFangValsato)
                        {
                            result.Add(value.Value);
                        }
                        break;
                    case POINT_TYPE_MATTER.SANDIANCE_FANG:
                        foreach (KeyValuePair<int, string> value in _sandianFangValsato)
                        {
                            result.Add(value.Value);
                        }
                        break;
                    case POINT_TYPE_MATTER.AUXILIARY_POINT:
                        foreach (KeyValuePair<int, string> value in _auxiliaryPointValsato)
                        {
                            result.Add(value.Value);
                        }
                        break;
                    case POINT_TYPE_MATTER.YIDIANCE_FANGD_DENG:
                        break;
                    case POINT_TYPE_MATTER.ERDIANCE_FANG_DENG:
                        break;
                    default:
                        break;
                }
            }
            // Every path through the method ends here, matched or not, so the caller receives a
            // list that may be empty but is never null.
            return result;
        }
        /// <summary>
        /// Looks up the label for one code in the table chosen by dataType and pointType. It uses
        /// TryGetValue, so a missing key does not throw. For example, GetCodeName(0,
        /// NOTED_ACROSS_FEATURE, 31) gives "31---380v", while GetCodeName(1, NOTED_ACROSS_FEATURE,
        /// 31) gives an empty string because the dataType 1 keys start at 201.
        /// </summary>
        public string GetCodeName(int dataType, int pointType,int key)
        {
            // Starts as an empty string so that paths which never call TryGetValue, such as other
            // dataType values or point types without a table, still end with an empty string at
            // the final return.
            string value = "";
            if (dataType == 0)
            {
                switch ((POINT_TYPE_MATTER)pointType)
                {
                    case POINT_TYPE_MATTER.JSTAKE:
                        break;
                    case POINT_TYPE_MATTER.ZSTAKE:
                        break;
                    case POINT_TYPE_MATTER.NOTED_ACROSS_FEATURE:
                        // On a hit the label is returned at once. On a miss, TryGetValue sets
                        // value to null, the default for string, and control leaves the switch to
                        // the final return.
                        if (_yidianNoteAcrossFeatureSyneVia.TryGetValue(key, out value))
                        {
                            return value;
                        }
                        break;
                    case POINT_TYPE_MATTER.YIDIANCE_LU_DENG:
                        if (_yidianLuHeTangFangSyneVia.TryGetValue(key, out value))
                        {
                            return value;
                        }
                        break;
                    case POINT_TYPE_MATTER.ERDIANCE_LU_DENG:
                        if (_erdianLuHeTangFangSyneVia.TryGetValue(key, out value))
                        {
                            return value;
                        }
                        break;
                    case POINT_TYPE_MATTER.SANDIANCE_FANG:
                        if (_sandianFangSyneVia.TryGetValue(key, out value))
                        {
                            return value;
                        }
                        break;
                    case POINT_TYPE_MATTER.AUXILIARY_POINT:
                        if (_auxiliaryPointSynevia.TryGetValue(key, out value))
                        {
                            return value;
                        }
                        break;
                    case POINT_TYPE_MATTER.YIDIANCE_FANGD_DENG:
                        break;
                    case POINT_TYPE_MATTER.ERDIANCE_FANG_DENG:
                        break;
                    default:
                        break;
                }
            }
            else if (dataType == 1)
            {
                switch ((POINT_TYPE_MATTER)pointType)
                {
                    case POINT_TYPE_MATTER.JSTAKE:
                        break;
                    case POINT_TYPE_MATTER.ZSTAKE:
                        break;
                    case POINT_TYPE_MATTER.NOTED_ACROSS_FEATURE:
                        // Only keys 201–228 resolve here. A key from the dataType 0 range, such as
                        // 31, misses and reaches the final return with value set to null.
                        if (_yidianNoteAcrossFeatureValsato.TryGetValue(key, out value))
                        {
                            return value;
                        }
                        break;
                    case POINT_TYPE_MATTER.YIDIANCE_LU_DENG:
                        if (_yidianLuHeTangFangValsato.TryGetValue(key, out value))
                        {
                            return value;
                        }
                        break;
                    case POINT_TYPE_MATTER.ERDIANCE_LU_DENG:
                        if (_erdianLuHeTangFangValsato.TryGetValue(key, out value))
                        {
                            return value;
                        }
                        break;
                    case POINT_TYPE_MATTER.SANDIANCE_FANG:
                        if (_sandianFangValsato.TryGetValue(key, out value))
                        {
                            return value;
                        }
                        break;
                    case POINT_TYPE_MATTER.AUXILIARY_POINT:
                        if (_auxiliaryPointValsato.TryGetValue(key, out value))
                        {
                            return value;
                        }
                        break;
                    case POINT_TYPE_MATTER.YIDIANCE_FANGD_DENG:
                        break;
                    case POINT_TYPE_MATTER.ERDIANCE_FANG_DENG:
                        break;
                    default:
                        break;
                }
            }
            // The null-coalescing operator turns the null left by a failed TryGetValue into an
            // empty string. Every miss, whether from an absent key or an unhandled dataType or
            // point type, therefore reaches the caller as an empty string.
            return value ?? "";
        }
        /// <summary>
        /// Reverse lookup that scans the chosen table entry by entry and returns the key of the
        /// first label equal to name, so its cost grows with the table size. The test is string ==,
        /// which is ordinal, case-sensitive and needs the full label. For example, GetCodeKey(0,
        /// NOTED_ACROSS_FEATURE, "31---380v") gives 31, while "380v" or "31---380V" gives -1.
        /// </summary>
        public int GetCodeKey(int dataType, int pointType,string name)
        {
            // -1 marks a miss. It cannot clash with a real code because every key added in the
            // Init methods is 0 or greater, and 0 itself is a real code in both LU_DENG dataType 0
            // tables.
            int key = -1;
            if (dataType == 0)
            {
                switch ((POINT_TYPE_MATTER)pointType)
                {
                    case POINT_TYPE_MATTER.JSTAKE:
                        break;
                    case POINT_TYPE_MATTER.ZSTAKE:
                        break;
                    case POINT_TYPE_MATTER.NOTED_ACROSS_FEATURE:
                        foreach (KeyValuePair<int, string> value in _yidianNoteAcrossFeatureSyneVia)
                        {
                            // A null name equals none of the stored labels, all of which are
                            // non-null literals, so the scan runs to the end and the method
                            // returns -1.
                            if (value.Value == name)
                            {
                                // Returning from inside the loop stops the scan at the first
                                // match. If two labels in one table were ever equal, the one
                                // enumerated first would decide the result.
                                return value.Key;
                            }
                        }
                        // Reached only when no label matched; break leaves key at -1 for the final
                        // return.
                        break;
                    case POINT_TYPE_MATTER.YIDIANCE_LU_DENG:
                        foreach (KeyValuePair<int, string> value in _yidianLuHeTangFangSyneVia)
                        {
                            if (value.Value == name)
                            {
                                return value.Key;
                            }
                        }
                        break;
                    case POINT_TYPE_MATTER.ERDIANCE_LU_DENG:
                        foreach (KeyValuePair<int, string> value in _erdianLuHeTangFangSyneVia)
                        {
                            if (value.Value == name)
                            {
                                return value.Key;
                            }
                        }
                        break;
                    case POINT_TYPE_MATTER.SANDIANCE_FANG:
                        foreach (KeyValuePair<int, string> value in _sandianFangSyneVia)
                        {
                            if (value.Value == name)
                            {
                                return value.Key;
                            }
                        }
                        break;
                    case POINT_TYPE_MATTER.AUXILIARY_POINT:
                        foreach (KeyValuePair<int, string> value in _auxiliaryPointSynevia)
                        {
                            if (value.Value == name)
                            {
                                return value.Key;
                            }
                        }
                        break;
                    case POINT_TYPE_MATTER.YIDIANCE_FANGD_DENG:
                        break;
                    case POINT_TYPE_MATTER.ERDIANCE_FANG_DENG:
                        break;
                    default:
                        break;
                }
            }
            else if (dataType == 1)
            {
                // Mirror of the branch above over the Valsato tables. A label from a dataType 0
                // table is generally not found here; for example, "31---380v" gives -1 because
                // this across-feature table holds "210---380V".
                switch ((POINT_TYPE_MATTER)pointType)
                {
                    case POINT_TYPE_MATTER.JSTAKE:
                        break;
                    case POINT_TYPE_MATTER.ZSTAKE:
                        break;
                    case POINT_TYPE_MATTER.NOTED_ACROSS_FEATURE:
                        foreach (KeyValuePair<int, string> value in _yidianNoteAcrossFeatureValsato)
                        {
                            if (value.Value == name)
                            {
                                return value.Key;
                            }
                        }
                        break;
                    case POINT_TYPE_MATTER.YIDIANCE_LU_DENG:
                        foreach (KeyValuePair<int, string> value in _yidianLuHeTangFangValsato)
                        {
                            if (value.Value == name)
                            {
                                return value.Key;
                            }
                        }
                        break;
                    case POINT_TYPE_MATTER.ERDIANCE_LU_DENG:
                        foreach (KeyValuePair<int, string> value in _erdianLuHeTangFangValsato)
                        {
                            if (value.Value == name)
                            {
                                return value.Key;
                            }
                        }
                        break;
                    case POINT_TYPE_MATTER.SANDIANCE_FANG:
                        foreach (KeyValuePair<int, string> value in _sandianFangValsato)
                        {
                            if (value.Value == name)
                            {
                                return value.Key;
                            }
                        }
                        break;
                    case POINT_TYPE_MATTER.AUXILIARY_POINT:
                        foreach (KeyValuePair<int, string> value in _auxiliaryPointValsato)
                        {
                            if (value.Value == name)
                            {
                                return value.Key;
                            }
                        }
                        break;
                    case POINT_TYPE_MATTER.YIDIANCE_FANGD_DENG:
                        break;
                    case POINT_TYPE_MATTER.ERDIANCE_FANG_DENG:
                        break;
                    default:
                        break;
                }
            }
            // Still -1 whenever no loop returned a match, including for dataType values other than
            // 0 and 1 and for point types without a table.
            return key;
        }
    }

}
