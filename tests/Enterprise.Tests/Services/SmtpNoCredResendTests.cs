using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using VELRATOR.ServicesModuleProject.Mail;
using Xunit;

namespace Enterprise.Tests.Services
{
    public class SmtpNoCredResendTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>Takes SMTP sessions on 127.0.0.1 until stopped; returns all the clients said.</summary>
        private static async Task<string> Receive(TcpListener listener)
        {
            var said = new StringBuilder();
            try
            {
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
                            said.AppendLine(line);
                            if (data) { if (line == ".") { data = false; await writer.WriteLineAsync("250 queued"); } continue; }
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

        /// <summary>
        /// One good mail, then the same client with a To that is not an address: the second send
        /// fails (its message box) and nothing more reaches the server.
        /// </summary>
        [Fact]
        public void BadAddressAfterAGoodSend_SendsNothing()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var sessions = Receive(listener);
            var config = Path.Combine(dir, "mail.config");
            File.WriteAllText(config, "<configuration><system.net><mailSettings><smtp><network host=\"127.0.0.1\" " +
                $"port=\"{((IPEndPoint)listener.LocalEndpoint).Port}\"/></smtp></mailSettings></system.net></configuration>");
            // The test domain's own set-up (its shadow copies), with these mail settings.
            var setup = AppDomain.CurrentDomain.SetupInformation;
            setup.ConfigurationFile = config;
            var domain = AppDomain.CreateDomain("mail", null, setup);
            string first, second;
            try
            {
                domain.DoCallBack(SendTwice);
                first = (string)domain.GetData("first");
                second = (string)domain.GetData("second");
            }
            finally
            {
                AppDomain.Unload(domain);
                listener.Stop();
            }

            Assert.Equal("Message send", first);
            Assert.Contains("MessageBox reached", second);
            string said = sessions.Result;
            Assert.Contains("RCPT TO:<lab@example.org>", said);
            Assert.Single(Regex.Matches(said, "^DATA", RegexOptions.Multiline));
        }

        private static void SendTwice()
        {
            WpfOnMono.Install();
            var mail = new SMTPNoCred { From = "clis@example.org", To = "lab@example.org", Subject = "Report", Body = "See the file." };
            AppDomain.CurrentDomain.SetData("first", mail.SendMsg("127.0.0.1"));
            mail.To = "not an address";
            try
            {
                AppDomain.CurrentDomain.SetData("second", mail.SendMsg("127.0.0.1"));
            }
            catch (InvalidOperationException e)
            {
                AppDomain.CurrentDomain.SetData("second", e.Message);
            }
        }
    }
}
