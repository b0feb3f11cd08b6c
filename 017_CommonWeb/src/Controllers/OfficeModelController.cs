/*
 * Manages the Office template list on the admin database and supplies the Excel import step of the
 * generic form controller. Each imported row becomes a T_OfficeModels item, and the whole set is
 * added in one call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using AgriAdmin.Model;
using GARVIVEX.Data;
using GARVIVEX.Data.Condition;
using GARVIVEX.Web;

namespace CommonWeb.Controllers
{
    public class OfficeModelController : FormController<T_OfficeModels>
    {
        // GET: /OfficeModel/

        public ActionResult List()
        {
            return View();
        }

        public override IDbAccess DB
        {
            get
            {
                return DBFactory.AdminDbAccess;
            }
        }

        protected override void ExcelDataSave(DataTable dt, Hashtable hash, Dictionary<string, Hashtable> enumdic)
        {
            var list = new List<T_OfficeModels>();
            foreach (DataRow dr in dt.Rows)
            {
                T_OfficeModels item = new T_OfficeModels();
                // Columns are read by name, so a sheet without modelkey, name, fileid, crttime,
                // crtuser or modtime fails at that lookup.
                item.modelkey = dr["modelkey"].ToString(); 
                item.name = dr["name"].ToString(); 
                item.fileid = dr["fileid"].ToString(); 
                // A null or DBNull date becomes null instead of reaching Convert.ToDateTime.
                item.crttime = dr["crttime"] == null || dr["crttime"] is System.DBNull ? (DateTime?)null : Convert.ToDateTime(dr["crttime"]);
                item.crtuser = dr["crtuser"].ToString(); 
                item.modtime = dr["modtime"] == null || dr["modtime"] is System.DBNull ? (DateTime?)null : Convert.ToDateTime(dr["modtime"]);
                list.Add(item);
            }
            DBFactory.AdminDbAccess.Add(list.ToArray(), false);
        }
    }
}
