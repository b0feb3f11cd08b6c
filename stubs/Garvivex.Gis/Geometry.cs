// Stand-in for Garvivex.Gis (the maker's GIS engine): the plain geometry types 002 builds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvivex.Gis
{
    public struct Point2D
    {
        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    public class Geometry : IDisposable
    {
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }

    public class GeoPoint : Geometry
    {
        public Point2D Point { get; private set; }

        public static GeoPoint Make(Point2D point)
        {
            return new GeoPoint { Point = point };
        }
    }

    public class GeoLine : Geometry
    {
        public IList<Point2D> Points { get; private set; }

        public static GeoLine Make(List<Point2D> points)
        {
            return new GeoLine { Points = points.ToList() };
        }
    }
}
