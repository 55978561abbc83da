using System;
using System.Configuration;
using System.Net;
using System.Text;
using VELRATOR.Interfaces.Service;

namespace VELRATOR.ServicesModuleProject
{
    /// <summary>
    /// Sends each output as a text file named by its title (or, untitled, by its time) to the FTP
    /// folder of App.config's "FtpServer" setting.
    /// </summary>
    public class FtpService : IOutputService
    {
        public void Output(string message, string title = "")
        {
            // The title may be left out: the file is then named by the time of sending.
            if (string.IsNullOrEmpty(title))
                title = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss-fff") + ".txt";
            var request = (FtpWebRequest)WebRequest.Create(new Uri(new Uri(ConfigurationManager.AppSettings["FtpServer"]), title));
            request.Method = WebRequestMethods.Ftp.UploadFile;
            byte[] bytes = Encoding.UTF8.GetBytes(message);
            using (var stream = request.GetRequestStream())
                stream.Write(bytes, 0, bytes.Length);
            using (request.GetResponse()) { }
        }
    }
}
