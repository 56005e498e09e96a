/*
 * Tests the update notifier end to end. Release writes a temporary release file, NotificationForm
 * and Execute turn it into dialog text, and the assertions search that text. Tests run one at a
 * time because one test hooks Application.Idle and another adds a global trace listener.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Evveto.Update.Notifier;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class NotifierTests
{
    /// <summary>
    /// The date is written in the compact form the parser accepts, for example 20240115T093000 for
    /// 09:30 on 2024-01-15. The root parameter lets a test give the file the wrong top element.
    /// </summary>
    static string Release(string version, string released = "20240115T093000", string root = "evveto-solution")
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, $"<{root}><name>Books</name><version>{version}</version><url>https://example.com/get</url>" +
            $"<released-date>{released}</released-date><comments>Fixes</comments></{root}>");
        return path;
    }

    /// <summary>
    /// Joins the Text of the form's direct controls. For NotificationForm these are the message
    /// label, the link when present and the OK button.
    /// </summary>
    static string TextOf(Form form) => string.Join("\n", form.Controls.Cast<Control>().Select(c => c.Text));

    /// <summary>
    /// A null expiry stands for no upgrade protection.
    /// </summary>
    static string Notification(string path, string installed, DateTime? expire = null) =>
        TextOf(new NotificationForm(installed, expire.HasValue, expire ?? DateTime.MinValue, path, false));

    [Fact]
    public void ExecuteShowsTheNewerReleaseUntilClosed()
    {
        string text = null;
        // Runs when the dialog's message loop is idle. It records the caption and control text of
        // each open form, then closes the form so Execute can return.
        EventHandler idle = (s, e) =>
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                text = form.Text + "\n" + TextOf(form);
                form.Close();
            }
        };
        Application.Idle += idle;
        try { new UpdateNotification().Execute(Release("2.0.0.0"), false, DateTime.MinValue, "1.0.0.0"); }
        finally { Application.Idle -= idle; }
        Assert.Contains("Evveto Update Notification", text);
        Assert.Contains("Books", text);
        Assert.Contains("Version: 2.0.0.0", text);
        Assert.Contains("Installed version: 1.0.0.0", text);
        Assert.Contains("Fixes", text);
        Assert.Contains("https://example.com/get", text);
    }

    [Fact]
    public void ParseXmlFileReadsCompactIsoDatesAndFailsOnBadFiles()
    {
        XmlParser parser = new XmlParser(false);
        string error = "";
        Assert.True(parser.ParseXmlFile(Release("1.0"), ref error));
        Assert.Equal(new DateTime(2024, 1, 15, 9, 30, 0), parser.ReleaseDate);
        // The dashed date form is rejected, as is a wrong root element. For a missing file, the
        // error names the file.
        Assert.False(new XmlParser(false).ParseXmlFile(Release("1.0", "2024-01-15"), ref error));
        Assert.NotEqual("", error);
        error = "";
        Assert.False(new XmlParser(false).ParseXmlFile(Release("1.0", root: "other"), ref error));
        Assert.False(new XmlParser(false).ParseXmlFile("/no/such/release.xml", ref error));
        Assert.Contains("release.xml", error);
        Assert.Contains("could not be read", Notification("/no/such/release.xml", "1.0"));
    }

    static bool UpdateRequired(string installed, string released, out bool minorUpdate, out string error)
    {
        XmlParser parser = new XmlParser(false);
        error = "";
        minorUpdate = false;
        parser.ParseXmlFile(Release(released), ref error);
        return parser.UpdateRequired(installed, ref minorUpdate, ref error);
    }

    [Fact]
    public void UpdateRequiredOnlyForANewerVersionAndMinorWhenOnlyTheRevisionIsNewer()
    {
        // Any newer version requires an update, and one that differs only in the last component
        // counts as minor. An equal version needs no update and sets no error; an unparsable one
        // is refused with an error.
        Assert.True(UpdateRequired("1.2.3.4", "2.0.0.0", out bool minor, out string error));
        Assert.False(minor);
        Assert.False(UpdateRequired("1.2.3.4", "1.2.3.4", out minor, out error));
        Assert.Equal("", error);
        Assert.True(UpdateRequired("1.2.3.4", "1.2.3.5", out minor, out error));
        Assert.True(minor);
        Assert.False(UpdateRequired("1.2.3.4", "latest", out minor, out error));
        Assert.NotEqual("", error);
    }

    [Fact]
    public void NotificationTellsTheOutcomeAndWhenUpgradeProtectionHasExpired()
    {
        // The release date 2024-01-15 falls after this expiry, so only the major update mentions
        // expiry. The minor update does not, and neither does the update checked against the later
        // expiry of 2024-02-01.
        DateTime expire = new DateTime(2023, 6, 30);
        Assert.Contains("expired on " + expire.ToString("d"), Notification(Release("2.0.0.0"), "1.0.0.0", expire));
        Assert.DoesNotContain("expired", Notification(Release("1.0.0.1"), "1.0.0.0", expire));
        Assert.DoesNotContain("expired", Notification(Release("2.0.0.0"), "1.0.0.0", new DateTime(2024, 2, 1)));
        string upToDate = Notification(Release("2.0.0.0"), "2.0.0.0");
        Assert.Contains("Version 2.0.0.0 of Books is up to date.", upToDate);
        Assert.DoesNotContain("https://", upToDate);
        // The parse error replaces the whole message, so the solution name never appears.
        Assert.DoesNotContain("Books", Notification(Release("latest"), "2.0.0.0"));
    }

    [Fact]
    public void PrintDebugWritesToTheTraceOnlyWhenTraceInfoIsAsked()
    {
        StringWriter trace = new StringWriter();
        TextWriterTraceListener listener = new TextWriterTraceListener(trace);
        Trace.Listeners.Add(listener);
        try
        {
            new XmlParser(true).PrintDebug("shown");
            new XmlParser(false).PrintDebug("hidden");
            // The listener is flushed so the writer holds the output before it is read; only the
            // tracing parser's line appears in it.
            listener.Flush();
        }
        finally { Trace.Listeners.Remove(listener); }
        Assert.Equal("shown" + Environment.NewLine, trace.ToString());
    }
}
