/*
 * Holds the project's coordinate system as a single shared instance: one CRSCLR.CRSRFCLR record, a
 * PrjCoordSys, and datum transformation, horizontal adjustment and vertical adjustment parameters.
 * ApplyCurrentPrjCoordinate converts a CRSRFCLR record into these objects and the project's
 * GISConfig, publishes the change event, then calls Save. Save writes the GISConfig and the
 * current record to the project's default .crd file. GetDataFromProject builds a record back from
 * the data source and the GISConfig. Templates are read from .crd or XML files into
 * CurrentCRSRFCLR. The calculation methods write a record to the default .crd path so that
 * DatumTransformerCLR can read it before computing parameters. AttachProjectionConfig must run
 * first, because later calls use the stored GISConfig.
 */
using System;
using static System.AppBase;
using System.Threading;
using GARVIVEX.Common;
using Garvivex.Gis;
using log4net;
using Telerik.Windows.Controls;
using System.Xaml;
using System.Xml;
using bbv.Common.EventBroker;
using System.Reflection.Emit;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    /// 坐标系管理类
    /// </summary>
    public class PrjCoordinateSystemManager : PrjCoordinateSystemManagerBase, IPrjCoordinateSystemManager
    {
        /// <summary>
        /// Created by the static initializer, so the first access to the class runs the
        /// constructor. That starts the background load and registers the instance with the event
        /// service.
        /// </summary>
        private static PrjCoordinateSystemManager _instance = new PrjCoordinateSystemManager();

        /// <summary>
        /// Set only by AttachProjectionConfig. ApplyCurrentPrjCoordinate, GetDataFromProject and
        /// Save all read it, so it must be attached before they are called.
        /// </summary>
        private GISConfig _gisConfig;

        /// <summary>
        /// 坐标定义模型
        /// </summary>
        private CoordianteMap _coordinateMap = new CoordianteMap();

        private Garvivex.Gis.PrjCoordSys _prjCoordinateSystem = new Garvivex.Gis.PrjCoordSys();

        /// <summary>
        /// Datum transformation parameters. Each rotation is stored as the DMS DString value
        /// multiplied by 3600, and GetDataFromProject divides by 3600 to reverse this.
        /// </summary>
        private Garvivex.Gis.TransParams _transParams = new Garvivex.Gis.TransParams();

        /// <summary>
        /// Horizontal (plane) adjustment parameters, filled from the record's _2dConvertInf block.
        /// The rotation dRa uses the same ×3600 scaling as the datum rotations.
        /// </summary>
        private HAdjustParams _hadjustParams = new HAdjustParams();

        /// <summary>
        /// Vertical adjustment parameters, filled from the record's hCouvadeInf block: an origin,
        /// two slopes and a height offset.
        /// </summary>
        private VAdjustParams _vadjustParams = new VAdjustParams();

        /// <summary>
        /// 坐标计算类的对象
        /// </summary>
        public static PrjCoordinateSystemManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new PrjCoordinateSystemManager();
                return _instance;
            }
        }

        /// <summary>
        /// The record most recently applied or loaded. ApplyCurrentPrjCoordinate, InputCRDFile and
        /// ReadPrjCoordinateTemplate replace it, and Save writes it to the default .crd path.
        /// </summary>
        public CRSCLR.CRSRFCLR CurrentCRSRFCLR { get; set; }

        public Garvivex.Gis.PrjCoordSys PrjCoordinateSystem
        {
            get
            {
                return _prjCoordinateSystem;

            }
            set
            {
                _prjCoordinateSystem = value;
            }
        }
        public Garvivex.Gis.TransParams TransParams
        {
            get { return _transParams; }
            set { _transParams = value; }
        }
        public HAdjustParams HAdjustParams
        {
            get { return _hadjustParams; }
            set { _hadjustParams = value; }
        }
        public VAdjustParams VAdjustParams
        {
            get
            {
                return _vadjustParams;
            }
            set
            {
                _vadjustParams = value;
            }
        }

        /// <summary>
        /// Assigned on the constructor's background thread. It stays null until InitSetting has
        /// finished reading the projection info file.
        /// </summary>
        public GARVIVEXProjectionParamsOperation GARVIVEXPrjParamsOperation { get; private set; }

        public PrjCoordinateSystemManager()
        {
            // The projection info XML is read on a separate thread, so construction returns
            // without waiting for the file read.
            Thread thread = new Thread(InitSetting);
            thread.Start();
            // Registering in the global scope connects the EventPublication event below to
            // subscribers of its topic.
            Services.EventService.Register(EventScope.GlobalScope, this);
        }

        private void InitSetting()
        {
            GARVIVEXProjectionParamsOperation operation = new GARVIVEXProjectionParamsOperation();
            operation.ReadXml(ConstantPath.ProjInfoPath);
            GARVIVEXPrjParamsOperation = operation;
        }


        /// <summary>
        /// The "as" cast leaves _gisConfig null when the project is not a GISConfig. A stored
        /// record is applied only for a new project, and applying it also saves it into that
        /// project.
        /// </summary>
        public void AttachProjectionConfig(SystemConfigBase project, bool isNewProject)
        {
            _gisConfig = project as GISConfig;

            if (CurrentCRSRFCLR != null && isNewProject)
            {
                ApplyCurrentPrjCoordinate(CurrentCRSRFCLR);
            }
        }

        /// <summary>
        /// 投影参数发生变化
        /// </summary>
        [EventPublication("topics://MCO.CoordinateSystem.ChangedEvent")]
        public event EventHandler<ProjCoordSystemEventArgs> ProjCoordSystemChanged;

        /// <summary>
        /// 应用CRD文件里面的坐标参数
        /// </summary>
        /// <param name="clr">CGCrdFileReadCLR.CRSRFCLR</param>
        public void ApplyCurrentPrjCoordinate(CRSCLR.CRSRFCLR clr)
        {
            // Called after AttachProjectionConfig has stored a GISConfig, because the method ends
            // by writing to _gisConfig and calling Save.
            CurrentCRSRFCLR = clr;

            Garvivex.Gis.GeoCoordSys geoCoordSys = new Garvivex.Gis.GeoCoordSys();

            geoCoordSys.TypeID = (Garvivex.Gis.GeoCoordSysType)(_coordinateMap.GetEllipsoidTypeFromGARVIVEX(clr.dstEllipseInf.ellipseIndex));
            geoCoordSys.Axis = clr.dstEllipseInf.dSemimajor;
            // dOblateness holds the inverse flattening, so it is inverted here. For example,
            // 298.257 gives a Flatten of about 0.0033528. GetDataFromProject inverts it back.
            geoCoordSys.Flatten = 1.0d / clr.dstEllipseInf.dOblateness;
            if (_prjCoordinateSystem == null)
                _prjCoordinateSystem = new Garvivex.Gis.PrjCoordSys();

            // Every angle in the record is in radians. The DMS, Longitude and Latitude helpers
            // take Rad and give the string form that PrjParams stores. GetDataFromProject reverses
            // each conversion through the same properties.
            Garvivex.Gis.PrjParams prjParams = default(Garvivex.Gis.PrjParams);
            {
                DMS azimuth = new DMS();
                azimuth.Rad = clr.projectPara.azimuth;
                prjParams.Azimuth = azimuth.DString;
                Longitude centralMeridian = new Longitude();
                centralMeridian.Rad = clr.projectPara.centralMeridian;
                prjParams.CentralMeridian = centralMeridian.DStringWithSignal;
                Latitude centralParallel = new Latitude();
                centralParallel.Rad = clr.projectPara.originalLat;
                prjParams.CentralParallel = centralParallel.DStringWithSignal;
                prjParams.FalseEasting = clr.projectPara.falseEast;
                prjParams.FalseNorthing = clr.projectPara.falseNorth;
                Longitude firstPointLongitude = new Longitude();
                firstPointLongitude.Rad = clr.projectPara.lam1;
                prjParams.FirstPointLongitude = firstPointLongitude.DStringWithSignal;
                Longitude secondPointLongitude = new Longitude();
                secondPointLongitude.Rad = clr.projectPara.lam2;
                prjParams.SecondPointLongitude = secondPointLongitude.DStringWithSignal;
                prjParams.ScaleFactor = clr.projectPara.scale;
                Latitude standardParallel1 = new Latitude();
                standardParallel1.Rad = clr.projectPara.stdParallel1;
                prjParams.StandardParallel1 = standardParallel1.DStringWithSignal;
                Latitude standardParallel2 = new Latitude();
                standardParallel2.Rad = clr.projectPara.stdParallel2;
                prjParams.StandardParallel2 = standardParallel2.DStringWithSignal;
            }
            // A crstype of 1 means a geographic system. In that branch Projection and PrjParams
            // are not assigned, so they keep whatever values the previous coordinate system left.
            if (clr.crsDef.crstype.Equals(1))//cgcrdread.CRSRFCLR.CGCRS_GEO
            {
                _prjCoordinateSystem.TypeID = Garvivex.Gis.PJCoordSysType.GeoCoordSys;
                _prjCoordinateSystem.GeoCoordSys = geoCoordSys;
            }
            else
            {
                _prjCoordinateSystem.TypeID = Garvivex.Gis.PJCoordSysType.PrjCoordSys;
                _prjCoordinateSystem.GeoCoordSys = geoCoordSys;
                // The record's projection code is mapped through CoordianteMap to an integer, then
                // turned into the ProjectionType enum value with that number.
                _prjCoordinateSystem.Projection = (Garvivex.Gis.ProjectionType)Enum.ToObject(typeof(Garvivex.Gis.ProjectionType), _coordinateMap.GetProjectionTypeFromGARVIVEX(clr.projectPara.projectWay));
                _prjCoordinateSystem.PrjParams = prjParams;
            }
            // The event is raised before the transformation and adjustment parameters below are
            // copied and before the GISConfig is updated and saved. Subscribers therefore see the
            // new PrjCoordSys alongside the previous parameter values.
            ProjCoordSystemChanged(this, new ProjCoordSystemEventArgs() { ProjCoordSystem = _prjCoordinateSystem });

            _transParams.TranslateX = clr.ellipseConvertInf.dx_x;
            _transParams.TranslateY = clr.ellipseConvertInf.dy_y;
            _transParams.TranslateZ = clr.ellipseConvertInf.dz_z;

            DMS rotateX = new DMS();
            rotateX.Rad = clr.ellipseConvertInf.dx_rx;
            _transParams.RotateX = rotateX.DString * 3600d;
            DMS rotateY = new DMS();
            rotateY.Rad = clr.ellipseConvertInf.dy_ry;
            _transParams.RotateY = rotateY.DString * 3600d;
            DMS rotateZ = new DMS();
            rotateZ.Rad = clr.ellipseConvertInf.dz_rz;
            _transParams.RotateZ = rotateZ.DString * 3600d;
            _transParams.ScaleDifference = clr.ellipseConvertInf.dRatio;

            _hadjustParams.dRx = clr._2dConvertInf.x0;
            _hadjustParams.dRy = clr._2dConvertInf.y0;

            _hadjustParams.dTx = clr._2dConvertInf.dx_x;
            _hadjustParams.dTy = clr._2dConvertInf.dy_y;
            DMS rotateAngle = new DMS();
            rotateAngle.Rad = clr._2dConvertInf.dr;
            _hadjustParams.dRa = rotateAngle.DString * 3600d;
            _hadjustParams.dK = clr._2dConvertInf.dRatio;

            _vadjustParams.dX = clr.hCouvadeInf.orgX;
            _vadjustParams.dY = clr.hCouvadeInf.orgY;
            _vadjustParams.dXSlope = clr.hCouvadeInf.slopeX;
            _vadjustParams.dYSlope = clr.hCouvadeInf.slopeY;
            _vadjustParams.dH = clr.hCouvadeInf.deltH;

            // The record only tells geographic apart from projection. The plane-adjust and
            // four-parameter setting types that GetDataFromProject recognises are never set here.
            _gisConfig.CoordinateSettingType = clr.crsDef.crstype.Equals(1) ? (int)CoordinateSettingType.Geographic : (int)CoordinateSettingType.Projection;
            _gisConfig.TransParams = TransParams;
            _gisConfig.HAdjustParams = HAdjustParams;
            _gisConfig.VAdjustParams = VAdjustParams;
            _gisConfig.ProjectionHeight = clr.projectPara.projHeight;
            Latitude averageLatitude = new Latitude();
            averageLatitude.Rad = clr.projectPara.averageLat;
            _gisConfig.AverageLatitude = averageLatitude.DStringWithSignal;
            // Save also writes CurrentCRSRFCLR, which is clr at this point, to the project's
            // default .crd file.
            Save();
        }

        /// <summary>
        /// 获取当前工程的坐标系
        /// </summary>
        /// <returns></returns>
        public CRSCLR.CRSRFCLR GetDataFromProject()
        {
            CRSCLR.CRSRFCLR clr = new CRSCLR.CRSRFCLR();
            // The projection is read from DataSourceManager, not from _prjCoordinateSystem, while
            // the height, latitude, setting type and parameters come from _gisConfig. If there is
            // no data source projection, a new, unfilled record is returned.
            if (DataSourceManager.Instance.PrjCoordiante != null)
            {
                Garvivex.Gis.PrjCoordSys prjCoorSys = DataSourceManager.Instance.PrjCoordiante;

                clr.dstEllipseInf.ellipseIndex = _coordinateMap.GetEllipsoidTypeFromEGIS((int)(prjCoorSys.GeoCoordSys.TypeID));
                clr.dstEllipseInf.dSemimajor = prjCoorSys.GeoCoordSys.Axis;
                clr.dstEllipseInf.dOblateness = 1.0d / prjCoorSys.GeoCoordSys.Flatten;

                DMS azimuth = new DMS();
                azimuth.DString = prjCoorSys.PrjParams.Azimuth;
                clr.projectPara.azimuth = azimuth.Rad;
                Longitude centralMeridian = new Longitude();
                centralMeridian.DStringWithSignal = prjCoorSys.PrjParams.CentralMeridian;
                clr.projectPara.centralMeridian = centralMeridian.Rad;
                Latitude centralParallel = new Latitude();
                centralParallel.DStringWithSignal = prjCoorSys.PrjParams.CentralParallel;
                clr.projectPara.originalLat = centralParallel.Rad;
                clr.projectPara.falseEast = prjCoorSys.PrjParams.FalseEasting;
                clr.projectPara.falseNorth = prjCoorSys.PrjParams.FalseNorthing;
                Longitude firstPointLongitude = new Longitude();
                firstPointLongitude.DStringWithSignal = prjCoorSys.PrjParams.FirstPointLongitude;
                clr.projectPara.lam1 = firstPointLongitude.Rad;
                Longitude secondPointLongitude = new Longitude();
                secondPointLongitude.DStringWithSignal = prjCoorSys.PrjParams.SecondPointLongitude;
                clr.projectPara.lam2 = secondPointLongitude.Rad;
                clr.projectPara.scale = prjCoorSys.PrjParams.ScaleFactor;
                Latitude standardParallel1 = new Latitude();
                standardParallel1.DStringWithSignal = prjCoorSys.PrjParams.StandardParallel1;
                clr.projectPara.stdParallel1 = standardParallel1.Rad;
                Latitude standardParallel2 = new Latitude();
                standardParallel2.DStringWithSignal = prjCoorSys.PrjParams.StandardParallel2;
                clr.projectPara.stdParallel2 = standardParallel2.Rad;
                clr.projectPara.projHeight = _gisConfig.ProjectionHeight;
                Latitude averageLatitude = new Latitude();
                averageLatitude.DStringWithSignal = _gisConfig.AverageLatitude;
                clr.projectPara.averageLat = averageLatitude.Rad;

                // The setting type chooses crstype and projectWay. Projection, PlaneAdjust and
                // FourParamAdjust all give crstype 0 with the mapped projection, and the last two
                // also set transModel to 1 and 2. Any other value gives crstype 1 and projectWay
                // -1.
                if (_gisConfig.CoordinateSettingType == (int)CoordinateSettingType.Projection)
                {
                    clr.crsDef.crstype = 0;
                    clr.projectPara.projectWay = _coordinateMap.GetProjectionTypeFromEGIS((int)(prjCoorSys.Projection));
                }
                else if (_gisConfig.CoordinateSettingType == (int)CoordinateSettingType.PlaneAdjust)
                {
                    clr.crsDef.crstype = 0;//CRSRFCLR.CGCRS_PRJ
                    clr.projectPara.projectWay = _coordinateMap.GetProjectionTypeFromEGIS((int)(prjCoorSys.Projection));
                    clr.ellipseConvertInf.transModel = 1;
                }
                else if (_gisConfig.CoordinateSettingType == (int)CoordinateSettingType.FourParamAdjust)
                {
                    clr.crsDef.crstype = 0;//CRSRFCLR.CGCRS_PRJ
                    clr.projectPara.projectWay = _coordinateMap.GetProjectionTypeFromEGIS((int)(prjCoorSys.Projection));
                    clr.ellipseConvertInf.transModel = 2;
                }
                else
                {
                    clr.crsDef.crstype = 1;
                    clr.projectPara.projectWay = -1; //此种坐标系没有投影方式
                }

                clr.ellipseConvertInf.dx_x = _gisConfig.TransParams.TranslateX;
                clr.ellipseConvertInf.dy_y = _gisConfig.TransParams.TranslateY;
                clr.ellipseConvertInf.dz_z = _gisConfig.TransParams.TranslateZ;
                DMS rotateX = new DMS();
                // Divides by 3600 to reverse the ×3600 applied in ApplyCurrentPrjCoordinate,
                // before the DMS helper converts the value back to radians.
                rotateX.DString = _gisConfig.TransParams.RotateX / 3600d;
                clr.ellipseConvertInf.dx_rx = rotateX.Rad;
                DMS rotateY = new DMS();
                rotateY.DString = _gisConfig.TransParams.RotateY / 3600d;
                clr.ellipseConvertInf.dy_ry = rotateY.Rad;
                DMS rotateZ = new DMS();
                rotateZ.DString = _gisConfig.TransParams.RotateZ / 3600d;
                clr.ellipseConvertInf.dz_rz = rotateZ.Rad;
                clr.ellipseConvertInf.dRatio = _gisConfig.TransParams.ScaleDifference;

                clr._2dConvertInf.x0 = _gisConfig.HAdjustParams.dRx;
                clr._2dConvertInf.y0 = _gisConfig.HAdjustParams.dRy;
                clr._2dConvertInf.dx_x = _gisConfig.HAdjustParams.dTx;
                clr._2dConvertInf.dy_y = _gisConfig.HAdjustParams.dTy;
                DMS rotateAngle = new DMS();
                rotateAngle.DString = _gisConfig.HAdjustParams.dRa / 3600d;
                clr._2dConvertInf.dr = rotateAngle.Rad;
                clr._2dConvertInf.dRatio = _gisConfig.HAdjustParams.dK;

                clr.hCouvadeInf.orgX = _gisConfig.VAdjustParams.dX;
                clr.hCouvadeInf.orgY = _gisConfig.VAdjustParams.dY;
                clr.hCouvadeInf.slopeX = _gisConfig.VAdjustParams.dXSlope;
                clr.hCouvadeInf.slopeY = _gisConfig.VAdjustParams.dYSlope;
                clr.hCouvadeInf.deltH = _gisConfig.VAdjustParams.dH;
            }

            return clr;
        }

        /// <summary>
        /// 清空坐标系统
        /// </summary>
        public void Clear()
        {
            // Only the property is nulled. The parameter objects, CurrentCRSRFCLR and _gisConfig
            // keep their values.
            PrjCoordinateSystem = null;
        }


        public void Save()
        {
            // The GISConfig is written first. The current record then goes to the default .crd
            // path of the current NORVOVIOProject's GIS project, and the boolean result of that write
            // is not checked.
            _gisConfig.Save();
            NORVOVIOProject project = (ProjectMangerBase.Instance.CurrentProject as NORVOVIOProject);
            OutputCRDFile((project.GISProject as GISProject).ProjectInfo.DefaultCRDPath);
        }

        /// <summary>
        /// Returns true only when the file gave a non-null record. Exceptions are logged and turned
        /// into false, and CurrentCRSRFCLR then keeps its earlier value.
        /// </summary>
        public bool InputCRDFile(string filePath)
        {
            try
            {
                CurrentCRSRFCLR = CRDFileOperation.OpenCRDFile(filePath);
                if (CurrentCRSRFCLR != null)
                    return true;
                return false;
            }
            catch(Exception ex)
            {
                Log.Error("InputCRDFile:" + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Writes CurrentCRSRFCLR to filePath. A thrown exception is logged and reported as false,
        /// the same as an unsuccessful write.
        /// </summary>
        public bool OutputCRDFile(string filePath)
        {
            try
            {
                return CRDFileOperation.SaveCRDFile(filePath, CurrentCRSRFCLR);

            }
            catch(Exception ex)
            {
                Log.Error("OutputCRDFile:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Files with the extension "crd" are read as CRD files, and any other file is parsed as an
        /// XML template. InputCRDFile handles its own exceptions, so its false result and errors
        /// from the XML path reach this catch. Those are logged and rethrown as LoadCoordinateException.
        /// </summary>
        public void ReadPrjCoordinateTemplate(string filePath)
        {
            try
            {
                if (GARVIVEX.Common.FileUtils.GetFileExt(filePath).Equals("crd"))
                {
                    if (!InputCRDFile(filePath))
                        throw new ProjectBase.LoadCoordinateException();
                }
                else
                {
                    CurrentCRSRFCLR = GetCoordSysFromMCTemplate(filePath);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw new ProjectBase.LoadCoordinateException();
            }

        }

        /// <summary>
        /// 计算控制点平差参数
        /// </summary>
        /// <param name="horPoints">参与平面调整的控制点数组</param>
        /// <param name="verPoints">参与高程调整的控制点数组</param>
        /// <param name="horCLR">计算得到的平面调整参数</param>
        /// <param name="verCLR">计算得到的高程调整参数</param>
        /// <param name="clr">新坐标系结构体</param>       
        /// <returns>0: 平面与高程调整参数的计算都成功 
        ///     -1： 平面与高程调整参数的计算都失败
        ///     1： 平面调整参数的计算成功，高程调整参数计算失败
        ///     2： 平面调整参数的计算失败，高程调整参数计算成功     
        /// </returns>
        public int CalculateAdjustPointParams(LSDatumCLR.PointStruct_CLR[] horPoints, LSDatumCLR.PointStruct_CLR[] verPoints, ref ubjCLR.HoriAdjUBJCLR horCLR, ref ubjCLR.VertlAdjUBJCLR verCLR, CRSCLR.CRSRFCLR clr, ref double[] horResidual, ref double[] verResidual)
        {
            try
            {
                NORVOVIOProject project = (ProjectMangerBase.Instance.CurrentProject as NORVOVIOProject);
                string crdFilePath = (project.GISProject as GISProject).ProjectInfo.DefaultCRDPath;

                // clr is first saved to the project's default .crd path, overwriting it, because
                // DatumTransformerCLR reads the coordinate system only from a file. If the save or
                // the read fails, the method returns -1 without calculating.
                if (CRDFileOperation.SaveCRDFile(crdFilePath, clr))
                {                  
                    LSDatumCLR.DatumTransformerCLR trans = new LSDatumCLR.DatumTransformerCLR();
                    if (trans.ReadCrdFile(crdFilePath))
                    {
                        int horOption = 2;
                        int verOption = 4;
                        // An empty point array sets its option to 0, so only the other adjustment
                        // is requested. A null array throws, and the catch below turns that into
                        // -1.
                        if (horPoints.Length == 0)
                        {
                            horOption = 0;
                        }
                        if (verPoints.Length == 0)
                        {
                            verOption = 0;
                        }

                        return trans.CalPlaneVerticalAdjParams(horPoints, verPoints, horOption, out horCLR, out horResidual, verOption, out verCLR, out verResidual);
                    }
                   
                }
                return -1;
            }
            catch (Exception ex)
            {
                Log.Error("CalculateAdjustPointParams:" + ex.Message);
                return -1;
            }

        }

        /// <summary>
        /// 计算转换参数
        /// </summary>
        /// <param name="srcPoints">10个原坐标参数</param>
        /// <param name="dstPoints">10个目标坐标参数</param>
        /// <param name="clr">新坐标系结构体</param>
        /// <param name="CalculateType">计算类型 1:6参数 2：7参数 3: 7参数最小二乘 4: 10参数最小二乘</param>
        /// <param name="ubj">转换参数结构体</param>
        /// <param name="residual">残差</param>
        /// <returns></returns>
        public bool CalculateTransParams(double[] srcPoints, double[] dstPoints, CRSCLR.CRSRFCLR clr, int CalculateType, ref ubjCLR.DatumTransUBJCLR ubj, ref double[] residual)
        {
            try
            {
                NORVOVIOProject project = (ProjectMangerBase.Instance.CurrentProject as NORVOVIOProject);
                string crdFilePath = (project.GISProject as GISProject).ProjectInfo.DefaultCRDPath;

                // As in CalculateAdjustPointParams, the new system is written to the default .crd
                // path and read back by the transformer before calculating. A failed write or read
                // returns false, leaving ubj and residual unchanged.
                if (CRDFileOperation.SaveCRDFile(crdFilePath, clr))
                {
                    LSDatumCLR.DatumTransformerCLR trans = new LSDatumCLR.DatumTransformerCLR();
                    if (trans.ReadCrdFile(crdFilePath))
                    {
                        return trans.CalDatumTransformerParams(1, 5, srcPoints, dstPoints, CalculateType, out ubj, out residual);
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Log.Error("CalculateTransParams:" + ex.Message);
                return false;
            }

        }


        private CRSCLR.CRSRFCLR GetCoordSysFromMCTemplate(string filePath)
        {
            CRSCLR.CRSRFCLR clr = new CRSCLR.CRSRFCLR();
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, XmlDocument does not fetch external DTDs or entities that the
                // template refers to.
                doc.XmlResolver = null;
                doc.Load(filePath);
                // The content is taken from the document's second child node and then its first
                // child. A template with a different layout makes a null node here, and that
                // exception is logged and rethrown.
                XmlNode rootNode = doc.ChildNodes.Item(1).ChildNodes.Item(0);
                for (int i = 0; i < rootNode.ChildNodes.Count; i++)
                {
                    XmlNode secondNode = rootNode.ChildNodes.Item(i);
                    // Elements are processed in document order, and a later element overwrites
                    // fields set by an earlier one. For example, a MapProjection placed after a
                    // top-level Type of 1 replaces the projectWay of -1.
                    if (secondNode.Name.Equals("GeographicCoordinateSystem"))
                    {
                        for (int j = 0; j < secondNode.ChildNodes.Count; j++)
                        {
                            XmlNode typeNode = secondNode.ChildNodes.Item(j);//椭球类型ID
                            if (typeNode.Name.Equals("Type"))
                            {
                                int result = Convert.ToInt32(typeNode.InnerText);
                                clr.dstEllipseInf.ellipseIndex = _coordinateMap.GetEllipsoidTypeFromEGIS(result);                                
                            }
                            else if (typeNode.Name.Equals("HorizonalGeodeticDatum"))
                            {
                                for (int m = 0; m < typeNode.ChildNodes.Count; m++)
                                {
                                    XmlNode ellipseNode = typeNode.ChildNodes.Item(m);
                                    if (ellipseNode.Name.Equals("Ellipsoid"))//椭球体参数
                                    {
                                        for (int n = 0; n < ellipseNode.ChildNodes.Count; n++)
                                        {
                                            XmlNode longAxisNode = ellipseNode.ChildNodes.Item(n);
                                            if (longAxisNode.Name.Equals("SemiMajorAxis"))//长半轴
                                            {
                                                double result = Convert.ToDouble(longAxisNode.InnerText);
                                                clr.dstEllipseInf.dSemimajor = result;
                                            }
                                            else if (longAxisNode.Name.Equals("InverseFlattening"))//扁率倒数
                                            {
                                                double result = Convert.ToDouble(longAxisNode.InnerText);
                                                // The value is stored as the inverse flattening, the
                                                // same meaning dOblateness has in
                                                // ApplyCurrentPrjCoordinate.
                                                clr.dstEllipseInf.dOblateness = result;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (secondNode.Name.Equals("MapProjection"))
                    {
                        for (int j = 0; j < secondNode.ChildNodes.Count; j++)
                        {
                            XmlNode typeNode = secondNode.ChildNodes.Item(j);//投影方式ID
                            if (typeNode.Name.Equals("Type"))
                            {
                                int result = Convert.ToInt32(typeNode.InnerText);
                                clr.projectPara.projectWay = _coordinateMap.GetProjectionTypeFromEGIS(result);
                            }
                        }
                    }
                    else if (secondNode.Name.Equals("Parameters"))//参数
                    {
                        for (int j = 0; j < secondNode.ChildNodes.Count; j++)
                        {
                            XmlNode argumentNode = secondNode.ChildNodes.Item(j);
                            if (argumentNode.Name.Equals("FalseEasting"))
                            {
                                double result = Convert.ToDouble(argumentNode.InnerText);
                                clr.projectPara.falseEast = result;
                            }
                            else if (argumentNode.Name.Equals("FalseNorthing"))
                            {
                                double result = Convert.ToDouble(argumentNode.InnerText);
                                clr.projectPara.falseNorth = result;
                            }
                            else if (argumentNode.Name.Equals("CentralMeridian"))
                            {
                                double result = Convert.ToDouble(argumentNode.InnerText);
                                Longitude longitude = new Longitude();
                                // Angle values in the template are given in the helpers'
                                // DStringWithSignal form and converted to radians for the record.
                                longitude.DStringWithSignal = result;
                                clr.projectPara.centralMeridian = longitude.Rad;
                            }
                            else if (argumentNode.Name.Equals("StandardParallel1"))
                            {
                                double result = Convert.ToDouble(argumentNode.InnerText);
                                Latitude latitude = new Latitude();
                                latitude.DStringWithSignal = (result);
                                clr.projectPara.stdParallel1 = latitude.Rad;
                            }
                            else if (argumentNode.Name.Equals("StandardParallel2"))
                            {
                                double result = Convert.ToDouble(argumentNode.InnerText);
                                Latitude latitude = new Latitude();
                                latitude.DStringWithSignal = (result);
                                clr.projectPara.stdParallel2 = latitude.Rad;
                            }
                            else if (argumentNode.Name.Equals("ScaleFactor"))
                            {
                                double result = Convert.ToDouble(argumentNode.InnerText);
                                clr.projectPara.scale = result;
                            }
                            else if (argumentNode.Name.Equals("CentralParallel"))
                            {
                                double result = Convert.ToDouble(argumentNode.InnerText);
                                Latitude latitude = new Latitude();
                                latitude.DStringWithSignal = (result);
                                clr.projectPara.originalLat = latitude.Rad;
                            }
                            else if (argumentNode.Name.Equals("Azimuth"))
                            {
                                double result = Convert.ToDouble(argumentNode.InnerText);
                                DMS azimuth = new DMS();
                                azimuth.DString = (result);
                                clr.projectPara.azimuth = azimuth.Rad;
                            }
                            else if (argumentNode.Name.Equals("FirstPointLongitude"))
                            {
                                double result = Convert.ToDouble(argumentNode.InnerText);
                                Longitude longitude = new Longitude();
                                longitude.DStringWithSignal = (result);
                                clr.projectPara.lam1 = longitude.Rad;
                            }
                            else if (argumentNode.Name.Equals("SecondPointLongitude"))
                            {
                                double result = Convert.ToDouble(argumentNode.InnerText);
                                Longitude longitude = new Longitude();
                                longitude.DStringWithSignal = (result);
                                clr.projectPara.lam2 = longitude.Rad;
                            }
                            else if (argumentNode.Name.Equals("ProjectionHeight"))
                            {
                                double result = Convert.ToDouble(argumentNode.InnerText);
                                clr.projectPara.projHeight = result;
                            }
                            else if (argumentNode.Name.Equals("AverageLatitude"))
                            {
                                double result = Convert.ToDouble(argumentNode.InnerText);
                                Latitude latitude = new Latitude();
                                latitude.DStringWithSignal = (result);
                                clr.projectPara.averageLat = latitude.Rad;
                            }
                        }

                    }
                    else if (secondNode.Name.Equals("Type"))
                    {
                        // A top-level Type of 1 marks a geographic system and clears projectWay to
                        // -1. Any other integer gives crstype 0.
                        if ((Convert.ToInt32(secondNode.InnerText)).Equals(1))
                        {
                            clr.crsDef.crstype = 1;
                            clr.projectPara.projectWay = -1;
                        }
                        else
                        {
                            clr.crsDef.crstype = 0;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Error("GetCoordSysFromMCTemplate:" + ex.Message);
                throw ex;
            }
            return clr;

        }
    }
}
