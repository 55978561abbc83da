/*
 * Sends one mail to a recipient with a subject, a body and an attachment file name.
 */
namespace VELRATOR.ServicesModuleProject.Interfaces
{
    public interface IMailService
    {
        void SendMail(string recipient, string subject, string body, string attachmentFilename);
    }
}
