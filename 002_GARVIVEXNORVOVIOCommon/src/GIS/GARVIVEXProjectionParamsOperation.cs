/*
 * Loads an XML catalogue of projections and then turns a coordinate system's projection parameters
 * into labelled display lines. Each projection has a numeric id, a name and the names of its child
 * elements, which list the parameters it uses. ReadXml must run first, because it fills the shared
 * list that GetProjectionParam searches by id. GetNecessaryColum takes the entry whose id equals
 * the coordinate system's projectWay and emits one line for each tag present in that entry's
 * ParamsList. Angles stored in radians go through Latitude or Longitude so they show as degrees,
 * minutes and seconds with a hemisphere letter.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class GARVIVEXProjectionParamsOperation
    {
        /// <summary>
        /// Filled only by ReadXml, in document order. ProjectionParams hands out this same
        /// instance, so changes callers make to it are seen by the lookups.
        /// </summary>
        private List<ProjectionParam> _projectionParams = new List<ProjectionParam>();

        /// <summary>
        /// Root element name and the attribute names read from each projection element. The tag_
        /// constants below are the child element names that GetNecessaryColum looks for, written
        /// there again as literals.
        /// </summary>
        public const string ProjectionInfo = "ProjectionInfo";
        public const string ID = "id";
        public const string NAME = "name";

        //投影坐标的标签
        public const string TagAvgLat = "tag_avgLat";
        public const string TagAzimuth = "tag_azimuth";
        public const string TagCentralMerdian = "tag_lon0";
        public const string TagFalseEasting = "tag_east0";
        public const string TagFalseNorthing = "tag_north0";
        public const string TagLam1 = "tag_lam1";
        public const string TagLam2 = "tag_lam2";
        public const string TagOriginLatitude = "tag_lat0";
        public const string TagProjHeight = "tag_projHeight";
        public const string TagScale = "tag_scale";
        public const string TagStdLat1 = "tag_stdLat1";
        public const string TagStdLat2 = "tag_stdLat2";

        /// <summary>
        ///     投影参数列表
        /// </summary>
        public List<ProjectionParam> ProjectionParams
        {
            get { return _projectionParams; }
        }

        /// <summary>
        ///     解析XML文件，返回投影参数列表
        /// </summary>
        /// <param name="filePath">XML文件的路径</param>
        public bool ReadXml(string filePath)
        {
            // Cleared first, so a failed load leaves only the entries parsed before the error.
            _projectionParams.Clear();
            try
            {
                var xml = new XmlDocument();
                // With no resolver, external DTDs or entities referenced by the file are not
                // fetched.
                xml.XmlResolver = null;
                xml.Load(filePath);
                // If the root element is not named ProjectionInfo, this throws
                // NullReferenceException, which the catch below handles. Each child of the root is
                // one projection.
                var nodeProjectionList = xml.SelectSingleNode(ProjectionInfo).ChildNodes;
                var projectionIndex = 0;
                foreach (XmlNode nodeProjInfo in nodeProjectionList)
                {
                    var projectionParam = new ProjectionParam();
                    // The index grows from 0, so each insertion appends and document order is
                    // kept.
                    _projectionParams.Insert(projectionIndex, projectionParam);
                    // A non-element child such as a comment fails this cast and ends the whole
                    // load with false.
                    var xmlElem = (XmlElement) nodeProjInfo;
                    var id = _projectionParams[projectionIndex].Id;
                    // TryParse writes 0 on failure, so a missing or non-numeric id becomes 0 and
                    // the default read above is discarded.
                    int.TryParse(xmlElem.GetAttribute(ID), out id);
                    _projectionParams[projectionIndex].Id = id;
                    _projectionParams[projectionIndex].Name = xmlElem.GetAttribute(NAME).ToString();
                    var nodeProjParams = xmlElem.ChildNodes;
                    var paramIndex = 0;
                    foreach (XmlNode nodeProjParam in nodeProjParams)
                    {
                        // Only the element name is kept; attributes and contents of parameter
                        // elements are ignored.
                        var paramName = nodeProjParam.Name;
                        _projectionParams[projectionIndex].ParamsList.Insert(paramIndex, paramName);
                        paramIndex++;
                    }
                    projectionIndex++;
                }
                return true;
            }
            catch (Exception e)
            {
                // Errors are logged and reported through the return value instead of being thrown.
                System.AppBase.Log.Error("GARVIVEXProjectionParamsOperation.ReadXml():" + e.Message);
                return false;
            }
        }

        /// <summary>
        ///     查找投影ID对应的投影信息
        /// </summary>
        /// <param name="id">投影ID</param>
        public ProjectionParam GetProjectionParam(int id)
        {
            // Linear search. With duplicate ids the first entry loaded wins, and null is returned
            // when nothing matches, including before ReadXml has run.
            foreach (var projPara in _projectionParams)
            {
                if (projPara.Id.Equals(id))
                {
                    return projPara;
                }
            }
            return null;
        }

        /// <summary>
        /// 投影参数 -- 将 CRDFile 转换为 窗体显示的投影参数信息
        /// </summary>
        /// <param name="data">坐标系对象</param>
        /// <returns></returns>
        public List<string> GetNecessaryColum(CRSCLR.CRDFileCLR data)
        {
            // projectWay serves as the projection id; an unknown id gives an empty list.
            ProjectionParam projPara = this.GetProjectionParam(data.m_crsrfclr.projectPara.projectWay);
            if (projPara == null)
            {
                return new List<string>();
            }
            Latitude averageLatitude = new Latitude();
            Longitude centralMeridian = new Longitude();
            Longitude firstLongitude = new Longitude();
            Longitude secondLongitude = new Longitude();
            Latitude originalLatitude = new Latitude();
            Latitude stdParallel1 = new Latitude();
            Latitude stdParallel2 = new Latitude();
            // Each angle is set from radians so its sign picks the hemisphere letter. All seven
            // are converted even when they are not shown.
            averageLatitude.Rad = (data.m_crsrfclr.projectPara.averageLat);
            centralMeridian.Rad = (data.m_crsrfclr.projectPara.centralMeridian);
            firstLongitude.Rad = (data.m_crsrfclr.projectPara.lam1);
            secondLongitude.Rad = (data.m_crsrfclr.projectPara.lam2);
            originalLatitude.Rad = (data.m_crsrfclr.projectPara.originalLat);
            stdParallel1.Rad = (data.m_crsrfclr.projectPara.stdParallel1);
            stdParallel2.Rad = (data.m_crsrfclr.projectPara.stdParallel2);
            List<string> list = new List<string>();
            // Lines follow this fixed order, not the order of tags in the XML. Each line is the
            // localized label for the resource key followed by the value. Angles appear as e.g.
            // 030°30'00.00000000"N, and other numbers in their default text form.
            if (projPara.ParamsList.Contains("tag_avgLat"))
            {
                list.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("PrjProjectionAverageLat") + averageLatitude.DMSStringWithDirection);
            }
            if (projPara.ParamsList.Contains("tag_azimuth"))
            {
                list.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("PrjProjectionAzimuth") + data.m_crsrfclr.projectPara.azimuth);
            }
            if (projPara.ParamsList.Contains("tag_lon0"))
            {
                list.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("PrjProjectionCentralMeridian") + centralMeridian.DMSStringWithDirection);
            }
            if (projPara.ParamsList.Contains("tag_east0"))
            {
                list.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("PrjProjectionEast") + data.m_crsrfclr.projectPara.falseEast);
            }
            if (projPara.ParamsList.Contains("tag_north0"))
            {
                list.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("PrjProjectionNorth") + data.m_crsrfclr.projectPara.falseNorth);
            }
            if (projPara.ParamsList.Contains("tag_lam1"))
            {
                list.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("PrjProjectionFirstLon") + firstLongitude.DMSStringWithDirection);
            }
            if (projPara.ParamsList.Contains("tag_lam2"))
            {
                list.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("PrjProjectionSecondLon") + secondLongitude.DMSStringWithDirection);
            }
            if (projPara.ParamsList.Contains("tag_lat0"))
            {
                list.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("PrjProjectionOriginalLat") + originalLatitude.DMSStringWithDirection);
            }
            if (projPara.ParamsList.Contains("tag_projHeight"))
            {
                list.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("PrjProjectionHeight") + data.m_crsrfclr.projectPara.projHeight);
            }
            if (projPara.ParamsList.Contains("tag_scale"))
            {
                list.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("PrjProjectionScale") + data.m_crsrfclr.projectPara.scale);
            }
            if (projPara.ParamsList.Contains("tag_stdLat1"))
            {
                list.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("PrjProjectionStdParallel1") + stdParallel1.DMSStringWithDirection);
            }
            if (projPara.ParamsList.Contains("tag_stdLat2"))
            {
                list.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("PrjProjectionStdParallel2") + stdParallel2.DMSStringWithDirection);
            }
            return list;
        }
    }
}
