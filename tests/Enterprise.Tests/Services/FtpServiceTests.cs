/*
 * Checks that FtpService.Output, called with only a text, uploads that text as a file. A
 * hand-written FTP server on the loopback address takes the upload, while the service runs in a
 * second application domain whose configuration names that server. ReceiveOne is started before
 * the domain runs, so the control connection is already being accepted. It answers each command,
 * opens a passive data port on PASV, and returns the name and body sent with STOR. The test then
 * waits for that task and checks the name and the body.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using VELRATOR.ServicesModuleProject;
using Xunit;

namespace Enterprise.Tests.Services
{
    public class FtpServiceTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty temp folder
        /// for the configuration file, and Dispose removes the folder with everything in it.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>Takes one FTP upload on 127.0.0.1 (passive mode) and returns the file's name and text.</summary>
        private static async Task<Tuple<string, string>> ReceiveOne(TcpListener listener)
        {
            // Serves exactly one control connection. Every reply is a CRLF-ended line, and
            // AutoFlush sends it at once, so the client never waits on a buffered reply.
            using (var client = await listener.AcceptTcpClientAsync())
            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream, Encoding.ASCII))
            using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                await writer.WriteLineAsync("220 localhost");
                // Stays null until PASV. STOR accepts its data connection from this listener, so
                // the client has to send PASV before STOR.
                TcpListener data = null;
                string line;
                while ((line = await reader.ReadLineAsync()) != null)
                {
                    // Only the first word decides the reply: USER, PASS, PWD, PASV and STOR get
                    // their own answers, and any other command gets 200.
                    string verb = line.Split(' ')[0].ToUpperInvariant();
                    if (verb == "USER") await writer.WriteLineAsync("331 password");
                    else if (verb == "PASS") await writer.WriteLineAsync("230 in");
                    else if (verb == "PWD") await writer.WriteLineAsync("257 \"/\"");
                    else if (verb == "PASV")
                    {
                        // Port 0 lets the system pick a free port for the data connection.
                        data = new TcpListener(IPAddress.Loopback, 0);
                        data.Start();
                        int port = ((IPEndPoint)data.LocalEndpoint).Port;
                        // The port is sent as its high and low byte. For example, port 50000 gives
                        // 195,80, since 195*256+80 = 50000.
                        await writer.WriteLineAsync($"227 Entering Passive Mode (127,0,0,1,{port / 256},{port % 256})");
                    }
                    else if (verb == "STOR")
                    {
                        await writer.WriteLineAsync("150 go on");
                        string text;
                        // The upload is read as UTF-8 up to its end, which comes when the client
                        // closes the data connection.
                        using (var upload = await data.AcceptTcpClientAsync())
                        using (var content = new StreamReader(upload.GetStream(), Encoding.UTF8))
                            text = await content.ReadToEndAsync();
                        data.Stop();
                        await writer.WriteLineAsync("226 stored");
                        // Substring(5) drops "STOR " and keeps the rest as the client sent it,
                        // which may still hold slashes.
                        return Tuple.Create(line.Substring(5), text);
                    }
                    else await writer.WriteLineAsync("200 ok");
                }
                // Reached only if the client closes the control connection without sending STOR.
                return null;
            }
        }

        [Fact]
        public void OutputWithNoTitleLandsAsAFile()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Started before the service runs, so the accept is already pending; the task is
            // awaited only after the domain is unloaded.
            var session = ReceiveOne(listener);
            // The setting is read in a domain of its own, configured with this listener.
            var config = Path.Combine(dir, "ftp.config");
            // The FtpServer setting points at the port the system picked for the control listener.
            File.WriteAllText(config, "<configuration><appSettings><add key=\"FtpServer\" " +
                $"value=\"ftp://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/\"/></appSettings></configuration>");
            // ApplicationBase is the test's own directory, so the new domain loads the same
            // assemblies; only the configuration file differs.
            var domain = AppDomain.CreateDomain("ftp", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                domain.DoCallBack(Send);
            }
            finally
            {
                AppDomain.Unload(domain);
                // Stopping the listener ends further accepts, but the control connection
                // ReceiveOne already accepted stays open.
                listener.Stop();
            }

            // Waits at most ten seconds. A null result, meaning no STOR arrived, makes the next
            // line throw.
            Assert.True(session.Wait(TimeSpan.FromSeconds(10)));
            // The file name is left to the service; the test only checks that it is more than
            // slashes.
            Assert.NotEqual("", session.Result.Item1.Trim('/'));
            Assert.Equal("closing", session.Result.Item2);
        }

        /// <summary>
        /// Static, so the cross-domain delegate carries no test instance into the other domain,
        /// where the configuration naming the FtpServer is in force.
        /// </summary>
        private static void Send() => new FtpService().Output("closing");
    }
}
