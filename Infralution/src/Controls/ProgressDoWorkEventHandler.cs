/*
 * Handler signature that passes the BackgroundWorkerProgressForm itself, rather than an Object
 * sender, with DoWorkEventArgs.
 */
using System.ComponentModel;

namespace Infralution.Controls
{
    public delegate void ProgressDoWorkEventHandler(BackgroundWorkerProgressForm progressForm, 
        DoWorkEventArgs e);

}
