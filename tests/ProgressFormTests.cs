/*
 * Drives BackgroundWorkerProgressForm through a real modal dialog. Run attaches the work, shows
 * the form and captures the completion event, and each test checks the result, error or
 * cancellation that event reports.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Infralution.Controls;
using Xunit;

public class ProgressFormTests
{
    static (BackgroundWorkerProgressForm, RunWorkerCompletedEventArgs) Run(ProgressDoWorkEventHandler work)
    {
        BackgroundWorkerProgressForm form = new BackgroundWorkerProgressForm(), sender = null;
        RunWorkerCompletedEventArgs completed = null;
        form.DoWork += work;
        form.RunWorkerCompleted += (f, e) => { sender = f; completed = e; };
        // ShowDialog returns only after the completion handler has run and closed the form, so
        // completed is already set.
        form.ShowDialog();
        Assert.Same(form, sender);
        return (form, completed);
    }

    [Fact]
    public void WorkReportsProgressAndItsResultReachesTheCompletionHandler()
    {
        var (form, completed) = Run((f, e) =>
        {
            f.ReportProgress(50);
            e.Result = 42;
        });
        Assert.Null(completed.Error);
        Assert.Equal(42, completed.Result);
        Assert.Equal(50, form.Controls.OfType<ProgressBar>().Single().Value);
        Assert.False(form.Visible);
    }

    [Fact]
    public void WorkThatThrowsEndsWithTheError()
    {
        var (form, completed) = Run((f, e) => throw new InvalidOperationException("broken"));
        Assert.Equal("broken", completed.Error.Message);
        Assert.False(form.Visible);
    }

    [Fact]
    public void CancelButtonStopsTheWork()
    {
        var (form, completed) = Run((f, e) =>
        {
            // BeginInvoke presses Cancel on the UI thread. The loop then waits up to 500 × 10 ms,
            // five seconds, for the cancellation to register.
            f.BeginInvoke(new Action(f.Controls.OfType<Button>().Single().PerformClick));
            for (int i = 0; i < 500 && !f.CancellationPending; i++)
                Thread.Sleep(10);
            e.Cancel = f.CancellationPending;
        });
        Assert.True(completed.Cancelled);
    }
}
