/*
 * Test TCP client driven by repeated updateTCP calls. Setup starts a non-blocking connect to a
 * loopback port, and updateTCP polls until the connect resolves. On success it sends one greeting,
 * then logs any text that arrives on each later call.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

class TestClientTCP {
    Socket s;
    byte[] buff = new byte[8192];
    TestNetState st;

    public void setupTCPClient() {
        s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        // Non-blocking mode makes Connect return at once, normally by throwing a would-block
        // SocketException that the empty catch absorbs while the connect carries on.
        s.Blocking = false;

        IPAddress ip = IPAddress.Parse("127.0.0.1");
        st = TestNetState.Connecting;

        try {
            s.Connect(new IPEndPoint(ip, 12345));
        } catch (Exception) {

        }
    }

    public void closeTCPClient() {
        s.Close();
    }

    public void receivePackets() {
        if (s.Available > 0) {
            // Available > 0 keeps this read from blocking. At most 8192 bytes are taken per call,
            // and any rest is left for later calls.
            int bread = s.Receive(buff);

            String msg = Encoding.ASCII.GetString(buff, 0, bread);
            Debug.Log("Received " + msg);
        }
    }

    public void updateTCP() {
        if (st == TestNetState.Ready) {
            receivePackets();
        } else if (st == TestNetState.Connecting) {//TCP 準備一次就可以
            // SelectWrite turns true once the connect worked, and on some systems only
            // SelectError once it failed, so Connected decides. Neither call waits.
            bool connectFinished = s.Poll(0, SelectMode.SelectWrite) || s.Poll(0, SelectMode.SelectError);
            if (connectFinished) {//可寫入或出錯(不等待)
                if (s.Connected) {//但是計到可以連線
                    Debug.Log("TCP-已连接");
                    st = TestNetState.Ready;

                    Byte[] sendBytes = Encoding.UTF8.GetBytes("你好，这是TCP的需求测试");
                    s.Send(sendBytes);//送一個測試訊息
                } else {//沒有連線就是真失敗了
                    Debug.Log("TCP-失败");
                    // updateTCP has no branch for ConnectionFailed, so calls after a failure do
                    // nothing.
                    st = TestNetState.ConnectionFailed;
                }
            } else {
                Debug.Log("TCP-未准备好");
                //繼續等待
            }


        }
    }
}
