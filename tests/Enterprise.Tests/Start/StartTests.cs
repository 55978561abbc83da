/*
 * Checks two start-up pieces against the real file system and a live loopback socket. A small
 * subclass exposes the boot's folder creation, and the TCP test picks a free port, starts the
 * server view model and sends a message from the client view model. It then polls the client's
 * result until the reply arrives, and stops the server in a finally block. Afterwards a connection
 * test against the stopped server must fail.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using VELRATOR.NetModuleProject.TCP.Client;
using VELRATOR.NetModuleProject.TCP.Server;
using VELRATOR.PrismModuleProject.AppConfigs.Common;
using Xunit;

namespace Enterprise.Tests.Start
{
    public class StartTests
    {
        /// <summary>
        /// Subclasses Boot only to reach InitFolders from outside.
        /// </summary>
        private class FolderBoot : Boot
        {
            public void Init(string root, params string[] folders) => InitFolders(root, folders);
        }

        [Fact]
        public void InitFolders_CreatesTheRootAndEachSubfolder()
        {
            // A fresh GUID name keeps the root from clashing with an earlier run or existing
            // folder.
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            try
            {
                new FolderBoot().Init(root, "Exports", "Log", "Report");

                Assert.True(Directory.Exists(root));
                foreach (string folder in new[] { "Exports", "Log", "Report" })
                    Assert.True(Directory.Exists(root + "\\" + folder));
            }
            finally
            {
                if (Directory.Exists(root)) Directory.Delete(root, true);
                // The checks join with a backslash, so where the separator is '/' each name is a
                // single entry beside the root; this loop removes those too.
                foreach (string folder in new[] { "Exports", "Log", "Report" })
                    if (Directory.Exists(root + "\\" + folder)) Directory.Delete(root + "\\" + folder);
            }
        }

        /// <summary>
        /// Polls every 20 ms for up to 10 s and returns the last read even if still empty, so a
        /// timeout fails on the assertion.
        /// </summary>
        private static async Task<string> WaitFor(Func<string> value)
        {
            var watch = Stopwatch.StartNew();
            while (string.IsNullOrEmpty(value()) && watch.Elapsed < TimeSpan.FromSeconds(10))
                await Task.Delay(20);
            return value();
        }

        private static int FreePort()
        {
            // Port 0 makes the system pick an unused port; the listener is stopped so the server
            // can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public async Task TcpClientAndServer_ExchangeAMessage()
        {
            var server = new TCPServerViewModel { Port = FreePort() };
            var client = new TCPClientViewModel { Host = "127.0.0.1", Port = server.Port, Message = "Zażółć" };
            server.StartCmd.Execute();
            try
            {
                // While the server runs, StartCmd must report it cannot execute.
                Assert.False(server.StartCmd.CanExecute());
                client.SendCmd.Execute();

                Assert.Equal("OK: Zażółć", await WaitFor(() => client.Result));
                Assert.Contains("Received: Zażółć", server.Log);
            }
            finally
            {
                server.StopCmd.Execute();
            }

            // Cleared so the next assertion sees only the connection test's text.
            client.Result = "";
            client.TestConnectionCmd.Execute();
            Assert.Contains("SocketException", client.Result);
        }
    }
}
