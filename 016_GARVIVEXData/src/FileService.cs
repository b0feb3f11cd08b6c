/*
 * Stores uploaded content as files on local disk and registers each one in the file-store
 * database, returning the new row id as the file's handle. Upload chooses a server and a root
 * folder, writes the stream under a GUID name, inserts a T_Files row, increments the folder's file
 * count and logs the operation. Both Download overloads resolve an id through Find to a disk path
 * and log a download. Disk paths are the server's rootfolder joined to the stored relative path,
 * based at the application directory.
 */
using System;
using System.IO;
using System.Linq;
using AgriFileStore.Model;
using GARVIVEX.Base;

namespace GARVIVEX.Data
{
    /// <summary>
    /// 文件存储：文件登记在文件库（T_Files/T_FileServers/T_RootFolders/T_FileLogs），
    /// 内容保存在本机的 T_FileServers.rootfolder/T_RootFolders.path 下（相对路径以程序目录为基准）
    /// </summary>
    public static class FileService
    {
        /// <summary>
        /// Operation codes written to T_FileLogs.operate.
        /// </summary>
        private const short OprUpload = 1;
        private const short OprDownload = 2;

        private static IDbAccess DB { get { return DBFactory.FileStoreDbAccess; } }

        private static string RootPath(T_FileServers server)
        {
            // A null rootfolder leaves the application base directory as the root. Path.Combine
            // returns rootfolder unchanged when it is an absolute path.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, server.rootfolder ?? "");
        }

        private static void Log(IDbAccess db, T_Files file, short operate, string discrip)
        {
            db.Add(new T_FileLogs
            {
                fileid = file.id,
                filename = file.name,
                operate = operate,
                clientip = IpHelper.GetClientIPv4Address(),
                oprtime = DateTime.Now,
                discrip = discrip
            });
        }

        /// <summary>
        /// 保存文件，返回文件ID
        /// </summary>
        public static string Upload(Stream stream, string fileName)
        {
            var db = DB;
            // Uploads only use the server with the lowest id and the folder that comes first by
            // sortindex, then by id.
            var server = db.Query<T_FileServers>("select * from T_FileServers order by id limit 1").FirstOrDefault();
            var folder = db.Query<T_RootFolders>("select * from T_RootFolders order by sortindex,id limit 1").FirstOrDefault();
            if (server == null || folder == null)
                throw new InvalidOperationException("文件库中没有文件服务器或根目录（T_FileServers / T_RootFolders）");

            // Backslashes are turned into slashes before GetFileName, so a client path like
            // C:\docs\a.txt keeps only a.txt.
            var name = Path.GetFileName((fileName ?? "").Replace('\\', '/'));
            var ext = Path.GetExtension(name);
            var guid = Guid.NewGuid().ToString("N");
            // For folder path "img/" and extension ".png", this gives "img/" plus 32 hex digits
            // plus ".png". The value is stored in T_Files.path and rejoined with the root by Find.
            var relative = (folder.path ?? "").TrimEnd('/', '\\') + "/" + guid + ext;
            var fullPath = Path.Combine(RootPath(server), relative.TrimStart('/'));
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            long size;
            using (var fs = File.Create(fullPath))
            {
                stream.CopyTo(fs);
                // The length is read before the using block disposes the file stream.
                size = fs.Length;
            }

            var file = new T_Files
            {
                name = name,
                extname = ext,
                filesize = size,
                isdeleted = 0,
                serverid = server.id,
                path = relative,
                guid = guid,
                crttime = DateTime.Now
            };
            // db.Add returns LAST_INSERT_ID. That id is written to the log and returned to the
            // caller as a string.
            file.id = db.Add(file);
            db.Excute("update T_RootFolders set filecount=ifnull(filecount,0)+1 where id=@id", new PreParam("id", folder.id));
            Log(db, file, OprUpload, "");
            return file.id.ToString();
        }

        private static T_Files Find(IDbAccess db, string id, out string fullPath)
        {
            int fileid;
            // A non-numeric id, an unknown id and a row whose isdeleted is not 0 all end in
            // FileNotFoundException.
            var file = int.TryParse(id, out fileid) ? db.Get<T_Files>(s => s.id == fileid && s.isdeleted == 0) : null;
            if (file == null)
                throw new FileNotFoundException("文件不存在：" + id);
            var server = db.Get<T_FileServers>(file.serverid);
            if (server == null)
                throw new FileNotFoundException("文件服务器不存在：" + file.serverid);
            fullPath = Path.Combine(RootPath(server), file.path.TrimStart('/'));
            return file;
        }

        /// <summary>
        /// 把文件写入 output，返回文件名
        /// </summary>
        public static string Download(string id, Stream output)
        {
            var db = DB;
            string fullPath;
            var file = Find(db, id, out fullPath);
            using (var fs = File.OpenRead(fullPath))
                fs.CopyTo(output);
            Log(db, file, OprDownload, "");
            return file.name;
        }

        /// <summary>
        /// 打开文件（调用者关闭），fileName 返回文件名
        /// </summary>
        public static Stream Download(string id, ref string fileName)
        {
            var db = DB;
            string fullPath;
            var file = Find(db, id, out fullPath);
            // The caller owns the returned stream. The download is logged as soon as the file is
            // opened, before any bytes are read.
            var fs = File.OpenRead(fullPath);
            Log(db, file, OprDownload, "");
            fileName = file.name;
            return fs;
        }
    }
}
