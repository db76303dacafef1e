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
        // Non-blocking, so Connect returns at once and throws while the connect is still in
        // progress; that exception is swallowed below.
        s.Blocking = false;

        IPAddress ip = IPAddress.Parse("127.0.0.1");
        st = TestNetState.Connecting;

        try {
            s.Connect(new IPEndPoint(ip, 12345));
        } catch (Exception) {

        }
    }

    public void receivePackets() {
        // Reading only when bytes are already buffered keeps the non-blocking Receive from
        // throwing.
        if (s.Available > 0) {
            int bread = s.Receive(buff);

            String msg = Encoding.ASCII.GetString(buff, 0, bread);
            Debug.Log("Received " + msg);
        }
    }

    public void updateTCP() {
        if (st == TestNetState.Ready) {
            receivePackets();
        } else if (st == TestNetState.Connecting) {//TCP 準備一次就可以
            // SelectWrite turns true once the connect finishes, whether it worked or not, so
            // Connected decides. Each call can hold the frame up to 1 s.
            bool failed = s.Poll(1000000, SelectMode.SelectWrite);
            if (failed) {//可寫入(最多等待 1000000 uS = 1s)
                if (s.Connected) {//但是計到可以連線
                    Debug.Log("TCP-已连接");
                    st = TestNetState.Ready;

                    Byte[] sendBytes = Encoding.UTF8.GetBytes("你好，这是TCP的需求测试");
                    s.Send(sendBytes);//送一個測試訊息
                } else {//沒有連線就是真失敗了
                    Debug.Log("TCP-失败");
                    st = TestNetState.ConnectionFailed;
                }
            } else {
                Debug.Log("TCP-未准备好");
                //繼續等待
            }


        }
    }
}
