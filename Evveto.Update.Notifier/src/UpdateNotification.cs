/*
 * Validates the server XML path, then shows a NotificationForm modally with the solution version,
 * upgrade-protection flag, expiry and trace option. Execute returns only after the dialog closes.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Evveto.Update.Notifier
{
    [Guid("a00fbdc3-d747-43f1-8735-0fba290ef2c5")]
    public sealed class UpdateNotification
    {
        internal const string Caption = "Evveto Update Notification";

        public void Execute(string serverXmlPath, bool upgradeProtectionSpecified,
            DateTime upgradeExpire, string solutionVersion, bool printTraceInfo = false)
        {
            // Only an exactly empty path is rejected here, with a warning box and no form shown.
            if (serverXmlPath == string.Empty)
            {
                MessageBox.Show("Invalid server xml path provided.",
                    Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            new NotificationForm(solutionVersion, upgradeProtectionSpecified,
                upgradeExpire, serverXmlPath, printTraceInfo).ShowDialog();
        }
    }

}
