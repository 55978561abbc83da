/*
 * Runs a loop of Iterations steps on a BackgroundWorker and calls a subscribed work handler at
 * each step. It reports percentage progress, can pause every few steps and times the run. Control
 * goes from Start through DoWork, then ProgressChanged for each step (which raises OnProgress),
 * then RunWorkerCompleted, which builds Message and raises AfterWork. Iterations, the pause
 * settings and a work handler should be set before Start.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Diagnostics;

namespace VELRATOR.IOModuleProject
{
    public abstract class FileLoaderServiceAbstract
    {
        public delegate void DoWorkDelegate();
        /// <summary>
        /// If both work events have subscribers, only this parameterless one runs at each step.
        /// </summary>
        public event DoWorkDelegate DoWorkAsync;

        public delegate void DoWorkArgDelegate(int i);
        /// <summary>
        /// Receives the step number, counting from 1 to Iterations.
        /// </summary>
        public event DoWorkArgDelegate DoWorkArgAsync;

        public delegate void AfterWorkDelegate();
        public event AfterWorkDelegate AfterWork;

        public delegate void ProgressDelegate();
        public event ProgressDelegate OnProgress;

        public TimeSpan Elapsed { get; set; }
        public BackgroundWorker ToolThread;
        public string Message;
        public string Progress { get; set; }

        public int Iterations { get; set; }
        /// <summary>
        /// Every PauseThreshold-th step first sleeps PauseTime milliseconds; with 10 and 50 it
        /// sleeps before steps 10, 20 and so on. Zero or less turns pausing off.
        /// </summary>
        public int PauseThreshold { get; set; }
        public int PauseTime { get; set; }

        public FileLoaderServiceAbstract()
        {
            ToolThread = new BackgroundWorker();
            ToolThread.WorkerSupportsCancellation = true;
            ToolThread.WorkerReportsProgress = true;
            ToolThread.DoWork           += ToolThread_DoWork;
            ToolThread.RunWorkerCompleted += ToolThread_RunWorkerCompleted;
            ToolThread.ProgressChanged  += ToolThread_ProgressChanged;
        }

        /// <summary>
        /// A call made while a run is in progress is ignored, not queued.
        /// </summary>
        public void Start()
        {
            if (!ToolThread.IsBusy)
            {
                ToolThread.RunWorkerAsync();
            }
        }
        public void Cancel()
        {
            if (ToolThread.WorkerSupportsCancellation)
            {
                ToolThread.CancelAsync();
            }
        }

        public override string ToString()
        {
            return Message;
        }
        void ToolThread_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Turns the reported percentage into text such as "25%" for OnProgress subscribers to
            // read.
            Progress = e.ProgressPercentage.ToString() + "%";
            OnProgress?.Invoke();
        }
        protected virtual void ToolThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Message starts with a newline and always ends with the elapsed time of the last
            // completed DoWork.
            if (e.Cancelled)
            {
                Message = "\nCanceled! ";
            }
            else if (e.Error != null)
            {
                Message = "\nError: " + e.Error.Message + " ";
            }
            else
            {
                Message = "\nDone: ";
            }
            Message += "\nTime of work: " + Elapsed;
            AfterWork?.Invoke();
        }

        private void ToolThread_DoWork(object sender, DoWorkEventArgs e)
        {

            Stopwatch stopwatch = new Stopwatch();
            BackgroundWorker worker = sender as BackgroundWorker;
            // Percent per step; Iterations 4 gives 25.0, so 25, 50, 75 and 100 are reported. With
            // Iterations 0 this is infinity, but the loop then never runs.
            double progress = 100.0 / Iterations;
            stopwatch.Start();
            for (int i = 1; i <= Iterations; i++)
            {
                // Cancellation is checked only between steps, so a step already running finishes
                // first. Elapsed is still recorded after the break.
                if (worker.CancellationPending == true)
                {
                    e.Cancel = true;
                    break;
                }
                else
                {
                    if (PauseThreshold > 0 && i % PauseThreshold == 0) Thread.Sleep(PauseTime);
                    if (DoWorkAsync != null) DoWorkAsync();
                    else if (DoWorkArgAsync != null) DoWorkArgAsync(i);
                    worker.ReportProgress((int)(i * progress));
                }
            }
            stopwatch.Stop();
            Elapsed = stopwatch.Elapsed;
        }


    }

}
