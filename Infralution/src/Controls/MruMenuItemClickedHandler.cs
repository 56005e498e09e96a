/*
 * Handler signature that takes an Object sender and MruMenuItemClickedEventArgs.
 */
using System;
using System.Windows.Forms;

namespace Infralution.Controls
{
    public delegate void MruMenuItemClickedHandler(Object sender, MruMenuItemClickedEventArgs e);
}
