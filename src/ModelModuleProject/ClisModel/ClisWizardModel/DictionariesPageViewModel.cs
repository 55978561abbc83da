using System;
using System.Collections.ObjectModel;
using System.Linq;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.ModelModuleProject.ClisModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel
{
    /// <summary>
    /// Wizard step that computes lookup-list conflicts (sex, race, breeder and sample lists)
    /// between the file and the database.
    /// </summary>
    public class DictionariesPageViewModel : WizardStepViewModelBase<ClisWizardModel>
    {

        public DictionariesPageViewModel(ClisWizardModel model):
            base(model)
        {
            // Starts with done at -1 so the page is not valid before PrepareForNext has run.
            ResetCounters();

            SetColumnsToBind();
        }

        private void SetColumnsToBind()
        {
            // Each grid shows the same row type, with the file value in FromFile and the linked
            // database value in FromDb; only the headers differ.
            SexColumnCollection =
                new ObservableCollection<System.Windows.Controls.DataGridColumn>
                {
                    new DataGridTextColumn
                     {
                        Header = "Sex dictionaries in File",
                        Binding = new Binding("FromFile"),
                     },
                   new DataGridTextColumn
                    {
                     Header = "Sex dictionaries in Db",
                     Binding = new Binding("FromDb"),
                    }
                };
            RaceColumnCollection =
                new ObservableCollection<System.Windows.Controls.DataGridColumn>
                {
                    new DataGridTextColumn
                     {
                        Header = "Race dictionaries in File",
                        Binding = new Binding("FromFile"),
                     },
                   new DataGridTextColumn
                    {
                     Header = "Race dictionaries in Db",
                     Binding = new Binding("FromDb"),
                    }
                };
            BreederColumnCollection =
                new ObservableCollection<System.Windows.Controls.DataGridColumn>
                {
                    new DataGridTextColumn
                     {
                        Header = "Breeder dictionaries in File",
                        Binding = new Binding("FromFile"),
                     },
                   new DataGridTextColumn
                    {
                     Header = "Breeder dictionaries in Db",
                     Binding = new Binding("FromDb"),
                    }
                };

            

        }

        public ObservableCollection<System.Windows.Controls.DataGridColumn> SexColumnCollection { get; private set; }

        public ObservableCollection<System.Windows.Controls.DataGridColumn> RaceColumnCollection { get; private set; }

        public ObservableCollection<System.Windows.Controls.DataGridColumn> BreederColumnCollection { get; private set; }


        /// <summary>
        /// These three collections are never assigned here and stay null.
        /// </summary>
        public ObservableCollection<System.Windows.Controls.DataGridColumn> SampleTypeCollection { get; private set; }

        public ObservableCollection<System.Windows.Controls.DataGridColumn> SampleStatusCollection { get; private set; }

        public ObservableCollection<System.Windows.Controls.DataGridColumn> QuantityCollection { get; private set; }




        private void ResetCounters()
        {
            // Only done == 1 counts as finished; both 0 and -1 mean not ready.
            done = -1;

        }

        int done = 0;
        /// <summary>
        /// Next is allowed only after PrepareForNext has finished and no dictionary conflicts
        /// remain.
        /// </summary>
        public override bool IsValid()
        {
            bool result = false;

            result = BusinessObject.DictErrors == 0 && done == 1;

            return result;
        }

        /// <summary>
        /// async void: the wizard cannot await this, so IsValid stays false until the conflict
        /// check finishes and done is set.
        /// </summary>
        public override async void PrepareForNext()
        {
            DisplayName = "Dictionaries";
            // Resets done first, so Next stays blocked while this runs again.
            ResetCounters();
            BusinessObject.IsBusy = true;
            try
            {

            // -- dictionaries prolog
            if (BusinessObject.ImportStep == 0 && BusinessObject.PageNr == 6)   // -- dicts: from File to Db || after test dict were confirmed (PageNr == 1))
            {

                // -- Save dialog data
                BusinessObject.SaveTestMapping();

                // -- dicts col0 : checked dicts in File, col2: linked entry in db
                await BusinessObject.AnimalDictionariesConflicts();
            }

            else if (BusinessObject.ImportStep == 0 && BusinessObject.PageNr == 7)   // -- dicts: from File to Db || after test dict were confirmed (PageNr == 1))
            {


                // -- dicts col0 : checked dicts in File, col2: linked entry in db
                await BusinessObject.SampleDictionariesConflicts();
            }
            else if (BusinessObject.ImportStep == 1 && BusinessObject.PageNr == 5) // -- dicts: from Db to Sample
            {

                // -- Save dialog data
                BusinessObject.SaveTestMapping();

                // -- dicts col0 : checked dicts in Db, col2: linked dicts of Animal
                await BusinessObject.AnimalDictionariesConflicts();

            }

            else if (BusinessObject.ImportStep == 2 && BusinessObject.PageNr == 3)   // -- sample-dicts from File to Db 
            {
                // -- Save dialog data
                BusinessObject.SaveSampleMapping();

                // -- dicts col0 : checked dicts in File, col2: linked entry in db
                await BusinessObject.SampleDictionariesConflicts();

            }
            else if (BusinessObject.ImportStep == 3 && BusinessObject.PageNr == 5) // -- sample-dicts: from Db editdialog to Sample
            {

                // -- Save dialog data
                BusinessObject.SaveTestMapping();

                // -- dicts col0 : checked dicts in Db, col2: linked dicts of Animal
                await BusinessObject.AnimalDictionariesConflicts();

            }
            // -- dictionaries epilog
            done = 1;
            }
            catch (Exception ex)
            {
                // done is left unset, so the page stays invalid after a failed check.
                MessageBox.Show(ex.ToString());
            }
            finally
            {
            // Commands are refreshed after done changes, so Next is re-checked against the new
            // state.
            InvalidateCommandsOnUI();
            // Cleared in every case, so the page never stays busy.
            BusinessObject.IsBusy = false;
            }
        }

        public override void PrepareForPrevious()
        {
            return;
        }
    }
}
