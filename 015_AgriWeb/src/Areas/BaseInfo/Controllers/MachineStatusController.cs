/*
 * Points the generic form controller for T_MachineStatus records at the project database, so every
 * inherited action reads and writes through that access.
 */
using System.Web;
using System.Web.Mvc;
using GARVIVEX.Data;
using GARVIVEX.Web;
using AgriProject.Model;


namespace AgriWeb.Areas.BaseInfo.Controllers
{
    public class MachineStatusController : FormController<T_MachineStatus>
    {



        public override IDbAccess DB
        {
            get
            {
                return DBFactory.ProjectDbAccess;
            }
        }
    }
}
