// Stand-in for OSGeo.OSR.SpatialReference and CoordinateTransformation of GDAL's C# bindings (not served):
// the members AgriTrajectory.Logic calls, over the OSR C API of Debian's libgdal32.
using System;

namespace OSGeo.OSR
{
    public class SpatialReference
    {
        internal IntPtr Handle { get; private set; }

        public SpatialReference(string wkt)
        {
            Handle = Native.OSRNewSpatialReference(string.IsNullOrEmpty(wkt) ? null : wkt);
            // x = longitude/easting, y = latitude/northing, as the callers hand their arrays over
            Native.OSRSetAxisMappingStrategy(Handle, Native.TraditionalGisOrder);
        }

        public int ImportFromProj4(string proj4)
        {
            int err = Native.OSRImportFromProj4(Handle, proj4);
            if (err != Native.OK)
                throw new ApplicationException("OSR: cannot read PROJ.4 string (error " + err + "): " + proj4);
            return err;
        }

        ~SpatialReference()
        {
            Native.OSRDestroySpatialReference(Handle);
        }
    }

    public class CoordinateTransformation
    {
        internal IntPtr Handle { get; private set; }

        // the transformation refers to both references: keep them alive with it
        private readonly SpatialReference src, dst;

        public CoordinateTransformation(SpatialReference src, SpatialReference dst)
        {
            this.src = src;
            this.dst = dst;
            Handle = Native.OCTNewCoordinateTransformation(src.Handle, dst.Handle);
            if (Handle == IntPtr.Zero)
                throw new ApplicationException("OSR: cannot create the coordinate transformation");
        }

        /// <summary>
        /// Transforms inout[0], inout[1] (and inout[2] when given) in place.
        /// </summary>
        public void TransformPoint(double[] inout)
        {
            double[] x = { inout[0] }, y = { inout[1] }, z = { inout.Length > 2 ? inout[2] : 0 };
            if (Native.OCTTransform(Handle, 1, x, y, z) == 0)
                throw new ApplicationException("OSR: point transformation failed");
            inout[0] = x[0];
            inout[1] = y[0];
            if (inout.Length > 2)
                inout[2] = z[0];
        }

        ~CoordinateTransformation()
        {
            Native.OCTDestroyCoordinateTransformation(Handle);
        }
    }
}
