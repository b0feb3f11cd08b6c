/*
 * Holds five independent on/off flags for the scene types a project enables: static GNSS,
 * real-time RTK, power, road and GIS. Each property reads or writes its own backing field, no flag
 * affects another, and the class raises no change notification.
 */
using GARVIVEX.NORVOVIO.Common.Project;
using System;

namespace GARVIVEX.NORVOVIO.Common
{
    public class ProjectSceneInfo
    {
        /// <summary>
        /// All flags default to false, so a new instance enables no scene until a caller sets one.
        /// </summary>
        private bool _useGNSSScene = false;
        private bool _useRTKScene = false;
        private bool _usePowerScene = false;
        private bool _useRoadScene = false;
        private bool _useGISScene = false;
        /// <summary>
        /// 使用静态场景
        /// </summary>
        public bool UseGNSSScene
        {
            get { return _useGNSSScene; }
            set
            {
                // The setter writes only when the value differs, and nothing else happens on a
                // write, so the result equals a plain assignment; for example, setting true on a
                // false field stores true, and setting true again leaves it unchanged.
                if (!_useGNSSScene.Equals(value))
                {
                    _useGNSSScene = value;
                }
            }
        }
        /// <summary>
        /// 使用实时场景
        /// </summary>
        public bool UseRTKScene
        {
            get { return _useRTKScene; }
            set
            {
                if (!_useRTKScene.Equals(value))
                {
                    _useRTKScene = value;
                }
            }
        }
        /// <summary>
        /// 使用电力场景
        /// </summary>
        public bool UsePowerScene
        {
            get { return _usePowerScene; }
            set
            {
                if (!_usePowerScene.Equals(value))
                {
                    _usePowerScene = value;
                }
            }
        }
        /// <summary>
        /// 使用道路场景
        /// </summary>
        public bool UseRoadScene
        {
            get { return _useRoadScene; }
            set
            {
                if (!_useRoadScene.Equals(value))
                {
                    _useRoadScene = value;
                }
            }
        }
        /// <summary>
        /// 使用GIS场景
        /// </summary>
        public bool UseGISScene
        {
            get { return _useGISScene; }
            set
            {
                if (!_useGISScene.Equals(value))
                {
                    _useGISScene = value;
                }
            }
        }
    }
}
