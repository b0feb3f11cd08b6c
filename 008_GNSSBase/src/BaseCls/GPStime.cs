/*
 * Represents a GPS time as a week count plus seconds into that week, counted from a fixed epoch,
 * and converts it to and from DateTime. The (week, second) constructor, the calendar constructor,
 * Clone and both arithmetic operators normalize Second into 0 up to 604800 by moving whole weeks
 * into Week. The DateTime paths and deserialization store whatever they compute. Comparisons
 * reduce both sides to one scalar, so ordering spans week boundaries. The all-zero state left by
 * Clear or the default constructor is what the adjustment helpers in RTKLIB_TOOLS treat as unset.
 */
namespace GNSSBase.BaseCls
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class GPStime : IComparable, ISerializable
    {
        public int Week;
        public double Second;

        public DateTime ConvertToDatetime()
        {
            // Adds Week times 604800 seconds plus Second to the epoch; a NaN Second returns the
            // epoch itself.
            DateTime time = new DateTime(1980, 1, 6, 0, 0, 0);
            if (double.IsNaN(Second) || double.IsNaN(Week))
            {
                return time.AddSeconds(0.0);
            }
            return time.AddSeconds((((Week * 7) * 0x18) * 0xe10) + Second);
        }

        /// <summary>
        /// Only the whole seconds go into the DateTime and the fraction comes back in resSecond:
        /// Second 12.75 gives 12 s and 0.75. The cast truncates toward zero, so Second -1.25 gives
        /// -1 s and -0.25.
        /// </summary>
        public DateTime ConvertToDatetime(out double resSecond)
        {
            resSecond = 0;
            DateTime time = new DateTime(1980, 1, 6, 0, 0, 0);
            if (double.IsNaN(Second) || double.IsNaN(Week))
            {
                return time.AddSeconds(0.0);
            }
            double wholeSeconds = (int)Second;
            DateTime converted = time.AddSeconds((((Week * 7) * 0x18) * 0xe10) + wholeSeconds);
            resSecond = Second - wholeSeconds;
            return converted;
        }

        public ushort GetMJD()
        {
            // Adds Week*7 days and the week fraction in days to 44244, wraps at 65536 and
            // truncates. Week 2000, Second 43200 gives 44244 + 14000 + 0.5 = 58244.5, returned as
            // 58244.
            return (ushort)((44244.0 + (((double)Week) * 7) + (Second / 86400.0)) % 65536);
        }

        public int GetDayofWeek()
        {
            // Whole days elapsed in the week, truncated: Second 302400 gives 3, Second 302399
            // gives 2.
            return (int) (Second / 3600.0 / 24.0);
        }

        public DateTime datetime
        {
            get
            {
                return this.ConvertToDatetime();
            }
            set
            {
                // 0x93a80 equals 604800, the seconds in one week. A value 7.5 days after the epoch
                // gives 648000 s, so Week 1 and Second 43200. Values before the epoch give
                // negative Week and Second, because integer division and % both round toward zero.
                DateTime time = new DateTime(1980, 1, 6, 0, 0, 0);
                double totalSeconds = (value - time).TotalSeconds;
                this.Week = ((int)totalSeconds) / 0x93a80;
                this.Second = totalSeconds % 604800.0;
            }
        }
        /// <summary>
        ///  强制同步时有用，把时间清0.
        /// </summary>
        public void Clear()
        {
            // Week 0 with Second 0 is exactly the state adjweek and the GLONASS day adjusters
            // replace with the current UTC clock.
            this.Week = 0;
            this.Second = 0;
        }
        /// <summary>
        /// 返回从1980年1月6日0：0：0点开始的秒数
        /// </summary>
        public double TotalSecond
        {
            get
            {
                // Week is cast to double first, so the product is formed in floating point rather
                // than int.
                return ((double) Week) * 7 * 24 * 3600+this.Second;
            }
        }
        /// <summary>
        /// Exact equality of both fields, so an unnormalized pair such as (1, 604800) does not
        /// equal (2, 0). This overloads Equals for GPStime; it does not override Object.Equals.
        /// </summary>
        public bool Equals(GPStime gt)
        {
            if ((this.Week == gt.Week) && (this.Second == gt.Second))
            {
                return true;
            }
            return false;
        }

        #region 比较仅到天
        public static bool operator <=(GPStime t1, GPStime t2)
        {
            // Each side becomes days since the epoch as a double with the fraction kept, so two
            // times in the same day still order by their seconds. A null operand throws
            // NullReferenceException.
            if ((t1.Week * 7 + t1.Second / 3600 / 24) <= (t2.Week * 7 + t2.Second / 3600 / 24))
                return true;
            return false;
        }

        public static bool operator <(GPStime t1, GPStime t2)
        {
            if ((t1.Week * 7 + t1.Second / 3600 / 24) < (t2.Week * 7 + t2.Second / 3600 / 24))
                return true;
            return false;
        }

        public static bool operator >=(GPStime t1, GPStime t2)
        {
            if ((t1.Week * 7 + t1.Second / 3600 / 24) >= (t2.Week * 7 + t2.Second / 3600 / 24))
                return true;
            return false;
        }

        public static bool operator >(GPStime t1, GPStime t2)
        {
            if ((t1.Week * 7 + t1.Second / 3600 /24) > (t2.Week * 7 + t2.Second / 3600 / 24))
                return true;
            return false;
        }
        #endregion
        public static double operator -(GPStime t1, GPStime t2)
        {    
            // Signed difference in seconds: (10, 100) minus (9, 604700) is 604800 + 100 - 604700 =
            // 200.
            return ((t1.Week - t2.Week) * 7 * 24 * 3600) + t1.Second - t2.Second;
        }

        public static GPStime operator -(GPStime t1, double second)
        {
            // Works on a clone, so t1 itself is left unchanged.
            GPStime result = t1.Clone();
            result.Second -= second;
            int weekaccount = 0;
            // Borrows enough weeks to make Second non-negative. For (10, 100) minus 200, Second is
            // -100 and (int)(-100)/604800 is 0, so one week is borrowed and the result is (9,
            // 604700).
            if (result.Second < 0)
            {
                weekaccount = -1*(((int) result.Second)/604800) + 1;
                result.Week -= weekaccount;
                result.Second += (604800)*weekaccount;
            }

            // Also catches a borrow that overshoots. Second -604800 borrows two weeks and lands on
            // 604800, which this block turns back into one week and 0.
            if (result.Second >= 604800)
            {
                weekaccount =  ((int) result.Second)/604800;
                result.Week += weekaccount;
                result.Second -= 604800*weekaccount;
            }
            return result;
        }

        public static GPStime operator +(GPStime t1, double second)
        {
            // Adding is subtracting the negated amount, so crossing the week end normalizes the
            // same way: (5, 604790) + 20 becomes (6, 10).
            double negativeSecond = -second;
            return new GPStime(t1 - negativeSecond);
        }

       
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dt"></param>
        public GPStime(DateTime dt)
        {
            
            // Same split as the datetime setter; Second keeps any sub-second part of dt.
            DateTime time = new DateTime(1980, 1, 6, 0, 0, 0);
            double totalSeconds = (dt - time).TotalSeconds;
            this.Week = ((int) totalSeconds) / 0x93a80;
            this.Second = totalSeconds % 604800.0;
        }

        public GPStime()
        {
            Week = 0;
            Second = 0;
        }

        public GPStime(GPStime gt)
        {
            this.Week = gt.Week;
            this.Second = gt.Second;
        }

        public GPStime(int week, double second)
        {
            // Borrows or carries one week, then moves any remaining whole weeks into Week. (3,
            // 1300000) becomes (4, 695200) after the carry and (5, 90400) after the division.
            if (second < 0)
            {
                second += 604800;
                week -= 1;
            }
            else if (second >= 604800)
            {
                second -= 604800;
                week += 1;
            }
            int carryWeeks = (int)(second/604800);
            this.Week = week + carryWeeks;
            this.Second = second - carryWeeks*604800;
        }

        public GPStime(int timetype,int week,double second)
        {
            // Only timetype 1 is handled, adding 1356 to week; any other value leaves the object
            // at week 0 and second 0.
            if (timetype == 1)
            {
                  Week = week+1356;
                  Second = second;
            }
        }
        /// <summary>
        /// 瞬时时间转为GPS时间
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="day"></param>
        /// <param name="hour"></param>
        /// <param name="minute"></param>
        /// <param name="second"></param>
        private void Epoch2GPStime(int year, int month, int day, int hour, int minute, double second)
        {
            // The fraction is split off because DateTime gets whole seconds here; it is added back
            // after the week split.
            int wholeSecond = (int)second;
            double fractionSecond = second - wholeSecond;
            // Each unit carries at most one step: 60.5 s becomes the next minute plus 0.5 s. A day
            // pushed past the month's length makes the DateTime constructor throw
            // ArgumentOutOfRangeException.
            if(wholeSecond>=60)
            {
                minute=minute +1;
                wholeSecond = wholeSecond - 60;
            }
            if (minute >= 60)
            {
                hour = hour + 1;
                minute = minute - 60;
            }
            if (hour >= 24)
            {
                day = day + 1;
                hour = hour - 24;
            }
            

            // The negative check tests the original second argument, after the carries have been
            // applied to the other parts.
            if ((((second < 0.0) || (minute < 0)) || (hour < 0)) || ((day < 0) || (month < 0)) || (year < 0))
            {
                throw new ArgumentOutOfRangeException();
            }
            // Two-digit years: below 80 get 2000 added and 80 to 99 get 1900, so 5 becomes 2005
            // and 98 becomes 1998. Four-digit years pass through unchanged.
            if (year < 80)
            {
                year += 0x7d0;
            }
            else if (year < 100)
            {
                year += 0x76c;
            }

            DateTime time = new DateTime(year, month, day, hour, minute, wholeSecond, 0);
            DateTime gpsEpoch = new DateTime(1980, 1, 6, 0, 0, 0);
            double totalSeconds = (time - gpsEpoch).TotalSeconds;
            this.Week = ((int) totalSeconds) / 0x93a80;
            this.Second = totalSeconds % 604800.0;
            this.Second += fractionSecond;

            int weekaccount = 0;
            // Same week normalization as the subtraction operator, needed because the fraction
            // added above can push Second past a week boundary.
            if (this.Second < 0)
            {
                weekaccount = -1 * ((int)this.Second / 604800) + 1;
                this.Week -= weekaccount;
                this.Second += (604800) * weekaccount;
            }

            if (this.Second >= 604800)
            {
                weekaccount = (int)this.Second / 604800;
                this.Week += weekaccount;
                this.Second -= 604800 * weekaccount;
            }
        }

        public void SetEpoch(int year, int month, int day, int hour, int minute, double second)
        {
            // Overwrites both fields in place, so an existing instance can be reused for a new
            // epoch.
            this.Epoch2GPStime(year, month, day, hour, minute, second);
        }

        public GPStime(int year, int month, int day, int hour, int minute, double second)
        {
            this.Epoch2GPStime(year, month, day, hour, minute, second);
        }

        public override string ToString()
        {
            // Second is printed with three decimals, for example GPSWeek=2000,GPSSecond=12.500.
            return string.Format("GPSWeek={0},GPSSecond={1:F3}", Week, Second);
        }

        public GPStime Clone()
        {
            // Built through the normalizing constructor, so a copy of an out-of-range Second comes
            // back with whole weeks moved into Week.
            return new GPStime(this.Week, this.Second);
        }
        #region IComparable 成员

        public int CompareTo(object obj)
        {
            if (obj is GPStime)
            {
                GPStime gt = (GPStime)obj;
                // Both sides become total seconds, so differently normalized pairs naming the same
                // instant compare equal. Any argument that is not a GPStime, null included,
                // throws.
                double thisSeconds = this.Week * 7 * 24 * 3600 + this.Second;
                double otherSeconds = gt.Week * 7 * 24 * 3600 + gt.Second;
                return thisSeconds.CompareTo(otherSeconds);
            }
            else
                throw new Exception("The method or operation is not implemented.");

        }

        public int CompareTo(GPStime gt)
        {
            double thisSeconds = this.Week * 7 * 24 * 3600 + this.Second;
            double otherSeconds = gt.Week * 7 * 24 * 3600 + gt.Second;
            return thisSeconds.CompareTo(otherSeconds);
        }
        #endregion

        #region ISerializable 成员

        /// <summary>
        /// Reads the same two keys GetObjectData writes; both are required and throw
        /// SerializationException when missing.
        /// </summary>
        public GPStime(SerializationInfo info, StreamingContext context)
        {
            Week = info.GetInt32("Week");
            Second = info.GetDouble("Second");
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Week", this.Week);
            info.AddValue("Second", this.Second);
        }
        #endregion
    }
}
