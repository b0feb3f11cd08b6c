// Stand-in for netDxf's entities (netDxf is not served): the ones GeoView reads, with the members it reads.
// Coordinates are taken as given in the file (plan drawings: the extrusion direction is not applied).
using System;
using System.Collections.Generic;

namespace netDxf.Entities
{
    public class Line
    {
        public Vector3 StartPoint { get; set; }

        public Vector3 EndPoint { get; set; }
    }

    public class Point
    {
        public Vector3 Location { get; set; }
    }

    public class LwPolylineVertex
    {
        public LwPolylineVertex(Vector2 location)
        {
            this.Location = location;
        }

        public Vector2 Location { get; set; }
    }

    public class LwPolyline
    {
        public List<LwPolylineVertex> Vertexes { get; } = new List<LwPolylineVertex>();
    }

    public class PolylineVertex
    {
        public PolylineVertex(Vector3 location)
        {
            this.Location = location;
        }

        public Vector3 Location { get; set; }
    }

    public class Polyline
    {
        public List<PolylineVertex> Vertexes { get; } = new List<PolylineVertex>();
    }

    public class MLineVertex
    {
        public MLineVertex(Vector2 location)
        {
            this.Location = location;
        }

        public Vector2 Location { get; set; }
    }

    public class MLine
    {
        public List<MLineVertex> Vertexes { get; } = new List<MLineVertex>();
    }

    public class Circle
    {
        public Vector3 Center { get; set; }

        public double Radius { get; set; }

        /// <summary>
        /// The circle as a polyline of <paramref name="precision"/> vertexes, evenly spaced from angle 0 counter-clockwise.
        /// </summary>
        public LwPolyline ToPolyline(int precision)
        {
            var polyline = new LwPolyline();
            for (int i = 0; i < precision; i++)
            {
                double angle = 2 * Math.PI * i / precision;
                polyline.Vertexes.Add(new LwPolylineVertex(new Vector2(
                    this.Center.X + this.Radius * Math.Cos(angle),
                    this.Center.Y + this.Radius * Math.Sin(angle))));
            }
            return polyline;
        }
    }

    public class Ellipse
    {
        public Vector3 Center { get; set; }

        /// <summary>End point of the major axis, relative to the center.</summary>
        public Vector3 MajorAxisEndPoint { get; set; }

        /// <summary>Minor axis length over major axis length.</summary>
        public double AxisRatio { get; set; } = 1;

        /// <summary>Start parameter in radians.</summary>
        public double StartParameter { get; set; }

        /// <summary>End parameter in radians.</summary>
        public double EndParameter { get; set; } = 2 * Math.PI;

        /// <summary>
        /// The ellipse (or elliptical arc) as a polyline of <paramref name="precision"/> vertexes.
        /// </summary>
        public LwPolyline ToPolyline(int precision)
        {
            double start = this.StartParameter;
            double end = this.EndParameter;
            while (end <= start)
            {
                end += 2 * Math.PI;
            }
            bool full = Math.Abs(end - start - 2 * Math.PI) < 1e-9;
            double step = full ? (end - start) / precision : (end - start) / Math.Max(precision - 1, 1);
            double majorX = this.MajorAxisEndPoint.X;
            double majorY = this.MajorAxisEndPoint.Y;
            double minorX = -majorY * this.AxisRatio;
            double minorY = majorX * this.AxisRatio;
            var polyline = new LwPolyline();
            for (int i = 0; i < precision; i++)
            {
                double t = start + step * i;
                polyline.Vertexes.Add(new LwPolylineVertex(new Vector2(
                    this.Center.X + majorX * Math.Cos(t) + minorX * Math.Sin(t),
                    this.Center.Y + majorY * Math.Cos(t) + minorY * Math.Sin(t))));
            }
            return polyline;
        }
    }
}
