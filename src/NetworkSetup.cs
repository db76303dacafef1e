/*
 * Two one-shot requests to the master server built on ClientTCP. Each constructor starts a
 * non-blocking connect, onConnected sends a request packet built by PacketHelper into its shared
 * tmp buffer, and onDataReady parses the reply once the whole packet has arrived. The caller must
 * keep calling updateTCP until state becomes Ready or Error; a failed connection sets Error
 * through onError.
 */
using System.IO;
using System.Net.Sockets;

using UnityEngine;

    class TCPRequestGetRoomsList : ClientTCP
    {
        /// <summary>
        /// Expected as the first Int32 of the reply; any other tag sets Error.
        /// </summary>
        const int TAG_SERVERS_LIST = 1397509458;

        public RoomRequestState state;
        public RoomInfo[] rooms;

        /// <summary>
        /// Read by onConnected to build the request, so it must be set before the connection
        /// completes.
        /// </summary>
        public string filter = "test";

        public TCPRequestGetRoomsList()
        {
            setupTCPClient(NetworkSettings.MASTER_IP, NetworkSettings.MASTER_PORT);
        }

        public override void onDataReady()
        {
            // Rewinds the buffer filled by onDataReceived so parsing starts at the tag; the layout
            // is tag, packet size, room count, then per room a zero-terminated ASCII name and
            // three Int32 values: players, maximum players and time.
            ms.Position = 0;
            BinaryReader br = new BinaryReader(ms);
            if (br.ReadInt32() == TAG_SERVERS_LIST)
            {
                Debug.Log("onDataReady: ROOMS LIST");
                int packetSize = br.ReadInt32();
                int roomsCount = br.ReadInt32();
                // each room entry holds at least a terminating zero byte and three ints
                long bytesLeft = ms.Length - ms.Position;
                if (roomsCount < 0 || roomsCount > bytesLeft / 13)
                {
                    Debug.Log("onDataReady: bad rooms count " + roomsCount);
                    state = RoomRequestState.Error;
                    return;
                }
                rooms = new RoomInfo[roomsCount];
                for (int i = 0; i < roomsCount; i++)
                {
                    string roomName = readStr(br);
                    int allPlayes = br.ReadInt32();
                    int maxPlayes = br.ReadInt32();
                    int time = br.ReadInt32();
                    rooms[i].name = roomName;
                    rooms[i].maxPlayers = maxPlayes;
                    rooms[i].players = allPlayes;
                    rooms[i].time = time;
                    // Every room is marked as password-protected; the reply has no such field.
                    rooms[i].isPassword = true;
                    Debug.Log("房间-" + roomName + " playes " + allPlayes + " max " + maxPlayes + " time " + time);
                }
                state = RoomRequestState.Ready;
            }
            else
            {
                state = RoomRequestState.Error;
            }
        }

        public override void onError()
        {

            this.state = RoomRequestState.Error;
        }

        public override void onConnected()
        {
            int packetSize = PacketHelper.constructPacketGetRooms(filter);
            s.Send(PacketHelper.tmp, packetSize, SocketFlags.None);
        }
    }
    class TCPRequestCreateRoom : ClientTCP
    {
        const int TAG_NEW_ROOM_CREATED = 1128417362;
        const int TAG_NEW_ROOM_FAIL = 1161907538;

        public RoomRequestState state;
        /// <summary>
        /// name and pass are read by onConnected, so both must be set before the connection
        /// completes.
        /// </summary>
        public string name;
        public string pass;

        public int roomPortTCP;
        public int roomPortUDP;
        public TCPRequestCreateRoom()
        {
            setupTCPClient(NetworkSettings.MASTER_IP, NetworkSettings.MASTER_PORT);
        }

        public override void onDataReady()
        {
            ms.Position = 0;
            BinaryReader br = new BinaryReader(ms);
            // A created reply carries the room's TCP and UDP ports after the size; the fail tag or
            // any other tag sets Error and leaves both ports unread.
            int tag = br.ReadInt32();
            if (tag == TAG_NEW_ROOM_CREATED)
            {
                int packetSize = br.ReadInt32();
                roomPortTCP = br.ReadInt32();
                roomPortUDP = br.ReadInt32();
                // Ready only once both ports are read.
                this.state = RoomRequestState.Ready;
                Debug.Log("创建房间");
            }
            else if (tag == TAG_NEW_ROOM_FAIL)
            {
                Debug.Log("房间已经存在");
                state = RoomRequestState.Error;
            }
            else
            {
                Debug.Log("unknown packet");
                state = RoomRequestState.Error;
            }
        }

        public override void onError()
        {
            state = RoomRequestState.Error;
        }



        public override void onConnected()
        {
            int packetSize = PacketHelper.constructPacketCreateRoom(name, pass);
            s.Send(PacketHelper.tmp, packetSize, SocketFlags.None);
        }
    }
