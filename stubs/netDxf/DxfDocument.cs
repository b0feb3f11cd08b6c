// Stand-in for netDxf's DxfDocument (netDxf is not served): Load reads the ENTITIES section of an ASCII DXF file
// (LINE, POINT, CIRCLE, ELLIPSE, LWPOLYLINE, POLYLINE/VERTEX/SEQEND, MLINE). Other entities are skipped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using netDxf.Entities;

namespace netDxf
{
    public class DxfDocument
    {
        public List<Line> Lines { get; } = new List<Line>();

        public List<MLine> MLines { get; } = new List<MLine>();

        public List<LwPolyline> LwPolylines { get; } = new List<LwPolyline>();

        public List<Circle> Circles { get; } = new List<Circle>();

        public List<Ellipse> Ellipses { get; } = new List<Ellipse>();

        public List<Polyline> Polylines { get; } = new List<Polyline>();

        public List<Point> Points { get; } = new List<Point>();

        /// <summary>
        /// Reads an ASCII DXF file. Returns null when the file is not an ASCII DXF (no group code/value pairs, no SECTION).
        /// </summary>
        public static DxfDocument Load(string file)
        {
            List<KeyValuePair<int, string>> pairs = ReadPairs(file);
            // A binary DXF file gives null here, whereas netDxf reads binary DXF as well.
            if (pairs == null || !pairs.Exists(p => p.Key == 0 && p.Value == "SECTION"))
            {
                return null;
            }
            var document = new DxfDocument();
            int i = 0;
            while (i < pairs.Count)
            {
                if (pairs[i].Key == 0 && pairs[i].Value == "SECTION" && i + 1 < pairs.Count
                    && pairs[i + 1].Key == 2 && pairs[i + 1].Value == "ENTITIES")
                {
                    // Only the ENTITIES section is read: tables and blocks are skipped, and
                    // entities such as INSERT and TEXT are dropped, while netDxf reads these too.
                    i = document.ReadEntities(pairs, i + 2);
                }
                else
                {
                    i++;
                }
            }
            return document;
        }

        private static List<KeyValuePair<int, string>> ReadPairs(string file)
        {
            string[] lines = File.ReadAllLines(file);
            var pairs = new List<KeyValuePair<int, string>>();
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                int code;
                if (!int.TryParse(lines[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out code))
                {
                    return null;
                }
                pairs.Add(new KeyValuePair<int, string>(code, lines[i + 1].Trim()));
            }
            return pairs;
        }

        private static double Number(string value)
        {
            double d;
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        /// <summary>
        /// The pairs of one entity: from its "0 TYPE" pair up to the next code 0.
        /// </summary>
        private static List<KeyValuePair<int, string>> EntityPairs(List<KeyValuePair<int, string>> pairs, ref int i)
        {
            var entity = new List<KeyValuePair<int, string>>();
            i++;
            while (i < pairs.Count && pairs[i].Key != 0)
            {
                entity.Add(pairs[i]);
                i++;
            }
            return entity;
        }

        /// <summary>
        /// Reads the entities from <paramref name="i"/> to ENDSEC; returns the index after it.
        /// </summary>
        private int ReadEntities(List<KeyValuePair<int, string>> pairs, int i)
        {
            while (i < pairs.Count && pairs[i].Key != 0)
            {
                i++;
            }
            Polyline polyline = null;
            while (i < pairs.Count)
            {
                string type = pairs[i].Value;
                if (type == "ENDSEC")
                {
                    return i + 1;
                }
                List<KeyValuePair<int, string>> entity = EntityPairs(pairs, ref i);
                switch (type)
                {
                    case "LINE":
                        this.Lines.Add(new Line { StartPoint = Point3(entity, 10), EndPoint = Point3(entity, 11) });
                        break;
                    case "POINT":
                        this.Points.Add(new Point { Location = Point3(entity, 10) });
                        break;
                    case "CIRCLE":
                        this.Circles.Add(new Circle { Center = Point3(entity, 10), Radius = Value(entity, 40, 0) });
                        break;
                    case "ELLIPSE":
                        this.Ellipses.Add(new Ellipse
                        {
                            Center = Point3(entity, 10),
                            MajorAxisEndPoint = Point3(entity, 11),
                            AxisRatio = Value(entity, 40, 1),
                            StartParameter = Value(entity, 41, 0),
                            EndParameter = Value(entity, 42, 2 * Math.PI)
                        });
                        break;
                    case "LWPOLYLINE":
                        this.LwPolylines.Add(ReadLwPolyline(entity));
                        break;
                    case "MLINE":
                        this.MLines.Add(ReadMLine(entity));
                        break;
                    // Polyface meshes end up in Polylines here; netDxf reads them into separate
                    // PolyfaceMesh entities.
                    case "POLYLINE":
                        polyline = new Polyline();
                        this.Polylines.Add(polyline);
                        break;
                    case "VERTEX":
                        // Polyface mesh face records (flag 128 without 64) carry no location.
                        int flags = (int)Value(entity, 70, 0);
                        if (polyline != null && ((flags & 128) == 0 || (flags & 64) != 0))
                        {
                            polyline.Vertexes.Add(new PolylineVertex(Point3(entity, 10)));
                        }
                        break;
                    case "SEQEND":
                        polyline = null;
                        break;
                }
            }
            return i;
        }

        private static double Value(List<KeyValuePair<int, string>> entity, int code, double defaultValue)
        {
            foreach (var pair in entity)
            {
                if (pair.Key == code)
                {
                    return Number(pair.Value);
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// The point given by codes <paramref name="code"/> (X), +10 (Y), +20 (Z).
        /// </summary>
        private static Vector3 Point3(List<KeyValuePair<int, string>> entity, int code)
        {
            return new Vector3(Value(entity, code, 0), Value(entity, code + 10, 0), Value(entity, code + 20, 0));
        }

        /// <summary>
        /// Elevation, widths, bulges and the closed flag are not read, unlike netDxf, whose
        /// LwPolyline keeps them.
        /// </summary>
        private static LwPolyline ReadLwPolyline(List<KeyValuePair<int, string>> entity)
        {
            var polyline = new LwPolyline();
            LwPolylineVertex vertex = null;
            foreach (var pair in entity)
            {
                if (pair.Key == 10)
                {
                    vertex = new LwPolylineVertex(new Vector2(Number(pair.Value), 0));
                    polyline.Vertexes.Add(vertex);
                }
                else if (pair.Key == 20 && vertex != null)
                {
                    vertex.Location = new Vector2(vertex.Location.X, Number(pair.Value));
                }
            }
            return polyline;
        }

        /// <summary>
        /// Only the vertex positions (codes 11 and 21) are read; netDxf's MLineVertex also keeps
        /// direction and miter vectors.
        /// </summary>
        private static MLine ReadMLine(List<KeyValuePair<int, string>> entity)
        {
            var mline = new MLine();
            MLineVertex vertex = null;
            foreach (var pair in entity)
            {
                if (pair.Key == 11)
                {
                    vertex = new MLineVertex(new Vector2(Number(pair.Value), 0));
                    mline.Vertexes.Add(vertex);
                }
                else if (pair.Key == 21 && vertex != null)
                {
                    vertex.Location = new Vector2(vertex.Location.X, Number(pair.Value));
                }
            }
            return mline;
        }
    }
}
