/*
 * Runs the lobby's requests to the master server and the joined room connection, all polled from
 * Update every frame. A button handler stores a new request in its field, and Update pumps it with
 * updateTCP and acts once its state leaves Waiting. It then closes and drops the request. A
 * successful create opens a ClientTCP to the master address at the port the request got back,
 * closing any earlier room first. The local player's actions are packed into PacketHelper's shared
 * buffer and sent only while the room's socket is connected.
 */
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rooms lobby and the joined room: the lobby's buttons ask the master server for its rooms
/// or create one, and the local player's actions go to the joined room as packets.
/// </summary>
public class NetworkManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if more than one instance wakes, the last one is kept.
    /// </summary>
    public static NetworkManager Singleton;

    public GameObject Prefab_RoomRow;
    public Transform RoomsList;
    public Text LobbyStatus;

    TCPRequestGetRoomsList roomsRequest;
    TCPRequestCreateRoom createRequest;
    ClientTCP room;

    void Awake()
    {
        Singleton = this;
    }

    public void OnRoomsListClicked()
    {
        LobbyStatus.text = "正在获取房间列表……";
        // Update starts polling it on the next frame it runs.
        roomsRequest = new TCPRequestGetRoomsList();
    }

    public void OnCreateRoomClicked(string name, string pass)
    {
        LobbyStatus.text = "正在创建房间……";
        createRequest = new TCPRequestCreateRoom();
        createRequest.name = name;
        createRequest.pass = pass;
    }

    void Update()
    {
        if (roomsRequest != null)
        {
            roomsRequest.updateTCP();
            // Ready and Error are handled here, and the check below ends the request in both
            // cases.
            if (roomsRequest.state == RoomRequestState.Ready)
            {
                showRooms(roomsRequest.rooms);
            }
            else if (roomsRequest.state == RoomRequestState.Error)
            {
                LobbyStatus.text = "无法获取房间列表。";
            }
            // Any state other than Waiting ends the request: its client is closed and the field
            // cleared, so it is not polled again.
            if (roomsRequest.state != RoomRequestState.Waiting)
            {
                roomsRequest.closeTCPClient();
                roomsRequest = null;
            }
        }
        if (createRequest != null)
        {
            createRequest.updateTCP();
            if (createRequest.state == RoomRequestState.Ready)
            {
                if (room != null)
                {
                    room.closeTCPClient();
                }
                room = new ClientTCP();
                // The room is served from the master server's address, at the port the create
                // request answered with.
                room.setupTCPClient(NetworkSettings.MASTER_IP, createRequest.roomPortTCP);
                LobbyStatus.text = "已加入房间 " + createRequest.name;
            }
            else if (createRequest.state == RoomRequestState.Error)
            {
                LobbyStatus.text = "无法创建房间 " + createRequest.name;
            }
            if (createRequest.state != RoomRequestState.Waiting)
            {
                createRequest.closeTCPClient();
                createRequest = null;
            }
        }
        if (room != null)
        {
            room.updateTCP();
        }
    }

    void showRooms(RoomInfo[] rooms)
    {
        // Old rows go before the new ones are made; Destroy only takes effect at the end of the
        // frame.
        for (int i = RoomsList.childCount - 1; i >= 0; i--)
        {
            Destroy(RoomsList.GetChild(i).gameObject);
        }
        foreach (RoomInfo info in rooms)
        {
            GameObject row = Object.Instantiate(Prefab_RoomRow) as GameObject;
            row.transform.SetParent(RoomsList);
            row.GetComponent<ServerItem>().Init(info);
        }
        // With an empty list the status reads 0 and RoomsList is left empty.
        LobbyStatus.text = "房间数：" + rooms.Length;
    }

    public bool isInRoom()
    {
        // Both checks are needed: room is null until a room is created, and a room whose socket
        // has dropped is still held.
        return room != null && room.s.Connected;
    }

    /// <summary>
    /// Sends the first len bytes of PacketHelper.tmp, so it must come straight after the construct
    /// call that filled them, with nothing writing tmp in between.
    /// </summary>
    void sendToRoom(int len)
    {
        room.s.Send(PacketHelper.tmp, len, SocketFlags.None);
    }

    public void onLocalPlayerPlacedItem(ItemType t, Vector3 pos, Quaternion rot)
    {
        if (isInRoom())
        {
            sendToRoom(PacketHelper.constructPacketPlacedItem(t, pos, rot));
        }
    }

    public void onLocalPlayerDestroyedBuildable(Buildable b)
    {
        if (isInRoom())
        {
            sendToRoom(PacketHelper.constructPacketDestroyedBuildable(b));
        }
    }

    public void onLocalPlayerChangedActiveItem(ItemType t)
    {
        if (isInRoom())
        {
            sendToRoom(PacketHelper.constructPacketActiveItem(t));
        }
    }
}
