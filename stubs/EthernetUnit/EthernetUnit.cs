// A stand-in for the Ethernet scanning unit (the device is not here). It answers the program's unit
// query ("UNAME?", weldaRix UnitDiscovery) on UDP and serves the unit's requests on TCP, on
// 127.0.0.1 alone, at the ports the program's Ethernet code uses: the discovery port
// (GeneralSettings.UDPPort, 1000 unless set) and CommDEF.UnitTcpPort. Each message goes to the
// program's own demo engine (DraroRio.Demo.ScanEngine) and its reply goes back.
//   mono stubs/EthernetUnit/bin/Debug/net48/EthernetUnit.exe [UDP port] [demo unit index]
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DraroRio;
using DraroRio.Demo;
using weldaRix;
using weldaRix.Demo;

namespace EthernetUnit
{
    public class StandIn : IDisposable
    {
        private readonly ParseEngine Engine;
        private readonly UdpClient Discovery;
        private readonly TcpListener Listener;
        private readonly List<TcpClient> Clients = new List<TcpClient>();

        public StandIn(int UdpPort, ParseEngine Engine)
        {
            this.Engine = Engine;
            Engine.StartEngine();
            Discovery = new UdpClient(new IPEndPoint(IPAddress.Loopback, UdpPort));
            Listener = new TcpListener(IPAddress.Loopback, CommDEF.UnitTcpPort);
            Listener.Start();
            new Thread(AnswerQueries) { IsBackground = true }.Start();
            new Thread(AcceptClients) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The engine's reply to one message: binary when its first byte is below 16, as on the
        /// program's demo connection.
        /// </summary>
        private byte[] Reply(byte[] Message)
        {
            lock (Engine)
                return Message[0] < 16 ? Engine.ParseBinaryMessage(Message) : Engine.ParseAsciiMessage(Encoding.UTF8.GetString(Message));
        }

        private void AnswerQueries()
        {
            try
            {
                while (true)
                {
                    IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                    byte[] query = Discovery.Receive(ref sender);
                    if (!Encoding.ASCII.GetString(query).StartsWith("UNAME?")) continue;
                    byte[] name = Reply(query);
                    Discovery.Send(name, name.Length, sender);
                }
            }
            catch (ObjectDisposedException) { }
            catch (SocketException) { }
        }

        private void AcceptClients()
        {
            try
            {
                while (true)
                {
                    TcpClient client = Listener.AcceptTcpClient();
                    lock (Clients) Clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (ObjectDisposedException) { }
            catch (SocketException) { }
        }

        /// <summary>
        /// A text message ends with its CR; a binary one comes in one piece.
        /// </summary>
        private void Serve(TcpClient Client)
        {
            List<byte> message = new List<byte>();
            byte[] buffer = new byte[4096];
            try
            {
                NetworkStream stream = Client.GetStream();
                int count;
                while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < count; i++) message.Add(buffer[i]);
                    if (message[0] >= 16 && message[message.Count - 1] != CommDEF.AsciiCR) continue;
                    byte[] reply = Reply(message.ToArray());
                    message.Clear();
                    stream.Write(reply, 0, reply.Length);
                }
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is ObjectDisposedException) { }
            lock (Clients) Clients.Remove(Client);
            Client.Close();
        }

        public void Dispose()
        {
            Discovery.Close();
            Listener.Stop();
            lock (Clients) foreach (TcpClient client in Clients) client.Close();
            Engine.StopEngine();
        }

        public static void Main(string[] args)
        {
            int intUdpPort = args.Length > 0 ? int.Parse(args[0]) : 1000;
            int intUnit = args.Length > 1 ? int.Parse(args[1]) : 0;
            using (new StandIn(intUdpPort, new ScanEngine(intUnit)))
            {
                Console.WriteLine(DemoDEFS.DemoUnit[intUnit].UnitName + " on 127.0.0.1: UDP " + intUdpPort + ", TCP " + CommDEF.UnitTcpPort + " (Ctrl+C stops it)");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
