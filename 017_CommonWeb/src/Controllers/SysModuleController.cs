/*
 * Serves stored content over HTTP: one info record as an HTML view, plus images, resized JPEG
 * thumbnails, attachments and Excel templates fetched through FileService. The file actions write
 * bytes straight into Response.OutputStream and return EmptyResult, so no view is rendered for
 * them. When an action fails, the error is logged with the client IPv4 address and the action/id,
 * any partial output is cleared, and the client is redirected to a static 404 page. Each catch
 * filter excludes ThreadAbortException, because Response.End and Response.Redirect raise it to
 * stop the request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using GARVIVEX.Web;
using GARVIVEX.Data;
using GARVIVEX.Base;
using AgriAdmin.Model;
using System.IO;

namespace CommonWeb.Controllers
{
    public class SysModuleController : Controller
    {
        /// <summary>
        /// Fallback pixel width, used when the AppInfoWidth setting is null or empty; it applies to
        /// both the InfoView width and the PTBPics target width.
        /// </summary>
        int defaultWidth = 700;
        // GET: /SysModule/
        /// <summary>
        /// 信息详细
        /// </summary>
        public ActionResult InfoView(int id)
        {
            // Loads the record by key; its content is stored HTML-encoded and is decoded here so
            // the view can render it as markup.
            var infoModel = DBFactory.AdminDbAccess.Get<E_AppInfos>(id);
            ViewBag.Content = HttpUtility.HtmlDecode(infoModel.content);
            ViewBag.Title = infoModel.title;
            // A setting of "800" gives "800px"; a null or empty setting gives "700px".
            ViewBag.Width = (string.IsNullOrEmpty(Config.GetAppSetting("AppInfoWidth")) ? defaultWidth + "px" : Config.GetAppSetting("AppInfoWidth") + "px");
 
            return View();
        }
        // GET: /SysModule/

        /// <summary>
        /// 图片
        /// </summary>
        public ActionResult Pics(string id)
        {
            try
            {
                // The file bytes are written directly into the response, and the returned file
                // name is only used for the title.
                string file = FileService.Download(id, Response.OutputStream);

                Response.ContentType = "image/jpg";
                ViewBag.Title = file;
                return new EmptyResult();
            }
            catch (Exception ex) when (!(ex is System.Threading.ThreadAbortException))
            {
                LogService.Instance.Exception(ex, IpHelper.GetClientIPv4Address() + ">>Pics/"+id);
                // Discards any image bytes already buffered so that the redirect response is not
                // mixed with partial file data.
                Response.Clear();
                Response.Redirect("/CommonWeb/404.html");          
                Response.End();
                return new EmptyResult();
            }
        }
        /// <summary>
        /// GetThumbnailImage requires an abort callback; this one always returns false, so
        /// thumbnail creation is never cancelled.
        /// </summary>
        private System.Drawing.Image.GetThumbnailImageAbort myCallback = new System.Drawing.Image.GetThumbnailImageAbort(ThumbnailCallback);
        private static bool ThumbnailCallback()
        {
            return false;
        }
        /// <summary>
        /// 信息维度图片
        /// </summary>
        public ActionResult PTBPics(string id)
        {
            try
            {
                // The file is downloaded into memory first because it must be decoded and resized
                // before anything is written to the response.
                MemoryStream imageStream = new MemoryStream();
                string file = FileService.Download(id, imageStream);
                System.Drawing.Image image = System.Drawing.Image.FromStream(imageStream);
                // A non-numeric setting makes Convert.ToInt32 throw FormatException, which the
                // catch below turns into a 404 redirect.
                int desWidth = (string.IsNullOrEmpty(Config.GetAppSetting("AppInfoWidth")) ? defaultWidth : Convert.ToInt32(Config.GetAppSetting("AppInfoWidth")));
                int desHeight = 0;
                // The ratio of source width to target width scales the height so the aspect ratio
                // is kept. For example, a 1400x900 source with width 700 gives a ratio of 2.0 and
                // a height of 450; a 350-wide source gives 0.5, so the image is enlarged.
                double ratio = Convert.ToDouble(image.Width) / Convert.ToDouble(desWidth);
                desHeight = Convert.ToInt32(image.Height / ratio);
                System.Drawing.Image devimg = image.GetThumbnailImage(desWidth, desHeight, myCallback, IntPtr.Zero);
                // Always re-encoded as JPEG, whatever the source format was.
                devimg.Save(Response.OutputStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                Response.ContentType = "image/jpg";
                ViewBag.Title = file;
                return new EmptyResult();
            }
            catch (Exception ex) when (!(ex is System.Threading.ThreadAbortException))
            {
                LogService.Instance.Exception(ex, IpHelper.GetClientIPv4Address() + ">>PTBPics/" + id);
                Response.Clear();
                Response.Redirect("/CommonWeb/404.html");
                Response.End();
                return new EmptyResult();
            }

        }

        /// <summary>
        /// 驾驶舱-大
        /// </summary>
        public ActionResult MiddlePics(string id)
        {
            try
            {
                MemoryStream imageStream = new MemoryStream();
                string file = FileService.Download(id, imageStream);
                System.Drawing.Image image = System.Drawing.Image.FromStream(imageStream);
                // Fixed 200 px width; an 800x600 source gives a ratio of 4 and a height of 150.
                int desWidth = 200;
                int desHeight = 0;
                double ratio = Convert.ToDouble(image.Width) / Convert.ToDouble(desWidth);
                desHeight = Convert.ToInt32(image.Height / ratio);
                System.Drawing.Image devimg = image.GetThumbnailImage(desWidth, desHeight, myCallback, IntPtr.Zero);
                devimg.Save(Response.OutputStream, System.Drawing.Imaging.ImageFormat.Jpeg);

                Response.ContentType = "image/jpg";
                ViewBag.Title = file;
                return new EmptyResult();
            }
            catch (Exception ex) when (!(ex is System.Threading.ThreadAbortException))
            {
                LogService.Instance.Exception(ex, IpHelper.GetClientIPv4Address() + ">>MiddlePics/"+id);
                Response.Clear();
                Response.Redirect("/CommonWeb/404.html");
                Response.End();
                return new EmptyResult();
            }
        } 
        /// <summary>
        /// 驾驶舱-小
        /// </summary>
        public ActionResult SmallPics(string id)
        {
            try
            {
                MemoryStream imageStream = new MemoryStream();
                string file = FileService.Download(id, imageStream);
                System.Drawing.Image image = System.Drawing.Image.FromStream(imageStream);
                // Fixed 50 px width; a 1000x600 source gives a ratio of 20 and a height of 30.
                int desWidth = 50;
                int desHeight = 0;
                double ratio = Convert.ToDouble(image.Width) / Convert.ToDouble(desWidth);
                desHeight = Convert.ToInt32(image.Height / ratio);
                System.Drawing.Image devimg = image.GetThumbnailImage(desWidth, desHeight, myCallback, IntPtr.Zero);
                devimg.Save(Response.OutputStream, System.Drawing.Imaging.ImageFormat.Jpeg);

                Response.ContentType = "image/jpg";
                ViewBag.Title = file;
                return new EmptyResult();
            }
            catch (Exception ex) when (!(ex is System.Threading.ThreadAbortException))
            {
                LogService.Instance.Exception(ex, IpHelper.GetClientIPv4Address() + ">>SmallPics/" + id);
                Response.Clear();
                Response.Redirect("/CommonWeb/404.html");
                Response.End();
                return new EmptyResult();
            }
        }
        // GET: /SysModule/

        /// <summary>
        /// 附件
        /// </summary>
        public ActionResult Files(string id)
        {
            try
            {
                // Streams the attachment into the response and receives its stored file name.
                string fn = FileService.Download(id,
                    Response.OutputStream);

                Response.Charset = "UTF-8";
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("UTF-8");
                Response.ContentType = "application/octet-stream";
                // Makes the browser save the bytes as a download under the stored name rather than
                // display them.
                Response.AddHeader("Content-Disposition", "attachment; filename=" + fn);
                // Flush sends the buffered bytes; End then stops the request by raising
                // ThreadAbortException, which the catch filter lets pass.
                Response.Flush();
                Response.End();
                ViewBag.Title = fn;
                return new EmptyResult();
            }
            catch (Exception ex) when (!(ex is System.Threading.ThreadAbortException))
            {
                LogService.Instance.Exception(ex, IpHelper.GetClientIPv4Address() + ">>Files/" + id);
                Response.Clear();
                Response.Redirect("/CommonWeb/404.html");
                Response.End();
                return new EmptyResult();
            }
        }
        // GET: /SysModule/

        /// <summary>
        /// Excel模板
        /// </summary>
        /// <param name="id">模板id</param>
        public ActionResult ExcelModels(string id)
        {
            try
            {
                // Looks up the template by its key rather than by primary id, selecting all
                // columns.
                var model = DBFactory.AdminDbAccess.Get<T_OfficeModels>(t => t.modelkey == id, "*");
                // A missing record or a blank fileid is logged as its own error and redirected
                // without throwing.
                if (model == null || string.IsNullOrWhiteSpace(model.fileid))
                {
                    LogService.Instance.Exception(new System.Exception("模板未找到("+id+")"), IpHelper.GetClientIPv4Address());
                    Response.Clear();
                    Response.Redirect("/CommonWeb/404.html");
                    Response.End();
                    return new EmptyResult();
                }
                var fn = "";
                // Only the part before the first underscore is used as the file id, so "abc_1"
                // becomes "abc"; fn is filled by reference with the download name.
                Stream fs = FileService.Download(model.fileid.Split('_')[0], ref fn);

                // The template goes through Export with a DataSet holding one empty table and an
                // empty parameter map; the returned byte array is what the client downloads.
                var exporter = new AsposeExcelExporter();
                var ds = new System.Data.DataSet();
                var dt = new System.Data.DataTable();
                ds.Tables.Add(dt);
                var output = exporter.Export(ds, fs, new Dictionary<string, Hashtable>());

                // The byte array is written before the headers are set, and the whole response is
                // then flushed and ended, as in Files.
                Response.OutputStream.Write(output, 0, output.Length);
                Response.Charset = "UTF-8";
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("UTF-8");
                Response.ContentType = "application/octet-stream";
                Response.AddHeader("Content-Disposition", "attachment; filename=" + fn);
                Response.Flush();
                Response.End();
                ViewBag.Title = fn;
                return new EmptyResult();
            }
            catch (Exception ex) when (!(ex is System.Threading.ThreadAbortException))
            {
                LogService.Instance.Exception(ex, IpHelper.GetClientIPv4Address() + ">>ExcelModels/" + id);
                Response.Clear();
                Response.Redirect("/CommonWeb/404.html");
                Response.End();
                return new EmptyResult();
            }
        }

    }
}
