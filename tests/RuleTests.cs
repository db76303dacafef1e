/*
 * Checks inventory rules, item table re-initialisation and how the room requests parse master
 * packets built by hand. Packet frames a tag, the total length and int fields the same way
 * Server.Reply frames its answers, so bytes can be fed straight into a request's onDataReceived;
 * each request is closed at the end of its fact.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class RuleTests : World
{
    [Fact]
    public void InventoryHasNothingAndTakesAllOrNothing()
    {
        // Asking for ItemType.None is met whatever the count.
        Assert.True(Inv.hasItem(ItemType.None, 5));
        Give(ItemType.Plank, 2);
        Hand(ItemType.Plank);
        // With 3 planks held (2 given, plus what Hand adds, as the count below shows), asking for
        // 4 returns 0 and takes none.
        Assert.Equal(0, Inv.takeFunds(ItemType.Plank, 4));
        Assert.Equal(3, Count(ItemType.Plank));
        Assert.Equal(3, Inv.takeFunds(ItemType.Plank, 3));
        Assert.False(Inv.hasItem(ItemType.Plank, 1));
        // Taking the last plank also empties the hand.
        Assert.Equal(ItemType.None, Player.getActiveItem());
    }

    [Fact]
    public void ANewGameInitialisesTheItemTableAgain()
    {
        ItemSystem.Singleton.Init();
        Assert.Equal("床", ItemSystem.API_GetItemInfo(ItemType.Bed).Name);
    }

    static byte[] Packet(int tag, params int[] ints)
    {
        MemoryStream ms = new MemoryStream();
        BinaryWriter bw = new BinaryWriter(ms);
        bw.Write(tag);
        // The length includes the 8-byte head: ints (2, 0, 0, 0, 0) give 8 + 4 * 5 = 28 bytes.
        bw.Write(8 + 4 * ints.Length);
        foreach (int i in ints) bw.Write(i);
        return ms.ToArray();
    }

    [Fact]
    public void RoomsListRefusesACountItsBytesCannotHold()
    {
        TCPRequestGetRoomsList request = new TCPRequestGetRoomsList();
        // The tag Server.cs sends with its rooms list; a count of 2 leaves 16 bytes, while each
        // room Server.Answer writes takes at least a name terminator and three ints, 13 bytes, or
        // 26 bytes for two.
        byte[] p = Packet(1397509458, 2, 0, 0, 0, 0);
        request.onDataReceived(p, p.Length);
        Assert.Equal(RoomRequestState.Error, request.state);
        request.closeTCPClient();
    }

    [Fact]
    public void RoomsListIsReadWhenItsChunkRunsIntoTheNextPacket()
    {
        TCPRequestGetRoomsList request = new TCPRequestGetRoomsList();
        byte[] p = Packet(1397509458, 0);
        // The 12-byte packet and 4 bytes of the next one arrive as one 16-byte chunk; the request
        // must still read its own packet and become Ready.
        request.onDataReceived(p.Concat(p).ToArray(), p.Length + 4);
        Assert.Equal(RoomRequestState.Ready, request.state);
        request.closeTCPClient();
    }

    [Fact]
    public void CreateRoomIsReadyOnlyWithBothPorts()
    {
        TCPRequestCreateRoom request = new TCPRequestCreateRoom();
        // The room-created tag with only the TCP port, so reading the UDP port runs past the end.
        byte[] p = Packet(1128417362, 4000);
        Assert.Throws<EndOfStreamException>(() => request.onDataReceived(p, p.Length));
        Assert.NotEqual(RoomRequestState.Ready, request.state);
        request.closeTCPClient();
    }

    [Fact]
    public void ReadStrStopsAtTheTerminator()
    {
        BinaryReader br = new BinaryReader(new MemoryStream(Encoding.ASCII.GetBytes("raft\0x")));
        // The reader is left just after the 0 byte.
        Assert.Equal("raft", ClientTCP.readStr(br));
        Assert.Equal((byte)'x', br.ReadByte());
    }
}
