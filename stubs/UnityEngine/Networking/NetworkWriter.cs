// Stand-in for the Unity engine API: UNet NetworkWriter (little-endian binary writer with UNet's packed integer
// encoding and message header). Plain .NET code, not Unity.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public class NetworkWriter
    {
        const int k_MaxStringLength = 1024 * 32;
        static readonly UTF8Encoding s_Encoding = new UTF8Encoding();

        byte[] m_Buffer;
        int m_Pos;
        int m_Length;

        public NetworkWriter()
        {
            m_Buffer = new byte[64];
        }

        public NetworkWriter(byte[] buffer)
        {
            m_Buffer = buffer;
        }

        public short Position { get { return (short)m_Pos; } }

        // Bytes written so far (the furthest position reached).
        public int Length { get { return m_Length; } }

        internal int PositionInt { get { return m_Pos; } }

        /// <summary>
        /// Copies up to the furthest byte ever written, so after SeekZero the result still holds
        /// the older bytes; UNet's ToArray copies only up to the current Position.
        /// </summary>
        public byte[] ToArray()
        {
            var newArray = new byte[m_Length];
            Array.Copy(m_Buffer, newArray, m_Length);
            return newArray;
        }

        public byte[] AsArray()
        {
            return m_Buffer;
        }

        public void SeekZero()
        {
            m_Pos = 0;
        }

        void Put(byte value)
        {
            if (m_Pos >= m_Buffer.Length)
                Array.Resize(ref m_Buffer, Math.Max(m_Buffer.Length * 2, m_Pos + 1));
            m_Buffer[m_Pos++] = value;
            if (m_Pos > m_Length)
                m_Length = m_Pos;
        }

        void PutBytes(byte[] buffer, int offset, int count)
        {
            if (m_Pos + count > m_Buffer.Length)
                Array.Resize(ref m_Buffer, Math.Max(m_Buffer.Length * 2, m_Pos + count));
            Array.Copy(buffer, offset, m_Buffer, m_Pos, count);
            m_Pos += count;
            if (m_Pos > m_Length)
                m_Length = m_Pos;
        }

        // UNet's variable-length encoding: 1 byte for 0..240, 2 bytes up to 2287, 3 bytes up to 67823,
        // then a prefix byte 250..255 followed by 3..8 little-endian bytes.
        public void WritePackedUInt32(uint value)
        {
            if (value <= 240)
            {
                Put((byte)value);
                return;
            }
            if (value <= 2287)
            {
                Put((byte)((value - 240) / 256 + 241));
                Put((byte)((value - 240) % 256));
                return;
            }
            if (value <= 67823)
            {
                Put((byte)249);
                Put((byte)((value - 2288) / 256));
                Put((byte)((value - 2288) % 256));
                return;
            }
            if (value <= 16777215)
            {
                Put((byte)250);
                Put((byte)(value & 0xFF));
                Put((byte)((value >> 8) & 0xFF));
                Put((byte)((value >> 16) & 0xFF));
                return;
            }
            Put((byte)251);
            Put((byte)(value & 0xFF));
            Put((byte)((value >> 8) & 0xFF));
            Put((byte)((value >> 16) & 0xFF));
            Put((byte)((value >> 24) & 0xFF));
        }

        public void WritePackedUInt64(ulong value)
        {
            if (value <= 16777215)
            {
                WritePackedUInt32((uint)value);
                return;
            }
            int bytes;
            if (value <= 4294967295UL) bytes = 4;
            else if (value <= 1099511627775UL) bytes = 5;
            else if (value <= 281474976710655UL) bytes = 6;
            else if (value <= 72057594037927935UL) bytes = 7;
            else bytes = 8;
            Put((byte)(247 + bytes));
            for (int i = 0; i < bytes; i++)
                Put((byte)((value >> (8 * i)) & 0xFF));
        }

        public void Write(NetworkInstanceId value) { WritePackedUInt32(value.Value); }

        public void Write(char value) { Put((byte)value); }
        public void Write(byte value) { Put(value); }
        public void Write(sbyte value) { Put((byte)value); }
        public void Write(bool value) { Put((byte)(value ? 1 : 0)); }

        public void Write(short value)
        {
            Put((byte)(value & 0xff));
            Put((byte)((value >> 8) & 0xff));
        }

        public void Write(ushort value)
        {
            Put((byte)(value & 0xff));
            Put((byte)((value >> 8) & 0xff));
        }

        public void Write(int value)
        {
            Write((uint)value);
        }

        public void Write(uint value)
        {
            Put((byte)(value & 0xff));
            Put((byte)((value >> 8) & 0xff));
            Put((byte)((value >> 16) & 0xff));
            Put((byte)((value >> 24) & 0xff));
        }

        public void Write(long value)
        {
            Write((ulong)value);
        }

        public void Write(ulong value)
        {
            for (int i = 0; i < 8; i++)
                Put((byte)((value >> (8 * i)) & 0xff));
        }

        public void Write(float value)
        {
            Write(BitConverter.SingleToUInt32Bits(value));
        }

        public void Write(double value)
        {
            Write(BitConverter.DoubleToUInt64Bits(value));
        }

        public void Write(decimal value)
        {
            int[] bits = decimal.GetBits(value);
            Write(bits[0]); Write(bits[1]); Write(bits[2]); Write(bits[3]);
        }

        public void Write(string value)
        {
            if (value == null)
            {
                Write((ushort)0);
                return;
            }
            byte[] bytes = s_Encoding.GetBytes(value);
            if (bytes.Length >= k_MaxStringLength)
                throw new IndexOutOfRangeException("Serialize(string) too long: " + value.Length);
            Write((ushort)bytes.Length);
            PutBytes(bytes, 0, bytes.Length);
        }

        public void Write(byte[] buffer, int count)
        {
            if (count > UInt16.MaxValue)
            {
                Debug.LogError("NetworkWriter Write: buffer is too large (" + count + ") bytes. The maximum buffer size is 64K bytes.");
                return;
            }
            PutBytes(buffer, 0, count);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            if (count > UInt16.MaxValue)
            {
                Debug.LogError("NetworkWriter Write: buffer is too large (" + count + ") bytes. The maximum buffer size is 64K bytes.");
                return;
            }
            PutBytes(buffer, offset, count);
        }

        public void WriteBytesAndSize(byte[] buffer, int count)
        {
            if (buffer == null || count == 0)
            {
                Write((ushort)0);
                return;
            }
            if (count > UInt16.MaxValue)
            {
                Debug.LogError("NetworkWriter WriteBytesAndSize: buffer is too large (" + count + ") bytes. The maximum buffer size is 64K bytes.");
                return;
            }
            Write((ushort)count);
            PutBytes(buffer, 0, count);
        }

        public void WriteBytesFull(byte[] buffer)
        {
            if (buffer == null)
            {
                Write((ushort)0);
                return;
            }
            if (buffer.Length > UInt16.MaxValue)
            {
                Debug.LogError("NetworkWriter WriteBytes: buffer is too large (" + buffer.Length + ") bytes. The maximum buffer size is 64K bytes.");
                return;
            }
            Write((ushort)buffer.Length);
            PutBytes(buffer, 0, buffer.Length);
        }

        public void Write(Vector2 value) { Write(value.x); Write(value.y); }
        public void Write(Vector3 value) { Write(value.x); Write(value.y); Write(value.z); }
        public void Write(Vector4 value) { Write(value.x); Write(value.y); Write(value.z); Write(value.w); }
        public void Write(Color value) { Write(value.r); Write(value.g); Write(value.b); Write(value.a); }
        public void Write(Color32 value) { Write(value.r); Write(value.g); Write(value.b); Write(value.a); }
        public void Write(Quaternion value) { Write(value.x); Write(value.y); Write(value.z); Write(value.w); }
        public void Write(Rect value) { Write(value.xMin); Write(value.yMin); Write(value.width); Write(value.height); }

        public void Write(NetworkHash128 value)
        {
            byte[] b = value.ToBytes();
            PutBytes(b, 0, 16);
        }

        public void Write(NetworkIdentity value)
        {
            if (value == null)
            {
                WritePackedUInt32(0);
                return;
            }
            Write(value.netId);
        }

        public void Write(Transform value)
        {
            if (value == null || value.gameObject == null)
            {
                WritePackedUInt32(0);
                return;
            }
            var uv = value.gameObject.GetComponent<NetworkIdentity>();
            if (uv != null)
                Write(uv.netId);
            else
            {
                if (LogFilter.logWarn) Debug.LogWarning("NetworkWriter " + value + " has no NetworkIdentity");
                WritePackedUInt32(0);
            }
        }

        public void Write(GameObject value)
        {
            if (value == null)
            {
                WritePackedUInt32(0);
                return;
            }
            var uv = value.GetComponent<NetworkIdentity>();
            if (uv != null)
                Write(uv.netId);
            else
            {
                if (LogFilter.logWarn) Debug.LogWarning("NetworkWriter " + value + " has no NetworkIdentity");
                WritePackedUInt32(0);
            }
        }

        public void Write(MessageBase msg)
        {
            msg.Serialize(this);
        }

        // Message header as UNet lays it out: 2 bytes payload size (filled in by FinishMessage), 2 bytes message type.
        public void StartMessage(short msgType)
        {
            SeekZero();
            Put(0);
            Put(0);
            Write(msgType);
        }

        public void FinishMessage()
        {
            int payload = m_Pos - 4;
            m_Buffer[0] = (byte)(payload & 0xff);
            m_Buffer[1] = (byte)((payload >> 8) & 0xff);
        }
    }
}
