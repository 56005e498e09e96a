/*
 * Builds the notification dialog's text from what XmlParser reads out of the release file and how
 * its version compares with the installed one, then lays out a message label, an optional link and
 * an OK button. The version comparison runs only after the file is read, so minorUpdate and
 * errorMessage carry results from both calls into the choice of message.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Evveto.Update.Notifier
{
    /// <summary>
    /// Reads the release file, compares its version with the installed one and tells the customer
    /// the outcome.
    /// </summary>
    internal class NotificationForm : Form
    {
        public NotificationForm(string solutionVersion, bool upgradeProtectionSpecified,
            DateTime upgradeExpire, string serverXmlPath, bool printTraceInfo)
        {
            XmlParser parser = new XmlParser(printTraceInfo);
            string errorMessage = string.Empty;
            bool minorUpdate = false;
            bool loaded = parser.ParseXmlFile(serverXmlPath, ref errorMessage);
            // The && skips UpdateRequired when the file could not be read, which leaves
            // updateRequired false.
            bool updateRequired = loaded && parser.UpdateRequired(solutionVersion, ref minorUpdate, ref errorMessage);
            string message;
            if (!loaded)
                message = "The release file could not be read. " + errorMessage;
            else if (errorMessage != string.Empty)
                message = errorMessage;
            else if (!updateRequired)
                message = $"Version {solutionVersion} of {parser.SolutionName} is up to date.";
            else
            {
                message = $"A new version of {parser.SolutionName} is available.\n\nVersion: {parser.ServerVersion}\n" +
                    $"Released: {parser.ReleaseDate:d}\nInstalled version: {solutionVersion}\n\n{parser.Comments}";
                if (upgradeProtectionSpecified && !minorUpdate && parser.ReleaseDate > upgradeExpire)
                    message += $"\n\nYour upgrade protection expired on {upgradeExpire:d} and must be renewed for this version.";
            }
            Text = UpdateNotification.Caption;
            ClientSize = new System.Drawing.Size(420, 240);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, Padding = new Padding(8) });
            // The download link is shown only when an update is required.
            if (updateRequired)
            {
                LinkLabel link = new LinkLabel { Text = parser.Url, Dock = DockStyle.Bottom };
                link.LinkClicked += (s, e) => Process.Start(parser.Url);
                Controls.Add(link);
            }
            Button okButton = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(okButton);
            AcceptButton = okButton;
        }
    }
}
