using System;
using System.IO;
using Enterprise.Tests.Services;
using VELRATOR.GraphicsModuleProject.Wpf.MailView;
using Xunit;

namespace Enterprise.Tests.Graphics
{
    public class MailViewLogTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// The mail tab's Send goes to the SMTP host typed in the form, and what the client answers
        /// is listed under the form.
        /// </summary>
        [Fact]
        public void Send_ListsTheClientsAnswer()
        {
            var smtp = new SmtpListener();
            var domain = smtp.Domain(dir, "mailview");
            try
            {
                domain.DoCallBack(Send);
                Assert.Equal("Message send", (string)domain.GetData("log"));
            }
            finally
            {
                AppDomain.Unload(domain);
                smtp.Stop();
            }
            Assert.Contains("RCPT TO:<lab@example.org>", smtp.Said.Result);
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
