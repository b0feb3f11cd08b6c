// Stand-in for OSGeo.OGR.Geometry of GDAL's C# bindings (not served): the members AgriTrajectory.Logic
// calls, over the OGR C API of Debian's libgdal32.
using System;
using System.Runtime.InteropServices;
using OSGeo.OSR;

namespace OSGeo.OGR
{
    public class Geometry : IDisposable
    {
        private IntPtr handle;

        private Geometry(IntPtr handle)
        {
            this.handle = handle;
        }

        public static Geometry CreateFromWkt(string wkt)
        {
            IntPtr text = Marshal.StringToHGlobalAnsi(wkt);
            try
            {
                IntPtr cursor = text;
                IntPtr geom;
                int err = Native.OGR_G_CreateFromWkt(ref cursor, IntPtr.Zero, out geom);
                if (err != Native.OK || geom == IntPtr.Zero)
                    throw new ApplicationException("OGR: cannot read WKT (error " + err + "): " + wkt);
                return new Geometry(geom);
            }
            finally
            {
                Marshal.FreeHGlobal(text);
            }
        }

        public double Distance(Geometry other)
        {
            return Native.OGR_G_Distance(handle, other.handle);
        }

        public void CloseRings()
        {
            Native.OGR_G_CloseRings(handle);
        }

        public Geometry Buffer(double distance, int quadsecs)
        {
            IntPtr result = Native.OGR_G_Buffer(handle, distance, quadsecs);
            if (result == IntPtr.Zero)
                throw new ApplicationException("OGR: buffer failed");
            return new Geometry(result);
        }

        public double Area()
        {
            return Native.OGR_G_Area(handle);
        }

        public int Transform(CoordinateTransformation ct)
        {
            int err = Native.OGR_G_Transform(handle, ct.Handle);
            if (err != Native.OK)
                throw new ApplicationException("OGR: transform failed (error " + err + ")");
            return err;
        }

        public int ExportToWkt(out string argout)
        {
            IntPtr text;
            int err = Native.OGR_G_ExportToWkt(handle, out text);
            argout = text == IntPtr.Zero ? null : Marshal.PtrToStringAnsi(text);
            if (text != IntPtr.Zero)
                Native.VSIFree(text);
            return err;
        }

        public void Dispose()
        {
            if (handle != IntPtr.Zero)
            {
                Native.OGR_G_DestroyGeometry(handle);
                handle = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }

        ~Geometry()
        {
            Dispose();
        }
    }
}
