/*
 * Collects sender, recipient, optional CC, subject and body through write-only properties, then
 * builds one message and sends it through the given SMTP host with the current Windows network
 * credentials. The properties must be set before SendMsg is called. SendMsg returns a status text,
 * in Polish when pl is true, or on failure the exception text, which it also shows in a message
 * box.
 */
using System;
using System.Windows;
using System.Net;
using System.Net.Mail;


namespace VELRATOR.ServicesModuleProject.Mail
{
    public class SMTPNoCred : IMailClient
    {
        MailAddress fromMA;
        MailAddress toMA;
        MailAddress ccMA;
        string subject;
        string body;
        MailMessage msg;
        SmtpClient client;

        public SMTPNoCred()
        {

        }

        public string From
        { set { fromMA = SetAddress(value); } }

        public string To
        { set { toMA = SetAddress(value); } }

        public string CC
        { set { ccMA = SetAddress(value); } }

        public string Subject
        { set { subject = value; } }

        public string Body
        { set { body = value; } }

        /// <summary>
        /// A null or malformed address yields null instead of throwing, so a bad From or To only
        /// shows up when SendMsg runs.
        /// </summary>
        private MailAddress SetAddress(String input)
        {
            MailAddress ma = null;

            try
            {
                ma = new MailAddress(input);
                return ma;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The message is built only when both From and To are valid; otherwise msg is null and
        /// Send throws, so an earlier message is never sent again.
        /// </summary>
        private void SetMsg()
        {
            msg = null;
            if (fromMA != null && toMA != null)
            {
                msg = new MailMessage(fromMA, toMA);
                if (ccMA != null)
                {
                    msg.CC.Add(ccMA);
                }
                msg.Body = body;
                msg.Subject = subject;
            }
        }

        /// <summary>
        /// A new SmtpClient is created on each call, and the message is rebuilt from the current
        /// field values.
        /// </summary>
        public string SendMsg(string smptAddress, bool pl = false)
        {
            try
            {
                // SetMsg runs inside the try, so a missing From or To makes Send fail here and
                // come back as text instead of an exception.
                SetMsg();
                client = new SmtpClient(smptAddress);
                client.Credentials = CredentialCache.DefaultNetworkCredentials;
                client.Send(msg);
                return Info(true, "", pl);
            }
            catch (Exception e)
            {
                string txt = e.ToString();
                // The message box blocks the caller until it is dismissed, and then the same text
                // is returned.
                MessageBox.Show(txt);
                return Info(false, txt, pl);
            }
        }

        /// <summary>
        /// On success, the exception text is ignored. On failure, pl is ignored and the raw
        /// exception text is returned untranslated.
        /// </summary>
        private string Info(bool done, string ex, bool pl)
        {
            string temp = "";
            if (done)
            {
                if (pl)
                    {
                        temp = "Wiadomość wysłana";
                    }
                    else
                    {
                        temp = "Message send";
                    }
            }
            else
            {
                temp = ex;
            }

            return temp;
        }
    }
}
