/*
 * Reads values in sequence from a window of a byte array, moving a cursor forward after each read
 * and throwing once it passes the window's end. The encoding mirrors ByteDataWriter: BitConverter
 * bytes in machine byte order, a bool as one byte, and a string as an Int32 byte count followed by
 * UTF-8 bytes. A reader made with the parameterless constructor needs RestartReading before any
 * read.
 */
using System;
using System.Text;

namespace com.minera.Mvvm.Utilities.ByteData
{
    public class ByteDataReader
    {
        private byte[] ReadData;

        private int ReadPosition;

        /// <summary>
        /// Index of the last readable byte, inclusive; offset 10 with size 4 gives 13.
        /// </summary>
        private int EndPosition;

        public int BytesLeftToRead
        {
            get
            {
                // Plus one because EndPosition is inclusive; window 10..13 with ReadPosition 12
                // leaves 13 - 12 + 1 = 2 bytes.
                return EndPosition - ReadPosition + 1;
            }
        }

        public ByteDataReader()
        {
        }

        public ByteDataReader(byte[] packetData)
        {
            RestartReading(packetData, 0, packetData.Length);
        }

        public ByteDataReader(byte[] packetData, int offset, int packetSize)
        {
            RestartReading(packetData, offset, packetSize);
        }

        /// <summary>
        /// Points at a new window without copying the array; packetSize 0 gives EndPosition =
        /// offset - 1, so BytesLeftToRead is 0.
        /// </summary>
        public void RestartReading(byte[] packetData, int offset, int packetSize)
        {
            ReadData = packetData;
            ReadPosition = offset;
            EndPosition = offset + packetSize - 1;
        }

        public Int16 ReadInt16()
        {
            Int16 value = BitConverter.ToInt16(ReadData, ReadPosition);
            Step(2);
            return value;
        }

        public UInt16 ReadUInt16()
        {
            UInt16 value = BitConverter.ToUInt16(ReadData, ReadPosition);
            Step(2);
            return value;
        }

        public Int32 ReadInt32()
        {
            Int32 value = BitConverter.ToInt32(ReadData, ReadPosition);
            Step(4);
            return value;
        }

        public UInt32 ReadUint32()
        {
            UInt32 value = BitConverter.ToUInt32(ReadData, ReadPosition);
            Step(4);
            return value;
        }

        public Int64 ReadInt64()
        {
            Int64 value = BitConverter.ToInt64(ReadData, ReadPosition);
            Step(8);
            return value;
        }

        public UInt64 ReadUInt64()
        {
            UInt64 value = BitConverter.ToUInt64(ReadData, ReadPosition);
            Step(8);
            return value;
        }

        public Byte ReadByte()
        {
            Byte value = ReadData[ReadPosition];
            Step(1);
            return value;
        }

        public bool ReadBool()
        {
            // Any nonzero byte counts as true, not only the 1 that ByteDataWriter emits.
            return ReadByte() != 0;
        }

        public ushort ReadUshort()
        {
            ushort value = BitConverter.ToUInt16(ReadData, ReadPosition);
            Step(2);
            return value;
        }

        public int ReadUshortAsDeciSeconds()
        {
            // Scales the raw value by 100, so a stored 25 returns 2500.
            return ReadUshort() * 100;
        }

        public Guid ReadGuid()
        {
            byte[] guidData = new byte[16];
            // The 16 bytes are copied out because this Guid constructor takes a whole array of
            // exactly that length.
            Array.Copy(ReadData, ReadPosition, guidData, 0, guidData.Length);

            Guid value = new Guid(guidData);

            Step(16);
            return value;
        }

        public string ReadString()
        {
            // The prefix counts UTF-8 bytes, not characters, as ByteDataWriter.Add(String) writes
            // it.
            Int32 arraySize = ReadInt32();
            string value = Encoding.UTF8.GetString(ReadData, ReadPosition, arraySize);
            Step(arraySize);
            return value;
        }

        public Byte[] ReadByteArray(Int32 arraySize)
        {
            Byte[] byteArray = new Byte[arraySize];
            Array.Copy(ReadData, ReadPosition, byteArray, 0, arraySize);
            Step(arraySize);
            return byteArray;
        }

        public Byte[] ReadByteArrayToEnd()
        {
            return ReadByteArray(BytesLeftToRead);
        }

        public void Step(Int32 steps)
        {
            // Moves first and checks after, so landing exactly on EndPosition + 1 (all bytes
            // consumed) passes and anything beyond throws.
            ReadPosition += steps;
            if (ReadPosition > (EndPosition + 1))
            {
                throw new Exception("Reading out of packet data");
            }
        }
    }
}
