/*
 * Connects a TCP socket to a port on the loopback address and keeps one asynchronous receive
 * outstanding at a time into a shared buffer. Each callback copies what arrived and then posts the
 * next read, while SendData hands outgoing bytes to an asynchronous send.
 */
using System;
using System.Net.Sockets;
using System.Net;
using UnityEngine;

public class Client : MonoBehaviour {
    private byte[] _recieveBuffer = new byte[8142];
    private Socket _clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
    private void SetupServer() {
        try {
            // This connect blocks; if it fails, the message is logged and no receive is ever
            // started.
            _clientSocket.Connect(new IPEndPoint(IPAddress.Loopback, 6670));
        }catch(SocketException ex) {
            Debug.Log(ex.Message);
            return;
        }
        _clientSocket.BeginReceive(_recieveBuffer, 0, _recieveBuffer.Length, SocketFlags.None, new System.AsyncCallback(ReceiveCallback), null);
    }

    private void ReceiveCallback(IAsyncResult AR) {
        //Check how many bytes were received

        int recievedLength = _clientSocket.EndReceive(AR);
        // EndReceive returns 0 when the peer closes the connection, and returning here ends the
        // receive chain because no new read is posted.
        if (recievedLength <= 0) {
            return;
        }
        //copy data into new array before the next BeginReceive
        byte[] data = new byte[recievedLength];
        Buffer.BlockCopy(_recieveBuffer, 0, data, 0, recievedLength);


        _clientSocket.BeginReceive(_recieveBuffer, 0, _recieveBuffer.Length, SocketFlags.None, new System.AsyncCallback(ReceiveCallback), null);
    }

    private void SendData(byte[] data) {
        SocketAsyncEventArgs socketAsyncData = new SocketAsyncEventArgs();
        socketAsyncData.SetBuffer(data, 0, data.Length);
        _clientSocket.SendAsync(socketAsyncData);
    }
}
