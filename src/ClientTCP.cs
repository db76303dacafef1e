using UnityEngine;
using System;
using System.Net.Sockets;
using System.Net;
using System.IO;

    /// <summary>
    /// Non-blocking TCP client driven by calling updateTCP each frame; subclasses handle the
    /// connect, error and complete-packet callbacks.
    /// </summary>
    public class ClientTCP
    {
        NetState st;
        public Socket s;
        int port;

        public int curLen = 0;
        public MemoryStream ms = new MemoryStream();
        public int packetLen = -1;
        public void setupTCPClient(string ip, int port)
        {
            this.port = port;
            s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            s.Blocking = false;
            st = NetState.Connecting;
            try
            {
                // With a non-blocking socket Connect normally throws while the connection is still
                // in progress, so that exception is ignored and the outcome is found by polling in
                // updateTCP; any other failure ends the attempt at once.
                s.Connect(new IPEndPoint(IPAddress.Parse(ip), port));



            }
            catch (SocketException e) when (e.SocketErrorCode == SocketError.WouldBlock || e.SocketErrorCode == SocketError.InProgress)
            {

            }
            catch (Exception)
            {
                st = NetState.ConnectionFailed;
                onError();
            }
        }
        public void closeTCPClient()
        {
            s.Close();
        }

        /// <summary>
        /// One static buffer is shared by every client and by readStr, so parsing a string
        /// overwrites received bytes.
        /// </summary>
        static byte[] buff = new byte[8192];

        public void receivePackets()
        {
            if (s.Available > 0)
            {
                UnityEngine.Debug.Log("TCP-数据已接收");
                int len = s.Receive(buff);
                onDataReceived(buff, len);
            }
        }

        public virtual void onDataReady()
        {

        }
        /// <summary>
        /// The packet length is taken from bytes 4 to 7 of the first chunk. onDataReady runs once
        /// the accumulated total reaches it, also when the chunk holds the start of the next.
        /// </summary>
        public virtual void onDataReceived(byte[] ar, int s)
        {
            if (packetLen == -1)
            {
                if (ar.Length >= 8)
                {
                    packetLen = BitConverter.ToInt32(ar, 4);
                }
                else
                {
                    packetLen = ar.Length;
                }
            }
            Debug.Log("碎片的大小-" + s + " cur ofs " + curLen + " packet size " + packetLen);
            curLen = curLen + s;
            ms.Write(ar, 0, s);
            if (curLen >= packetLen)
            {
                onDataReady();
            }
        }

        public virtual void onConnected()
        {

        }
        public virtual void onError()
        {

        }
        /// <summary>
        /// Reads bytes up to and including a zero terminator and decodes them as ASCII without the
        /// terminator. It throws once the name would exceed the shared buffer.
        /// </summary>
        public static string readStr(BinaryReader br)
        {
            int id = 0;
            while (true)
            {
                byte chr = br.ReadByte();
                if (id >= buff.Length)
                {
                    throw new IOException("string too long");
                }
                buff[id] = chr;
                id++;
                if (chr == 0)
                {
                    break;
                }
            }
            return System.Text.Encoding.ASCII.GetString(buff, 0, id - 1);
        }
        public void updateTCP()
        {
            if (st == NetState.Ready)
            {
                receivePackets();
            }else
            if (st == NetState.Connecting)
            {
                // Checks without waiting whether the connect has finished: the socket becomes
                // writable when it worked and, on some systems, only shows an error when it failed.
                bool connectFinished = s.Poll(0, SelectMode.SelectWrite) || s.Poll(0, SelectMode.SelectError);
                if (connectFinished)
                {
                    if (s.Connected)
                    {
                        Debug.Log("TCP-已连接");
                        st = NetState.Ready;
                        onConnected();


                    }
                    else
                    {
                        Debug.Log("TCP - failed (port " + port + ")");
                        st = NetState.ConnectionFailed;
                        onError();
                    }

                }
                else
                {
                    Debug.Log("TCP-未准备好");
                }
            }
        }
    };
