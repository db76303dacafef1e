/*
 * Shows one room in the server list: Init stores its RoomInfo and writes the name, players over
 * maximum and the password flag to TxtName.
 */
using UnityEngine;
using UnityEngine.UI;

    public class ServerItem : MonoBehaviour
    {
        public RoomInfo info;
        public Text TxtName;

        public void Init(RoomInfo newInfo)
        {
            info = newInfo;
            TxtName.text = "name=" + info.name.ToString() + " " + info.players.ToString() + "/" + info.maxPlayers.ToString() + "password=" + info.isPassword.ToString();
        }
    }
