// Stand-in for GDAL's C# bindings (OSGeo.OGR / OSGeo.OSR, not served): the GDAL C API functions the
// stand-in classes call, from Debian's libgdal32 (libgdal.so.32).
using System;
using System.Runtime.InteropServices;

namespace OSGeo
{
    internal static class Native
    {
        const string Lib = "libgdal.so.32";

        [DllImport(Lib)] public static extern int OGR_G_CreateFromWkt(ref IntPtr ppszData, IntPtr hSRS, out IntPtr phGeometry);
        [DllImport(Lib)] public static extern void OGR_G_DestroyGeometry(IntPtr hGeom);
        [DllImport(Lib)] public static extern double OGR_G_Distance(IntPtr hFirst, IntPtr hOther);
        [DllImport(Lib)] public static extern void OGR_G_CloseRings(IntPtr hGeom);
        [DllImport(Lib)] public static extern IntPtr OGR_G_Buffer(IntPtr hGeom, double dfDist, int nQuadSegs);
        [DllImport(Lib)] public static extern double OGR_G_Area(IntPtr hGeom);
        [DllImport(Lib)] public static extern int OGR_G_Transform(IntPtr hGeom, IntPtr hTransform);
        [DllImport(Lib)] public static extern int OGR_G_ExportToWkt(IntPtr hGeom, out IntPtr ppszSrcText);
        [DllImport(Lib)] public static extern void VSIFree(IntPtr p);

        [DllImport(Lib)] public static extern IntPtr OSRNewSpatialReference(string pszWKT);
        [DllImport(Lib)] public static extern void OSRDestroySpatialReference(IntPtr hSRS);
        [DllImport(Lib)] public static extern int OSRImportFromProj4(IntPtr hSRS, string pszProj4);
        [DllImport(Lib)] public static extern void OSRSetAxisMappingStrategy(IntPtr hSRS, int strategy);
        [DllImport(Lib)] public static extern IntPtr OCTNewCoordinateTransformation(IntPtr hSourceSRS, IntPtr hTargetSRS);
        [DllImport(Lib)] public static extern void OCTDestroyCoordinateTransformation(IntPtr hCT);
        [DllImport(Lib)] public static extern int OCTTransform(IntPtr hCT, int nCount, double[] x, double[] y, double[] z);

        /// <summary>OGRERR_NONE</summary>
        public const int OK = 0;
        /// <summary>OAMS_TRADITIONAL_GIS_ORDER: longitude/easting first, as the callers pass x/y</summary>
        public const int TraditionalGisOrder = 0;
    }
}
