using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Facebook.Unity.Example;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NetworkTests : World
{
    static List<string> serverLog = new List<string>();
    static int masterPort;

    static NetworkTests()
    {
        // Server threads call Log concurrently, so every add takes the list's lock, as every read
        // in Logged does.
        Server.Log = s => { lock (serverLog) serverLog.Add(s); };
        // Port 0 lets the OS choose a free port, which StartMaster returns.
        masterPort = Server.StartMaster(0);
    }

    public NetworkTests()
    {
        NetworkSettings.MASTER_PORT = masterPort;
    }

    static bool Logged(string text)
    {
        // Polls up to 100 times with a Frame and a 10 ms sleep each, about a second of real time
        // plus the frames, before returning false.
        for (int i = 0; i < 100; i++)
        {
            lock (serverLog)
            {
                if (serverLog.Any(s => s.Contains(text))) return true;
            }
            Frame();
            Thread.Sleep(10);
        }
        return false;
    }

    static string Lobby { get { return NetworkManager.Singleton.LobbyStatus.text; } }

    static void FramesUntil(Func<bool> done)
    {
        // Uses the same bound as Logged but returns silently when done never holds, leaving the
        // asserts after it to fail.
        for (int i = 0; i < 100 && !done(); i++)
        {
            Frame();
            Thread.Sleep(10);
        }
    }

    [Fact]
    public void ShopPurchaseAnswersUnpaid()
    {
        Assert.True(Host.Click("购买 GoldPack1"));
        Assert.Equal("购买未完成：rft.gold_pack_1 未付款。", Notice);
        // Paid is set only around the second click and reset at once, so the flag does not carry
        // into other facts.
        Billing.AppStore.SetPaidForTest(true);
        Host.Click("购买 PremiumMap3");
        Billing.AppStore.SetPaidForTest(false);
        Assert.Equal("购买成功：rft.premium_map_3", Notice);
    }

    [Fact]
    public void LobbyListsTheServersRoomsAsRows()
    {
        using (Socket busy = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
        using (Socket queued = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
        {
            // A listener that never accepts, its backlog taken by the queued connection, acts as a
            // master that is slow to answer; the frame after the rooms-list click must still
            // finish within 500 ms.
            busy.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            busy.Listen(0);
            queued.Connect(busy.LocalEndPoint);
            NetworkSettings.MASTER_PORT = ((IPEndPoint)busy.LocalEndPoint).Port;
            Host.Click("房间列表");
            Stopwatch frame = Stopwatch.StartNew();
            Frame();
            Assert.True(frame.ElapsedMilliseconds < 500, "a frame waited on a master that is slow to answer");
            NetworkSettings.MASTER_PORT = masterPort;
        }
        // The row's 1/8 comes from this Room's defaults, 1 player of 8.
        lock (Server.Rooms) Server.Rooms["listed"] = new Room { name = "listed" };
        Assert.True(Host.Click("房间列表"));
        FramesUntil(() => NetworkManager.Singleton.RoomsList.childCount > 0);
        List<string> rows = Enumerable.Range(0, NetworkManager.Singleton.RoomsList.childCount)
            .Select(i => NetworkManager.Singleton.RoomsList.GetChild(i).GetComponent<ServerItem>().TxtName.text).ToList();
        Assert.Contains("name=listed 1/8password=True", rows);
        Assert.StartsWith("房间数：", Lobby);
    }

    [Fact]
    public void CreatedRoomGetsThePlayersEventsAndItsNameOnlyOnce()
    {
        Hand(ItemType.Axe);
        Assert.False(Logged("active item Axe"));
        // Before the room exists, handing the axe must reach no server, as the assert above
        // checks; the room is then created with an empty password.
        NetworkManager.Singleton.OnCreateRoomClicked("raft1", "");
        FramesUntil(() => NetworkManager.Singleton.isInRoom());
        Assert.Equal("已加入房间 raft1", Lobby);
        Player.setActiveItem(ItemType.Hook, false);
        Assert.True(Logged("room raft1: active item Hook"));
        Stand(0f, 0f, 0f, 60f);
        Hand(ItemType.Chair);
        Tap(KeyCode.Mouse0);
        // The placed-item event prints its coordinates with two decimals, as Server.DescribeEvent
        // formats them.
        Assert.True(Logged("room raft1: placed Chair at (0.00, 0.30, 0.69)"));
        Buildable floor = BuildSystem.Singleton.build.First(b => b.gridX == 1 && b.gridZ == 1);
        Stand(1.5f, 1.5f, 0f, 80f);
        Hand(ItemType.Axe);
        // Four axe taps 1 s apart destroy the floor at grid x 1, z 1; the server logs the grid
        // with 0 as its middle value.
        for (int i = 0; i < 4; i++)
        {
            Tap(KeyCode.Mouse0);
            Wait(1f);
        }
        Assert.True(Logged("room raft1: destroyed Floor at grid (1, 0, 1)"));

        // Server.Answer refuses any name already in Rooms, so the same name fails even with
        // another password.
        NetworkManager.Singleton.OnCreateRoomClicked("raft1", "x");
        FramesUntil(() => Lobby.StartsWith("无法"));
        Assert.Equal("无法创建房间 raft1", Lobby);
    }

    [Fact]
    public void TestClientsHearTheirPeersAnswer()
    {
        // Binds the fixed ports the test clients reach, 12345 for TCP and 1050 for UDP.
        Server.StartTestPeers(12345, 1050);
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured so the fact can read what the clients print, and it is
        // restored in finally even if the wait throws.
        Console.SetOut(output);
        try
        {
            new GameObject("TestNetworkManager").AddComponent<TestNetworkManager>();
            // Waits for both messages, though only "Received test" and the TCP connected line are
            // asserted.
            FramesUntil(() => output.ToString().Contains("Received test") && output.ToString().Contains("Received ?"));
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("Received test", output.ToString());
        Assert.Contains("TCP-已连接", output.ToString());
    }

    [Fact]
    public void FacebookMenusShowTheSignInAnswers()
    {
        Host.Click("更新访问令牌");
        Frame();
        Assert.Equal("Error: no user is logged in", Find<AccessTokenMenu>("FacebookMenus").LastResponse);
        Host.Click("获取应用链接");
        Frame();
        Assert.StartsWith("Success:", Find<AppLinks>("FacebookMenus").LastResponse);
        Assert.False(OnScreen("获取延期的应用链接"));
        // The typed text is taken once by the next GUILayout.TextField drawn and becomes the pay
        // menu's product, which is named in the error.
        Host.Type("coins");
        Frame();
        Host.Click("通话费用");
        Frame();
        Assert.Equal("Error: unpaid: no user is logged in to pay for coins", Find<Pay>("FacebookMenus").LastResponse);
    }
}
