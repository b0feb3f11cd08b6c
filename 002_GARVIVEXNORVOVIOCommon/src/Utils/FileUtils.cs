/*
 * Path and file helpers shared by the project code: path pieces, folder creation and deletion,
 * and file copies that report success as a bool instead of throwing.
 */
using System;
using System.IO;

namespace GARVIVEX.Common
{
    public static class FileUtils
    {
        /// <summary>
        /// The folder the program runs from, ending with a separator.
        /// </summary>
        public static string GetProjectDirectory()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            return dir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? dir : dir + Path.DirectorySeparatorChar;
        }

        public static string BuildPath(string folder, string name)
        {
            return Path.Combine(folder, name);
        }

        /// <summary>
        /// The folder part of a full path, without a trailing separator.
        /// </summary>
        public static string GetPathFromFullPath(string fullPath)
        {
            return Path.GetDirectoryName(fullPath);
        }

        public static string GetNameFromFullPath(string fullPath)
        {
            return Path.GetFileName(fullPath);
        }

        public static string GetFileNameWithoutExt(string fullPath)
        {
            return Path.GetFileNameWithoutExtension(fullPath);
        }

        /// <summary>
        /// The extension without its dot, e.g. "crd".
        /// </summary>
        public static string GetFileExt(string fullPath)
        {
            return Path.GetExtension(fullPath).TrimStart('.');
        }

        /// <summary>
        /// Creates the folder and its parents; true when it exists afterwards.
        /// </summary>
        public static bool CreateDirs(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the folder with everything in it; true when it is gone afterwards.
        /// </summary>
        public static bool DeleteFolder(string path)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
                return !Directory.Exists(path);
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Copies a file, replacing the target, and creates the target's folder when missing.
        /// </summary>
        public static bool CopyFile(string source, string target)
        {
            try
            {
                string folder = Path.GetDirectoryName(target);
                if (!string.IsNullOrEmpty(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                File.Copy(source, target, true);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
