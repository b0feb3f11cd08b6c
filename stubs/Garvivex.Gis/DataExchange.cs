// Stand-in for Garvivex.Gis (the maker's GIS engine): data import/export with progress reports.
// Only the engine's own formats exist, so import and export report failure.
using System;

namespace Garvivex.Gis
{
    public class ProgressEventArgs : EventArgs
    {
        public int Percent { get; internal set; }
    }

    public class Progress : IDisposable
    {
        public event EventHandler<ProgressEventArgs> ProgressChanged;

        internal void Report(int percent)
        {
            ProgressChanged?.Invoke(this, new ProgressEventArgs { Percent = percent });
        }

        public void Dispose()
        {
            ProgressChanged = null;
        }
    }

    public class VectorImportParams
    {
        public string SourceFile { get; set; }
        public DataSource Target { get; set; }
        public Progress Progress { get; set; }
    }

    public class VectorExportParams
    {
        public string TargetFile { get; set; }
        public Dataset Source { get; set; }
        public Progress Progress { get; set; }
    }

    public static class DataExchange
    {
        public static bool ImportData(DataSource ds, VectorImportParams parameters)
        {
            parameters?.Progress?.Report(100);
            return false;
        }

        public static bool ExportData(Dataset ds, VectorExportParams parameters)
        {
            parameters?.Progress?.Report(100);
            return false;
        }
    }
}
