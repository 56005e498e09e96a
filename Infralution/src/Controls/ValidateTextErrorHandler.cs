/*
 * Handler signature that takes an Object sender and ValidateTextErrorEventArgs.
 */
using System;

namespace Infralution.Controls
{
    public delegate void ValidateTextErrorHandler(Object sender, ValidateTextErrorEventArgs e);
}
