/*
 * Serialises outgoing messages into one shared 8192-byte buffer with BinaryWriter, which writes
 * little-endian. begin writes the tag and a zero length as a placeholder, the caller writes the
 * fields, and finish goes back and writes the real length. The caller must send tmp's first len
 * bytes before the next construct call overwrites them. For example, an active-item packet for a
 * type whose name has 5 characters is 4 + 4 + 5 + 1 = 14 bytes.
 */
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Writes packets into tmp: a tag, the total length in bytes 4-7, then the fields, strings
/// zero-terminated. Each construct returns the length.
/// </summary>
public class PacketHelper
{
    public const int TAG_GET_ROOMS = 1280460625;
    public const int TAG_CREATE_ROOM = 1297239633;
    public const int TAG_PLACED_ITEM = 1129074757;
    public const int TAG_DESTROYED_BUILDABLE = 1414743109;
    public const int TAG_ACTIVE_ITEM = 1413693765;

    public static byte[] tmp = new byte[8192];

    static BinaryWriter begin(int tag)
    {
        // A MemoryStream over a given array cannot grow, so a packet longer than 8192 bytes throws
        // NotSupportedException.
        BinaryWriter bw = new BinaryWriter(new MemoryStream(tmp));
        bw.Write(tag);
        bw.Write(0);
        return bw;
    }

    static int finish(BinaryWriter bw)
    {
        // Position counts from the start of tmp, so len includes the 8 header bytes.
        int len = (int)bw.BaseStream.Position;
        bw.Seek(4, SeekOrigin.Begin);
        bw.Write(len);
        return len;
    }

    static void writeStr(BinaryWriter bw, string s)
    {
        // Encoding.ASCII writes a '?' byte for each non-ASCII character.
        bw.Write(Encoding.ASCII.GetBytes(s));
        bw.Write((byte)0);
    }

    public static int constructPacketGetRooms(string filter)
    {
        BinaryWriter bw = begin(TAG_GET_ROOMS);
        writeStr(bw, filter);
        return finish(bw);
    }

    public static int constructPacketCreateRoom(string name, string pass)
    {
        BinaryWriter bw = begin(TAG_CREATE_ROOM);
        writeStr(bw, name);
        writeStr(bw, pass);
        return finish(bw);
    }

    public static int constructPacketPlacedItem(ItemType t, Vector3 pos, Quaternion rot)
    {
        BinaryWriter bw = begin(TAG_PLACED_ITEM);
        // Rotation is sent as Euler angles in degrees, each in the 0 to 360 range that eulerAngles
        // gives.
        Vector3 e = rot.eulerAngles;
        writeStr(bw, t.ToString());
        bw.Write(pos.x);
        bw.Write(pos.y);
        bw.Write(pos.z);
        bw.Write(e.x);
        bw.Write(e.y);
        bw.Write(e.z);
        return finish(bw);
    }

    public static int constructPacketDestroyedBuildable(Buildable b)
    {
        BinaryWriter bw = begin(TAG_DESTROYED_BUILDABLE);
        // A buildable is identified by its type name and grid cell, not by its world position.
        writeStr(bw, b.type.ToString());
        bw.Write(b.gridX);
        bw.Write(b.gridY);
        bw.Write(b.gridZ);
        return finish(bw);
    }

    public static int constructPacketActiveItem(ItemType t)
    {
        BinaryWriter bw = begin(TAG_ACTIVE_ITEM);
        writeStr(bw, t.ToString());
        return finish(bw);
    }
}
