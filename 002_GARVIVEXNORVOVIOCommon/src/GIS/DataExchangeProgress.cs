/*
 * Reports progress of a multi-item data exchange to the UI thread. Begin subscribes to a
 * Garvivex.Gis.Progress, and OnProgressChanged turns each of its events into an overall percentage
 * for OnProgress. NotifyResult sends per-item results to OnResult. Both go through the dispatcher
 * of the thread that built the object. Callers set CurrentItem and Message as they move from item
 * to item, and must call Begin before End. The three parameter classes carry the data source,
 * engine parameters and ids for import, export and new-dataset requests.
 */
using System;

namespace GARVIVEX.NORVOVIO.Common.GIS
{

    public class DataExchangeProgress
    {
        public delegate void OnProgressDelegate(string message, int percent);
        public delegate void OnResultDelegate(int id, bool success);

        private Garvivex.Gis.Progress _progress;

        public int CurrentItem { get; set; }
        public string Message { get; set; }
        private int TotalItem { get; set; }

        public OnProgressDelegate OnProgress { get; set; }
        public OnResultDelegate OnResult { get; set; }

        /// <summary>
        /// gui
        /// </summary>
        private System.Windows.Threading.Dispatcher _dispatcher =
               System.Windows.Threading.Dispatcher.CurrentDispatcher;

        public DataExchangeProgress(int totalItem)
        {
            TotalItem = totalItem;
        }

        public void Begin()
        {
            _progress = new Garvivex.Gis.Progress();
            _progress.ProgressChanged += OnProgressChanged;
        }

        public void End()
        {
            // End needs a prior Begin, because _progress is null before Begin and after End.
            _progress.ProgressChanged -= OnProgressChanged;
            _progress.Dispose();
            _progress = null;
        }

        public void NotifyResult(int id, bool result)
        {
            if (this.OnResult != null)
            {
                // InvokeAsync queues the callback on the captured dispatcher without waiting, so
                // handlers may touch UI objects; the null check runs on the calling thread.
                _dispatcher.InvokeAsync(() =>
                {
                    OnResult(id, result);
                });
            }
        }

        private void OnProgressChanged(object sender, Garvivex.Gis.ProgressEventArgs e)
        {
            if (OnProgress != null) {
                // Finished items count 100 each, plus the current item's percent, scaled by the
                // total with integer division. For example, TotalItem 4, CurrentItem 2 and
                // e.Percent 50 give (50 + 200) / 4 = 62. A TotalItem of zero throws
                // DivideByZeroException here.
                var percent = (e.Percent + 100 * CurrentItem) / TotalItem;
                _dispatcher.InvokeAsync(() => {
                    OnProgress(Message, percent);
                });
            }
        }
    }

    public class ImportDatasetParameter
    {
        public string DataSource { get; set; }
        public Garvivex.Gis.VectorImportParams Parameters { get; set; }

        public int Id { get; set; }
    }

    public class ExportDatasetParameter
    {
        public string DataSource { get; set; }
        public Garvivex.Gis.VectorExportParams Parameters { get; set; }

        public int Id { get; set; }
    }

    public class NewDatasetParameter
    {
        public string DataSource { get; set; }
        public string Name { get; set; }
        public Garvivex.Gis.DatasetType Type { get; set; }
        public string Template { get; set; }
    }
}
