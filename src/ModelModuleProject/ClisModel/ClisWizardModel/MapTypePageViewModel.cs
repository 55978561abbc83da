/*
 * Drives a column-mapping wizard page whose work depends on two values read from the shared
 * ClisWizardModel: ImportStep chooses the route and PageNr chooses the point along it. Going
 * forward, the page saves the mapping just finished and then resets and initialises the next
 * mapping (animal, then sample, then test). It also sets a matching DisplayName. Going back, it
 * saves or re-initialises a mapping. IsValid checks that the current mapping has columns on both
 * sides and at least one assignment.
 */
using System;
using System.Linq;
using System.Windows;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;

namespace VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel
{
    public class MapTypePageViewModel : WizardStepViewModelBase<ClisWizardModel>
    {
        public MapTypePageViewModel( ClisWizardModel model ) : base( model ) { }

        /// <summary>
        /// On route 0, page 3 first merges files and loads the header, then starts the animal
        /// mapping. Pages 4 and 5 each save the previous mapping before preparing the next one, so
        /// page 4 stores the animal mapping and opens the sample mapping.
        /// </summary>
        private void PrepareModelStep0()
        {
            if (BusinessObject.PageNr == 3)
            {
                PrepareMerge();
                DisplayName = "Map Animal Type";
                PrepareAnimalMapping();
            }
            else if (BusinessObject.PageNr == 4)
            {
                DisplayName = "Map Sample Type";
                BusinessObject.SaveAnimalMapping();
                PrepareSampleMapping();
            }
            else if (BusinessObject.PageNr == 5)
            {
                DisplayName = "Map Test Type";
                BusinessObject.SaveSampleMapping();
                PrepareTestMapping();
            }
        }

        /// <summary>
        /// Route 1 follows the same sequence one page earlier and has no merge: page 2 reads the
        /// CSV header straight from FilePath before the animal mapping starts.
        /// </summary>
        private void PrepareModelStep1()
        {
            if (BusinessObject.PageNr == 2)
            {
                BusinessObject.LoadCsvHeader(BusinessObject.FilePath);
                DisplayName = "Map Animal Type";
                PrepareAnimalMapping();
            }
            else if (BusinessObject.PageNr == 3)
            {
                DisplayName = "Map Sample Type";
                BusinessObject.SaveAnimalMapping();
                PrepareSampleMapping();
            }
            else if (BusinessObject.PageNr == 4)
            {
                DisplayName = "Map Test Type";
                BusinessObject.SaveSampleMapping();
                PrepareTestMapping();
            }
        }

        /// <summary>
        /// Route 2 has a single sample mapping, prepared on page 2 after the header is loaded.
        /// </summary>
        private void PrepareModelStep2()
        {
            if (BusinessObject.PageNr == 2)
            {
                DisplayName = "Map Sample Type";
                BusinessObject.LoadCsvHeader(BusinessObject.FilePath);
                PrepareSampleMapping();
            }
        }

        /// <summary>
        /// Route 3 has a single test mapping, prepared on page 2 after the header is loaded.
        /// </summary>
        private void PrepareModelStep3()
        {
            if (BusinessObject.PageNr == 2)
            {
                DisplayName = "Map Test Type";
                BusinessObject.LoadCsvHeader(BusinessObject.FilePath);
                PrepareTestMapping();
            }
        }

        /// <summary>
        /// On route 0, page 3 saves the animal mapping. Pages 4 to 6 re-initialise the animal,
        /// sample or test mapping, which clears the assignments held for it.
        /// </summary>
        private void PreparePrevModelStep0()
        {
            if (BusinessObject.PageNr == 3)
            {
                BusinessObject.SaveAnimalMapping();
            }
            else if (BusinessObject.PageNr == 4)
            {
                PrepareAnimalMapping();
            }
            else if (BusinessObject.PageNr == 5)
            {
                PrepareSampleMapping();
            }
            else if (BusinessObject.PageNr == 6)
            {
                PrepareTestMapping();
            }
        }

        /// <summary>
        /// Route 1 handles the same cases as route 0, one page earlier: page 2 saves the animal
        /// mapping and pages 3 to 5 re-initialise a mapping.
        /// </summary>
        private void PreparePrevModelStep1()
        {
            if (BusinessObject.PageNr == 2)
            {
                BusinessObject.SaveAnimalMapping();
            }
            else if (BusinessObject.PageNr == 3)
            {
                PrepareAnimalMapping();
            }
            else if (BusinessObject.PageNr == 4)
            {
                PrepareSampleMapping();
            }
            else if (BusinessObject.PageNr == 5)
            {
                PrepareTestMapping();
            }
        }

        /// <summary>
        /// Only page 2 has an action here; it saves the sample mapping.
        /// </summary>
        private void PreparePrevModelStep2()
        {
            if (BusinessObject.PageNr == 2)
            {
                BusinessObject.SaveSampleMapping();
            }
        }

        /// <summary>
        /// Only page 2 has an action here; it saves the test mapping.
        /// </summary>
        private void PreparePrevModelStep3()
        {
            if (BusinessObject.PageNr == 2)
            {
                BusinessObject.SaveTestMapping();
            }
        }

        private void PrepareMerge()
        {
            BusinessObject.MergeCommand.Execute(null);
            // If the merge leaves MergedFilePath blank or whitespace, the header is read from the
            // original FilePath instead.
            string filePath = string.IsNullOrWhiteSpace(BusinessObject.MergedFilePath) ? BusinessObject.FilePath : BusinessObject.MergedFilePath;
            BusinessObject.LoadCsvHeader(filePath);
        }

        private void PrepareTestMapping()
        {
            // DbColumns and the assigned columns are cleared before initialising, so IsValid stays
            // false until the initialiser fills them again. The other two Prepare methods use the
            // same order.
            BusinessObject.DbColumns = null;
            BusinessObject.AssignedFileColumns.Clear();
            BusinessObject.InitializeTestMapping();
        }

        private void PrepareSampleMapping()
        {
            BusinessObject.DbColumns = null;
            BusinessObject.AssignedFileColumns.Clear();
            BusinessObject.InitializeSampleMapping();
        }

        private void PrepareAnimalMapping()
        {
            BusinessObject.DbColumns = null;
            BusinessObject.AssignedFileColumns.Clear();
            BusinessObject.InitializeAnimalMapping();
        }

        public override bool IsValid()
        {
            bool isValid = false;
            // All three collections must be non-null and non-empty. For example, a freshly
            // prepared mapping with no assigned file columns yet counts as invalid.
            isValid = BusinessObject.DbColumns != null && BusinessObject.DbColumns.Count() > 0
                && BusinessObject.FileColumns != null && BusinessObject.FileColumns.Count() > 0
                && BusinessObject.AssignedFileColumns != null && BusinessObject.AssignedFileColumns.Count() > 0;
            return isValid;
        }

        public override void PrepareForNext()
        {
            // Any exception from the preparation is shown in a message box as its full text and is
            // not rethrown. An ImportStep outside 0 to 3 does nothing.
            try
            {
                if (BusinessObject.ImportStep == 0)
                {
                    PrepareModelStep0();
                }
                else if (BusinessObject.ImportStep == 1)
                {
                    PrepareModelStep1();
                }
                else if (BusinessObject.ImportStep == 2)
                {
                    PrepareModelStep2();
                }
                else if (BusinessObject.ImportStep == 3)
                {
                    PrepareModelStep3();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        public override void PrepareForPrevious()
        {
            // Errors are handled the same way as in PrepareForNext.
            try
            {
                if (BusinessObject.ImportStep == 0)
                {
                    PreparePrevModelStep0();
                }
                else if (BusinessObject.ImportStep == 1)
                {
                    PreparePrevModelStep1();
                }
                else if (BusinessObject.ImportStep == 2)
                {
                    PreparePrevModelStep2();
                }
                else if (BusinessObject.ImportStep == 3)
                {
                    PreparePrevModelStep3();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
