using System;
using static System.AppBase;
using System.IO;
using BDZH.Road;
using GARVIVEX.Common;

namespace GARVIVEX.NORVOVIO.Common.Project
{
    public class RoadProject : ProjectBase
    {
        private RoadSurface _currentRoad = new RoadSurface();

        /// <summary>
        /// Whether it's modified
        /// </summary>
        public bool IsModified { get; set; }
        
        /// <summary>
        /// Current road
        /// </summary>
        public RoadSurface CurrentRoad { get { return this._currentRoad; } }
        
        /// <summary>
        /// Create road file in designated path
        /// </summary>
        /// <param name="path">road file path</param>
        public override void Create(string path)
        {
            if(File.Exists(path))
            {
                throw new System.Exception("File Already Exists!");
            }
            this._currentRoad = new RoadSurface(path);
            this.IsModified = false;
            if (!this._currentRoad.save())
            {
                this._currentRoad = null;
                throw new System.Exception("Create new road failed!");
            }
        }
        
        /// <summary>
        /// Open road file
        /// </summary>
        /// <param name="path">road file path</param>
        /// <returns></returns>
        public override bool Open(string path)
        {
            if (!File.Exists(path))
            {
                throw new System.Exception("File not Exist!");
            }
            var road = new RoadSurface(path);
            if (road.load())
            {
                this._currentRoad = road;
                this.IsModified = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Save current road file to source file
        /// </summary>
        /// <returns></returns>
        public override bool Save()
        {
            this.IsModified = false;
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Save modify in current road file new road file and set new road file as current road file
        /// </summary>
        /// <param name="path">road file path</param>
        /// <returns></returns>
        public override bool SaveAs(string path)
        {
            this.IsModified = false;
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Close current road file
        /// </summary>
        public override void Close()
        {
            this.IsModified = false;
            throw new System.NotImplementedException();
        }
    }
}
