using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace com.minera.Mvvm.Wpf.Utilities
{
    /// <summary>
    /// A mail for the user's mail program, shown in its send dialog through simple MAPI with the
    /// files attached. Nothing is sent until the user sends it there.
    /// </summary>
    public class MapiMailMessage
    {
        private const int MAPI_LOGON_UI = 0x00000001;
        private const int MAPI_DIALOG = 0x00000008;

        private readonly string Subject;
        private readonly string Body;

        public MapiMailMessage(string subject, string body)
        {
            Subject = subject;
            Body = body;
            Files = new List<string>();
        }

        /// <summary>
        /// Full paths of the files to attach.
        /// </summary>
        public List<string> Files { get; private set; }

        /// <summary>
        /// Opens the send dialog on a thread of its own and returns at once, so the program stays
        /// usable while the mail program's window is open. Without a mail program nothing shows.
        /// </summary>
        public void ShowDialog()
        {
            Thread thread = new Thread(Send);
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        private void Send()
        {
            MapiMessage message = new MapiMessage();
            message.Subject = Subject;
            message.NoteText = Body;

            int size = Marshal.SizeOf(typeof(MapiFileDesc));
            IntPtr files = Files.Count == 0 ? IntPtr.Zero : Marshal.AllocHGlobal(size * Files.Count);
            int written = 0;

            try
            {
                for (int i = 0; i < Files.Count; i++)
                {
                    MapiFileDesc file = new MapiFileDesc();
                    file.Position = -1;
                    file.PathName = Files[i];
                    file.FileName = System.IO.Path.GetFileName(Files[i]);
                    Marshal.StructureToPtr(file, new IntPtr(files.ToInt64() + i * size), false);
                    written++;
                }

                message.FileCount = Files.Count;
                message.Files = files;

                MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            }
            catch (Exception)
            {
                // No mail program (or no MAPI32.DLL): an exception on this thread would end the
                // program, so the mail is dropped as when the user cancels it.
            }
            finally
            {
                for (int i = 0; i < written; i++)
                {
                    Marshal.DestroyStructure(new IntPtr(files.ToInt64() + i * size), typeof(MapiFileDesc));
                }

                if (files != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(files);
                }
            }
        }

        #region Native

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int Reserved;
            public string Subject;
            public string NoteText;
            public string MessageType;
            public string DateReceived;
            public string ConversationID;
            public int Flags;
            public IntPtr Originator;
            public int RecipientCount;
            public IntPtr Recipients;
            public int FileCount;
            public IntPtr Files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int Reserved;
            public int Flags;
            public int Position;
            public string PathName;
            public string FileName;
            public IntPtr FileType;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        #endregion
    }
}
