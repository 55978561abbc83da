using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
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
        /// is listed under the form. A second Send with a To that is not an address sends nothing
        /// (the earlier message is not sent again) and lists the error.
        /// </summary>
        [Fact]
        public void Send_ListsTheClientsAnswer()
        {
            var smtp = new SmtpListener();
            var domain = smtp.Domain(dir, "mailview");
            string[] log;
            try
            {
                domain.DoCallBack(Send);
                log = (string[])domain.GetData("log");
            }
            finally
            {
                AppDomain.Unload(domain);
                smtp.Stop();
            }
            Assert.Equal(2, log.Length);
            Assert.Equal("Message send", log[0]);
            Assert.Contains("ArgumentNullException", log[1]);
            string said = smtp.Said.Result;
            Assert.Contains("RCPT TO:<lab@example.org>", said);
            Assert.Single(Regex.Matches(said, "^DATA", RegexOptions.Multiline));
        }

        private static void Send()
        {
            WpfOnMono.Install();
            WpfOnMono.Shown = new List<string>();
            var vm = new MailViewModel { MailFrom = "clis@example.org", MailTo = "lab@example.org", MailSub = "Report", SMPT = "127.0.0.1" };
            vm.MailSendCmd.Execute(null);
            vm.MailTo = "not an address";
            vm.MailSendCmd.Execute(null);
            AppDomain.CurrentDomain.SetData("log", vm.Log.ToArray());
        }
    }
}
