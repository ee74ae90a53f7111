// Stand-in for the Unity engine API: UNet NetworkReader (reads what NetworkWriter wrote). Plain .NET code, not Unity.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public class NetworkReader
    {
        const int k_MaxStringLength = 1024 * 32;
        static readonly UTF8Encoding s_Encoding = new UTF8Encoding();

        readonly byte[] m_Buffer;
        readonly int m_Length;
        int m_Pos;

        public NetworkReader()
        {
            m_Buffer = new byte[0];
        }

        public NetworkReader(NetworkWriter writer)
        {
            m_Buffer = writer.ToArray();
            m_Length = m_Buffer.Length;
        }

        public NetworkReader(byte[] buffer)
        {
            m_Buffer = buffer;
            m_Length = buffer.Length;
        }

        internal NetworkReader(byte[] buffer, int offset)
        {
            m_Buffer = buffer;
            m_Length = buffer.Length;
            m_Pos = offset;
        }

        public uint Position { get { return (uint)m_Pos; } }
        public int Length { get { return m_Length; } }

        public void SeekZero()
        {
            m_Pos = 0;
        }

        byte Next()
        {
            if (m_Pos >= m_Length)
                throw new IndexOutOfRangeException("NetworkReader:ReadByte out of range:" + ToString());
            return m_Buffer[m_Pos++];
        }

        public uint ReadPackedUInt32()
        {
            byte a0 = Next();
            if (a0 < 241)
                return a0;
            byte a1 = Next();
            if (a0 >= 241 && a0 <= 248)
                return (uint)(240 + 256 * (a0 - 241) + a1);
            byte a2 = Next();
            if (a0 == 249)
                return (uint)(2288 + 256 * a1 + a2);
            byte a3 = Next();
            if (a0 == 250)
                return a1 + (((uint)a2) << 8) + (((uint)a3) << 16);
            byte a4 = Next();
            if (a0 >= 251)
                return a1 + (((uint)a2) << 8) + (((uint)a3) << 16) + (((uint)a4) << 24);
            throw new IndexOutOfRangeException("ReadPackedUInt32() failure: " + a0);
        }

        public ulong ReadPackedUInt64()
        {
            byte a0 = Next();
            if (a0 < 241)
                return a0;
            byte a1 = Next();
            if (a0 >= 241 && a0 <= 248)
                return 240 + 256 * (a0 - 241UL) + a1;
            byte a2 = Next();
            if (a0 == 249)
                return 2288 + 256UL * a1 + a2;
            ulong value = a1 | ((ulong)a2 << 8);
            int bytes = a0 - 247;
            for (int i = 2; i < bytes; i++)
                value |= (ulong)Next() << (8 * i);
            return value;
        }

        public NetworkInstanceId ReadNetworkId()
        {
            return new NetworkInstanceId(ReadPackedUInt32());
        }

        public byte ReadByte() { return Next(); }
        public sbyte ReadSByte() { return (sbyte)Next(); }
        public char ReadChar() { return (char)Next(); }
        public bool ReadBoolean() { return Next() == 1; }

        public short ReadInt16()
        {
            ushort value = Next();
            value |= (ushort)(Next() << 8);
            return (short)value;
        }

        public ushort ReadUInt16()
        {
            ushort value = Next();
            value |= (ushort)(Next() << 8);
            return value;
        }

        public int ReadInt32() { return (int)ReadUInt32(); }

        public uint ReadUInt32()
        {
            uint value = Next();
            value |= (uint)Next() << 8;
            value |= (uint)Next() << 16;
            value |= (uint)Next() << 24;
            return value;
        }

        public long ReadInt64() { return (long)ReadUInt64(); }

        public ulong ReadUInt64()
        {
            ulong value = 0;
            for (int i = 0; i < 8; i++)
                value |= (ulong)Next() << (8 * i);
            return value;
        }

        public decimal ReadDecimal()
        {
            return new decimal(new[] { ReadInt32(), ReadInt32(), ReadInt32(), ReadInt32() });
        }

        public float ReadSingle() { return BitConverter.UInt32BitsToSingle(ReadUInt32()); }
        public double ReadDouble() { return BitConverter.UInt64BitsToDouble(ReadUInt64()); }

        public string ReadString()
        {
            ushort numBytes = ReadUInt16();
            if (numBytes == 0)
                return "";
            if (numBytes >= k_MaxStringLength)
                throw new IndexOutOfRangeException("ReadString() too long: " + numBytes);
            if (m_Pos + numBytes > m_Length)
                throw new IndexOutOfRangeException("NetworkReader:ReadString out of range: " + ToString());
            string s = s_Encoding.GetString(m_Buffer, m_Pos, numBytes);
            m_Pos += numBytes;
            return s;
        }

        public byte[] ReadBytes(int count)
        {
            if (count < 0)
                throw new IndexOutOfRangeException("NetworkReader ReadBytes " + count);
            if (m_Pos + count > m_Length)
                throw new IndexOutOfRangeException("NetworkReader:ReadBytes out of range: (" + count + ") " + ToString());
            byte[] value = new byte[count];
            Array.Copy(m_Buffer, m_Pos, value, 0, count);
            m_Pos += count;
            return value;
        }

        public byte[] ReadBytesAndSize()
        {
            ushort sz = ReadUInt16();
            // A zero size gives an empty array in this stub, while UNet returns null.
            if (sz == 0)
                return new byte[0];
            return ReadBytes(sz);
        }

        public Vector2 ReadVector2() { return new Vector2(ReadSingle(), ReadSingle()); }
        public Vector3 ReadVector3() { return new Vector3(ReadSingle(), ReadSingle(), ReadSingle()); }
        public Vector4 ReadVector4() { return new Vector4(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle()); }
        public Color ReadColor() { return new Color(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle()); }
        public Color32 ReadColor32() { return new Color32(Next(), Next(), Next(), Next()); }
        public Quaternion ReadQuaternion() { return new Quaternion(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle()); }
        public Rect ReadRect() { return new Rect(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle()); }

        public NetworkHash128 ReadNetworkHash128()
        {
            return NetworkHash128.FromBytes(ReadBytes(16));
        }

        static GameObject FindLocal(NetworkInstanceId netId)
        {
            if (netId.IsEmpty())
                return null;
            return NetworkServer.active ? NetworkServer.FindLocalObject(netId) : ClientScene.FindLocalObject(netId);
        }

        public Transform ReadTransform()
        {
            // This stub finds the object in the server's table while NetworkServer is active;
            // UNet's ReadTransform searches only ClientScene.
            GameObject go = FindLocal(ReadNetworkId());
            return go == null ? null : go.transform;
        }

        public GameObject ReadGameObject()
        {
            return FindLocal(ReadNetworkId());
        }

        public NetworkIdentity ReadNetworkIdentity()
        {
            GameObject go = FindLocal(ReadNetworkId());
            return go == null ? null : go.GetComponent<NetworkIdentity>();
        }

        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
        {
            var msg = new TMsg();
            msg.Deserialize(this);
            return msg;
        }

        public override string ToString()
        {
            return "NetBuf sz:" + m_Length + " pos:" + m_Pos;
        }
    }
}
