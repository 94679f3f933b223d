/*
 * Builds a byte packet by appending values to a growing list in the layout ByteDataReader reads
 * back: BitConverter bytes in machine byte order, one byte per bool, GUIDs as 16 bytes, and
 * strings as an Int32 UTF-8 byte count followed by the bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace com.minera.Mvvm.Utilities.ByteData
{
    public class ByteDataWriter
    {
        public ByteDataWriter()
        {
        }

        private List<Byte> PacketData = new List<Byte>();

        public void RestartBuilding()
        {
            PacketData.Clear();
        }

        public void Add(Byte[] data)
        {
            PacketData.AddRange(data);
        }

        public void Add(Enum value)
        {
            // Enums are written as Int32; Convert.ToInt32 throws OverflowException for an
            // underlying value outside the Int32 range.
            Add(Convert.ToInt32(value));
        }

        public void Add(Int32 value)
        {
            PacketData.AddRange(BitConverter.GetBytes(value));
        }

        public void Add(UInt32 value)
        {
            PacketData.AddRange(BitConverter.GetBytes(value));
        }

        public void Add(Int16 value)
        {
            PacketData.AddRange(BitConverter.GetBytes(value));
        }

        public void Add(UInt16 value)
        {
            PacketData.AddRange(BitConverter.GetBytes(value));
        }

        public void Add(Int64 value)
        {
            PacketData.AddRange(BitConverter.GetBytes(value));
        }

        public void Add(UInt64 value)
        {
            PacketData.AddRange(BitConverter.GetBytes(value));
        }

        public void Add(Byte value)
        {
            PacketData.Add(value);
        }

        public void Add(bool value)
        {
            if (value)
            {
                PacketData.Add(1);
            }
            else
            {
                PacketData.Add(0);
            }
        }

        public void Add(Guid value)
        {
            PacketData.AddRange(value.ToByteArray());
        }

        /// <summary>
        /// Returns bare UTF-8 bytes with no length prefix, unlike Add(String).
        /// </summary>
        public static byte[] GetStringBytes(String text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        public void Add(String value)
        {
            Byte[] StingRawBytes = Encoding.UTF8.GetBytes(value);
            // The prefix counts bytes, so "é" writes length 2, not 1.
            Add(StingRawBytes.Length);
            PacketData.AddRange(StingRawBytes);
        }

        /// <summary>
        /// Each read copies the list into a new array, so later Adds do not change an array already
        /// taken.
        /// </summary>
        public Byte[] Data { get { return PacketData.ToArray(); } }
    }
}
