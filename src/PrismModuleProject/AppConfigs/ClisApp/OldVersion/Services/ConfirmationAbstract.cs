/*
 * Base class for Prism confirmation dialogs that edit an animal, a sample and a test. The working
 * Animal, Sample and Test objects and their ids are not stored here. They are forwarded to the
 * validation service, so the dialog bindings and validation share one copy, and each setter raises
 * PropertyChanged. The *Original properties are separate references kept locally. Choosing a sex
 * maps the enum to a dictionary entry by name and writes it to the animal and the validation
 * service. SetSex goes the other way, deriving the enum from the animal's current sex.
 */
using System.ComponentModel;
using System.Linq;
using Prism.Interactivity.InteractionRequest;
using Unity;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using ClisModel = VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public abstract class ConfirmationAbstract : Confirmation, INotifyPropertyChanged
    {
        protected IUnityContainer container;
        protected ISelectionGenericNonGenericBridge selection;
        protected IDictionariesService dictionariesService;
        protected ISharedScaffoldingService sharedScaffoldingService;
        protected IHeaderService headersService;
        protected ILabDialogValidationService validationService;
        /// <summary>
        /// Backing value for the dialog's sex choice; None means nothing is chosen.
        /// </summary>
        private SexEnum sexSelection;
        private Animal animalOriginal;
        private Sample sampleOriginal;
        private Test testOriginal;


        private IDictionariesService dictionariesServiceProp;
        /// <summary>
        /// Holds the same service as the protected dictionariesService field after construction,
        /// but can be replaced on its own; SexSelection reads the field, not this property.
        /// </summary>
        public IDictionariesService Dictionary
        {
            get { return dictionariesServiceProp; }
            set { dictionariesServiceProp = value; }
        }

        public SexEnum SexSelection
        {
            get
            {
                return sexSelection;
            }
            set
            {
                sexSelection = value;

                // The animal is updated only when it exists, a real sex is chosen and the service
                // is present; choosing None leaves Animal.Sex untouched but still raises the
                // event.
                if (Animal != null && sexSelection != SexEnum.None && dictionariesService != null)
                {
                    if (dictionariesService.Sexes != null)
                    {
                        // Matches an entry's Name against the enum name, e.g. SexEnum.M looks for
                        // "M"; if nothing matches, FirstOrDefault gives null and the animal gets a
                        // null sex.
                        Animal.Sex = dictionariesService.Sexes.FirstOrDefault(s => s.Name == sexSelection.ToString());
                        // Keeps the validation service's separate Sex value in step with the
                        // animal.
                        this.validationService.Sex = this.Animal.Sex;
                    }
                }

                OnPropertyChanged("SexSelection");
            }
        }



        public IHeaderService GridHeaders
        {
            get { return headersService; }
        }

        public ConfirmationAbstract(IUnityContainer container, ISelectionGenericNonGenericBridge selection, IDictionariesService dictionariesService, ISharedScaffoldingService sharedScaffoldingService, IHeaderService headersService, ILabDialogValidationService validationService)
        {
            this.container = container;
            this.selection = selection;
            this.dictionariesService = dictionariesService;
            this.sharedScaffoldingService = sharedScaffoldingService;
            this.headersService = headersService;
            this.validationService = validationService;

            this.Dictionary = dictionariesService;

            // Going through the property raises PropertyChanged; with None the dictionary lookup
            // is skipped. The setter reads Animal, which reads validationService, so that argument
            // must not be null.
            this.SexSelection = SexEnum.None;

            // Container has its own backing field, so it can later differ from the protected
            // container field.
            this.Container = container;
        }

        private IUnityContainer container2;
        public IUnityContainer Container
        {
            get => container2;
            set => container2 = value;
        }

        public ILabDialogValidationService Validation
        {
            get { return validationService; }
        }

        /// <summary>
        /// The originals are plain storage with no change notification, so bindings do not refresh
        /// when they are reassigned.
        /// </summary>
        public Animal AnimalOriginal
        {
            get
            {
                return animalOriginal;
            }
            set
            {
                animalOriginal = value;
            }
        }

        public Sample SampleOriginal
        {
            get
            {
                return sampleOriginal;
            }
            set
            {
                sampleOriginal = value;
            }
        }

        public Test TestOriginal
        {
            get
            {
                return testOriginal;
            }
            set
            {
                testOriginal = value;
            }
        }

        /// <summary>
        /// Reads and writes go straight to the validation service, so the value seen here is
        /// whatever that service currently holds.
        /// </summary>
        public Animal Animal
        {
            get
            {
                return this.validationService.Animal;
            }
            set
            {
                this.validationService.Animal = value;

                OnPropertyChanged("Animal");
            }
        }
        public string AnimalId
        {
            get
            {
                return this.validationService.AnimalId;
            }
            set
            {
                this.validationService.AnimalId = value;

                OnPropertyChanged("AnimalId");
            }
        }

        public Sample Sample
        {
            get
            {
                return this.validationService.Sample;
            }
            set
            {
                this.validationService.Sample = value;

                OnPropertyChanged("Sample");
            }
        }
        public string SampleId
        {
            get
            {
                return this.validationService.SampleId;
            }
            set
            {
                this.validationService.SampleId = value;

                OnPropertyChanged("SampleId");
            }
        }

        public Test Test
        {
            get
            {
                return this.validationService.Test;
            }
            set
            {
                this.validationService.Test = value;

                OnPropertyChanged("Test");
            }
        }

        public string TestId
        {
            get
            {
                return validationService.TestId;
            }
            set
            {
                validationService.TestId = value;

                OnPropertyChanged("TestId");
            }
        }



        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate first means a subscriber removed after the null check cannot
            // cause a call on null.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));

            }
        }

        /// <summary>
        /// Requires Animal to be non-null. Any sex name other than "M" maps to F, and setting
        /// SexSelection then looks up that enum's name in the dictionary and writes the entry back
        /// to the animal.
        /// </summary>
        protected void SetSex()
        {
            if (Animal.Sex != null)
            {
                if (Animal.Sex.Name == "M")
                {
                    this.SexSelection = SexEnum.M;
                }
                else
                {
                    this.SexSelection = SexEnum.F;
                }
            }
            else
            {
                // A missing sex clears the selection; the animal's sex stays null.
                this.SexSelection = SexEnum.None;
            }
        }

    }

}
