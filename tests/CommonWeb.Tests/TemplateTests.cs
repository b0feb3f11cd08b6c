/*
 * Uploads an Excel template and checks it comes back. It saves a template model under a unique
 * key, builds a one-cell workbook in memory with NPOI, and uploads it for that key. It then
 * downloads it by key and by file id without a cookie, comparing the cell and the raw bytes.
 */
using System.IO;
using System.Net.Http;
using AgriAdmin.Model;
using NPOI.HSSF.UserModel;
using Xunit;

namespace CommonWeb.Tests
{
    public class TemplateTests
    {
        [Fact]
        public void UploadedTemplateIsDownloaded()
        {
            var admin = Served.Admin;
            var modelkey = Served.Unique("cwt_tpl");
            var model = Served.Post<T_OfficeModels>(admin, "OfficeModel/Save", "FuncType", "Add", "FormData", Served.Json(new { name = "测试模板", modelkey, type = 1 }));
            try
            {
                var book = new HSSFWorkbook();
                book.CreateSheet("users").CreateRow(0).CreateCell(0).SetCellValue("用户名单");
                var xls = new MemoryStream();
                book.Write(xls, true);

                var upload = new MultipartFormDataContent();
                // The form field is "file" and the file name "users.xls", which the answer must
                // echo.
                upload.Add(new ByteArrayContent(xls.ToArray()), "file", "users.xls");
                var res = Served.Send(admin, new HttpRequestMessage(HttpMethod.Post, Served.Url + "FileProcess/UploadExcel/" + modelkey) { Content = upload });
                var answer = Served.Parse(res.Content.ReadAsStringAsync().Result);
                Assert.Equal("users.xls", answer["filename"]);
                // GetModelFileID must name the same file id the upload returned.
                Assert.Equal(answer["fileid"], Served.Parse(Served.Post(admin, "FileProcess/GetModelFileID", "modelkey", modelkey))["msg"]);

                // A null cookie shows the download works without login.
                res = Served.Send(null, new HttpRequestMessage(HttpMethod.Get, Served.Url + "SysModule/ExcelModels/" + modelkey));
                Assert.Equal("users.xls", res.Content.Headers.ContentDisposition.FileName);
                // The downloaded bytes are parsed again as a workbook to read the cell back.
                var down = new HSSFWorkbook(new MemoryStream(res.Content.ReadAsByteArrayAsync().Result));
                Assert.Equal("用户名单", down.GetSheet("users").GetRow(0).GetCell(0).StringCellValue);

                // the stored file itself, as uploaded
                res = Served.Send(null, new HttpRequestMessage(HttpMethod.Get, Served.Url + "SysModule/Files/" + answer["fileid"]));
                // The file fetched by id must match the uploaded bytes exactly.
                Assert.Equal(xls.ToArray(), res.Content.ReadAsByteArrayAsync().Result);
            }
            finally
            {
                // Deleting the model is the only cleanup done here.
                Served.Post(admin, "OfficeModel/Delete", "id", model.id.ToString());
            }
        }
    }
}
