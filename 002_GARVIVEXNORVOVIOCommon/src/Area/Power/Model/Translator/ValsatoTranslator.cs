/*
 * Writes an item's electric points to a comma-separated .dat text file named after the item,
 * giving one or more lines per point. TransResult goes through TransLine, which sorts the points
 * and sends each one by its point type to a formatter. Each formatter returns finished lines or an
 * empty string, and empty results are skipped. The formatters share the inherited PointNum
 * counter, which numbers the K-named records from 1 within one file and is put back to its earlier
 * value afterwards. Two- and three-point features also take neighbouring points from the base
 * class's FindBackwardSection and FindForwardSection.
 */
namespace GARVIVEX.NORVOVIO.Common.Area.Power.Model.Translator
{
    using GARVIVEX.NORVOVIO.Common.Area.Power.Enum;
    using System;
    using System.IO;
    using System.Linq;

    public class ValsatoTranslator : Translator
    {
        /// <summary>
        /// Both values must be set before TransResult runs, since TransLine reads FolderPath to
        /// build the output path and Item for the points.
        /// </summary>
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
            // Sorting comes first because list position matters later: the first and last points
            // decide pile codes in TransPile, and the last point is checked against neighbours in
            // the multi-point formatters.
            base.Item.AutoSort();
            // The path is folder, backslash, item name and ".dat", so folder "out" and name "L1"
            // give "out\L1.dat"; File.CreateText replaces any existing file of that name.
            string path = base.FolderPath + @"\" + base.Item.Name + ".dat";
            int savedPointNum = base.PointNum;
            // The counter restarts at 1 so each file's numbered records begin at 1, and the
            // earlier value is restored after writing so callers see it unchanged.
            base.PointNum = 1;
            StreamWriter writer = File.CreateText(path);
            foreach (ElectricPoint electricPoint in base.Item.ElectricPointList)
            {
                string pointText = this.TransElectricPoint(electricPoint);
                if (pointText != "")
                {
                    writer.Write(pointText);
                }
            }
            base.PointNum = savedPointNum;
            writer.Close();
        }

        private string TransElectricPoint(ElectricPoint point)
        {
            string str = "";
            // Point types not listed here fall through and yield an empty string, so such points
            // are left out of the file.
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
            // Both pile kinds go through TransPile, which tells them apart again by PointType to
            // pick the code.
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
            // This is a type 1 record. The counter is written and then incremented, so if PointNum
            // is 3 this line carries 3 and the next numbered record gets 4. Numbers use the
            // "0.0000" format, i.e. four decimals, with the current culture's separator.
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
            // This is a type 2 record with a K-prefixed name, a feature point count of 1 and an
            // empty comment column. The two columns after the angle are fixed at 0.0000.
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
            // For this type the angle is written twice, followed by the pole type code. These fill
            // the same columns that the mark-across record sets to zeros.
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
            // The name is read before the counter moves. The increment waits until the backward
            // point is accepted, so a dropped feature does not use up a number.
            string pointName = "K" + base.PointNum.ToString();
            ElectricPoint backPoint = base.FindBackwardSection(point);
            // If the backward section turns out to equal the list's last point, the whole feature
            // is dropped and no line is written.
            if (base.Item.ElectricPointList.LastOrDefault<ElectricPoint>().Equals(backPoint))
            {
                return str;
            }
            base.PointNum++;
            int code = point.Code;
            int featurePointCount = 2;
            string comment = "";
            double angle = point.Angle;
            double num5 = point.Angle;
            double num6 = 0.0;
            // The first line is the feature's own point, with an empty comment column and a
            // feature point count of 2.
            str = str + "2, " + pointName + ", " + point.X.ToString("0.0000") + ", " + point.Y.ToString("0.0000") + ", " + code.ToString() + ", " + point.Mileage.ToString("0.0000") + ", " + point.H.ToString("0.0000") + ", " + featurePointCount.ToString() + ", " + comment + ", " + point.Bias.ToString("0.0000") + ", " + angle.ToString("0.0000") + ", " + num5.ToString("0.0000") + ", " + num6.ToString("0.0000") + ", " + point.ObjectHeight.ToString("0.0000") + ", " + point.BeginJPile + ", " + point.EndJPile + ", " + point.Remark + "," + "\n";
            // The second line's comment column carries the main name to link it back. For example,
            // with PointNum 5 the lines are named K5 and K5-1, and the second has comment K5.
            comment = pointName;
            string name = pointName + "-1";
            return str + "2, " + name + ", " + backPoint.X.ToString("0.0000") + ", " + backPoint.Y.ToString("0.0000") + ", " + code.ToString() + ", " + backPoint.Mileage.ToString("0.0000") + ", " + backPoint.H.ToString("0.0000") + ", " + featurePointCount.ToString() + ", " + comment + ", " + backPoint.Bias.ToString("0.0000") + ", " + angle.ToString("0.0000") + ", " + num5.ToString("0.0000") + ", " + num6.ToString("0.0000") + ", " + backPoint.ObjectHeight.ToString("0.0000") + ", " + backPoint.BeginJPile + ", " + backPoint.EndJPile + ", " + backPoint.Remark + "," + "\n";
        }

        private string TransThreePtHouse(ElectricPoint point)
        {
            string str = "";
            if (base.Item.ElectricPointCount == 0)
            {
                return str;
            }
            string pointName = "K" + base.PointNum.ToString();
            ElectricPoint backPoint = base.FindBackwardSection(point);
            // The backward point is checked the same way as in TransTwoPtFeature, and the forward
            // point is checked next. Either match drops the whole house without advancing the
            // counter.
            if (base.Item.ElectricPointList.LastOrDefault<ElectricPoint>().Equals(backPoint))
            {
                return str;
            }
            ElectricPoint forwardPoint = base.FindForwardSection(point);
            if (base.Item.ElectricPointList.LastOrDefault<ElectricPoint>().Equals(forwardPoint))
            {
                return str;
            }
            base.PointNum++;
            int code = point.Code;
            // A house writes three lines that share the code, the count of 3 and the angle. The
            // two columns after the angle are zero on every line.
            int featurePointCount = 3;
            string comment = "";
            double angle = point.Angle;
            double num5 = 0.0;
            double num6 = 0.0;
            str = str + "2, " + pointName + ", " + point.X.ToString("0.0000") + ", " + point.Y.ToString("0.0000") + ", " + code.ToString() + ", " + point.Mileage.ToString("0.0000") + ", " + point.H.ToString("0.0000") + ", " + featurePointCount.ToString() + ", " + comment + ", " + point.Bias.ToString("0.0000") + ", " + angle.ToString("0.0000") + ", " + num5.ToString("0.0000") + ", " + num6.ToString("0.0000") + ", " + point.ObjectHeight.ToString("0.0000") + ", " + point.BeginJPile + ", " + point.EndJPile + ", " + point.Remark + "," + "\n";
            comment = pointName;
            string name = pointName + "-1";
            str = str + "2, " + name + ", " + backPoint.X.ToString("0.0000") + ", " + backPoint.Y.ToString("0.0000") + ", " + code.ToString() + ", " + backPoint.Mileage.ToString("0.0000") + ", " + backPoint.H.ToString("0.0000") + ", " + featurePointCount.ToString() + ", " + comment + ", " + backPoint.Bias.ToString("0.0000") + ", " + angle.ToString("0.0000") + ", " + num5.ToString("0.0000") + ", " + num6.ToString("0.0000") + ", " + backPoint.ObjectHeight.ToString("0.0000") + ", " + backPoint.BeginJPile + ", " + backPoint.EndJPile + ", " + backPoint.Remark + "," + "\n";
            // The forward point takes the suffix -2 and reuses the main name as its comment, just
            // as the backward point does with -1.
            string forwardName = pointName + "-2";
            return (str + "2, " + forwardName + ", " + forwardPoint.X.ToString("0.0000") + ", " + forwardPoint.Y.ToString("0.0000") + ", " + code.ToString() + ", " + forwardPoint.Mileage.ToString("0.0000") + ", " + forwardPoint.H.ToString("0.0000") + ", " + featurePointCount.ToString() + ", " + comment + ", " + forwardPoint.Bias.ToString("0.0000") + ", " + angle.ToString("0.0000") + ", " + num5.ToString("0.0000") + ", " + num6.ToString("0.0000") + ", " + forwardPoint.ObjectHeight.ToString("0.0000") + ", " + forwardPoint.BeginJPile + ", " + forwardPoint.EndJPile + ", " + forwardPoint.Remark + "," + "\n");
        }

        private string TransPile(ElectricPoint point)
        {
            string str = "";
            if (base.Item.ElectricPointCount == 0)
            {
                return str;
            }
            // The default 101 is kept only for J piles at either end of the sorted list. Inner J
            // piles get 103 and Z piles get 102, so a list J, Z, J, J gives 101, 102, 103, 101.
            int code = 101;
            if (point.PointType == (int)POINT_TYPE_MATTER.JSTAKE)
            {
                if (point.Equals(base.Item.ElectricPointList.FirstOrDefault<ElectricPoint>()) || point.Equals(base.Item.ElectricPointList.LastOrDefault<ElectricPoint>()))
                {
                    code = 101;
                }
                else
                {
                    code = 103;
                }
            }
            else if (point.PointType == (int)POINT_TYPE_MATTER.ZSTAKE)
            {
                code = 102;
            }
            // Record type 0 uses the point's own Name and not the shared counter, so piles never
            // advance PointNum. The 180.0000 and 0.0000 columns are constants here, followed by
            // the geology code.
            int recordType = 0;
            double num3 = 180.0;
            double num4 = 0.0;
            return (str + recordType.ToString() + ", " + point.Name + ", " + point.X.ToString("0.0000") + ", " + point.Y.ToString("0.0000") + ", " + code.ToString() + ", " + point.Mileage.ToString("0.0000") + ", " + point.H.ToString("0.0000") + ", " + num3.ToString("0.0000") + ", " + num4.ToString("0.0000") + ", " + point.GeologyCode.ToString() + ", " + point.BeginJPile + ", " + point.EndJPile + ", " + point.Remark + "," + "\n");
        }
    }
}
