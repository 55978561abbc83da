/*
 * Sends one mail from a fixed sender address with fixed basic credentials. It can attach a file,
 * copying the file's name, size and creation, write and access times into the attachment's content
 * disposition. No exception is caught, so any SMTP, address or file error reaches the caller.
 */
using System.Net;
using System.Net.Mail;
using System.Net.Mime;
using System.IO;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.ServicesModuleProject
{
    public class MailService : IMailService
    {
        /// <summary>
        /// Sends one plain-text message to a single recipient through the SMTP host (or pickup
        /// folder) that the system.net/mailSettings section names; a null attachmentFilename sends
        /// no attachment.
        /// </summary>
        public void SendMail(string recipient, string subject, string body, string attachmentFilename)
        {

            SmtpClient mailClient = new SmtpClient();
            NetworkCredential basicCredential = new NetworkCredential("lab.sender@mail.example", "PASSWORD_PLACEHOLDER");
            MailMessage message = new MailMessage();
            MailAddress fromAddress = new MailAddress("lab.sender@mail.example");

            // This must come before Credentials is set, because setting UseDefaultCredentials
            // replaces the Credentials value.
            mailClient.UseDefaultCredentials = false;
            mailClient.Credentials = basicCredential;
            // The timeout is in milliseconds: 300000 ms is five minutes for the synchronous Send.
            mailClient.Timeout = 300000;

            message.From = fromAddress;
            message.Subject = subject;
            message.IsBodyHtml = false;
            message.Body = body;
            // The recipient string is parsed here, so a malformed address throws FormatException
            // before anything is sent. A comma-separated list adds each address.
            message.To.Add(recipient);

            if (attachmentFilename != null)
            {
                Attachment attachment;
                // A missing file throws here, before any metadata is read.
                attachment = new System.Net.Mail.Attachment(attachmentFilename, MediaTypeNames.Application.Octet);
                ContentDisposition disposition = attachment.ContentDisposition;
                // The timestamps come from the file system at send time, not from when the file
                // was produced.
                disposition.CreationDate = System.IO.File.GetCreationTime(attachmentFilename);
                disposition.ModificationDate = System.IO.File.GetLastWriteTime(attachmentFilename);
                disposition.ReadDate = System.IO.File.GetLastAccessTime(attachmentFilename);
                disposition.FileName = Path.GetFileName(attachmentFilename);
                disposition.Size = new FileInfo(attachmentFilename).Length;
                disposition.DispositionType = DispositionTypeNames.Attachment;
                message.Attachments.Add(attachment);
            }

            mailClient.Send(message);

        }
    }
}
