/*
 * Returns successive pieces of a string, split by a separator, one piece per call, remembering
 * where the last piece ended. ReadPos holds either that index or one of two sentinels: not started
 * (-1) or finished (-2). For example, "a;b" split by ";" gives "a", then "b", then null; "a;"
 * gives "a", then "", then null. The separator may differ from call to call, and SetString starts
 * over.
 */
using System;

namespace com.minera.Mvvm.Vokabel.Library.Models.VokabelCore
{
    public class StringSplitter
    {
        protected string Data;
        protected int ReadPos = NotStartedPos;
        
        protected static readonly int NotStartedPos = -1;
        protected static readonly int FinishPos = -2;

        public StringSplitter(string s)
        {
            SetString(s);
        }

        public void SetString(string s)
        {
            Data = s;
            ReadPos = NotStartedPos;
        }

        public string NextString(string splitter)
        {
            if (ReadPos == FinishPos)
            {
                return null;
            }

            int cur = 0;

            if (ReadPos != NotStartedPos)
            {
                cur = ReadPos;
            }

            // Searches from the current position; when nothing is found, the rest is returned and
            // the splitter is marked finished.
            int next = Data.IndexOf(splitter, cur);

            if (next < 0)
            {
                ReadPos = FinishPos;
                return Data.Substring(cur);
            }

            // Skips past the separator, so the next piece starts right after it.
            ReadPos = next + splitter.Length;
            return Data.Substring(cur, next - cur);
        }
        
        /// <summary>
        /// Returns the unread remainder without moving the position; null once a NextString call
        /// has returned the last piece.
        /// </summary>
        public string GetRest()
        {
            if (ReadPos == FinishPos)
            {
                return null;
            }

            int cur = 0;

            if (ReadPos != NotStartedPos)
            {
                cur = ReadPos;
            }
 
            return Data.Substring(cur);
        }
    } // Class.
}
