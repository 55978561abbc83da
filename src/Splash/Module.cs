/*
 * Shows a splash window on a separate STA thread while the main thread carries on starting up.
 * Initialize first queues work on the main dispatcher to show the shell and publish
 * CloseSplashEvent. That work runs only once the main dispatcher processes messages again. It then
 * starts the splash thread and blocks until that thread has shown the splash window. When the
 * close event is published, the subscription passes the close call over to the splash thread's
 * dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Threading;
using Unity;
using Prism.Events;
using Prism.Modularity;
using Splash.Events;
using Splash.Interfaces;
using Splash.ViewModels;
using Splash.Views;

namespace Splash
{
    public class Module : IModule
    {
        #region Constructors

        public Module(IUnityContainer container, IEventAggregator eventAggregator, IShell shell)
        {
            Container = container;
            EventAggregator = eventAggregator;
            Shell = shell;
        }

        #endregion

        #region Properties

        private IUnityContainer Container { get; set; }
        private IEventAggregator EventAggregator { get; set; }
        private IShell Shell { get; set; }
        /// <summary>
        /// Signalled by the splash thread after the window is shown, and waited on by Initialize.
        /// </summary>
        private AutoResetEvent WaitForCreation { get; set; }

        #endregion

        #region Methods

        public void Initialize()
        {
            // Queued rather than run now, so the shell is shown and the splash is closed only
            // after Initialize returns and the main dispatcher runs.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
            {
                Shell.Show();
                this.EventAggregator.GetEvent<CloseSplashEvent>().Publish(new CloseSplashEvent());
            }));
            //Configure the thread for the splash screen
            WaitForCreation = new AutoResetEvent(false);
            ThreadStart thrdstart = new ThreadStart(() =>
            {
                // CurrentDispatcher here creates the new thread's own dispatcher. The queued work
                // runs once Dispatcher.Run starts its message loop.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                {
                    Container.RegisterType<SplashViewModel, SplashViewModel>();
                    Container.RegisterType<SplashView, SplashView>();

                    var splash = Container.Resolve<SplashView>();
                    // PublisherThread means the handler runs on the main thread that publishes.
                    // That is why Close is marshalled onto the splash window's dispatcher.
                    EventAggregator.GetEvent<CloseSplashEvent>().Subscribe((e) => {
                        splash.Dispatcher.BeginInvoke(new Action(splash.Close));
                    }, ThreadOption.PublisherThread, true);

                    splash.Show();
                    WaitForCreation.Set();
                }));
                //Accept messages on this thread
                Dispatcher.Run();
            });
            // A background thread does not keep the process alive when the main thread exits.
            Thread thrd = new Thread(thrdstart)
            {
                Name = "Splash Thread",
                IsBackground = true
            };
            // WPF windows need a thread with a single-threaded apartment.
            thrd.SetApartmentState(ApartmentState.STA);
            thrd.Start();
            //Waits for splash screen to be created, background thread has started
            WaitForCreation.WaitOne();
        }

        #endregion
    }
}
