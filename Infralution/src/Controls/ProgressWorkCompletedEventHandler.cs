/*
 * Handler signature that takes the BackgroundWorkerProgressForm and RunWorkerCompletedEventArgs,
 * typed to the form rather than to Object.
 */
using System.ComponentModel;

namespace Infralution.Controls
{
    public delegate void ProgressWorkCompletedEventHandler(BackgroundWorkerProgressForm progressForm, 
        RunWorkerCompletedEventArgs e);
}
