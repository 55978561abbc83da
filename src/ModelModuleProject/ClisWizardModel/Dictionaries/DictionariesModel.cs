/*
 * Wizard page model that collects new race and breeder names typed by the user, shows them as
 * summary text and writes them to the database in one save. Typed names pass through two commands
 * into the NewRaces and NewBreeders collections. Any change to either collection clears the cached
 * summary, so the next read of Summary rebuilds it. SaveToDb adds both collections to a fresh
 * ClisCtx and saves once. The constructor also starts Animal's AddAllAsync and GetAllAsync, wraps
 * each returned task in a NotifyTaskCompletion, and sends their property changes to the two
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Input;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using System.Collections.ObjectModel;
using System.Windows;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Interfaces;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.CommonModel;


namespace VELRATOR.ModelModuleProject.ClisWizardModel.Dictionaries
{
    public class DictionariesModel : BindableBase, IWizardBusinessObject
    {
        #region IWizardBusinessObject 
        private Int32 pageNr;
        public Int32 PageNr
        {
            get
            {
                return pageNr;
            }
            set
            {
                pageNr = value;
            }
        }

        public String DisplayName { get; set; }
        #endregion

        // notification handler
        private void AnimalDictAddDone(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Result")
            {
            }
        }

        private void AnimalDictGetDone(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Result")
            {
            }
        }

        /// <summary>
        /// Holds the task that Animal.AddAllAsync starts in the constructor; only this class can
        /// replace it.
        /// </summary>
        public NotifyTaskCompletion<String> AnimalDictionariesAdd
        {
            get;
            private set;
        }

        public NotifyTaskCompletion<String> AnimalDictionariesGet
        {
            get;
            private set;
        }

        #region Model 
        private Animal animal;
        public Animal Animal
        {
            get
            {
                return animal;
            }
            set
            {
                SetProperty(ref animal, value);
            }
        }
        #endregion

        #region New Model 
        private ObservableCollection<Race> newRaces;
        /// <summary>
        /// There is no setter, so callers can change the collection's contents but not swap the
        /// collection, and the CollectionChanged handler attached in the constructor stays in
        /// effect.
        /// </summary>
        public ObservableCollection<Race> NewRaces
        {
            get
            {
                return newRaces;
            }
        }

        private String newRaceName;
        public String NewRaceName
        {
            get
            {
                return newRaceName;
            }
            set
            {
                this.SetProperty(ref newRaceName, value);
            }
        }

        public ICommand QueryNewRaceCmd
        {
            get;
            set;
        }

        /// <summary>
        /// Runs from QueryNewRaceCmd. A null name is ignored, but an empty string is not null, so
        /// it would be added as a race with an empty Name.
        /// </summary>
        private void HandleNewRaceName()
        {
            if (NewRaceName != null)
            {
                NewRaces.Add(new Race
                {
                    Name = this.NewRaceName
                });
                // Clearing through the property raises a change notification, so the bound input
                // is emptied for the next name; the Add above has already reset the summary cache.
                NewRaceName = null;
            }
        }


        private ObservableCollection<Breeder> newBreeders;
        public ObservableCollection<Breeder> NewBreeders
        {
            get
            {
                return newBreeders;
            }
        }

        private String newBreederName;
        public String NewBreederName
        {
            get
            {
                return newBreederName;
            }
            set
            {
                this.SetProperty(ref newBreederName, value);
            }
        }

        public ICommand QueryNewBreederCmd
        {
            get;
            set;
        }

        /// <summary>
        /// Runs from QueryNewBreederCmd and follows the same rule as the race handler: null is
        /// skipped, any other string becomes a Breeder with only Name set.
        /// </summary>
        private void HandleNewBreederName()
        {
            if (NewBreederName != null)
            {
                NewBreeders.Add(new Breeder
                {
                    Name = this.NewBreederName
                });
                NewBreederName = null;
            }
        }

        private String summary;
        public String Summary
        {
            get
            {
                // The text is built on first read and then cached until races or breeders change.
                if (summary == null)
                {
                    StringBuilder builder = new StringBuilder();
                    // For example, with one race A and no breeders the result is a newline,
                    // "Summary", a newline, then "Race A will be added to Races Dictionary" and a
                    // final newline.
                    builder.AppendFormat("{0}Summary{0}", Environment.NewLine);

                    foreach (var race in NewRaces)
                    {
                        builder.AppendFormat("Race {0} will be added to Races Dictionary{1}", race.Name, Environment.NewLine);
                    }

                    foreach (var breeder in NewBreeders)
                    {
                        builder.AppendFormat("Breeder {0} will be added to Breeder Dictionary{1}", breeder.Name, Environment.NewLine);
                    }

                    // The cached text is reused on later reads until a CollectionChanged handler
                    // sets the field back to null.
                    summary = builder.ToString();
                }
                return summary;
            }
        }

        /// <summary>
        /// Every item in both collections is added to a new context and committed by a single
        /// SaveChanges. The collections themselves are left as they are afterwards.
        /// </summary>
        public void SaveToDb()
        {
            using (var ctx = new ClisCtx())
            {
                ctx.Races.AddRange(NewRaces);
                ctx.Breeders.AddRange(NewBreeders);

                ctx.SaveChanges();
            }
        }
        #endregion

        public DictionariesModel()
        {
            // Animal is assigned first because both dictionary tasks below are started on this
            // instance.
            Animal = new Animal();
            newRaces = new ObservableCollection<Race>();
            newBreeders = new ObservableCollection<Breeder>(); ;
            // Any add, remove or reset on either list drops the cached text, so Summary always
            // reflects the current entries.
            newRaces.CollectionChanged += (s, e) => summary = null;
            newBreeders.CollectionChanged += (s, e) => summary = null;

            QueryNewRaceCmd = new DelegateCommand(HandleNewRaceName);
            QueryNewBreederCmd = new DelegateCommand(HandleNewBreederName);

            // dictionaries query/add requests
            AnimalDictionariesAdd = new NotifyTaskCompletion<String>(Animal.AddAllAsync());
            AnimalDictionariesAdd.PropertyChanged += AnimalDictAddDone;

            AnimalDictionariesGet = new NotifyTaskCompletion<String>(Animal.GetAllAsync());
            AnimalDictionariesGet.PropertyChanged += AnimalDictGetDone;

            // VisitedPages starts empty. Counters is not set here and stays null until a caller
            // assigns it.
            VisitedPages = new List<Int32>();
        }


        public void Cancel()
        {
        }

        public void Dispose()
        {
        }

        #region IBesinessObject
        public List<Int32> VisitedPages
        {
            get;
            set;
        }

        public bool IsBusy
        {
            get;
            set;
        }

        public Counters Counters
        {
            get;
            set;
        }
        #endregion
    }
}
