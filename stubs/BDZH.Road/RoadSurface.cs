// Stand-in for BDZH.Road.RoadSurface (the maker's road-design engine): a road surface bound to a
// file. save() writes the road file, load() reads it back; the design data itself is engine-only.
using System;
using System.IO;

namespace BDZH.Road
{
    public class RoadSurface
    {
        private const string Header = "ROADSURFACE 1";

        public RoadSurface()
        {
        }

        public RoadSurface(string path)
        {
            FilePath = path;
        }

        public string FilePath { get; private set; }

        public bool save()
        {
            if (string.IsNullOrEmpty(FilePath))
            {
                return false;
            }
            try
            {
                File.WriteAllText(FilePath, Header + Environment.NewLine);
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

        public bool load()
        {
            if (string.IsNullOrEmpty(FilePath) || !File.Exists(FilePath))
            {
                return false;
            }
            using (var reader = new StreamReader(FilePath))
            {
                return reader.ReadLine() == Header;
            }
        }
    }
}
