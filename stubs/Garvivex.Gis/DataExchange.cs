// Stand-in for Garvivex.Gis (the maker's GIS engine): the progress reporter and the parameter
// records of the engine's data import and export.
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

        public void Dispose()
        {
            ProgressChanged = null;
        }
    }

    public class VectorImportParams
    {
    }

    public class VectorExportParams
    {
    }
}
