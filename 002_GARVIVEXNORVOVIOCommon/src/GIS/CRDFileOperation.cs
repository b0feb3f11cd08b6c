/*
 * Opens and saves a .crd coordinate-system file as a CRSRFCLR record.
 */
using CRSCLR;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public static class CRDFileOperation
    {
        /// <summary>The record read from the file, or null when it cannot be read.</summary>
        public static CRSRFCLR OpenCRDFile(string path)
        {
            var file = new CRDFileCLR();
            return file.ReadCrdFile(path) ? file.m_crsrfclr : null;
        }

        public static bool SaveCRDFile(string path, CRSRFCLR clr)
        {
            if (clr == null)
            {
                return false;
            }
            var file = new CRDFileCLR { m_crsrfclr = clr };
            return file.WriteCrdFile(path);
        }
    }
}
