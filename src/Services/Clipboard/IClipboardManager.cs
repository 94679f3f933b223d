/*
 * Declares clipboard access for plain text, for data stored under a named format, or for both at
 * once, plus presence checks and a change event.
 */
using System;

namespace com.minera.Mvvm.Services.Clipboard
{
    public delegate void ClipboardChangedEventHandler(object sender, EventArgs e);   

    public interface IClipboardManager
    {
        event ClipboardChangedEventHandler OnClipboardChanged;

        void SetText(string text);
        string GetText();
        bool ContainsText();

        void SetData(object data, string dataformat);
        /// <summary>
        /// Stores data and its text form together in one call.
        /// </summary>
        void SetDataAndText(object data, string dataformat, string text);
        object GetData(string dataformat);


        bool ContainsData(string dataformat);
    }
}
