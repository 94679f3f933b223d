using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace com.minera.Mvvm.Wpf.Services.Clipboard
{
    /// <summary>
    /// Raises ClipboardData whenever the clipboard content changes, in this program or another.
    /// A hidden message-only window listens for the system's clipboard update message.
    /// </summary>
    public class ClipboardMonitor : IDisposable
    {
        private const int WM_CLIPBOARDUPDATE = 0x031D;

        private static readonly IntPtr HWND_MESSAGE = new IntPtr(-3);

        private HwndSource Source;

        /// <summary>
        /// Raised on the thread that made the monitor.
        /// </summary>
        public event RoutedEventHandler ClipboardData;

        /// <summary>
        /// Starts listening at once; call it on a thread with a dispatcher (the UI thread).
        /// </summary>
        public ClipboardMonitor()
        {
            HwndSourceParameters parameters = new HwndSourceParameters("ClipboardMonitor");
            parameters.ParentWindow = HWND_MESSAGE;
            parameters.WindowStyle = 0;

            Source = new HwndSource(parameters);
            Source.AddHook(WndProc);

            AddClipboardFormatListener(Source.Handle);
        }

        ~ClipboardMonitor()
        {
            Dispose(false);
        }

        /// <summary>
        /// Stops listening and removes the hidden window; a second call does nothing.
        /// </summary>
        public void Close()
        {
            if (Source == null)
            {
                return;
            }

            RemoveClipboardFormatListener(Source.Handle);
            Source.RemoveHook(WndProc);
            Source.Dispose();
            Source = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer passes false: the window belongs to the UI thread, so only an explicit
        /// Dispose or Close removes it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_CLIPBOARDUPDATE)
            {
                RoutedEventHandler handler = ClipboardData;

                if (handler != null)
                {
                    handler(this, new RoutedEventArgs());
                }
            }

            return IntPtr.Zero;
        }

        #region Native

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool AddClipboardFormatListener(IntPtr hwnd);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool RemoveClipboardFormatListener(IntPtr hwnd);

        #endregion
    }
}
