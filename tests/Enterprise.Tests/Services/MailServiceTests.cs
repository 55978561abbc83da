/*
 * Checks MailService against the local SmtpListener. The mail is sent from a second application
 * domain whose configuration points the SMTP settings at the listener. The transcript the listener
 * collects is then searched for the recipient, the subject and the attachment's name. A second
 * test expects a missing attachment to raise FileNotFoundException.
 */
using System;
using System.IO;
using VELRATOR.ServicesModuleProject;
using Xunit;

namespace Enterprise.Tests.Services
{
    public class MailServiceTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose() => Directory.Delete(dir, true);

        [Fact]
        public void MailGoesToTheHostTheSettingsName()
        {
            var smtp = new SmtpListener();
            var attachment = Path.Combine(dir, "report.csv");
            File.WriteAllText(attachment, "a;b");
            // The settings are read in a domain of their own, configured with this listener.
            var domain = smtp.Domain(dir, "mail");
            try
            {
                // The attachment path reaches the other domain through its data slot and is read
                // back there in Send.
                domain.SetData("attachment", attachment);
                domain.DoCallBack(Send);
            }
            finally
            {
                AppDomain.Unload(domain);
                // The listener is stopped only once the domain is gone; stopping it ends Receive
                // and completes Said.
                smtp.Stop();
            }

            // Result waits for the transcript, which holds every line the client sent, including
            // the message body.
            var mail = smtp.Said.Result;
            Assert.Contains("RCPT TO:<lab@example.org>", mail);
            Assert.Contains("Subject: Report", mail);
            Assert.Contains("report.csv", mail);
        }

        /// <summary>
        /// Static, so no test instance crosses into the other domain.
        /// </summary>
        private static void Send() =>
            new MailService().SendMail("lab@example.org", "Report", "See the file.", (string)AppDomain.CurrentDomain.GetData("attachment"));

        [Fact]
        public void MissingAttachmentStopsTheMail()
        {
            // Runs in the test's own domain, with no listener set up.
            Assert.Throws<FileNotFoundException>(() => new MailService().SendMail("lab@example.org", "Report", "x", Path.Combine(dir, "none.csv")));
        }
    }
}
