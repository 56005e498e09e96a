using System;

namespace Infralution.Controls
{
    /// <summary>
    /// The details of a text validation error: the text that failed and the error.
    /// </summary>
    public class ValidateTextErrorEventArgs : EventArgs
    {
        public ValidateTextErrorEventArgs(string text, string errorMessage)
        {
            Text = text;
            ErrorMessage = errorMessage;
        }

        public string Text { get; }
        public string ErrorMessage { get; }
    }
}
