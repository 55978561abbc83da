using System;
using System.Collections.Generic;

namespace VELRATOR.DesignPatternsModuleProject.ObserverPattern
{
    /// <summary>
    /// Informaion of when observers are getting information.
    /// </summary>
    public class Observer : IObserver<Info>
    {
        List<string> infos;
        // Comunication channel.
        private IDisposable cancellation;
        // Name of observer.
        private string name;

        /// <summary>
        /// Observer constructor with initialization.
        /// </summary>
        /// <param name="name">Observer name</param>
        public Observer(string name)
        {
            infos = new List<string>();
            // Rejects both null and empty names, throwing ArgumentNullException for either.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("The observer must be assigned a name.");
            this.name = name;
        }

        /// <summary>
        /// Observer close action, clear informaion stack and print that observer is closed.
        /// </summary>
        public void OnCompleted()
        {
            // The list is only this observer's local copy; the subject keeps its own history.
            infos.Clear();
            Console.WriteLine("{0} closed", this.name);
            Console.WriteLine();
        }

        /// <summary>
        /// Function for sending errors.
        /// </summary>
        /// <param name="error"></param>
        public void OnError(Exception error)
        {
        }

        /// <summary>
        /// Function for informaion listener, observer getting an input and print it's stack of information.
        /// </summary>
        /// <param name="value">New informaion record that's printed out</param>
        public void OnNext(Info value)
        {
            // Names are deduplicated, so the same item sent twice, for example by replay, is
            // listed once, yet the list is printed on every call.
            if (!infos.Contains(value.Name))
                infos.Add(value.Name);
            Console.WriteLine("Information from {0}", this.name);
            Console.WriteLine();
            foreach (string info in infos)
                Console.WriteLine(info);
            Console.WriteLine();
        }

        /// <summary>
        /// Observer can subscribe to input channel and listen.
        /// </summary>
        /// <param name="provider">channel config</param>
        public virtual void Subscribe(IObservable<Info> provider)
        {
            // Keeps only the latest handle; subscribing twice replaces it, and Unsubscribe
            // disposes only that one.
            cancellation = provider.Subscribe(this);
            Console.WriteLine("{0} subscribed", this.name);
            Console.WriteLine();
        }

        /// <summary>
        /// Observer can unsubscribe from input channel and not listen anymore.
        /// </summary>
        public virtual void Unsubscribe()
        {
            // Throws NullReferenceException if called before Subscribe, because cancellation is
            // still null.
            cancellation.Dispose();
            infos.Clear();
            Console.WriteLine("{0} unsubscribed", this.name);
            Console.WriteLine();
        }
    }
}
