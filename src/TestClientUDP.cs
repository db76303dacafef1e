/*
 * Test UDP client that, once set up, sends a short datagram to a loopback endpoint about every
 * half second and logs any incoming datagram as text. Both sendPacket and receivePackets are meant
 * to be called each frame.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

class TestClientUDP {
    UdpClient client;

    string IP = "127.0.0.1"; //主机名，本机IP
    public int port = 1050; //端口号

    float timeUntilNextPacket;
    const float packetDelay = 0.5f; //發送封包的delay

    IPEndPoint remoteEndPoint;

    public void setupUDPClient() { //設定連線到server所需要的資訊
        // The port is read only here, so changing it after setup does not affect later sends.
        remoteEndPoint = new IPEndPoint(IPAddress.Parse(IP), port); 
        client = new UdpClient();
    }

    public void closeUDPClient() {
        client.Close();
    }

    public void receivePackets() {
        if (client.Available > 0) {
            try {
                IPEndPoint serverEnd = null;
                //接收來自遠程主機的 UDP 數據報。
                Byte[] receivedBytes = client.Receive(ref serverEnd);
                String returnData = Encoding.ASCII.GetString(receivedBytes);
                Debug.Log("Received " + returnData);
            } catch (Exception) {

            }
        }
    }

    public void sendPacket() {
        timeUntilNextPacket -= Time.deltaTime;

        // timeUntilNextPacket starts at 0, so the first call sends at once. At 60 fps, later sends
        // come about every 30 frames.
        if (timeUntilNextPacket > 0) {
            return;
        }

        Byte[] sendBytes = Encoding.UTF8.GetBytes("test");
        client.Send(sendBytes, sendBytes.Length, remoteEndPoint);

        timeUntilNextPacket = packetDelay;
    }
}
