/*
 * Keeps two owned lists, one of pole points (ElectricPoint) and one of cross-section points
 * (SectionPoint), plus a set of settings stored as plain properties. The list properties hand out
 * the lists themselves, so callers can change them directly as well as through the add, insert,
 * modify, remove, copy and apply methods. The index-based methods compare the index only against
 * Count. AutoSort reorders the pole list by Mileage, and CopyElectricPoint puts a renamed clone
 * just before its original.
 */
namespace GARVIVEX.NORVOVIO.Common.Area.Power.Model
{
    using System;
    using static System.AppBase;
    using System.Collections.Generic;

    public class PowerItem
    {
        private int _projectType;
        private string _name;
        /// <summary>
        /// Callers get these exact list objects from the list properties, so any change they make
        /// shows here at once.
        /// </summary>
        private List<ElectricPoint> _electricPointList;
        private List<SectionPoint> _sectionPointList;

        public int ProjectType
        {
            set { _projectType = value; }
            get { return _projectType; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int ElectricPointCount
        {
            get { return _electricPointList.Count; }
        }

        public List<ElectricPoint> ElectricPointList
        {
            get { return _electricPointList; }
        }

        public int SectionPointCount
        {
            get { return _sectionPointList.Count; }
        }

        public List<SectionPoint> SectionPointList
        {
            get { return _sectionPointList; }
        }

        /// <summary>
        /// These settings are only stored and returned here; no other member of this class reads
        /// them.
        /// </summary>
        private bool _isOffsetrangeEnabled = false; //偏离范围是否启用
        private bool _isStartpointnameEnabled = false; //开始点号是否启用
        private bool _isSectionEnabled = true; //自动断面百米直线比例是否启用
        private double _offsetRange = 0.03; //偏离范围  单位米
        private int _startPointName = 1; //从X号开始命名
        private double _sectionscale = 0.707;

        /// <summary>
        /// A new item starts with type -1, the name "unknown" and two empty lists.
        /// </summary>
        public PowerItem()
        {
            _projectType = -1;
            _name = "unknown";
            _electricPointList = new List<ElectricPoint>();
            _sectionPointList = new List<SectionPoint>();
        }

        /// <summary>
        /// The given lists are kept by reference. A null list makes the add methods do nothing, but
        /// the Count properties will then throw NullReferenceException.
        /// </summary>
        public PowerItem(int type, string name, List<ElectricPoint> electricPoints, List<SectionPoint> sectionPoints)
        {
            _projectType = type;
            _name = name;
            _electricPointList = electricPoints;
            _sectionPointList = sectionPoints;
        }

        public void AddElectricPoint(ElectricPoint point)
        {
            if (_electricPointList != null)
            {
                _electricPointList.Add(point);
            }
        }

        /// <summary>
        /// List.Insert accepts an index from 0 to Count, where Count appends; any other index
        /// throws.
        /// </summary>
        public void AddElectricPoint(ElectricPoint point, int index)
        {
            if (_electricPointList != null)
            {
                _electricPointList.Insert(index, point);
            }
        }

        /// <summary>
        /// An index of Count or more is ignored without notice. A negative index passes the check
        /// and List throws.
        /// </summary>
        public void ModifyElectricPoint(ElectricPoint point, int index)
        {
            if (_electricPointList.Count > index)
            {
                _electricPointList[index] = point;
            }
        }

        /// <summary>
        /// Returns false for an index of Count or more. A negative index throws inside the try, so
        /// it is logged and false is returned; the point argument plays no part.
        /// </summary>
        public bool RemoveElectricPoint(ElectricPoint point, int index)
        {
            try
            {
                if (_electricPointList.Count > index)
                {
                    _electricPointList.RemoveAt(index);
                    return true;
                }
                else
                    return false;
            }
            catch (Exception e)
            {
                Log.Error("RemoveElectricPoint" + e.Message);
                return false;


            }
        }

        public void RemoveElectricPoint(ElectricPoint point)
        {
            if (_electricPointList != null)
            {
                _electricPointList.Remove(point);
            }
        }

        /// <summary>
        /// The clone goes in at the original's index, which pushes the original back one place.
        /// Example: copying B in [A, B] gives [A, B_copy, B]. If the point is not in the list,
        /// nothing happens.
        /// </summary>
        public void CopyElectricPoint(ElectricPoint point)
        {
            if (_electricPointList != null)
            {
                int index = _electricPointList.IndexOf(point);
                if (index != -1)
                {
                    ElectricPoint temp = point.GetClone();
                    temp.Name += "_copy";
                    temp.OriginalName += "_copy";
                    _electricPointList.Insert(index, temp);
                }
            }
        }

        public void AutoMatchJPile()
        {

        }

        public void CalculateMileage()
        {

        }

        public void RenamePile()
        {

        }

        /// <summary>
        /// Bubble sort by ascending Mileage. Because only a strict &gt; swaps, poles with equal
        /// mileage keep their order. Example: mileages [30, 10, 20] become [10, 20, 30] in pass
        /// one, and pass two makes no swap. Empty or one-item lists skip the loop.
        /// </summary>
        public void AutoSort()
        {
            if (_electricPointList != null)
            {
                for (int i = 1; i < _electricPointList.Count; i++)
                {
                    for (int j = 0; j < _electricPointList.Count - i; j++)
                    {
                        if (_electricPointList[j].Mileage > _electricPointList[j + 1].Mileage)
                        {
                            ElectricPoint temp = _electricPointList[j];
                            _electricPointList[j] = _electricPointList[j + 1];
                            _electricPointList[j + 1] = temp;
                        }
                    }
                }
            }
        }

        public void AddSectionPoint(SectionPoint point)
        {
            if (_sectionPointList != null)
            {
                _sectionPointList.Add(point);
            }
        }

        public void ModifySectionPoint(SectionPoint point, int index)
        {
            if (_sectionPointList.Count > index)
            {
                _sectionPointList[index] = point;
            }
        }

        public bool RemoveSectionPoint(SectionPoint point, int index)
        {
            try
            {
                if (_sectionPointList.Count > index)
                {
                    _sectionPointList.RemoveAt(index);
                    return true;
                }
                else
                    return false;
            }
            catch (Exception e)
            {
                Log.Error("RemoveSectionPoint" + e.Message);
                return false;

            }
        }

        /// <summary>
        /// The existing list is cleared and refilled rather than swapped out, so references held
        /// through ElectricPointList see the new contents.
        /// </summary>
        public void ApplyElectricPoints(List<ElectricPoint> points)
        {
            _electricPointList.Clear();
            _electricPointList.AddRange(points);
        }

        public void ApplySectionPoints(List<SectionPoint> points)
        {
            _sectionPointList.Clear();
            _sectionPointList.AddRange(points);
        }

        public bool IsOffsetRangeEnabled
        {
            get { return _isOffsetrangeEnabled; }
            set { _isOffsetrangeEnabled = value; }
        }

        public bool IsStartpointNameEnabled
        {
            get { return _isStartpointnameEnabled; }
            set { _isStartpointnameEnabled = value; }
        }

        public bool IsSectionScaleEnabled
        {
            get { return _isSectionEnabled; }
            set { _isSectionEnabled = value; }
        }

        public double OffsetRange
        {
            get { return _offsetRange; }
            set { _offsetRange = value; }
        }

        public int StartPointName
        {
            get { return _startPointName; }
            set { _startPointName = value; }
        }

        /// <summary>
        /// The setter has no range check, so any double is stored.
        /// </summary>
        public double Sectionscale
        {
            get { return _sectionscale; }
            set { _sectionscale = value; }
        }
    }
}
