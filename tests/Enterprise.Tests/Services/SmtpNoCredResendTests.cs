using System;
using System.IO;
using System.Text.RegularExpressions;
using VELRATOR.ServicesModuleProject.Mail;
using Xunit;

namespace Enterprise.Tests.Services
{
    public class SmtpNoCredResendTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// One good mail, then the same client with a To that is not an address: the second send
        /// fails (its message box) and nothing more reaches the server.
        /// </summary>
        [Fact]
        public void BadAddressAfterAGoodSend_SendsNothing()
        {
            var smtp = new SmtpListener();
            var domain = smtp.Domain(dir, "mail");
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
                smtp.Stop();
            }

            Assert.Equal("Message send", first);
            Assert.Contains("MessageBox reached", second);
            string said = smtp.Said.Result;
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
