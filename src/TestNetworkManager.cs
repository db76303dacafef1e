using UnityEngine;

public class TestNetworkManager : MonoBehaviour {
    // Use this for initialization
    TestClientUDP udp;
    TestClientTCP tcp;
    /// <summary>
    /// Both clients must exist before the first Update, which uses them every frame.
    /// </summary>
    void Start() {
        udp = new TestClientUDP();//建立udp client
        udp.setupUDPClient();
        
        tcp = new TestClientTCP();//建立tcp client
        tcp.setupTCPClient();
    }

    // Update is called once per frame
    void Update() {
        udp.sendPacket();//會定時調用
        udp.receivePackets();//會定時調用
        tcp.updateTCP();//會定時調用
    }

    void OnDestroy() {
        udp.closeUDPClient();
        tcp.closeTCPClient();
    }
}
