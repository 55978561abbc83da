/*
 * Adds typed Animal, Sample and Test properties on top of the generic parent/child/grandchild
 * slots. Each is routed to whichever slot's type parameter carries that type name. Setters write
 * through to the generic slot, which fires the base class refresh chain, and then raise their own
 * notification. Getters read back from the slots, ignoring the private backing fields.
 * LoadSelection uses the ids saved by SaveSelection to find matching objects in the current
 * collections and reassigns them through the typed setters. It supports the three arrangements
 * where Animal, Sample or Test is the parent.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Mvvm;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public abstract class GenericSelectionServiceDataFeedAbstract<P, S, T> : GenericSelectionServiceRefreshAbstract<P, S, T> where P : class where S : class where T : class
    {
        #region Variables

        /// <summary>
        /// Variable declaration for Animal. 
        /// </summary>
        Animal animal;

        /// <summary>
        /// Variable declaration for Sample. 
        /// </summary>
        Sample sample;
        
        /// <summary>
        /// Variable declaration for Test. 
        /// </summary>
        Test test;

        #endregion

        #region Properties

        /// <summary>
        /// Selected Animal.
        /// </summary>
        public Animal SelectedAnimal
        {
            get { return this.ReturnType<Animal>(); }
            set
            {
                // SetType runs first, so the generic slot, and the refresh its change triggers, is
                // updated before SelectedAnimal's own notification is raised. The backing field
                // exists only to drive that notification.
                SetType<Animal>(value);
                SetProperty(ref animal, value);
            }
        }

        /// <summary>
        /// Selected Sample.
        /// </summary>
        public Sample SelectedSample
        {
            get { return this.ReturnType<Sample>(); }
            set
            {
                SetType<Sample>(value);
                SetProperty(ref sample, value);
            }
        }

        /// <summary>
        /// Get and Set Selected Test
        /// </summary>
        public Test SelectedTest
        {
            get { return this.ReturnType<Test>(); }
            set
            {
                SetType<Test>(value);
                SetProperty(ref test, value);
            }
        }

        #endregion

        #region Constructor

        public GenericSelectionServiceDataFeedAbstract(IGenericModelService<P, S, T> model, ISharedScaffoldingService sharedScaffoldingService) : base(model, sharedScaffoldingService) { }

        #endregion

        #region Basic Key

        void SetType<G>(G obj)
        {
            // Types are compared by simple Name, not by Type identity. A value whose type name
            // matches none of P, S or T is not stored in any slot.
            if (typeof(P).Name == typeof(G).Name) SelectedParent = (P)(object)obj;
            if (typeof(S).Name == typeof(G).Name) SelectedChild = (S)(object)obj;
            if (typeof(T).Name == typeof(G).Name) SelectedGrandChild = (T)(object)obj;
        }

        T0 ReturnType<T0>()
        {
            // The is test is false for null, so empty slots are skipped. The first slot holding a
            // T0 wins, and null is returned when none does.
            if (SelectedParent is T0) return (T0)(object)SelectedParent;
            else if (SelectedChild is T0) return (T0)(object)SelectedChild;
            else if (SelectedGrandChild is T0) return (T0)(object)SelectedGrandChild;
            return default(T0);
        }

        #endregion

        #region Load Selection

        /// <summary>
        /// Lookups use the collections as they are before any assignment below. For example, s
        /// comes from the child collection filled for the previously selected parent. If p is not
        /// found, nothing is changed.
        /// </summary>
        public void LoadSelection()
        {
            P p = FirstParent();
            S s = FirstChild();
            T t = FirstGrandChild();

            if (p != null)
            {
                // With P = Animal, as in AnimalGenericSelectionService, p goes to SelectedAnimal
                // and SetType routes it back into SelectedParent. Sample and Test follow in child
                // and grandchild order.
                if (typeof(P) == typeof(Animal))
                {
                    SelectedAnimal = (Animal)(object)p;
                    SelectedSample = (Sample)(object)s;
                    SelectedTest = (Test)(object)t;
                }
                else if (typeof(P) == typeof(Sample))
                {
                    // This branch assumes that when Sample is the parent, the child type is Test
                    // and the grandchild type is Animal. A null t or s casts to null and clears
                    // that selection.
                    SelectedAnimal = (Animal)(object)t;
                    SelectedSample = (Sample)(object)p;
                    SelectedTest = (Test)(object)s;
                }
                else if (typeof(P) == typeof(Test))
                {
                    SelectedAnimal = (Animal)(object)t;
                    SelectedSample = (Sample)(object)s;
                    SelectedTest = (Test)(object)p;
                }               
            }
        }

        #endregion
    }
}
