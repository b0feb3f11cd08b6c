using System;
using System.Collections;
using System.Web;
using System.Web.Mvc;
using AgriAdmin.Model;
using GARVIVEX.Data;
using GARVIVEX.Data.Condition;
using GARVIVEX.Web;

namespace CommonWeb.Controllers
{
    public class FileProcessController : FormController<T_OfficeModels>
    {
        //查询模版文件ID
        public string GetModelFileID(string modelkey)
        {
            var model = DBFactory.AdminDbAccess.Get<T_OfficeModels>(s => s.modelkey == modelkey);
            if (model == null || string.IsNullOrWhiteSpace(model.fileid))
                return JsonText("未找到模板文件（" + modelkey + "）", ResultFlag.Error);
            // For a stored "abc_report.xlsx", Split('_')[0] gives "abc". A value without '_' is
            // returned whole.
            return JsonText(model.fileid.IndexOf("_") == -1 ? model.fileid : model.fileid.Split('_')[0]);
        }

        //上传文件
        public string UploadExcel(string id)
        {
            var fileList = Request.Files;
            // When no file is posted, the method skips straight to an empty JSON result and
            // touches no table.
            if (fileList.Count > 0)
            {
                //判断是否存在
                var model = DBFactory.AdminDbAccess.Get<T_OfficeModels>(s => s.modelkey == id);
                if (model == null)
                    return JsonText("未找到模板文件（" + id + "）", ResultFlag.Error);
                //保存附件
                var mfile = fileList[0];
                var fileID = FileService.Upload(mfile.InputStream, mfile.FileName);

                //保存附件操作历史
                var operationHistory = new E_OfficeOprHis();
                var user = CurrentUser;
                operationHistory.modelid = model.id;
                operationHistory.fileid = fileID + "_" + mfile.FileName;
                operationHistory.crtuserid = user.ID;
                operationHistory.crtuser = user.UserName;
                operationHistory.crttime = DateTime.Now;
                operationHistory.oprtype = 1;
                DBFactory.AdminDbAccess.Add(operationHistory);
                // The template gets the same combined id-and-name string as the history row.
                DBFactory.AdminDbAccess.Update<T_OfficeModels>(s => new T_OfficeModels { fileid = operationHistory.fileid }, model.id);

                var ret = new Hashtable();
                ret["fileid"] = fileID;
                ret["filename"] = mfile.FileName;
                return JsonText(ret);
            }
            return JsonText();
        }
    }
}
