/*
 * The mail fields are write-only, and SendMsg sends through the given smptAddress and returns a
 * string.
 */
namespace VELRATOR.ServicesModuleProject.Mail
{
    public interface IMailClient
    {
        string From { set; }
        string To { set; }
        string CC { set; }
        string Subject { set; }
        string Body { set; }

        string SendMsg(string smptAddress, bool pl = false);

    }

}
