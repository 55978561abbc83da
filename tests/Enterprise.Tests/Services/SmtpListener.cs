/*
 * Acts as a minimal SMTP server on the loopback address for the mail tests. The constructor starts
 * listening on a port the system picks and at once starts Receive. Receive accepts one session
 * after another and records every line it receives. Domain writes a configuration naming that port
 * and builds an application domain from it. Receive ends only when an accept or a session fails,
 * which Stop causes, so Said completes only after Stop.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Enterprise.Tests.Services
{
    /// <summary>
    /// A local SMTP server for the mail tests: takes sessions on 127.0.0.1 until stopped, and
    /// <see cref="Said"/> then gives everything the clients said. <see cref="Domain"/> makes an
    /// application domain whose mail settings point at it.
    /// </summary>
    internal sealed class SmtpListener
    {
        /// <summary>
        /// Port 0: the system picks a free port, which is read back from LocalEndpoint when the
        /// configuration is written.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public SmtpListener()
        {
            listener.Start();
            Said = Receive();
        }

        public Task<string> Said { get; }

        public void Stop() => listener.Stop();

        /// <summary>The test domain's own set-up (its shadow copies), with these mail settings.</summary>
        public AppDomain Domain(string dir, string name)
        {
            var config = Path.Combine(dir, name + ".config");
            File.WriteAllText(config, "<configuration><system.net><mailSettings><smtp><network host=\"127.0.0.1\" " +
                $"port=\"{((IPEndPoint)listener.LocalEndpoint).Port}\"/></smtp></mailSettings></system.net></configuration>");
            // The current domain's set-up is reused, with only the configuration file replaced.
            var setup = AppDomain.CurrentDomain.SetupInformation;
            setup.ConfigurationFile = config;
            return AppDomain.CreateDomain(name, null, setup);
        }

        private async Task<string> Receive()
        {
            var said = new StringBuilder();
            try
            {
                // Handles one session at a time; after QUIT or a closed connection, the loop
                // accepts the next client.
                while (true)
                    using (var client = await listener.AcceptTcpClientAsync())
                    using (var stream = client.GetStream())
                    using (var reader = new StreamReader(stream, Encoding.ASCII))
                    using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
                    {
                        await writer.WriteLineAsync("220 localhost");
                        string line;
                        bool data = false;
                        while ((line = await reader.ReadLineAsync()) != null)
                        {
                            // Every line is recorded, commands and message body alike.
                            said.AppendLine(line);
                            // Inside DATA nothing is answered until the lone "." that ends the
                            // message, which gets 250.
                            if (data) { if (line == ".") { data = false; await writer.WriteLineAsync("250 queued"); } continue; }
                            // DATA gets 354 and switches to body mode, QUIT gets 221 and ends the
                            // session, and every other command gets a single 250 line.
                            if (line.StartsWith("DATA")) { data = true; await writer.WriteLineAsync("354 go on"); }
                            else if (line.StartsWith("QUIT")) { await writer.WriteLineAsync("221 bye"); break; }
                            else await writer.WriteLineAsync("250 ok");
                        }
                    }
            }
            catch (Exception)
            {
                // The listener stopped.
                return said.ToString();
            }
        }
    }
}
