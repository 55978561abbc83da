/*
 * Backs a mail form: each field property raises change notification through Prism's SetProperty,
 * and MailSendCmd copies the current sender, recipient, copy, subject and body values onto a
 * client created in the constructor, then sends through the host held in SMPT. Title, MailSendCmd
 * and Log themselves do not notify when replaced.
 */
using Unity;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ServicesModuleProject.Mail;
using Prism.Mvvm;
using Prism.Regions;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace VELRATOR.GraphicsModuleProject.Wpf.MailView
{
      public class MailViewModel : BindableBase
      {
            IMailClient client;
            string mailFrom;
            string mailTo;
            string mailCC;
            string mailSub;
            string smpt;
            string mailText;
            string title;
            ICommand mailSendCmd;
            ObservableCollection<string> log;
            public MailViewModel()
            {
                  Title = "Mail";
                  // Log exists before any send so the command can add to it, and the fields start
                  // as empty strings, not null.
                  Log = new ObservableCollection<string>();
                  MailFrom = "";
                  MailTo = "";
                  MailCC = "";
                  MailSub = "";
                  SMPT = "";
                  MailText = "";
                  client = new SMTPNoCred();
                  // The lambda reads the backing fields when it runs, not when it is built, and
                  // its can-execute check always returns true, so sending is allowed even with
                  // every field empty.
                  MailSendCmd = new RelayCommand(() =>
                  {
                        client.From = mailFrom;
                        client.To = mailTo;
                        client.CC = mailCC;
                        client.Subject = mailSub;
                        client.Body = mailText;
                        // The client's answer (sent, or the error) is listed under the form.
                        Log.Add(client.SendMsg(SMPT, false));
                  }, () => { return true; });
            }
            public string Title { get => title; set => title = value; }
            public string MailFrom { get => this.mailFrom; set => SetProperty(ref this.mailFrom, value); }
            public string MailTo { get => this.mailTo; set => SetProperty(ref this.mailTo, value); }
            public string MailCC { get => this.mailCC; set => SetProperty(ref this.mailCC, value); }

            public string MailSub { get => this.mailSub; set => SetProperty(ref this.mailSub, value); }

            public string SMPT { get => this.smpt; set => SetProperty(ref this.smpt, value); }
            public string MailText { get => this.mailText; set => SetProperty(ref this.mailText, value); }
            public ICommand MailSendCmd { get => mailSendCmd; set => mailSendCmd = value; }
            public ObservableCollection<string> Log { get => log; set => log = value; }
      }
}
