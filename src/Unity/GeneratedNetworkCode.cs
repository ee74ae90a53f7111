/*
 * Serialises NetworkingPlayer.MoveOrders values, and arrays of them, through UNET NetworkWriter
 * and NetworkReader. Each order is three packed unsigned ints in the order index, yNormPos,
 * xNormPos. An array is a UInt16 count followed by that many orders, and null is written as count
 * 0. Readers must consume the fields in exactly the writers' order, casting each packed value back
 * to its field's width.
 */
namespace Unity
{
    #pragma warning disable 618, 612, 619, 672
    using System;
	using System.Runtime.InteropServices;
	using UnityEngine.Networking;
	[StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
    public class GeneratedNetworkCode
    {
    	public static NetworkingPlayer.MoveOrders _ReadMoveOrders_NetworkingPlayer(UnityEngine.Networking.NetworkReader reader)
    	{
    		// The object initialiser runs its reads in textual order, which matches the write
    		// order index, yNormPos, xNormPos.
    		return new NetworkingPlayer.MoveOrders{index = (UInt16)reader.ReadPackedUInt32(), yNormPos = (byte)
    			reader.ReadPackedUInt32(), xNormPos = (UInt16)reader.ReadPackedUInt32()};
    	}

        public static NetworkingPlayer.MoveOrders[] _ReadArrayMoveOrders_None(UnityEngine.Networking.NetworkReader reader)
        {
            int num = (int)reader.ReadUInt16();
            // A zero count, including the one written for a null array, reads back as an empty
            // array rather than null.
            if (num == 0)
            {
                return new NetworkingPlayer.MoveOrders[0];
            }
            NetworkingPlayer.MoveOrders[] array = new NetworkingPlayer.MoveOrders[num];
            for (int i = 0; i < num; i++)
            {
                array[i] = _ReadMoveOrders_NetworkingPlayer(reader);
            }
            return array;
        }

        public static void _WriteMoveOrders_NetworkingPlayer(UnityEngine.Networking.NetworkWriter writer, NetworkingPlayer.MoveOrders value)
        {
            writer.WritePackedUInt32((uint)value.index);
            writer.WritePackedUInt32((uint)value.yNormPos);
            writer.WritePackedUInt32((uint)value.xNormPos);
        }

        public static void _WriteArrayMoveOrders_None(UnityEngine.Networking.NetworkWriter writer, NetworkingPlayer.MoveOrders[] value)
        {
            if (value == null)
            {
                writer.Write((UInt16)0);
                return;
            }
            UInt16 num = (UInt16)value.Length;
            writer.Write(num);
            for (UInt16 i = 0; i < value.Length; i++)
            {
                _WriteMoveOrders_NetworkingPlayer(writer, value[i]);
            }
        }

        /// <summary>
        /// Writes the same bytes as _WriteArrayMoveOrders_None, so output from either pairs with
        /// _ReadArrayMoveOrders_None.
        /// </summary>
        public static void WriteMoveOrdersArray(UnityEngine.Networking.NetworkWriter writer, NetworkingPlayer.MoveOrders[] value)
        {
            if (value == null)
            {
                writer.Write((UInt16)0);
                return;
            }
            UInt16 num = (UInt16)value.Length;
            writer.Write(num);
            for (UInt16 i = 0; i < value.Length; i++)
            {
                _WriteMoveOrders_NetworkingPlayer(writer, value[i]);
            }
        }

    }
}
