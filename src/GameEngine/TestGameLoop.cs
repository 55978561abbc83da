/*
 * Collects a text snapshot of the running loop on every Log call. Once _GameTime exceeds 5, it
 * stops the loop and writes everything collected as one timestamped entry appended to log.txt.
 * Logger opens that file as soon as it is constructed, and writes to and closes it only in
 * Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace GameEngine
{

    class Logger : IDisposable{
        public StringBuilder LogMessage = new StringBuilder();
        /// <summary>
        /// AppendText creates log.txt if it is missing, and the writer stays open until Dispose.
        /// </summary>
        System.IO.StreamWriter w = System.IO.File.AppendText("log.txt");

        public static void Log(string logMessage, TextWriter w)
        {
            w.Write("\r\nLog Entry : ");
            w.WriteLine("{0} {1}", DateTime.Now.ToLongTimeString(),
                DateTime.Now.ToLongDateString());
            w.WriteLine("  :\n{0}", logMessage);
            w.WriteLine("-------------------------------");
        }

        public void Dispose()
        {
            Log(LogMessage.ToString(), w);
            w.Dispose();
        }
    }

    public class TestGameLoop : Loop
    {
        Logger logger = new Logger();

        public override void ProcessInput()
        {
        }
        public override void Update(double ms)
        {

        }
        public override void Render()
        {

        }
        public override void Log()
        {
            logger.LogMessage.Append(this.ToString() + "\n");
            if (_GameTime > 5)
            {
                _On = false;
                logger.Dispose();
            }     
        }
    }
}
