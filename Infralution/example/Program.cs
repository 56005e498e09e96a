/*
 * Counts the lines of the files named on the command line on the form's background worker. When
 * the work ends, it prints the total, a cancel notice or the error to the console.
 */
using System;
using System.IO;
using Infralution.Controls;

/// <summary>
/// Counts the lines of the files given behind a BackgroundWorkerProgressForm.
/// </summary>
static class Program
{
    [STAThread]
    static void Main(string[] files)
    {
        BackgroundWorkerProgressForm form = new BackgroundWorkerProgressForm();
        form.DoWork += (f, e) =>
        {
            long total = 0;
            for (int i = 0; i < files.Length; i++)
            {
                foreach (string line in File.ReadLines(files[i]))
                {
                    // The check runs for each line, so Cancel takes effect in the middle of a
                    // file; setting e.Cancel lets the completion handler report it.
                    if (f.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                    total++;
                }
                // Multiplying before dividing gives 33, 66 and 100 for three files, where dividing
                // first would give 0 until the end.
                f.ReportProgress(100 * (i + 1) / files.Length);
            }
            e.Result = total;
        };
        form.RunWorkerCompleted += (f, e) => Console.WriteLine(e.Error != null ? "Error: " + e.Error.Message
            : e.Cancelled ? "Cancelled." : "Total lines: " + e.Result);
        form.ShowDialog();
    }
}
