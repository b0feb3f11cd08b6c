// Stand-in for Garvivex.Gis (the maker's GIS engine): workspaces, data sources, datasets, fields
// and record sets, kept in memory. A workspace or data source is a marker file on disk; the
// engine's own storage format is not reproduced.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Garvivex.Gis
{
    public enum FieldType { Int, Int16, Int32, Int64, Long, Uint, Uint8, Byte, Bool, Boolean, Float, Single, Double, Text, Char, Date, Time, DateTime, Datetime, Binary, LongBinary, Blob, Null }

    public enum DatasetType { Tabular, Point, Line, Network, Region, Text, CAD, Unknown }

    public enum EngineType { UDB, VectorFile }

    public struct FieldInfo
    {
        public string FieldName;
        public string ForeignName;
        public string FieldDefaultValue;
        public bool IsRequired;
        public bool IsSystem;
        public int Size;
        public FieldType Type;
    }

    public class Workspace
    {
        private readonly List<DataSource> dataSources = new List<DataSource>();
        private readonly List<string> maps = new List<string>();

        public Workspace()
        {
            Resources = new Resources();
        }

        public string Name { get; private set; }

        public string Path { get; private set; }

        public Resources Resources { get; private set; }

        public int MapCount => maps.Count;

        public IEnumerable<DataSource> DataSources => dataSources;

        public static Workspace Create(string path)
        {
            var ws = new Workspace();
            ws.Path = path;
            ws.Name = System.IO.Path.GetFileNameWithoutExtension(path);
            ws.Save();
            return ws;
        }

        public bool Open(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            Path = path;
            Name = System.IO.Path.GetFileNameWithoutExtension(path);
            string[] lines = File.ReadAllLines(path);
            maps.Clear();
            maps.AddRange(lines.Where(l => l.StartsWith("map:")).Select(l => l.Substring(4)));
            dataSources.Clear();
            dataSources.AddRange(lines.Where(l => l.StartsWith("ds:")).Select(l => DataSource.Open(l.Substring(3))).Where(d => d != null));
            return true;
        }

        public bool Save()
        {
            return SaveAs(Path, true);
        }

        public bool SaveAs(string path, bool overwrite)
        {
            if (string.IsNullOrEmpty(path) || (!overwrite && File.Exists(path)))
            {
                return false;
            }
            File.WriteAllLines(path, new[] { "workspace" }.Concat(maps.Select(m => "map:" + m))
                .Concat(dataSources.Select(d => "ds:" + d.Server)));
            return true;
        }

        public void Close()
        {
            dataSources.Clear();
        }

        public bool AddDataSource(DataSource ds)
        {
            if (ds == null || dataSources.Contains(ds))
            {
                return false;
            }
            dataSources.Add(ds);
            return true;
        }

        public string GetMapNameAt(int index)
        {
            return maps[index];
        }

        internal void AddMap(string name)
        {
            if (!maps.Contains(name))
            {
                maps.Add(name);
            }
        }
    }

    public class Resources
    {
        public SymbolLib MarkerSymbolLib { get; } = new SymbolLib();
        public SymbolLib LineSymbolLib { get; } = new SymbolLib();
        public SymbolLib FillSymbolLib { get; } = new SymbolLib();
    }

    public class SymbolLib
    {
        public string FilePath { get; private set; }

        public bool LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            FilePath = path;
            return true;
        }
    }

    public class DataSource
    {
        private readonly List<Dataset> datasets = new List<Dataset>();

        public string Alias { get; set; }

        public string Server { get; private set; }

        public EngineType EngineType { get; private set; }

        public PrjCoordSys PrjCoordSys { get; set; } = new PrjCoordSys();

        public int DatasetCount => datasets.Count;

        public static DataSource Create(string path)
        {
            var ds = new DataSource { Server = path, Alias = Path.GetFileNameWithoutExtension(path), EngineType = EngineType.UDB };
            ds.Save();
            return ds;
        }

        /// <summary>Reopens a data source file with its datasets (their records are not kept).</summary>
        public static DataSource Open(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            var ds = new DataSource { Server = path, Alias = Path.GetFileNameWithoutExtension(path), EngineType = EngineType.UDB };
            foreach (string line in File.ReadAllLines(path).Skip(1))
            {
                string[] parts = line.Split(new[] { ':' }, 2);
                DatasetType type;
                if (parts.Length == 2 && Enum.TryParse(parts[0], out type))
                {
                    ds.CreateDataset(type, parts[1]);
                }
            }
            return ds;
        }

        public bool IsSupport(DatasetType type)
        {
            return type != DatasetType.Unknown;
        }

        public Dataset CreateDataset(DatasetType type, string name)
        {
            if (!IsSupport(type) || GetDataset(name) != null)
            {
                return null;
            }
            Dataset ds = type == DatasetType.Tabular || type == DatasetType.Point || type == DatasetType.Line
                || type == DatasetType.Region || type == DatasetType.Text || type == DatasetType.CAD || type == DatasetType.Network
                ? new DatasetVector() : new Dataset();
            ds.Name = name;
            ds.Type = type;
            ds.DataSource = this;
            datasets.Add(ds);
            Save();
            return ds;
        }

        public Dataset GetDatasetAt(int index)
        {
            return datasets[index];
        }

        public Dataset GetDataset(string name)
        {
            return datasets.FirstOrDefault(d => d.Name == name);
        }

        public bool DeleteDataset(string name)
        {
            return datasets.RemoveAll(d => d.Name == name) > 0;
        }

        public bool Save()
        {
            if (string.IsNullOrEmpty(Server))
            {
                return false;
            }
            File.WriteAllLines(Server, new[] { "datasource" }.Concat(datasets.Select(d => d.Type + ":" + d.Name)));
            return true;
        }
    }

    public class Dataset
    {
        public string Name { get; internal set; }

        public DatasetType Type { get; internal set; }

        public DataSource DataSource { get; internal set; }

        public bool IsVector => this is DatasetVector;

        public bool IsRaster => this is DatasetRaster;
    }

    public class DatasetRaster : Dataset
    {
    }

    public class DatasetVector : Dataset
    {
        private static readonly string[] KeyWords = { "SELECT", "FROM", "WHERE", "AND", "OR", "NOT", "ORDER", "GROUP", "BY", "TABLE", "INDEX", "NULL", "SMID", "SMGEOMETRY" };
        private readonly List<FieldInfo> fields = new List<FieldInfo>();
        internal readonly List<Record> Records = new List<Record>();

        public int FieldCount => fields.Count;

        public int ObjectCount => Records.Count;

        public static bool IsKeyWord(string name)
        {
            return KeyWords.Contains((name ?? "").ToUpperInvariant());
        }

        public FieldInfo GetFieldInfoAt(int index)
        {
            return fields[index];
        }

        public bool CreateField(FieldInfo info)
        {
            if (string.IsNullOrEmpty(info.FieldName) || IsKeyWord(info.FieldName) || fields.Any(f => f.FieldName == info.FieldName))
            {
                return false;
            }
            fields.Add(info);
            return true;
        }

        public bool DeleteField(string name)
        {
            return fields.RemoveAll(f => f.FieldName == name) > 0;
        }

        public bool SetFieldInfo(string name, FieldInfo info)
        {
            int index = fields.FindIndex(f => f.FieldName == name);
            if (index < 0)
            {
                return false;
            }
            fields[index] = info;
            return true;
        }

        /// <summary>All records for an empty filter, else those whose "field = value" holds.</summary>
        public Recordset QueryByGeneral(string filter)
        {
            if (string.IsNullOrWhiteSpace(filter))
            {
                return new Recordset(this, Records.ToList());
            }
            string[] parts = filter.Split(new[] { '=' }, 2);
            string field = parts[0].Trim();
            string value = parts.Length > 1 ? parts[1].Trim().Trim('\'', '"') : "";
            return new Recordset(this, Records.Where(r =>
            {
                object v;
                return r.Values.TryGetValue(field, out v) && Convert.ToString(v) == value;
            }).ToList());
        }

        public Recordset QueryByID(int[] ids)
        {
            return new Recordset(this, Records.Where(r => ids.Contains(r.ID)).ToList());
        }

        internal class Record
        {
            public int ID;
            public Geometry Geometry;
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        }
    }

    public class Recordset : IDisposable
    {
        private readonly DatasetVector dataset;
        private readonly List<DatasetVector.Record> records;
        private int position;
        private DatasetVector.Record editing;

        internal Recordset(DatasetVector dataset, List<DatasetVector.Record> records)
        {
            this.dataset = dataset;
            this.records = records;
        }

        public bool IsEOF => position >= records.Count;

        public int CurrentID => IsEOF ? -1 : records[position].ID;

        public bool MoveTo(int index)
        {
            if (index < 0 || index >= records.Count)
            {
                return false;
            }
            position = index;
            return true;
        }

        public bool MoveNext()
        {
            position++;
            return !IsEOF;
        }

        public bool SeekID(int id)
        {
            int index = records.FindIndex(r => r.ID == id);
            return index >= 0 && MoveTo(index);
        }

        public bool Edit()
        {
            if (IsEOF)
            {
                return false;
            }
            editing = new DatasetVector.Record { ID = records[position].ID, Geometry = records[position].Geometry };
            foreach (var pair in records[position].Values)
            {
                editing.Values[pair.Key] = pair.Value;
            }
            return true;
        }

        public bool Update()
        {
            if (editing == null || IsEOF)
            {
                return false;
            }
            DatasetVector.Record current = records[position];
            current.Geometry = editing.Geometry;
            current.Values.Clear();
            foreach (var pair in editing.Values)
            {
                current.Values[pair.Key] = pair.Value;
            }
            editing = null;
            return true;
        }

        public IConvertible GetValue(string field)
        {
            object value;
            return !IsEOF && records[position].Values.TryGetValue(field, out value) ? value as IConvertible : null;
        }

        public bool SetValue(string field, object value)
        {
            if (editing == null)
            {
                return false;
            }
            editing.Values[field] = value;
            return true;
        }

        public Geometry GetGeometry()
        {
            return IsEOF ? null : records[position].Geometry;
        }

        public bool SetGeometry(Geometry geometry)
        {
            if (editing == null)
            {
                return false;
            }
            editing.Geometry = geometry;
            return true;
        }

        public void Dispose()
        {
            editing = null;
        }
    }
}
