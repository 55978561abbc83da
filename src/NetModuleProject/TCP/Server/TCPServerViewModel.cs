/*
 * Runs a small one-line echo server for a test view. Start creates a listener and begins a serve
 * loop. Stop clears the field that loop checks, so the loop ends. Which command is enabled depends
 * only on whether the listener field is null, and each change re-raises both commands' CanExecute.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Prism.Commands;
using Prism.Mvvm;

namespace VELRATOR.NetModuleProject.TCP.Server
{
    /// <summary>
    /// Listens on Port while started. Each client sends one line, which is added to Log and
    /// answered with "OK: " and the same line.
    /// </summary>
    public class TCPServerViewModel : BindableBase
    {
        private TcpListener listener;
        private int port = 13000;
        private string log = "";

        public TCPServerViewModel()
        {
            StartCmd = new DelegateCommand(Start, () => listener == null);
            StopCmd = new DelegateCommand(Stop, () => listener != null);
        }

        public int Port { get => port; set => SetProperty(ref port, value); }
        public string Log { get => log; set => SetProperty(ref log, value); }
        public DelegateCommand StartCmd { get; }
        public DelegateCommand StopCmd { get; }

        private void Start()
        {
            // Accepts connections on every local interface.
            listener = new TcpListener(IPAddress.Any, Port);
            listener.Start();
            Log += $"Listening on port {Port}{Environment.NewLine}";
            StartCmd.RaiseCanExecuteChanged();
            StopCmd.RaiseCanExecuteChanged();
            // Not awaited: Start returns once the loop first waits for a client.
            Serve(listener);
        }

        private void Stop()
        {
            var stopped = listener;
            // The field is cleared before the listener stops, so the accept that then fails sees
            // listener != current: it logs nothing and the loop exits.
            listener = null;
            stopped.Stop();
            Log += $"Stopped{Environment.NewLine}";
            StartCmd.RaiseCanExecuteChanged();
            StopCmd.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Serves one client after another until Stop replaces the listener; a failed client is
        /// logged and the next one served.
        /// </summary>
        private async void Serve(TcpListener current)
        {
            // A Start after Stop creates a new listener and a new loop, and the old loop's check
            // fails, so only one loop serves at a time.
            while (listener == current)
            {
                try
                {
                    // Clients are handled one after another: the next accept starts only after
                    // this client has been answered and disposed.
                    using (TcpClient client = await current.AcceptTcpClientAsync())
                    using (var reader = new StreamReader(client.GetStream()))
                    using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true })
                    {
                        // A client that disconnects without a line yields null, logged as
                        // "Received: " and answered "OK: ".
                        string line = await reader.ReadLineAsync();
                        Log += $"Received: {line}{Environment.NewLine}";
                        await writer.WriteLineAsync("OK: " + line);
                    }
                }
                catch (Exception ex)
                {
                    if (listener == current) Log += ex.Message + Environment.NewLine;
                }
            }
        }
    }
}
