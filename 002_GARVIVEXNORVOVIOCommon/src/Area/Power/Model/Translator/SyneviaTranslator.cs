/*
 * Exports a PowerItem's surveyed line points and tower-base section points as text files in
 * FolderPath. For the line, it writes one .org file of records and a matching .ASA alias list. For
 * each pile found among the section points, it writes a .INI settings file and a separate section
 * .org file. TransResult runs TransLine first: it sorts the electric points, turns each one into
 * records by point type through TransElectricPoint, numbers the records with the shared PointNum
 * counter, and stores each numbered point's original name in _alias. TransSection then writes the
 * section files with its own per-pile numbering. GetAngel and Perpendicular provide the turning
 * angle at stakes and a point's signed offset from a line.
 */
using GARVIVEX.NORVOVIO.Common.Area.Power.Enum;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARVIVEX.NORVOVIO.Common.Area.Power.Model.Translator
{
    /// <summary>
    /// 道亨塔平断面导出类
    /// </summary>
    public class SyneviaTranslator : Translator//继承翻译器类
    {
        /// <summary>
        /// Names of the points written to the line .org, in write order. Cleared at the start of
        /// each TransLine.
        /// </summary>
        private List<string> _exportPtNames = new List<string>();//导出点名数组
        /// <summary>
        /// Maps each numbered 'b' record to the point's OriginalName for the .ASA file. Add throws
        /// on a repeated key. Keys are taken from PointNum right after it is advanced, and every
        /// step here only increases PointNum.
        /// </summary>
        private Dictionary<int, string> _alias = new Dictionary<int, string>();//别名索引数组

        /// <summary>
        /// Only stores the item and output folder. Nothing is written until TransResult is called.
        /// </summary>
        public SyneviaTranslator(PowerItem item, string folderPath)
        {
            _exportPtNames.Clear();
            _alias.Clear();
            Item = item;
            FolderPath = folderPath;
        }

        /// <summary>
        /// The line export resets the numbering state. The section export uses its own per-pile
        /// index and does not touch PointNum.
        /// </summary>
        public void TransResult()
        {
            TransLine();//导出道亨Org文件
            TransSection();//导出断面
        }

        private void TransLine()
        {
            _exportPtNames.Clear();
            _alias.Clear();
            // A chosen start number replaces the default of 1. For example, StartPointName 100
            // makes the first numbered record 100.
            if (Item.IsStartpointNameEnabled)//是否勾选起始点名
            {
                PointNum = Item.StartPointName;//赋值开站起始点
            }
            else
            {
                PointNum = 1;//赋值初始值1
            }
            // TransJPile finds neighbouring stakes by their position in this list, so the order
            // set here decides which stakes count as previous and next.
            Item.AutoSort();
            //生成输出路径(Org)
            string path = FolderPath + "\\" + Item.Name + ".org";
            // File.CreateText replaces any existing file of the same name. The path is joined with
            // a backslash.
            var sw = System.IO.File.CreateText(path);
            foreach (ElectricPoint point in Item.ElectricPointList)
            {
                string str = TransElectricPoint(point);//导出处理
                // Point types with no handler, and handlers that decline a point, return an empty
                // string and add nothing.
                if (str != "")
                {
                    sw.Write(str);//导出写入
                }
            }
            sw.Close();
            //生成输出路径(ASA)
            string asa_path = FolderPath + "\\" + Item.Name + ".ASA";
            var asa = System.IO.File.CreateText(asa_path);
            // _alias is only complete after the .org loop, so the alias file is written
            // afterwards. Each line has the form 'number,original name,'.
            foreach (var item in _alias)
            {
                string asa_str = item.Key.ToString() + "," + item.Value.ToString() + ",";
                asa.WriteLine(asa_str);
            }
            asa.Close();
        }

        private void TransSection()
        {
            // With no section points, no INI or section .org files are created.
            if (Item.SectionPointCount == 0)
            {
                return;
            }
            else
            {
                string pileName = "";
                int index = 1;
                foreach (SectionPoint point in Item.SectionPointList)
                {
                    // A new file pair starts whenever the pile name differs from the last pile
                    // handled and is not empty. Only the last name is remembered, so a pile whose
                    // points reappear after another pile's points is handled again and its files
                    // are recreated with the same content.
                    if ((point.PileName != pileName) && (point.PileName != ""))
                    {
                        pileName = point.PileName;
                        TransSectionINI(pileName);
                        //生成输出路径
                        string path = FolderPath + "\\" + Item.Name + "_" + point.PileName + ".org";
                        var sw = System.IO.File.CreateText(path);
                        // Fixed record 1 heads every section file. TransSectionPoint links
                        // non-repeated points to it.
                        sw.WriteLine("b,    1,0.0000,0.0000,0.0000,  8205=01+  13,    0,    0,    0");
                        index = 1;
                        string lastIdx = "";
                        // The inner loop scans the whole list, so every point of this pile is
                        // written even if its points are not contiguous.
                        foreach (SectionPoint p in Item.SectionPointList)
                        {
                            if (p.PileName == pileName)
                            {
                                // Compared only with the previous point of the same pile. lastIdx
                                // starts empty for each pile, so the first point is never a
                                // duplicate. For example, the letters A, A, B give false, true,
                                // false.
                                bool dupAB = p.SectionIndex == lastIdx;//重名的AB断面
                                lastIdx = p.SectionIndex;
                                // Incremented before use, so the first section point is numbered
                                // 2, after the header's 1.
                                index++;
                                string str = TransSectionPoint(p, index, dupAB);//导出处理
                                if (str != "")
                                {
                                    sw.Write(str);//导出写入
                                }
                            }
                        }
                        sw.Close();
                    }

                }
            }
        }
        /// <summary>
        /// 处理特征点，针对不同点类型，不同特征种类，写出相应特征码程序
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private string TransElectricPoint(ElectricPoint point)
        {
            string str = "";
            //依据类型不同，分别设置
            POINT_TYPE_MATTER Type = (POINT_TYPE_MATTER)point.PointType;
            // The int PointType is cast to the enum. Types not listed fall through and return the
            // empty string.
            switch (Type)
            {
                case POINT_TYPE_MATTER.JSTAKE:
                    str = TransJPile(point);//孤立指针处理
                    break;
                case POINT_TYPE_MATTER.ZSTAKE:
                    str = TransZPile(point);//正常指针处理
                    break;
                case POINT_TYPE_MATTER.AUXILIARY_POINT:
                    str = TransAuxiliaryPoint(point);//辅助点处理
                    break;
                case POINT_TYPE_MATTER.NOTED_ACROSS_FEATURE:
                    str = TransOnePtMarkAcross(point);//一点交叉点处理
                    break;
                case POINT_TYPE_MATTER.YIDIANCE_LU_DENG:
                case POINT_TYPE_MATTER.YIDIANCE_FANGD_DENG:
                    str = TransOnePtFeature(point);//一点特征点处理
                    break;
                case POINT_TYPE_MATTER.ERDIANCE_LU_DENG:
                case POINT_TYPE_MATTER.ERDIANCE_FANG_DENG:
                    str = TransTwoPtFeature(point);//二点特征点处理
                    break;
                case POINT_TYPE_MATTER.SANDIANCE_FANG:
                    str = TransThreePtHouse(point);//三点房屋点
                    break;
            }
            return str;
        }
        /// <summary>
        /// 孤立指针输出
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private string TransJPile(ElectricPoint point)
        {
            string str = "";
            // Returns nothing when the item has no electric points. Otherwise it writes the stake
            // record and the '6' record for it.
            if (Item.ElectricPointCount == 0)
            {
                return str;
            }
            else
            {
                str = "0," + point.Name + ",0.0000," + point.Mileage.ToString("0.0000") + "," + point.H.ToString("0.0000") + ", 96=00+96, 0.0000, 0.0000\n";
                str = str + "6," + point.Name + ",1.5000,65001,0.0000\n";
                _exportPtNames.Add(point.Name);
                double leftradir = 0;
                double rightradir = 0;
                ElectricPoint p1 = null;
                ElectricPoint p2 = null;
                // The neighbours are the nearest JSTAKE points before and after this one in list
                // order. Other point types between them are skipped.
                int index = Item.ElectricPointList.IndexOf(point);
                if (index != -1)
                {
                    for (int i=index-1;i>-1;i--)
                    {
                        if(Item.ElectricPointList[i].PointType==(int)POINT_TYPE_MATTER.JSTAKE)
                        {
                            p1 = Item.ElectricPointList[i];
                            break;
                        }
                    }
                    for (int j = index + 1; j < Item.ElectricPointList.Count; j++)
                    {
                        if (Item.ElectricPointList[j].PointType == (int)POINT_TYPE_MATTER.JSTAKE)
                        {
                            p2 = Item.ElectricPointList[j];
                            break;
                        }
                    }
                }

                // The turning angle is only computed when stakes exist on both sides. The first
                // stake keeps both left and right at 0.
                if(p1!=null && p2!=null)
                {
                    // The incoming vector runs from the previous stake to this one, and the
                    // outgoing vector from this one to the next.
                    double x1 = point.X - p1.X;
                    double y1 = point.Y - p1.Y;
                    double x2 = p2.X - point.X;
                    double y2 = p2.Y - point.Y;
                    // The sign of the 2D cross product decides the side. GetAngel supplies only
                    // the unsigned size.
                    double sita_cross = (x1 * y2) - (y1 * x2);
                    double sita = GetAngel(x1,y1,x2,y2);
                    // Converts radians to degrees, then packs the result as
                    // degrees.minutesseconds, truncating each part. For example, 12.345 degrees
                    // gives 0.345*60 = 20.7, so 20 minutes, then 0.7*60 = 42 seconds, stored as 12
                    // + 0.20 + 0.0042 = 12.2042.
                    sita = sita * 180.0 / Math.PI;
                    double d = sita - (int)(sita);
                    d = d * 60;
                    double m = d - (int)(d);
                    m = m * 60;
                    sita = (int)(sita);
                    d = (int)(d);
                    m = (int)(m);
                    sita = sita + (d * 1.0 / 100) + (m * 1.0 / 10000);
                    // A positive cross product fills the left field; zero or negative fills the
                    // right. A straight continuation puts 0 in the right field.
                    if (sita_cross > 0)
                    {
                        leftradir = sita;
                    }
                    else
                    {
                        rightradir = sita;
                    }
                }
                // The 'q' record is written for every stake that has a later stake, including the
                // first. The last stake gets none.
                if(p2!=null)
                {
                    str = str + "q, " + point.Name + ",";
                    string st = leftradir.ToString("0.0000") + "," + rightradir.ToString("0.0000") + "\n";
                    
                    str = str + st;
                }
                return str;
            }
            
        }

        /// <summary>
        /// 正常指针输出
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private string TransZPile(ElectricPoint point)
        {
            string str = "";
            if (Item.ElectricPointCount == 0)
            {
                return str;
            }
            else
            {
                // Unlike TransJPile, there is no leading 0.0000 field before the mileage, and no
                // further records follow. PointNum is not used.
                str = "0," + point.Name + "," + point.Mileage.ToString("0.0000") + "," + point.H.ToString("0.0000") + ", 96=00+96, 0.0000, 0.0000\n";
                _exportPtNames.Add(point.Name);
                return str;
            }
        }

        //辅助点
        private string TransAuxiliaryPoint(ElectricPoint point)
        {
            string ms = "";
            // Codes 184 and 201 are skipped. Non-auxiliary points cannot arrive from
            // TransElectricPoint, but they are also rejected here.
            if (point.PointType!=(int)POINT_TYPE_MATTER.AUXILIARY_POINT || point.Code==184 || point.Code==201)//坐标点(有偏差值)
            {
                return ms;
            }
            else
            {
                double bias = point.Bias;
                // With offset filtering on, a small offset snaps to zero. For example, OffsetRange
                // 0.5 turns a bias of -0.3 into 0 but keeps 0.6, because the test is strictly less
                // than.
                if(Item.IsOffsetRangeEnabled && Math.Abs(bias)<Item.OffsetRange)
                {
                    bias = 0;
                }
                // The record takes the current PointNum, and the code appears twice in the
                // 'code=00+code' field.
                ms = "b," + PointNum + "," + bias.ToString("0.0000") + "," + point.Mileage.ToString("0.0000") + "," + point.H.ToString("0.0000") + "," + point.Code + "=00+" + point.Code + ",0,0,0\n";
                PointNum++;
                _exportPtNames.Add(point.Name);
                // PointNum - 1 is the number just written, so each alias key matches its 'b'
                // record.
                _alias.Add(PointNum-1, point.OriginalName);
            }
            return ms;
        }

        /// <summary>
        /// 一点交叉点
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private string TransOnePtMarkAcross(ElectricPoint point)
        {
            string ms = "";
            // mark keeps the crossing point's number so the later records can refer back to it.
            int mark = PointNum;
            int code = point.PoleTypeCode;
            double bias = point.Bias;
            if(Item.IsOffsetRangeEnabled && Math.Abs(bias)<Item.OffsetRange)
            {
                bias = 0;
            }
            ms = "b," + PointNum + "," + bias.ToString("0.0000") + "," + point.Mileage.ToString("0.0000") + "," + point.H.ToString("0.0000") + ",184=00+184,0,0,0\n";//偏差点  184 交叉点
            PointNum++;
            _exportPtNames.Add(point.Name);
            _alias.Add(PointNum-1, point.OriginalName);
            double a;
            // Single.Epsilon is the smallest positive float, so only a height of essentially
            // exactly zero is replaced by 0.001.
            if(Math.Abs(point.ObjectHeight)>Single.Epsilon)
            {
                a = point.ObjectHeight;
            }
            else//杆高为0置为1mm
            {
                a = 0.001d;
            }
            // The 'G' record takes the next number and refers to mark. For example, with PointNum
            // 5 on entry: b is 5, G is 6 pointing at 5, and * points at 6, leaving PointNum at 7.
            ms = ms+"G,"+PointNum+","+mark+","+a.ToString("0.0000")+",41=00+  41\n";//偏差点//x
            PointNum++;
            // The '*' record refers to mark + 1, the 'G' record, and writes the angle as 90 minus
            // point.Angle.
            ms = ms+"*,"+(mark+1)+","+code+",3,0,0,"+point.Code+","+(90-point.Angle).ToString("0.0000")+"\n";
            return ms;
        }

        /// <summary>
        /// 一点特征点
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private string TransOnePtFeature(ElectricPoint point)
        {
            string ms = "";
            double bias = point.Bias;
            if (Item.IsOffsetRangeEnabled && Math.Abs(bias) < Item.OffsetRange)
            {
                bias = 0;
            }
            int mark = PointNum;//获取特征点起始点
            // PoleTypeCode is used as a signed length here. Zero becomes 0.01, so Math.Abs(code)
            // and code / 2 below are never zero.
            double code = point.PoleTypeCode;
            if (Math.Abs(code) < Single.Epsilon)
            {
                code = 0.01d;
            }
            double pl = point.Mileage;//获取里程
            // A negative code shortens the mileage by its size. For example, mileage 120 with code
            // -5 is written as 115.
            if (code < 0)//负杆高要减掉杆高
            {
                pl = pl + code;
            }
            ms = "b," + PointNum + "," + bias.ToString("0.0000") + "," + pl.ToString("0.0000") + "," + point.H.ToString("0.0000") + ",13=00+13,0,0,0\n";//偏差点
            PointNum++;
            _exportPtNames.Add(point.Name);
            _alias.Add(PointNum - 1, point.OriginalName);
            switch ((FEATURE_CATEGORY)point.Code)
            {
                case FEATURE_CATEGORY.FC_ROAD://道路
                case FEATURE_CATEGORY.FC_RIVER://河流
                    // Road and river add one 'r' record that refers to mark and takes no new
                    // number.
                    ms = ms + "r," + mark + ",13=00+  13 , 0 , 0,   13=00+  13,0,"+Math.Abs(code).ToString("0.0000") + "," + (90 - point.Angle).ToString("0.0000") + ","+point.Code+"\n";
                    break;
                case FEATURE_CATEGORY.FC_POND://池塘
                    double ang = point.Angle;
                    double radius = 0;
                    double height = 0;
                    double poleHeight = point.PoleTypeCode;
                    // Pond uses four numbers: mark is the base point, mark + 1 is this centre '+',
                    // and mark + 2 and mark + 3 are the symmetric '+' records. This record writes
                    // the raw PoleTypeCode, not the 0.01 replacement.
                    ms = ms + "+," + PointNum + "," + mark + "," + radius.ToString("0.0000") + "," + bias.ToString("0.0000") + "," + poleHeight.ToString("0.0000") + ",24637=11+61,0,0,0\n";//(+)形中心点
                    PointNum++;
                    // The 'f' records refer to mark and mark + 1, which both exist at this point.
                    ms = ms + "f," + mark + ",24646=11+70,0,0,0.000\n";
                    ms = ms + "f," + (mark + 1) + ",24636=11+60,0,0,0.000\n";
                    height = ang / 2;
                    poleHeight = code / 2;
                    // The symmetric points sit at plus and minus half of point.Angle, with half of
                    // code, and both refer to mark + 1. For example, Angle 8 and code 6 give 4, 3
                    // and -4, 3.
                    ms = ms + "+," + PointNum + "," + mark + "," + radius.ToString("0.0000") + "," + height.ToString("0.0000") + "," + poleHeight.ToString("0.0000") + ",24589=11+13," + (mark + 1) + ",2,7\n";//对称(+)
                    PointNum++;
                    height = -ang / 2;
                    poleHeight = code / 2;
                    ms = ms + "+," + PointNum + "," + mark + "," + radius.ToString("0.0000") + "," + height.ToString("0.0000") + "," + poleHeight.ToString("0.0000") + ",24589=11+13," + (mark + 1) + ",2,7\n";//对称(+)
                    PointNum++;
                    // The arcs join mark + 1 to mark + 2, and mark to mark + 3.
                    ms = ms + "c," + (mark + 1) + "," + (mark + 2) + ",2,7\n";//连接圆弧
                    ms = ms + "c," + mark + "," + (mark + 3) + ",2,7\n";//连接圆弧
                    break;
                case FEATURE_CATEGORY.FC_RIDGE://山脊
                    // Ridge adds two '+' records at 0.1 and -0.1 around mark, numbered mark + 1
                    // and mark + 2.
                    ms = ms + "+," + PointNum + "," + mark + ",0.0000,0.0000,0.1000, 95=00+95," + mark + ",0,11";//对称(+)
                    ms = ms + "\n";
                    PointNum++;
                    ms = ms + "+," + PointNum + "," + mark + ",0.0000,0.0000,-0.1000, 95=00+95," + mark + ",0,11";//对称(+)
                    ms = ms + "\n";
                    PointNum++;
                    break;
                case FEATURE_CATEGORY.FC_HOM://零散房屋
                    // The mileage here uses default formatting, unlike the four-decimal fields
                    // elsewhere.
                    ms = ms + "b,"+PointNum + "," + bias.ToString("0.0000") + "," + point.Mileage + "," + point.H.ToString("0.0000") + ",8287=01+95,  "+mark+",  0,  11\n";
                    PointNum++;
                    ms = ms + "s,"+mark+",0,0," + point.Code + ","+(90-point.Angle).ToString("0.0000")+ ",3\n";
                    break;
                case FEATURE_CATEGORY.FC_HOUSE://连片房屋
                    // bias is reloaded from point.Bias, so the offset-range zeroing above does not
                    // apply to connected houses.
                    bias=point.Bias;
                    double ang1 = point.Angle;
                    double high = point.PoleTypeCode;
                    // The two corner offsets are half the sum and half the difference of Bias and
                    // Angle. For example, Bias 4 with Angle 6 gives 5 and -1, numbered mark + 1
                    // and mark + 2.
                    ms = ms + "b," + PointNum + ","+((bias + ang1) / 2).ToString("0.0000") + "," + point.Mileage.ToString("0.0000") + "," + point.H.ToString("0.0000") + ",8192=01+0,0,0,0\n";
                    PointNum++;
                    ms = ms + "b," + PointNum + ","+((bias - ang1) / 2).ToString("0.0000") + "," + point.Mileage.ToString("0.0000") + "," + point.H.ToString("0.0000") + ",8192=01+0,"+(mark+1)+",0,"+point.Code+"\n";
                    PointNum++;
                    // The 'l' record (mark + 3) links the two corners. The 'x' record (mark + 4)
                    // refers to the first corner and to the 'l' record.
                    ms = ms + "l," + PointNum + "," + (mark+1) + "," + (mark+2) + ",-1," + point.PoleTypeCode.ToString("0.0000") + ",0," + point.Code + "\n";
                    PointNum++;
                    ms = ms + "x," + PointNum + "," + (mark+1) + ",0," + (mark + 3) + ",0,0," + point.ObjectHeight.ToString("0.0000") + "\n";
                    PointNum++;
                    break;
            }
            // Four numbers are skipped after every one-point feature, whatever its category, so
            // the next feature starts after a gap.
            PointNum = PointNum+4;
            return ms;
        }

        /// <summary>
        /// 二点特征点
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private string TransTwoPtFeature(ElectricPoint point)
        {
            string ms = "";
            // The partner point comes from FindBackwardSection. If it equals the list's last
            // point, nothing is written and no number is used.
            ElectricPoint backPoint = FindBackwardSection(point);//获取点后特征点
            if(backPoint.Equals(Item.ElectricPointList.LastOrDefault()))
            {
                return ms;
            }
            // No offset-range zeroing here: both offsets are written as stored.
            double bias = point.Bias;
            double bias1 = backPoint.Bias;
            int mark = PointNum;

            // The partner is written first as mark and this point second as mark + 1. Both get
            // alias entries.
            ms = "b," + PointNum + "," + bias1.ToString("0.0000") + "," + backPoint.Mileage.ToString("0.0000") + "," + backPoint.H.ToString("0.0000") + ",13=00+13,0,0,0\n";
            PointNum++;
            _exportPtNames.Add(backPoint.Name);
            _alias.Add(PointNum - 1, backPoint.OriginalName);

            ms = ms+"b," + PointNum + "," + bias.ToString("0.0000") + "," + point.Mileage.ToString("0.0000") + "," + point.H.ToString("0.0000") + ",13=00+13,0,0,0\n";
            PointNum++;
            _exportPtNames.Add(point.Name);
            _alias.Add(PointNum - 1, point.OriginalName);
            switch ((FEATURE_CATEGORY)point.Code)
            {
                case FEATURE_CATEGORY.FC_ROAD://道路
                case FEATURE_CATEGORY.FC_RIVER://河流
                case FEATURE_CATEGORY.FC_RIDGE://山脊
                    ms = ms + "r," + mark + ",82=00+82,0," + (mark + 1) + ", 83=00+83,0,";
                    // The width field is the mileage difference. For example, this point at 250
                    // and the partner at 238 give 12.0000; it is negative if the partner has the
                    // greater mileage.
                    ms = ms + (point.Mileage - backPoint.Mileage).ToString("0.0000") + "," + (90 - point.Angle).ToString("0.0000") + "," + point.Code+"\n";//r
                    break;
                case FEATURE_CATEGORY.FC_POND://池塘
                    // Same four-number layout as the one-point pond, but the half-span comes from
                    // the mileage difference. The first '+' refers to mark and the second to mark
                    // + 1.
                    double pl = point.Mileage - backPoint.Mileage;
                    double num = 0;
                    double ang = point.Angle/2;
                    double kd = pl / 2;
                    ms = ms + "+," + PointNum + "," + mark + "," + num.ToString("0.0000") + "," + ang.ToString("0.0000") + "," + kd.ToString("0.0000") + ",24589=11+13," + mark + ",2,7";//对称(+)
                    ms = ms + "\n";
                    PointNum++;
                    ang = -point.Angle / 2;
                    kd = pl / 2;
                    ms = ms + "+," + PointNum + "," + mark + "," + num.ToString("0.0000") + "," + ang.ToString("0.0000") + "," + kd.ToString("0.0000") + ",24589=11+13," + (mark + 1) + ",2,7";//对称(+)
                    ms = ms + "\n";
                    PointNum++;
                    ms = ms + "f," + mark + ",24646=11+70,0,0,0.000\n";
                    ms = ms + "f," + (mark + 1) + ",24636=11+60,0,0,0.000\n";
                    ms = ms + "c," + (mark + 1) + "," + (mark + 2) + ",2,7\n";//连接圆弧
                    ms = ms + "c," + mark + "," + (mark + 3) + ",2,7\n";//连接圆弧
                    break;
                case FEATURE_CATEGORY.FC_HOM://零散房屋
                    // Scattered house writes point.Angle unformatted and not subtracted from 90,
                    // unlike the one-point case.
                    ms = ms + "s," + mark + ",0,0," + point.Code + "," + point.Angle.ToString() + ",3\n";
                    break;
                case FEATURE_CATEGORY.FC_HOUSE://连片房屋
                    bias = point.Bias;
                    int symbol = 1;
                    // symbol takes the opposite sign of Angle: a positive Angle gives -1, zero or
                    // negative gives 1. The size is written as Math.Abs(Angle).
                    if (point.Angle > 0)
                    {
                        symbol = -1;
                    }
                    else
                    {
                        symbol = 1;
                    }
                    double ang1 = point.Angle;
                    double high = point.PoleTypeCode;
                    // The 'l' record (mark + 2) links the two base points. The 'x' record (mark +
                    // 3) refers to mark and to the 'l' record.
                    ms = ms + "l,"+PointNum+","+mark+","+(mark+1) + "," + symbol + "," + Math.Abs(point.Angle).ToString("0.0000") + ",0," + point.Code + "\n";
                    PointNum++;
                    ms = ms + "x," + PointNum + "," + mark + "," + 0 + "," + (mark + 2) + ",0,0," + point.ObjectHeight.ToString("0.0000") + ",0,0.000\n";
                    PointNum++;
                    break;
            }
            // The same four-number gap as in TransOnePtFeature.
            PointNum = PointNum + 4;
            return ms;
        }

        /// <summary>
        /// 三点特征点(房屋)
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private string TransThreePtHouse(ElectricPoint point)
        {
            string ms = "";
            // Both neighbours must differ from the list's last point, checked in turn. If either
            // check fails, nothing is written.
            ElectricPoint backPoint = FindBackwardSection(point);//获取点后特征点
            if (backPoint.Equals(Item.ElectricPointList.LastOrDefault()))
            {
                return ms;
            }
            ElectricPoint forwardPoint = FindForwardSection(point);//获取点前特征点
            if (forwardPoint.Equals(Item.ElectricPointList.LastOrDefault()))
            {
                return ms;
            }
            double bias = point.Bias;
            double bias1 = backPoint.Bias;
            double bias2 = forwardPoint.Bias;
            int mark = PointNum;//获取特征点起始点

            ms = "b," + PointNum + "," + bias1.ToString("0.0000") + "," + backPoint.Mileage.ToString("0.0000") + "," + backPoint.H.ToString("0.0000") + ",13=00+13,0,0,0\n";
            PointNum++;
            _exportPtNames.Add(backPoint.Name);
            _alias.Add(PointNum - 1, backPoint.OriginalName);

            // The second base point refers back to mark and carries point.Code. point itself gets
            // no 'b' record or alias and only sets the arc size.
            ms = ms + "b," + PointNum + "," + bias2.ToString("0.0000") + "," + forwardPoint.Mileage.ToString("0.0000") + "," + forwardPoint.H.ToString("0.0000") + ",13=00+13," + mark + ",0," + point.Code + "\n";
            PointNum++;
            _exportPtNames.Add(forwardPoint.Name);
            _alias.Add(PointNum - 1, forwardPoint.OriginalName);
            if (((FEATURE_CATEGORY)point.Code) == FEATURE_CATEGORY.FC_HOUSE)//连片房屋
            {
                double ang = point.Angle;
                double ht = point.PoleTypeCode;
                // sign is fixed at -1. The arc size is point's distance from the line through the
                // two neighbours, with the sign dropped by Math.Abs.
                int sign = -1;
                double arch = 10;
                double ox = 0;
                double ox1 = 0;
                // For example, point (1,1) with neighbours at (0,0) and (2,0) gives a foot at
                // (1,0) and an arc size of 1.
                arch = Perpendicular(point.X, point.Y, backPoint.X, backPoint.Y, forwardPoint.X, forwardPoint.Y,out ox,out ox1);
                ms = ms + "l," + PointNum + "," + mark + "," + (mark + 1) + ","+sign+"," + Math.Abs(arch).ToString("0.0000") + ",0,"+point.Code+"\n";
                PointNum++;
                ms = ms + "x," + PointNum + "," + mark + "," + 0 + "," + (mark + 2) + ",0,0," + point.ObjectHeight.ToString("0.0000") + ",0,0.000\n";
                PointNum++;
                // Only connected houses add the four-number gap. Other categories leave PointNum
                // two higher than on entry.
                PointNum = PointNum + 4;
            }
            return ms;
        }
        /// <summary>
        /// 获取角度
        /// </summary>
        /// <param name="dx1"></param>
        /// <param name="dy1"></param>
        /// <param name="dx2"></param>
        /// <param name="dy2"></param>
        /// <returns></returns>
        double GetAngel(double dx1, double dy1, double dx2, double dy2)
        {
            // Returns the unsigned angle between two vectors in radians, from 0 to pi, as the acos
            // of the dot product over the product of lengths. For example, (1,0) and (0,1) give
            // pi/2.
            double angle = 0;
            double v1 = dx1 * dx2 + dy1 * dy2;
            double v2 = Math.Sqrt(dx1 * dx1 + dy1 * dy1);
            double v3 = Math.Sqrt(dx2 * dx2 + dy2 * dy2);
            // A vector of near-zero length has no direction, so the angle is reported as 0.
            if (v2 < Single.Epsilon || v3 < Single.Epsilon)
            {
                return angle;
            }
            else
            {
                double cosangle = v1 / (v2 * v3);
                // Rounding can push the cosine slightly outside -1 to 1, where Math.Acos returns
                // NaN. Such values are pulled back to the limit.
                if (cosangle < -1 && cosangle > -2)
                {
                    cosangle = -1;
                }
                else if (cosangle > 1 && cosangle < 2)
                {
                    cosangle = 1;
                }
                angle = Math.Acos(cosangle);
                return angle;
            }
        }

        /// <summary>
        /// 处理断面特征点，针对不同偏离点类型，写出相应导出文件
        /// </summary>
        /// <param name="point"></param>
        /// <param name="index"></param>
        /// <param name="duplicate"></param>
        /// <returns></returns>
        private string TransSectionPoint(SectionPoint point, int index,bool duplicate)
        {
            string ms = "";
            // The default ms2 and ms3 are replaced below. Every result starts with the /BG line
            // and ends with the /ED line.
            string ms1 = "/BG,输入塔基断面数据(平距/高差)\n";
            string ms2 = "b,    2,3.1480,-3.1480,2.9290,   8192=01+   0,    0,    0,    0\n";
            string ms3 = "c,    2,    1,    0,    2\n";
            string ms4 = "/ED,输入塔基断面数据(平距/高差)\n";
            // A point repeating the previous letter links to the record just before it; any other
            // point links to record 1, the header. For example, a duplicate at index 4 links to 3.
            int linkedIndex= duplicate ? (index - 1) : 1;
            // te scales only the offsets. The height is written unscaled.
            double te = Item.IsSectionScaleEnabled ? Item.Sectionscale : 1;
            string pointLine = "";
            string linkLine = "";
            // The letter picks the signs of the two coordinates and the last field of the link: A
            // (+,-) 2, B (+,+) 3, C (-,+) 4, D (-,-) 1. For example, A with DisBias 2.5 and scale
            // 2 writes 5.0000 and -5.0000.
            if (point.SectionIndex == "A")
            {
                // DisHeight uses default ToString, so its decimals follow the value rather than
                // four fixed places.
                pointLine = "b,    " + index + "," + (point.DisBias * te).ToString("0.0000") + "," + (-1 * point.DisBias * te).ToString("0.0000") + "," + point.DisHeight.ToString() + ",    8192=01+   0,    0,    0,    0\n";
                linkLine = "c,    " + index + ",    "+linkedIndex+",    0,    2\n";
            }
            else if (point.SectionIndex == "B")
            {
                pointLine = "b,    " + index + "," + (point.DisBias * te).ToString("0.0000") + "," + (point.DisBias * te).ToString("0.0000") + "," + point.DisHeight.ToString() + ",    8192=01+   0,    0,    0,    0\n";
                linkLine = "c,    " + index + ",    " + linkedIndex + ",    0,    3\n";
            }
            else if (point.SectionIndex == "C")
            {
                pointLine = "b,    " + index + "," + (-1 * point.DisBias * te).ToString("0.0000") + "," + (point.DisBias * te).ToString("0.0000") + "," + point.DisHeight.ToString() + ",    8192=01+   0,    0,    0,    0\n";
                linkLine = "c,    " + index + ",    " + linkedIndex + ",    0,    4\n";
            }
            else if (point.SectionIndex == "D")
            {
                pointLine = "b,    " + index + "," + (-1 * point.DisBias * te).ToString("0.0000") + "," + (-1 * point.DisBias * te).ToString("0.0000") + "," + point.DisHeight.ToString() + ",    8192=01+   0,    0,    0,    0\n";
                linkLine = "c,    " + index + ",    " + linkedIndex + ",    0,    1\n";
            }
            // Any letter other than A to D leaves both lines empty, so only the /BG and /ED lines
            // are returned.
            ms2 = pointLine;
            ms3 = linkLine;
            ms = ms1+ms2+ms3+ms4;
            return ms;
        }

        /// <summary>
        /// 道亨断面输出INI文件.
        /// </summary>
        /// <param name="pileName"></param>
        private void TransSectionINI(string pileName)
        {
            // Every value written is a constant. pileName only names the file, which sits beside
            // the section .org of the same pile.
            string path = FolderPath + "\\" + Item.Name + "_" + pileName + ".INI";
            var t_sw = System.IO.File.CreateText(path);
            int frameSetting = -1;
            t_sw.WriteLine("[图廓设置]");
            // The same key is written three times, with the values 3, 200 and 100 in that order.
            frameSetting = 3;//第一个数一般不变，均为3代表断面图
            string s = "线路图_0或无网格_1=" + frameSetting;
            t_sw.WriteLine(s);
            frameSetting = 200;//第二个值表示横向比例尺，例如200（横/纵）
            s = "线路图_0或无网格_1=" + frameSetting;
            t_sw.WriteLine(s);
            frameSetting = 100;//第三个值表示纵向比例尺，例如100
            s = "线路图_0或无网格_1=" + frameSetting;
            t_sw.WriteLine(s);
            t_sw.WriteLine("[图廓范围]");
            double L = -30;//左
            double R = 30;//右
            double U = 30;//上
            double D = -30;//下
            // The embedded newlines split one WriteLine into four keys.
            s = "左=" + L.ToString("0.000000") + "\n右=" + R.ToString("0.000000") + "\n上=" + U.ToString("0.000000") + "\n下=" + D.ToString("0.000000");
            t_sw.WriteLine(s);
            t_sw.WriteLine("[当前显示区域]");
            double x0 = 40;
            double y0 = 20;
            double BL = 17;
            s = "L_X0=" + x0.ToString("0.000000") + "\nL_Y0=" + y0.ToString("0.000000") + "\nBL_VALUE=" + BL.ToString("0.000000");
            t_sw.WriteLine(s);
            t_sw.WriteLine("[塔基断面图参数]");
            double wide = 250;//图纸宽
            double high = 250;//图纸高
            int scaleHor = 200;//横比例尺
            int scaleVer = 200;//纵比例尺
            int style = 1;//样式
            double deviatiError = 0.2;//偏移误差
            double axisLength = 10;//坐标轴长度
            s = "图纸宽=" + wide.ToString("0.000000") + "\n图纸高=" + high.ToString("0.000000") + "\n横比例尺=" + scaleHor.ToString() + "\n纵比例尺=" + scaleVer.ToString() + "\n样式=" + style.ToString() + "\n偏移误差=" + deviatiError.ToString("0.000000") + "\n坐标轴长度=" + axisLength.ToString("0.000000");
            t_sw.WriteLine(s);
            t_sw.WriteLine("[塔基断面图图签]");
            int sequence = 1;
            int table = 1;
            int picture = 1;
            int position = 1;
            double footheight = 0;
            s = "序号=" + sequence.ToString() + "\n塔号=" + table.ToString() + "\n图号=" + picture.ToString() + "\n杆塔位置=" + position.ToString() + "\n塔脚高程=" + footheight.ToString("0.000000");
            t_sw.WriteLine(s);
            t_sw.WriteLine("[立塔]");
            int begin = 0;
            s = "塔起始序号=" + begin.ToString();
            t_sw.WriteLine(s);
            t_sw.WriteLine("[Settings]");
            t_sw.WriteLine("Menu=1");
            t_sw.WriteLine("[BMP]");
            t_sw.WriteLine("BMPCount=0");
            t_sw.Close();
        }

        /// <summary>
        /// 获取线段外一点的垂足
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="startx"></param>
        /// <param name="starty"></param>
        /// <param name="endx"></param>
        /// <param name="endy"></param>
        /// <param name="outx"></param>
        /// <param name="outy"></param>
        /// <returns></returns>
        double Perpendicular(double x, double y, double startx, double starty, double endx, double endy, out double outx, out double outy)
        {
            // Projects (x,y) onto the line through start and end. ll is the dot product of
            // start-to-point with start-to-end divided by the segment's squared length, so 0 is at
            // start, 1 is at end, and values outside 0..1 lie beyond the segment.
            double xtoStart = (startx - endx) * (startx - endx) + (starty - endy) * (starty - endy);
            double xtoMj = (x - startx) * (endx - startx) + (y - starty) * (endy - starty);
            // When start and end coincide, the denominator is zero and double division gives NaN
            // or infinity rather than throwing.
            double ll = xtoMj / xtoStart;
            // The foot of the perpendicular is returned through outx and outy.
            outx = startx + ll * (endx - startx);
            outy = starty + ll * (endy - starty);
            double v1x = x - startx;
            double v1y = y - starty;
            double v2x = endx - startx;
            double v2y = endy - starty;
            // The sign comes from the cross product of start-to-point with start-to-end: positive
            // gives 1, zero or negative gives -1. For example, point (1,1) over (0,0) to (2,0)
            // gives a cross of -2, so the result is -1.
            double side = v1x * v2y - v1y * v2x > 0 ? 1 : -1;
           return side * Math.Sqrt((x - outx) * (x - outx) + (y - outy) * (y - outy));
        }
    }
}
