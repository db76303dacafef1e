// Stand-in for the game's servers, which are not in this repository: on 127.0.0.1, the master
// server (rooms list, create room; each room gets a TCP and a UDP port of its own, where its event
// packets are printed) and the peers of the network test clients (TCP 12345 and UDP 1050, each
// answering what it receives). Rooms live in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class Room
    {
        public string name;
        public string pass;
        public int players = 1;
        public int maxPlayers = 8;
        public DateTime created = DateTime.UtcNow;
        public int portTCP;
        public int portUDP;
    }

    public static class Server
    {
        const int TAG_SERVERS_LIST = 1397509458;
        const int TAG_NEW_ROOM_CREATED = 1128417362;
        const int TAG_NEW_ROOM_FAIL = 1161907538;
        const int TAG_GET_ROOMS = 1280460625;
        const int TAG_CREATE_ROOM = 1297239633;
        const int TAG_PLACED_ITEM = 1129074757;
        const int TAG_DESTROYED_BUILDABLE = 1414743109;
        const int TAG_ACTIVE_ITEM = 1413693765;

        public static readonly IPAddress Address = IPAddress.Loopback;
        public static Action<string> Log = s => Console.WriteLine(s);
        public static Dictionary<string, Room> Rooms = new Dictionary<string, Room>();

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 7777;
            StartMaster(port);
            StartTestPeers(12345, 1050);
            Log("game server stand-in: master on 127.0.0.1:" + port + ", test peers on TCP 12345 and UDP 1050");
            Thread.Sleep(Timeout.Infinite);
        }

        static void Background(ThreadStart run)
        {
            new Thread(run) { IsBackground = true }.Start();
        }

        static void AcceptLoop(TcpListener listener, Action<NetworkStream> serve)
        {
            Background(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Background(() =>
                    {
                        try
                        {
                            using (client) serve(client.GetStream());
                        }
                        catch (IOException)
                        {
                        }
                    });
                }
            });
        }

        static TcpListener Listen(int port)
        {
            TcpListener listener = new TcpListener(Address, port);
            listener.Start();
            return listener;
        }

        public static int StartMaster(int port)
        {
            TcpListener listener = Listen(port);
            AcceptLoop(listener, stream =>
            {
                byte[] packet = ReadPacket(stream);
                if (packet != null) stream.Write(Answer(packet));
            });
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        /// <summary>Reads the tag and length, then the rest; null when the peer closed.</summary>
        static byte[] ReadPacket(Stream stream)
        {
            byte[] head = new byte[8];
            if (!ReadAll(stream, head, 0, 8)) return null;
            int len = BitConverter.ToInt32(head, 4);
            if (len < 8 || len > 65536) throw new IOException("bad packet length " + len);
            byte[] packet = new byte[len];
            Array.Copy(head, packet, 8);
            return ReadAll(stream, packet, 8, len - 8) ? packet : null;
        }

        static bool ReadAll(Stream stream, byte[] buf, int ofs, int count)
        {
            while (count > 0)
            {
                int n = stream.Read(buf, ofs, count);
                if (n <= 0) return false;
                ofs += n;
                count -= n;
            }
            return true;
        }

        static string ReadStr(BinaryReader br)
        {
            List<byte> bytes = new List<byte>();
            for (byte b = br.ReadByte(); b != 0; b = br.ReadByte()) bytes.Add(b);
            return Encoding.ASCII.GetString(bytes.ToArray());
        }

        static void WriteStr(BinaryWriter bw, string s)
        {
            bw.Write(Encoding.ASCII.GetBytes(s));
            bw.Write((byte)0);
        }

        static byte[] Reply(int tag, Action<BinaryWriter> body)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(tag);
            bw.Write(0);
            body(bw);
            bw.Seek(4, SeekOrigin.Begin);
            bw.Write((int)ms.Length);
            return ms.ToArray();
        }

        public static byte[] Answer(byte[] packet)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(packet));
            int tag = br.ReadInt32();
            br.ReadInt32();
            if (tag == TAG_GET_ROOMS)
            {
                string filter = ReadStr(br);
                List<Room> rooms;
                lock (Rooms) rooms = new List<Room>(Rooms.Values);
                Log("master: rooms list asked (filter \"" + filter + "\"): " + rooms.Count + " rooms");
                return Reply(TAG_SERVERS_LIST, bw =>
                {
                    bw.Write(rooms.Count);
                    foreach (Room r in rooms)
                    {
                        WriteStr(bw, r.name);
                        bw.Write(r.players);
                        bw.Write(r.maxPlayers);
                        bw.Write((int)(DateTime.UtcNow - r.created).TotalSeconds);
                    }
                });
            }
            if (tag == TAG_CREATE_ROOM)
            {
                Room room = new Room { name = ReadStr(br), pass = ReadStr(br) };
                lock (Rooms)
                {
                    if (Rooms.ContainsKey(room.name))
                    {
                        Log("master: room \"" + room.name + "\" already exists");
                        return Reply(TAG_NEW_ROOM_FAIL, bw => { });
                    }
                    Rooms[room.name] = room;
                }
                OpenRoom(room);
                Log("master: room \"" + room.name + "\" created on TCP " + room.portTCP + ", UDP " + room.portUDP);
                return Reply(TAG_NEW_ROOM_CREATED, bw =>
                {
                    bw.Write(room.portTCP);
                    bw.Write(room.portUDP);
                });
            }
            Log("master: unknown packet " + tag);
            return Reply(TAG_NEW_ROOM_FAIL, bw => { });
        }

        static void OpenRoom(Room room)
        {
            TcpListener listener = Listen(0);
            room.portTCP = ((IPEndPoint)listener.LocalEndpoint).Port;
            AcceptLoop(listener, stream =>
            {
                for (byte[] p = ReadPacket(stream); p != null; p = ReadPacket(stream))
                {
                    Log("room " + room.name + ": " + DescribeEvent(p));
                }
            });
            UdpClient udp = new UdpClient(new IPEndPoint(Address, 0));
            room.portUDP = ((IPEndPoint)udp.Client.LocalEndPoint).Port;
            Background(() =>
            {
                while (true)
                {
                    IPEndPoint from = null;
                    byte[] data = udp.Receive(ref from);
                    Log("room " + room.name + " (UDP): " + data.Length + " bytes");
                }
            });
        }

        public static string DescribeEvent(byte[] packet)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(packet));
            int tag = br.ReadInt32();
            br.ReadInt32();
            if (tag == TAG_PLACED_ITEM)
            {
                string type = ReadStr(br);
                return string.Format("placed {0} at ({1:F2}, {2:F2}, {3:F2}) rotation ({4:F0}, {5:F0}, {6:F0})", type,
                    br.ReadSingle(), br.ReadSingle(), br.ReadSingle(), br.ReadSingle(), br.ReadSingle(), br.ReadSingle());
            }
            if (tag == TAG_DESTROYED_BUILDABLE)
            {
                string type = ReadStr(br);
                return string.Format("destroyed {0} at grid ({1}, {2}, {3})", type, br.ReadInt32(), br.ReadInt32(), br.ReadInt32());
            }
            if (tag == TAG_ACTIVE_ITEM)
            {
                return "active item " + ReadStr(br);
            }
            return "unknown event " + tag + ", " + packet.Length + " bytes";
        }

        /// <summary>The test clients' peers: each answers what it receives.</summary>
        public static void StartTestPeers(int tcpPort, int udpPort)
        {
            AcceptLoop(Listen(tcpPort), stream =>
            {
                byte[] buf = new byte[8192];
                for (int n = stream.Read(buf, 0, buf.Length); n > 0; n = stream.Read(buf, 0, buf.Length))
                {
                    Log("test peer (TCP): got " + n + " bytes");
                    stream.Write(buf, 0, n);
                }
            });
            UdpClient udp = new UdpClient(new IPEndPoint(Address, udpPort));
            Background(() =>
            {
                while (true)
                {
                    IPEndPoint from = null;
                    byte[] data = udp.Receive(ref from);
                    Log("test peer (UDP): got " + data.Length + " bytes");
                    udp.Send(data, data.Length, from);
                }
            });
        }
    }
}
