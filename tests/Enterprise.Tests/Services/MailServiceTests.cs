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
    public class MailServiceTests : IDisposable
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

        [Fact]
        public void MailGoesToTheHostTheSettingsName()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var session = ReceiveOne(listener);
            // The settings are read in a domain of their own, configured with this listener.
            var config = Path.Combine(dir, "mail.config");
            File.WriteAllText(config, "<configuration><system.net><mailSettings><smtp><network host=\"127.0.0.1\" " +
                $"port=\"{((IPEndPoint)listener.LocalEndpoint).Port}\"/></smtp></mailSettings></system.net></configuration>");
            var attachment = Path.Combine(dir, "report.csv");
            File.WriteAllText(attachment, "a;b");
            var domain = AppDomain.CreateDomain("mail", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                domain.SetData("attachment", attachment);
                domain.DoCallBack(Send);
            }
            finally
            {
                AppDomain.Unload(domain);
                listener.Stop();
            }

            var mail = session.Result;
            Assert.Contains("RCPT TO:<lab@example.org>", mail);
            Assert.Contains("Subject: Report", mail);
            Assert.Contains("report.csv", mail);
        }

        private static void Send() =>
            new MailService().SendMail("lab@example.org", "Report", "See the file.", (string)AppDomain.CurrentDomain.GetData("attachment"));

        [Fact]
        public void MissingAttachmentStopsTheMail()
        {
            Assert.Throws<FileNotFoundException>(() => new MailService().SendMail("lab@example.org", "Report", "x", Path.Combine(dir, "none.csv")));
        }
    }
}
