/*
 * Holds one row of a remote FTP directory listing for display in a selectable list. The view model
 * fills it while parsing a listing and later reads the ticked rows to download them.
 */
namespace GARVIVEX.NORVOVIO.Tools.ViewModel
{
    public class FileItem
    {
        /// <summary>
        /// Only two kinds are told apart. The first character of a Unix permissions field, or a DIR
        /// marker in a Windows listing, chooses FtpDir; everything else is FtpFile.
        /// </summary>
        public enum FtpFileType
        {
            FtpDir,
            FtpFile
        }

        private string _name;

        private string _path;

        private FtpFileType _type;

        /// <summary>
        /// Whether the row may be ticked at all. The listing parser sets it false for directories,
        /// so only files can be picked for download.
        /// </summary>
        private bool _isEnableChoosed;

        private bool _isChoosed;

        /// <summary>
        /// Size as parsed from the listing. Directories in Windows-style listings get 0.
        /// </summary>
        private long _size;

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public string Path
        {
            get
            {
                return _path;
            }
            set
            {
                _path = value;
            }
        }

        public bool IsEnableChoosed
        {
            get
            {
                return _isEnableChoosed;
            }
            set
            {
                _isEnableChoosed = value;
            }
        }

        public bool IsChoosed
        {
            get
            {
                return _isChoosed;
            }
            set
            {
                _isChoosed = value;
            }
        }

        public long Size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }

        public FtpFileType Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
    }
}
