namespace ZalveRex.SSCXL.Panel.Classes
{
    using System.Collections.Generic;
    using System.IO;
    using System.Net.Sockets;

    /// <summary>
    /// The device over TCP/IP, at the configuration's TCP_IP and TCP_Port.
    /// </summary>
    public class DeviceTCP : Device
    {
        // Taken when the device is made: the window's Save & Upload replaces Program.Configuration
        // with one read from the file, which holds no connection settings.
        private readonly string ip = Program.Configuration.TCP_IP;
        private readonly int port = Program.Configuration.TCP_Port;

        protected override IEnumerable<Stream> OpenStreams()
        {
            TcpClient client = new TcpClient();
            if (!client.ConnectAsync(ip, port).Wait(ReplyTimeout))
            {
                client.Close();
                return new Stream[0];
            }
            client.ReceiveTimeout = KeepAliveTimeout;
            return new Stream[] { client.GetStream() };
        }
    }
}
