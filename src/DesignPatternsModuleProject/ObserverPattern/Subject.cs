using System;
using System.Collections.Generic;

namespace VELRATOR.DesignPatternsModuleProject.ObserverPattern
{
    /// <summary>
    /// Interface for subject that's can potentialy sending informationa.
    /// </summary>
    public class Subject : IObservable<Info>
    {
        // List of observers that are getting a information from subject.
        List<IObserver<Info>> observers;
        List<Info> infos;

        /// <summary>
        /// Initialization of subject variables.
        /// </summary>
        public Subject()
        {
            observers = new List<IObserver<Info>>();
            infos = new List<Info>();
        }

        /// <summary>
        /// Listener subscribe to subject, getting last input.
        /// </summary>
        /// <param name="observer">listener</param>
        /// <returns>interface with free function</returns>
        public IDisposable Subscribe(IObserver<Info> observer)
        {
            // A duplicate subscribe adds nothing and replays nothing, but still returns a new
            // handle.
            if (!observers.Contains(observer))
            {
                observers.Add(observer);
                // Replays every earlier item so a late subscriber receives the full history.
                foreach (Info subscriber in infos)
                    observer.OnNext(subscriber);
            }
            return new Unsubscriber<Info>(observers, observer);
        }

        /// <summary>
        /// Initialization of information processing, push it to observers and adding to subjects list.
        /// </summary>
        /// <param name="name">name of input element</param>
        public void Update(string name)
        {
            Info model = new Info(name);
            // Stored before pushing so later subscribers receive it through replay.
            infos.Add(model);
            foreach (var observer in observers)
            {
                observer.OnNext(model);
            }
        }

        /// <summary>
        /// End of the subject.
        /// </summary>
        public void Close()
        {
            foreach (IObserver<Info> observer in observers)
                observer.OnCompleted();
            // Clearing after notifying means a later subscriber gets no replay of items sent
            // before Close.
            infos.Clear();
            observers.Clear();
        }

        // Handle returned to listeners for unsubscribing.
        internal class Unsubscriber<Info> : IDisposable
        {
            private List<IObserver<Info>> observers;
            private IObserver<Info> observer;

            internal Unsubscriber(List<IObserver<Info>> observers, IObserver<Info> observer)
            {
                this.observers = observers;
                this.observer = observer;
            }

            public void Dispose()
            {
                // Removing an already removed observer is a no-op, so disposing twice is harmless.
                if (observers.Contains(observer))
                    observers.Remove(observer);
            }
        }
    }
}
