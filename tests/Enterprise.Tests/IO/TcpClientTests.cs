/*
 * Checks SimpleTCPClient.TestConnection against a loopback listener: while the listener runs,
 * Result holds the connected message with the port, and after Stop, Result contains the
 * SocketException text, with nothing thrown.
 */
using System.Net;
using System.Net.Sockets;
using VELRATOR.NetModuleProject.TCP.Client;
using Xunit;

namespace Enterprise.Tests.IO
{
    public class TcpClientTests
    {
        [Fact]
        public void ClientTellsWhetherTheHostAnswers()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Port 0 lets the system pick a free port, and the port actually used is read back
            // from the bound endpoint.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var client = new SimpleTCPClient { Host = "127.0.0.1", Port = port };

            client.TestConnection();
            Assert.Equal($"Nawiązano połączenie z 127.0.0.1 na porcie {port}", client.Result);

            listener.Stop();
            client.TestConnection();
            Assert.Contains("SocketException", client.Result);
        }
    }
}
