using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using VELRATOR.GraphicsModuleProject.Wpf.MailView;
using Xunit;

namespace Enterprise.Tests.Graphics
{
    public class MailViewLogTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>Takes one SMTP session on 127.0.0.1 and returns everything the client said.</summary>
        private static async Task<string> ReceiveOne(TcpListener listener)
        {
            var said = new StringBuilder();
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
            return said.ToString();
        }

        /// <summary>
        /// The mail tab's Send goes to the SMTP host typed in the form, and what the client answers
        /// is listed under the form.
        /// </summary>
        [Fact]
        public void Send_ListsTheClientsAnswer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var session = ReceiveOne(listener);
            var config = Path.Combine(dir, "mail.config");
            File.WriteAllText(config, "<configuration><system.net><mailSettings><smtp><network host=\"localhost\" " +
                $"port=\"{((IPEndPoint)listener.LocalEndpoint).Port}\"/></smtp></mailSettings></system.net></configuration>");
            var setup = AppDomain.CurrentDomain.SetupInformation;
            setup.ConfigurationFile = config;
            var domain = AppDomain.CreateDomain("mailview", null, setup);
            try
            {
                domain.DoCallBack(Send);
                Assert.Equal("Message send", (string)domain.GetData("log"));
            }
            finally
            {
                AppDomain.Unload(domain);
                listener.Stop();
            }
            Assert.Contains("RCPT TO:<lab@example.org>", session.Result);
        }

        private static void Send()
        {
            WpfOnMono.Install();
            var vm = new MailViewModel { MailFrom = "clis@example.org", MailTo = "lab@example.org", MailSub = "Report", SMPT = "127.0.0.1" };
            vm.MailSendCmd.Execute(null);
            AppDomain.CurrentDomain.SetData("log", string.Join("|", vm.Log));
        }
    }
}
