using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VELRATOR.ModelModuleProject.ShapesModel;
using VELRATOR.ServicesModuleProject.Serialization;

namespace Shapes
{
    public class InitialDataSingleton
    {
        private static readonly object syncLock = new object();
        private static InitialDataSingleton instance; // // (1) we need two additional steps to create Singleton -
        //static field to store thread-safe lazily initialized instance of Singleton class

        //tworzenie wielopoziomowych Generic Collections
        //zbiory tworzone z generic shapes List<Shape> z których tworzę List<Lista shapes>
        public List<Shape> shapes = new List<Shape>(); //tu wprowadzam moje shapes zdeserializowane

        public List<List<Shape>> groups = new List<List<Shape>>();

        #region singleton

        public List<Shape> circles
        {
            get
            {
                // Each getter builds a new filtered list on every read, so changes to the returned
                // list do not reach shapes; Physic circles here, Logic circles under sinks.
                return shapes.Where(shape => shape.context == UseContext.Physic && shape is Circle).ToList();
            }
        }

        public List<Shape> polygons
        {
            get
            {
                return shapes.Where(shape => shape is Line && shape.context == UseContext.Physic).ToList();
            }
        }

        public List<Shape> sinks
        {
            get
            {
                return shapes.Where(shape => shape.context == UseContext.Logic && shape is Circle).ToList();
            }
        }


        #endregion

        /// <summary>
        /// Stays null until a caller assigns it through VectorAnalitics; nothing here creates it.
        /// </summary>
        BlockingCollection<Shape> vectorAnalitics = null;

        /// <summary>
        /// Protected so callers go through Instance(); on a failed load the error is shown and
        /// shapes stays the empty list from its initializer, so the filters below return empty
        /// lists instead of throwing.
        /// </summary>
        protected InitialDataSingleton()
        {
            try
            {
                shapes = DataSerialization
                               .Deserialize<List<Shape>>("PoolShapes.xml");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Deserializacja PoolShapes.xml nie powiodła się sprawdź czy plik znajduje się w folderze programu" + Environment.NewLine + ex.ToString());

            }
        }

        public BlockingCollection<Shape> VectorAnalitics
        {
            get { return vectorAnalitics; }
            set { vectorAnalitics = value; }
        }

        public static InitialDataSingleton Instance()
        // // (2) so we can access singleton instance through a static method.

        {
            // Unlocked first check skips the lock once the instance exists; the second check
            // inside the lock stops two threads that both saw null from each building one.
            if (instance == null) // // (3) BTW this null check is called double-check, an optimization technique used for thread-safe singletons

            {
                lock (syncLock) // // (4) to be thread-safe, we need to create synchronization object and lock the block of code that instantiates singleton during its first access
                {
                    if (instance == null)  // to tworzy thread safe dostęp do shared object
                    {
                        instance = new InitialDataSingleton();
                    }
                }

            }

            return instance; // // always returns the instance
        }


    }
}
