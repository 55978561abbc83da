/*
 * Tests whether a TCP connection to Host and Port opens, then closes it; the outcome, a success
 * message or the exception text, goes to Result instead of being thrown.
 */
using System;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.NetModuleProject.TCP.Client
{
    public class SimpleTCPClient
    {
        private TcpClient client;
        public string Host { get; set; }
        public int Port { get; set; }
        public string Result { get; set; }

        public SimpleTCPClient()
        {
            client = null;
        }

        public void TestConnection()
        {
            try
            {
                // Host and Port must be set before calling; this constructor connects at once.
                client = new TcpClient(Host, Port);
                Result = string.Format("Nawiązano połączenie z {0} na porcie {1}", Host, Port);
                client.Close();
                
            }
            catch (Exception ex)
            {
                Result = ex.ToString();
              
            }
        }
    }
}
