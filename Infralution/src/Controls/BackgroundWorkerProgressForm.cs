using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infralution.Controls
{
    /// <summary>
    /// A dialog that runs DoWork on a background thread from when it is shown, shows its progress
    /// and closes when the work ends.
    /// </summary>
    public class BackgroundWorkerProgressForm : Form
    {
        private readonly BackgroundWorker worker = new BackgroundWorker
            { WorkerReportsProgress = true, WorkerSupportsCancellation = true };

        public event ProgressDoWorkEventHandler DoWork;
        public event ProgressWorkCompletedEventHandler RunWorkerCompleted;

        public BackgroundWorkerProgressForm()
        {
            ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Top };
            Button cancelButton = new Button { Text = "Cancel", Dock = DockStyle.Bottom };
            cancelButton.Click += (s, e) => worker.CancelAsync();
            Controls.Add(progressBar);
            Controls.Add(cancelButton);
            Text = "Progress";
            Height = 110;
            StartPosition = FormStartPosition.CenterScreen;
            worker.DoWork += (s, e) => DoWork?.Invoke(this, e);
            worker.ProgressChanged += (s, e) => progressBar.Value = e.ProgressPercentage;
            worker.RunWorkerCompleted += (s, e) =>
            {
                RunWorkerCompleted?.Invoke(this, e);
                Close();
            };
        }

        /// <summary>
        /// True once the user has pressed Cancel; work that stops for it sets e.Cancel.
        /// </summary>
        public bool CancellationPending => worker.CancellationPending;

        /// <summary>
        /// Called from DoWork to show the progress in percent, from 0 to 100.
        /// </summary>
        public void ReportProgress(int percent) => worker.ReportProgress(percent);

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            worker.RunWorkerAsync();
        }
    }
}
