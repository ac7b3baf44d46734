/*
 * Polls an export on the system until it succeeds, then downloads its data into a file while the
 * form shows progress. MonitorExport runs on a worker thread. It waits until the form is shown,
 * then checks the export's status every half second and reports its percent. It stops when the
 * status is Successful, when ten minutes pass, or when the form is closed. Report and Finish send
 * their changes to the UI thread through OnUiThread. OnShown and OnFormClosed share the _shown
 * event and the _closed flag with the worker. Any exception during polling or download is logged
 * and shown as a failure.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Dranetia.NextGenConnectedProgram.Video.Objects;

namespace Dranetia.NextGenConnectedProgram.Video.Client
{
    /// <summary>
    /// Shows an export's progress on the system, then downloads it into a file. MonitorExport
    /// runs on a worker thread; the form only shows what it reports.
    /// </summary>
    public partial class DownloadProgressForm : Form
    {
        private const int PollMilliseconds = 500;
        private static readonly TimeSpan ExportTimeout = TimeSpan.FromMinutes(10);

        private readonly VxSdkNet.Export _export;
        private readonly DranetiaVideoServer _server;
        private readonly ManualResetEvent _shown = new ManualResetEvent(false);
        /// <summary>
        /// Set on the UI thread by OnFormClosed and read by the worker thread; it is volatile so
        /// the polling loop sees the change without a lock.
        /// </summary>
        private volatile bool _closed;

        public DownloadProgressForm(VxSdkNet.Export export, DranetiaVideoServer server)
        {
            InitializeComponent();
            _export = export;
            _server = server;
            messageLabel.Text = string.Format("Exporting {0}...", export.Name);
        }

        /// <summary>
        /// Follows the export until the system has made it, then downloads it into the file.
        /// </summary>
        public void MonitorExport(string file)
        {
            // The caller starts this thread before it shows the form.
            _shown.WaitOne(TimeSpan.FromSeconds(10));
            try
            {
                // The deadline counts from when polling starts, so ten minutes at 500 ms per poll
                // allows about 1200 polls before giving up.
                var deadline = DateTime.Now + ExportTimeout;
                while (_export.Status != VxSdkNet.Export.States.Successful)
                {
                    // Closing the form ends polling quietly, because there is no form left to
                    // report to.
                    if (_closed)
                        return;
                    if (DateTime.Now > deadline)
                    {
                        Finish(false, "Export failed: the system did not finish it in time.");
                        return;
                    }
                    Report(_export.Percent, string.Format("Exporting {0}... {1}%", _export.Name, _export.Percent));
                    Thread.Sleep(PollMilliseconds);
                }

                Report(100, "Downloading to " + file);
                Download(file);
                Log.Info(Log.Category.Video, "Export {0} saved to {1}", _export.Name, file);
                Finish(true, "Export saved to " + file);
            }
            catch (Exception ex)
            {
                Log.Exception(Log.Category.Error, ex);
                Finish(false, "Export failed: " + ex.GetBaseException().Message);
            }
        }

        private void Download(string file)
        {
            using (var client = new HttpClient())
            using (var request = new HttpRequestMessage(HttpMethod.Get, _export.DataUri))
            {
                // The user name and password each go in a header as Base64 of their ASCII bytes;
                // for example, the user "ab" is sent as "YWI=".
                request.Headers.Add("X-Serenity-User", Convert.ToBase64String(Encoding.ASCII.GetBytes(_server.UserID)));
                request.Headers.Add("X-Serenity-Password", Convert.ToBase64String(Encoding.ASCII.GetBytes(_server.DecodedPassword)));
                // This blocks the worker thread until the response arrives, and the whole body is
                // read into memory before it is written to the file.
                using (var response = client.SendAsync(request).Result)
                {
                    // A non-success status becomes an IOException, which the catch in
                    // MonitorExport turns into a failure message.
                    if (!response.IsSuccessStatusCode)
                        throw new IOException(string.Format("the download answered {0} {1}", (int)response.StatusCode, response.ReasonPhrase));
                    var bytes = response.Content.ReadAsByteArrayAsync().Result;
                    File.WriteAllBytes(file, bytes);
                }
            }
        }

        private void Report(int percent, string message)
        {
            OnUiThread(() =>
            {
                // The value is clamped because the bar's range is 0 to 100 and setting a value
                // outside it throws; for example, -1 shows as 0 and 120 shows as 100.
                progressBar.Value = Math.Max(0, Math.Min(100, percent));
                messageLabel.Text = message;
            });
        }

        private void Finish(bool succeeded, string message)
        {
            OnUiThread(() =>
            {
                if (succeeded)
                    progressBar.Value = 100;
                Text = succeeded ? "Export completed" : "Export failed";
                messageLabel.Text = message;
                // The same button first cancels and then closes; its click handler calls Close in
                // both cases.
                closeButton.Text = "&Close";
            });
        }

        private void OnUiThread(Action action)
        {
            // Without a window handle BeginInvoke would throw, and after closing there is nothing
            // to update, so the update is dropped.
            if (_closed || IsDisposed || !IsHandleCreated)
                return;
            try
            {
                // BeginInvoke queues the action and returns at once, so the worker thread never
                // waits on the UI thread.
                BeginInvoke(action);
            }
            catch (InvalidOperationException)
            {
                // Closed meanwhile.
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Releases the wait in MonitorExport, so the first report reaches a visible form.
            _shown.Set();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _closed = true;
            // The event is also set on close, so a worker still waiting for the form stops waiting
            // at once and then finds _closed set.
            _shown.Set();
            base.OnFormClosed(e);
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
