/*
 * Backs a TCP test view whose bound inputs are Host, Port and Message. The test command copies
 * Host and Port into a SimpleTCPClient and shows its result. The send command opens its own
 * connection and writes Result itself.
 */
using System;
using System.IO;
using System.Net.Sockets;
using Prism.Commands;
using Prism.Mvvm;

namespace VELRATOR.NetModuleProject.TCP.Client
{
    /// <summary>
    /// Tests the connection to Host:Port, or sends Message as one line and shows the server's
    /// one-line answer in Result. Like SimpleTCPClient, a failure is shown in Result, never thrown.
    /// </summary>
    public class TCPClientViewModel : BindableBase
    {
        private readonly SimpleTCPClient tester = new SimpleTCPClient();
        private string host = "localhost";
        private int port = 13000;
        private string message = "";
        private string result = "";

        public TCPClientViewModel()
        {
            TestConnectionCmd = new DelegateCommand(() =>
            {
                // The tester has no link to these properties, so their current values are copied
                // in before every test.
                tester.Host = Host;
                tester.Port = Port;
                tester.TestConnection();
                Result = tester.Result;
            });
            SendCmd = new DelegateCommand(Send);
        }

        public string Host { get => host; set => SetProperty(ref host, value); }
        public int Port { get => port; set => SetProperty(ref port, value); }
        public string Message { get => message; set => SetProperty(ref message, value); }
        public string Result { get => result; set => SetProperty(ref result, value); }
        public DelegateCommand TestConnectionCmd { get; }
        public DelegateCommand SendCmd { get; }

        /// <summary>
        /// Started by the command without being awaited; when the command runs on the UI thread,
        /// each await resumes there, so setting Result updates bindings directly.
        /// </summary>
        private async void Send()
        {
            try
            {
                using (var client = new TcpClient())
                {
                    // Each send opens a new connection and closes it after one exchange.
                    await client.ConnectAsync(Host, Port);
                    using (var reader = new StreamReader(client.GetStream()))
                    using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true })
                    {
                        await writer.WriteLineAsync(Message);
                        // ReadLineAsync gives null if the server closes without sending a line, so
                        // Result can become null.
                        Result = await reader.ReadLineAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                // ToString shows the exception type, message and stack trace.
                Result = ex.ToString();
            }
        }
    }
}
