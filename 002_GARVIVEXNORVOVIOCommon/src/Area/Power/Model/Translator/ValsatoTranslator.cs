namespace GARVIVEX.NORVOVIO.Common.Area.Power.Model.Translator
{
    using GARVIVEX.NORVOVIO.Common.Area.Power.Enum;
    using System;
    using System.IO;
    using System.Linq;

    public class ValsatoTranslator : Translator
    {
        public ValsatoTranslator(PowerItem item, string folderPath)
        {
            base.Item = item;
            base.FolderPath = folderPath;
        }

        public void TransResult()
        {
            this.TransLine();
        }

        private void TransLine()
        {
            base.Item.AutoSort();
            string path = base.FolderPath + @"\" + base.Item.Name + ".dat";
            int num = base.PointNum;
            base.PointNum = 1;
            StreamWriter writer = File.CreateText(path);
            foreach (ElectricPoint electricPoint in base.Item.ElectricPointList)
            {
                string str2 = this.TransElectricPoint(electricPoint);
                if (str2 != "")
                {
                    writer.Write(str2);
                }
            }
            base.PointNum = num;
            writer.Close();
        }

        private string TransElectricPoint(ElectricPoint point)
        {
            string str = "";
            switch ((POINT_TYPE_MATTER)point.PointType)
            {
                case POINT_TYPE_MATTER.JSTAKE:
                    return this.TransJPile(point);

                case POINT_TYPE_MATTER.ZSTAKE:
                    return this.TransZPile(point);

                case POINT_TYPE_MATTER.AUXILIARY_POINT:
                    return this.TransAuxiliaryPoint(point);

                case POINT_TYPE_MATTER.NOTED_ACROSS_FEATURE:
                    return this.TransOnePtMarkAcross(point);

                case POINT_TYPE_MATTER.YIDIANCE_LU_DENG:
                case POINT_TYPE_MATTER.YIDIANCE_FANGD_DENG:
                    return this.TransOnePtFeature(point);

                case POINT_TYPE_MATTER.ERDIANCE_LU_DENG:
                case POINT_TYPE_MATTER.ERDIANCE_FANG_DENG:
                    return this.TransTwoPtFeature(point);

                case POINT_TYPE_MATTER.SANDIANCE_FANG:
                    return this.TransThreePtHouse(point);
            }
            return str;
        }

        private string TransJPile(ElectricPoint point)
        {
            return this.TransPile(point);
        }

        private string TransZPile(ElectricPoint point)
        {
            return this.TransPile(point);
        }

        private string TransAuxiliaryPoint(ElectricPoint point)
        {
            string str = "";
            if (base.Item.ElectricPointCount == 0)
            {
                return str;
            }
            str = "1, " + base.PointNum++.ToString() + ", " + point.X.ToString("0.0000") + ", " + point.Y.ToString("0.0000") + ", " + point.Mileage.ToString("0.0000") + ", " + point.H.ToString("0.0000") + ", " + point.Bias.ToString("0.0000") + ", " + point.BeginJPile + ", " + point.EndJPile + ", " + point.Remark + "," + "\n";
            return str;
        }

        private string TransOnePtMarkAcross(ElectricPoint point)
        {
            string str = "";
            if (base.Item.ElectricPointCount == 0)
            {
                return str;
            }
            str = "2, K" + base.PointNum++.ToString() + ", " + point.X.ToString("0.0000") + ", " + point.Y.ToString("0.0000") + ", " + point.Code.ToString() + ", " + point.Mileage.ToString("0.0000") + ", " + point.H.ToString("0.0000") + ", 1, " + "" + ", " + point.Bias.ToString("0.0000") + ", " + point.Angle.ToString("0.0000") + ", 0.0000, 0.0000" + ", " + point.ObjectHeight.ToString("0.0000") + ", " + point.BeginJPile + ", " + point.EndJPile + ", " + point.Remark + "," + "\n";
            return str;
        }

        private string TransOnePtFeature(ElectricPoint point)
        {
            string str = "";
            if (base.Item.ElectricPointCount == 0)
            {
                return str;
            }
            double poleTypeCode = point.PoleTypeCode;
            double angle = point.Angle;
            str = "2, K" + base.PointNum++.ToString() + ", " + point.X.ToString("0.0000") + ", " + point.Y.ToString("0.0000") + ", " + point.Code.ToString() + ", " + point.Mileage.ToString("0.0000") + ", " + point.H.ToString("0.0000") + ", 1, " + "" + ", " + point.Bias.ToString("0.0000") + ", " + point.Angle.ToString("0.0000") + ", " + angle.ToString("0.0000") + ", " + poleTypeCode.ToString("0.0000") + ", " + point.ObjectHeight.ToString("0.0000") + ", " + point.BeginJPile + ", " + point.EndJPile + ", " + point.Remark + "," + "\n";
            return str;
        }

        private string TransTwoPtFeature(ElectricPoint point)
        {
            string str = "";
            if (base.Item.ElectricPointCount == 0)
            {
                return str;
            }
            string str2 = "K" + base.PointNum.ToString();
            ElectricPoint item = base.FindBackwardSection(point);
            if (base.Item.ElectricPointList.LastOrDefault<ElectricPoint>().Equals(item))
            {
                return str;
            }
            base.PointNum++;
            int code = point.Code;
            int num2 = 2;
            string comment = "";
            double angle = point.Angle;
            double num5 = point.Angle;
            double num6 = 0.0;
            str = str + "2, " + str2 + ", " + point.X.ToString("0.0000") + ", " + point.Y.ToString("0.0000") + ", " + code.ToString() + ", " + point.Mileage.ToString("0.0000") + ", " + point.H.ToString("0.0000") + ", " + num2.ToString() + ", " + comment + ", " + point.Bias.ToString("0.0000") + ", " + angle.ToString("0.0000") + ", " + num5.ToString("0.0000") + ", " + num6.ToString("0.0000") + ", " + point.ObjectHeight.ToString("0.0000") + ", " + point.BeginJPile + ", " + point.EndJPile + ", " + point.Remark + "," + "\n";
            comment = str2;
            string name = str2 + "-1";
            return str + "2, " + name + ", " + item.X.ToString("0.0000") + ", " + item.Y.ToString("0.0000") + ", " + code.ToString() + ", " + item.Mileage.ToString("0.0000") + ", " + item.H.ToString("0.0000") + ", " + num2.ToString() + ", " + comment + ", " + item.Bias.ToString("0.0000") + ", " + angle.ToString("0.0000") + ", " + num5.ToString("0.0000") + ", " + num6.ToString("0.0000") + ", " + item.ObjectHeight.ToString("0.0000") + ", " + item.BeginJPile + ", " + item.EndJPile + ", " + item.Remark + "," + "\n";
        }

        private string TransThreePtHouse(ElectricPoint point)
        {
            string str = "";
            if (base.Item.ElectricPointCount == 0)
            {
                return str;
            }
            string str2 = "K" + base.PointNum.ToString();
            ElectricPoint item = base.FindBackwardSection(point);
            if (base.Item.ElectricPointList.LastOrDefault<ElectricPoint>().Equals(item))
            {
                return str;
            }
            ElectricPoint point3 = base.FindForwardSection(point);
            if (base.Item.ElectricPointList.LastOrDefault<ElectricPoint>().Equals(point3))
            {
                return str;
            }
            base.PointNum++;
            int code = point.Code;
            int num2 = 3;
            string comment = "";
            double angle = point.Angle;
            double num5 = 0.0;
            double num6 = 0.0;
            str = str + "2, " + str2 + ", " + point.X.ToString("0.0000") + ", " + point.Y.ToString("0.0000") + ", " + code.ToString() + ", " + point.Mileage.ToString("0.0000") + ", " + point.H.ToString("0.0000") + ", " + num2.ToString() + ", " + comment + ", " + point.Bias.ToString("0.0000") + ", " + angle.ToString("0.0000") + ", " + num5.ToString("0.0000") + ", " + num6.ToString("0.0000") + ", " + point.ObjectHeight.ToString("0.0000") + ", " + point.BeginJPile + ", " + point.EndJPile + ", " + point.Remark + "," + "\n";
            comment = str2;
            string name = str2 + "-1";
            str = str + "2, " + name + ", " + item.X.ToString("0.0000") + ", " + item.Y.ToString("0.0000") + ", " + code.ToString() + ", " + item.Mileage.ToString("0.0000") + ", " + item.H.ToString("0.0000") + ", " + num2.ToString() + ", " + comment + ", " + item.Bias.ToString("0.0000") + ", " + angle.ToString("0.0000") + ", " + num5.ToString("0.0000") + ", " + num6.ToString("0.0000") + ", " + item.ObjectHeight.ToString("0.0000") + ", " + item.BeginJPile + ", " + item.EndJPile + ", " + item.Remark + "," + "\n";
            string str4 = str2 + "-2";
            return (str + "2, " + str4 + ", " + point3.X.ToString("0.0000") + ", " + point3.Y.ToString("0.0000") + ", " + code.ToString() + ", " + point3.Mileage.ToString("0.0000") + ", " + point3.H.ToString("0.0000") + ", " + num2.ToString() + ", " + comment + ", " + point3.Bias.ToString("0.0000") + ", " + angle.ToString("0.0000") + ", " + num5.ToString("0.0000") + ", " + num6.ToString("0.0000") + ", " + point3.ObjectHeight.ToString("0.0000") + ", " + point3.BeginJPile + ", " + point3.EndJPile + ", " + point3.Remark + "," + "\n");
        }

        private string TransPile(ElectricPoint point)
        {
            string str = "";
            if (base.Item.ElectricPointCount == 0)
            {
                return str;
            }
            int num = 101;
            if (point.PointType == 1001)
            {
                if (point.Equals(base.Item.ElectricPointList.FirstOrDefault<ElectricPoint>()) || point.Equals(base.Item.ElectricPointList.LastOrDefault<ElectricPoint>()))
                {
                    num = 101;
                }
                else
                {
                    num = 103;
                }
            }
            else if (point.PointType == 1000)
            {
                num = 102;
            }
            int num2 = 0;
            double num3 = 180.0;
            double num4 = 0.0;
            return (str + num2.ToString() + ", " + point.Name + ", " + point.X.ToString("0.0000") + ", " + point.Y.ToString("0.0000") + ", " + num.ToString() + ", " + point.Mileage.ToString("0.0000") + ", " + point.H.ToString("0.0000") + ", " + num3.ToString("0.0000") + ", " + num4.ToString("0.0000") + ", " + point.GeologyCode.ToString() + ", " + point.BeginJPile + ", " + point.EndJPile + ", " + point.Remark + "," + "\n");
        }
    }
}
