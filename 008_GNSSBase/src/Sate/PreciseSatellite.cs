/*
 * Keeps a process-wide table of precise satellite orbits and clocks read from SP3-style text
 * files, and interpolates them at requested epochs. LoadSp3File parses epoch lines and record
 * lines and passes each record to AddPrnValue, which files it in a per-PRN list sorted by GPStime.
 * GetPreciseClk and GetPrecisePos look up a PRN and hand its list to InterPolate, which fits an
 * 11-point Lagrange polynomial over GetJD day numbers. Every read and write of the shared table
 * holds the same lock, and DeleteInvalidEph trims the oldest epochs. Files must be loaded before
 * lookups can succeed, and loading several files extends the covered time span.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using GNSSBase.BaseCls;
using GNSSBase.Position;

namespace GNSSBase.Sate
{
    public class PreciseSatellite
    {
        /// <summary>
        /// Lock object guarding datas; every method that reads or changes the table holds it.
        /// </summary>
        private static Object syssp3root = new Object();
        /// <summary>
        /// Key is the internal PRN number built by LoadSp3File. 'PG' lines keep the number modulo
        /// 33, 'PR' lines add 33, 'PC' lines add 61 and 'PE' lines add 125. Each value maps an
        /// epoch to {x, y, z, clock}, kept in ascending time order.
        /// </summary>
        private static SortedList<int, SortedList<GPStime, double[]>> datas = new SortedList<int, SortedList<GPStime, double[]>>();

        /// <summary>
        /// Creates the PRN's list on first use, then stores the record. An epoch already present
        /// for that PRN is overwritten, so loading the same file twice adds no duplicates.
        /// </summary>
        private static void AddPrnValue(int prn, GPStime gt, double[] value)
        {
            lock (syssp3root)
            {
                if (!datas.Keys.Contains(prn))
                {
                    SortedList<GPStime, double[]> d = new SortedList<GPStime, double[]>();
                    datas.Add(prn, d);
                }
                datas[prn][gt] = value;
            }
        }

        /// <summary>
        /// Returns false if the file is missing or if any line fails to parse, including a line too
        /// short for its fields. Records added before the failing line stay in the table. Lines
        /// that start with none of the handled prefixes are skipped.
        /// </summary>
        public static bool LoadSp3File(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(fileName, Encoding.Default);
                string line = "";
                // Epoch used for the following records. Each '*' line replaces it, so a record
                // always takes the most recent epoch line above it.
                DateTime dt = new DateTime();
                while (true)
                {
                    line = sr.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    if (line.Substring(0, 1) == "*")
                    {
                        // The seconds field may carry a fraction, which is split into whole
                        // seconds and milliseconds. For example, 30.25 gives second 30 and
                        // millisecond 250, and any finer part is truncated.
                        double d = double.Parse(line.Substring(19, 12).Trim());
                        double rest = (d - (int)d) * 1000;
                        dt = new DateTime(int.Parse(line.Substring(1, 6).Trim()),
                                          int.Parse(line.Substring(7, 3).Trim()),
                                          int.Parse(line.Substring(10, 3).Trim()),
                                          int.Parse(line.Substring(13, 3).Trim()),
                                          int.Parse(line.Substring(16, 3).Trim()),
                                          (int)(d),
                                          (int)(rest));
                    }
                    else if (line.Substring(0, 2) == "PG")
                    {
                        // The modulo keeps GPS numbers 1–32 unchanged and maps 33 to 0.
                        // Coordinates are scaled by 1000 (kilometres to metres), and the clock is
                        // divided by 1e6 (microseconds to seconds).
                        int prn = int.Parse(line.Substring(2, 2).Trim()) % 33;
                        double x = double.Parse(line.Substring(4, 14).Trim()) * 1000;
                        double y = double.Parse(line.Substring(18, 14).Trim()) * 1000;
                        double z = double.Parse(line.Substring(32, 14).Trim()) * 1000;
                        double c = double.Parse(line.Substring(46, 14).Trim()) / 1000000;
                        // Drops the record if any coordinate rounds to zero at the third decimal,
                        // or if the scaled clock is within rounding of 0.999999999999. Such
                        // entries never reach interpolation.
                        if (Math.Round(x, 3) != 0 && Math.Round(y, 3) != 0 && Math.Round(z, 3) != 0 && Math.Round(c - 0.999999999999, 3) != 0)
                        {
                            GPStime gt = new GPStime(dt);
                            double[] value = { x, y, z, c };
                            AddPrnValue(prn, gt,value);

                        }
                    }
                    else if (line.Substring(0, 2) == "PR")
                    {
                        // 'PR' records are offset by 33, so PR05 becomes 38; they are otherwise
                        // parsed and filtered like the 'PG' case.
                        int prn = int.Parse(line.Substring(2, 2).Trim()) + 33;
                        double x = double.Parse(line.Substring(4, 14).Trim()) * 1000;
                        double y = double.Parse(line.Substring(18, 14).Trim()) * 1000;
                        double z = double.Parse(line.Substring(32, 14).Trim()) * 1000;
                        double c = double.Parse(line.Substring(46, 14).Trim()) / 1000000;
                        if (Math.Round(x, 3) != 0 && Math.Round(y, 3) != 0 && Math.Round(z, 3) != 0 && Math.Round(c - 0.999999999999, 3) != 0)
                        {
                            GPStime gt = new GPStime(dt);
                            double[] values = { x, y, z, c };
                            AddPrnValue(prn, gt, values);

                        }
                    }
                    else if (line.Substring(0, 2) == "PC")
                    {
                        // 'PC' records are offset by 33 + 28 = 61, so PC05 becomes 66.
                        int prn = int.Parse(line.Substring(2, 2).Trim()) + 33 + 28;
                        double x = double.Parse(line.Substring(4, 14).Trim()) * 1000;
                        double y = double.Parse(line.Substring(18, 14).Trim()) * 1000;
                        double z = double.Parse(line.Substring(32, 14).Trim()) * 1000;
                        double c = double.Parse(line.Substring(46, 14).Trim()) / 1000000;
                        if (Math.Round(x, 3) != 0 && Math.Round(y, 3) != 0 && Math.Round(z, 3) != 0 && Math.Round(c - 0.999999999999, 3) != 0)
                        {
                            GPStime gt = new GPStime(dt);
                            double[] values = { x, y, z, c };
                            AddPrnValue(prn, gt, values);

                        }
                    }
                    else if (line.Substring(0, 2) == "PE")
                    {
                        // 'PE' records are offset by 33 + 28 + 64 = 125, so PE05 becomes 130.
                        int prn = int.Parse(line.Substring(2, 2).Trim()) + 33 + 28 + 64;
                        double x = double.Parse(line.Substring(4, 14).Trim()) * 1000;
                        double y = double.Parse(line.Substring(18, 14).Trim()) * 1000;
                        double z = double.Parse(line.Substring(32, 14).Trim()) * 1000;
                        double c = double.Parse(line.Substring(46, 14).Trim()) / 1000000;
                        if (Math.Round(x, 3) != 0 && Math.Round(y, 3) != 0 && Math.Round(z, 3) != 0 && Math.Round(c - 0.999999999999, 3) != 0)
                        {
                            GPStime gt = new GPStime(dt);
                            double[] values = { x, y, z, c };
                            AddPrnValue(prn, gt, values);

                        }
                    }
                }
                sr.Close();
            }
            catch (Exception)
            {
                if (sr != null)
                {
                    sr.Close();
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// For every PRN holding more than 288 epochs, removes the 96 earliest ones (indices 0–95
        /// of the time-sorted list). For example, 300 epochs leave 204. Lists of 288 or fewer are
        /// left alone. Counting down from 95 means each removal leaves the lower indices still to
        /// be removed unchanged.
        /// </summary>
        public static void DeleteInvalidEph()
        {
            lock (syssp3root)
            {
                foreach (var dat in datas.Values)
                {
                    if (dat.Count > 96 * 3)
                    {
                        for (int i = 95; i >= 0; i--)
                        {
                            dat.RemoveAt(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the clock first and the position second, returning false at the first failure. If
        /// the clock fails, SatePos stays default-constructed.
        /// </summary>
        public static bool GetPrecisePositionAndClk(GPStime epochTime, int prn, out SpatialPosition SatePos, out double SateClk)
        {
            SatePos = new SpatialPosition();
            SateClk = 0;
            if (!GetPreciseClk(epochTime, prn, out SateClk))
            {
                return false;
            }
            if (!GetPrecisePos(epochTime, prn, out SatePos))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Interpolates the clock column (index 3) for prn. Returns false with SateClk 0 when the
        /// PRN is unknown or when the epoch lacks five stored epochs on each side.
        /// </summary>
        public static bool GetPreciseClk(GPStime epochTime, int prn, out double SateClk)
        {
            SateClk = 0;
            bool valid = false;
            lock (syssp3root)
            {
                double[] values;
                if (datas.Keys.Contains(prn))
                {
                    if (InterPolate(0, datas[prn], epochTime, out values))
                    {
                        SateClk = values[0];
                        valid = true;
                    }
                }
            }
            return valid;
        }

        /// <summary>
        /// Same lookup as GetPreciseClk, but interpolates columns 0–2 into x, y and z.
        /// </summary>
        private static bool GetPrecisePos(GPStime epochTime, int prn, out SpatialPosition pos)
        {
            pos = new SpatialPosition();
            bool valid = false;
            lock (syssp3root)
            {
                double[] values;
                if (datas.Keys.Contains(prn))
                {
                    if (InterPolate(1, datas[prn], epochTime, out values))
                    {
                        valid = true;
                        pos.x = values[0];
                        pos.y = values[1];
                        pos.z = values[2];
                    }
                }
            }
            return valid;
        }

        /// <summary>
        /// Type 0 interpolates only column 3 into re[0]; any other type interpolates columns 0–2
        /// into re[0..2]. The node window is centred on the first stored epoch at or after gt.
        /// </summary>
        private static bool InterPolate(int type, SortedList<GPStime, double[]> dat, GPStime gt, out double[] re)
        {
            double[] x = new double[11];
            double[] y = new double[11];
            re = new double[3];
            // Linear scan for the first epoch not earlier than gt. If gt is later than every
            // stored epoch, the loop ends and false is returned.
            for (int i = 0; i < dat.Keys.Count; i++)
            {
                if (gt <= dat.Keys[i])
                {
                    // Needs five epochs before index i and five after it. For example, with 20
                    // epochs i may range from 5 to 14, so i = 15 fails.
                    if ((i < 5) || (i > (dat.Keys.Count - 6)))
                    {
                        return false;
                    }
                    // Abscissae are day numbers. Because index i is the first epoch not before gt,
                    // t lies above x[4] and at or below x[5].
                    x[0] = GetJD(dat.Keys[i - 5]);
                    x[1] = GetJD(dat.Keys[i - 4]);
                    x[2] = GetJD(dat.Keys[i - 3]);
                    x[3] = GetJD(dat.Keys[i - 2]);
                    x[4] = GetJD(dat.Keys[i - 1]);
                    x[5] = GetJD(dat.Keys[i]);
                    x[6] = GetJD(dat.Keys[i + 1]);
                    x[7] = GetJD(dat.Keys[i + 2]);
                    x[8] = GetJD(dat.Keys[i + 3]);
                    x[9] = GetJD(dat.Keys[i + 4]);
                    x[10] = GetJD(dat.Keys[i + 5]);
                    if (type == 0)
                    {
                        int j = 3;
                        y[0] = dat[dat.Keys[i - 5]][j];
                        y[1] = dat[dat.Keys[i - 4]][j];
                        y[2] = dat[dat.Keys[i - 3]][j];
                        y[3] = dat[dat.Keys[i - 2]][j];
                        y[4] = dat[dat.Keys[i - 1]][j];
                        y[5] = dat[dat.Keys[i]][j];
                        y[6] = dat[dat.Keys[i + 1]][j];
                        y[7] = dat[dat.Keys[i + 2]][j];
                        y[8] = dat[dat.Keys[i + 3]][j];
                        y[9] = dat[dat.Keys[i + 4]][j];
                        y[10] = dat[dat.Keys[i + 5]][j];
                        re[0] = GetValueLagrange(11, x, y, GetJD(gt));
                    }
                    else
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            y[0] = dat[dat.Keys[i - 5]][j];
                            y[1] = dat[dat.Keys[i - 4]][j];
                            y[2] = dat[dat.Keys[i - 3]][j];
                            y[3] = dat[dat.Keys[i - 2]][j];
                            y[4] = dat[dat.Keys[i - 1]][j];
                            y[5] = dat[dat.Keys[i]][j];
                            y[6] = dat[dat.Keys[i + 1]][j];
                            y[7] = dat[dat.Keys[i + 2]][j];
                            y[8] = dat[dat.Keys[i + 3]][j];
                            y[9] = dat[dat.Keys[i + 4]][j];
                            y[10] = dat[dat.Keys[i + 5]][j];
                            re[j] = GetValueLagrange(11, x, y, GetJD(gt));
                        }
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Continuous day count: week times 7 plus the second of week as a fraction of a day. For
        /// example, week 2000 and second 43200 give 14000.5.
        /// </summary>
        private static double GetJD(GPStime g)
        {
            return g.Week * 7 + g.Second / 3600.0 / 24.0;
        }
        /// <summary>
        /// Evaluates at t the Lagrange polynomial through the points (x[k], y[k]). Zero points give
        /// 0, one point gives y[0], and two points give the straight line through both.
        /// </summary>
        private static double GetValueLagrange(int n, double[] x, double[] y, double t)
        {
            int i, begin, end, j;
            double result = 0;
            if (n < 1)
            {
                return result;
            }
            if (n == 1)
            {
                result = y[0];
                return result;
            }
            if (n == 2)
            {
                result = (y[0] * (t - x[1]) - y[1] * (t - x[0])) / (x[0] - x[1]);
                return result;
            }
            // Finds the first node not below t and uses up to five nodes on each side of it,
            // clamped to the array bounds. With the 11 nodes from InterPolate, x[4] < t <= x[5],
            // so i is 5, begin is 0 and end is 10, and all nodes are used.
            i = 0;
            while (x[i] < t && i < n)
            {
                i++;
            }
            begin = i - 5;
            if (begin < 0)
            {
                begin = 0;
            }
            end = i + 5;
            if (end > n - 1)
            {
                end = n - 1;
            }
            for (i = begin; i <= end; i++)
            {
                // Basis polynomial for node i: the product of (t - x[j]) / (x[i] - x[j]) over all
                // other nodes in the window. It equals 1 at x[i] and 0 at every other node.
                double basis = 1;
                for (j = begin; j <= end; j++)
                {
                    if (j != i)
                    {
                        basis = basis * (t - x[j]) / (x[i] - x[j]);
                    }
                }
                result += basis * y[i];
            }
            return result;
        }
    }
}
