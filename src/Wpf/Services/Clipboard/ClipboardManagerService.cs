using com.minera.Mvvm.Services.Clipboard;
using System;
using System.Windows;

namespace com.minera.Mvvm.Wpf.Services.Clipboard
{
    /// <summary>
    /// The Windows clipboard. Changes are not watched here: the owner of a ClipboardMonitor calls
    /// RaiseOnClipboardChanged when the clipboard content changes.
    /// </summary>
    public class ClipboardManagerService : IClipboardManager
    {
        public event ClipboardChangedEventHandler OnClipboardChanged;

        /// <summary>
        /// Tells the listeners that the clipboard content changed, in this program or another.
        /// </summary>
        public void RaiseOnClipboardChanged()
        {
            ClipboardChangedEventHandler handler = OnClipboardChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void SetText(string text)
        {
            System.Windows.Clipboard.SetText(text);
        }

        public string GetText()
        {
            return System.Windows.Clipboard.GetText();
        }

        public bool ContainsText()
        {
            return System.Windows.Clipboard.ContainsText();
        }

        public void SetData(object data, string dataformat)
        {
            System.Windows.Clipboard.SetData(dataformat, data);
        }

        /// <summary>
        /// One data object holds both forms, and it stays on the clipboard after the program ends.
        /// </summary>
        public void SetDataAndText(object data, string dataformat, string text)
        {
            DataObject dataObject = new DataObject();
            dataObject.SetData(dataformat, data);
            dataObject.SetText(text);

            System.Windows.Clipboard.SetDataObject(dataObject, true);
        }

        public object GetData(string dataformat)
        {
            return System.Windows.Clipboard.GetData(dataformat);
        }

        public bool ContainsData(string dataformat)
        {
            return System.Windows.Clipboard.ContainsData(dataformat);
        }
    }
}
