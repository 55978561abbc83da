// Kept out of the build (Compile Remove): members that another Sample piece also declares.
// RefreshSampleUI, DeleteSample and DeleteSamplesTests moved here from Sample.Interactions.cs
// (Sample.CommandHandlers.cs and Sample.UpdateDelete.cs hold the forms that run the refresh
// targets, delete the tests and log); SampleByIdAsync moved here from Sample.FilterAndStatus.cs
// (Sample.Upsert.cs holds the same query, commented).
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using VELRATOR.IOModuleProject;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public partial class Sample
    {
        /// <summary>
        /// Opens its own context and reads the first status label, which throws if there are none.
        /// It clears the sample's Animal. For each test, it copies the Animal and TestType ids into
        /// their foreign-key properties before nulling the navigation objects. The sample then
        /// reaches DeleteItem carrying only ids, not referenced entities. The method has no await,
        /// so it runs to completion before returning its task.
        /// </summary>
        private async static System.Threading.Tasks.Task DeleteSamplesTests(Sample obj, IDbService dal)
        {
            using (ClisCtx ctx = new ClisCtx())
            {
                var newLabCodes = new List<LabCode>();
                string statusLabel = ctx.StatusLabels.First().Label;
                #region Reset Id navigation

                // The sample's AnimalId is left as it was; only the navigation object is cleared.
                obj.Animal = null;
                foreach (var test in obj.Tests)
                {
                    #region Reset Id navigation             
                    if (test.Animal != null)
                    {
                        test.AnimalId = test.Animal.Id;
                        test.Animal = null;
                    }
                    if (test.TestType != null)
                    {
                        test.TestTypeId = test.TestType.Id;
                        test.TestType = null;
                    }
                    #endregion Reset Id navigation   
                }

                #endregion Reset Id navigation
                dal.DeleteItem<Sample>(ctx, obj);
            }

        }
        /// <summary>
        /// Does the same as DeleteSamplesTests, but for the sample's own lookups. Each non-null
        /// SampleType, SampleStatus, Quantity and IzolatQuantity has its Id copied into the
        /// matching foreign key and is then set to null. A navigation that is already null keeps
        /// its existing foreign key.
        /// </summary>
        private async static System.Threading.Tasks.Task DeleteSample(Sample obj, IDbService dal)
        {
            using (ClisCtx ctx = new ClisCtx())
            {
                var newLabCodes = new List<LabCode>();
                string statusLabel = ctx.StatusLabels.First().Label;
                #region Reset Id navigation
                if (obj.SampleType != null)
                {
                    obj.SampleTypeId = obj.SampleType.Id;
                    obj.SampleType = null;
                }
                if (obj.SampleStatus != null)
                {
                    obj.SampleStatusId = obj.SampleStatus.Id;
                    obj.SampleStatus = null;
                }

                if (obj.Quantity != null)
                {
                    obj.QuantityId = obj.Quantity.Id;
                    obj.Quantity = null;
                }
                if (obj.IzolatQuantity != null)
                {
                    obj.IzolatQuantityId = obj.IzolatQuantity.Id;
                    obj.IzolatQuantity = null;
                }
                #endregion Reset Id navigation
                dal.DeleteItem<Sample>(ctx, obj);


            }

        }
        /// <summary>
        /// Opens a context and reads the first status label before branching, so it throws when the
        /// table is empty. Index 0 shows a notice and then asks a yes/no question about creating
        /// lab codes. Index 1 reports an update, and index 2 reports a deletion. Any other index
        /// shows nothing.
        /// </summary>
        private async static System.Threading.Tasks.Task RefreshSampleUI(int cmdIndex)
        {
            bool canceled = false;
            using (ClisCtx ctx = new ClisCtx())
            {
                var newLabCodes = new List<LabCode>();
                string statusLabel = ctx.StatusLabels.First().Label;
                switch (cmdIndex)
                {
                    case 0:

                        MessageBox.Show("The sample");
                        var questionNewSample = System.Windows.MessageBox.Show("The database was successfully updated with the newly created sample. Create some labcodes?", "New sample", MessageBoxButton.YesNo);
                        // A No answer, or a Cancel result, sets canceled. A Yes answer leaves it
                        // false.
                        if (questionNewSample == MessageBoxResult.Cancel || questionNewSample == MessageBoxResult.No)
                        {
                            canceled = true;
                        }
                        break;
                    case 1:
                        MessageBox.Show("The sample was updated");
                        break;
                    case 2:
                        MessageBox.Show("The database was successfully updated. The sample was deleted");
                        break;

                }
            }


        }
        /// <summary>
        /// Despite its name, this matches on LabNr rather than Id. It returns the first sample with
        /// this instance's LabNr, or null if there is none, read through a new context.
        /// </summary>
        public async Task<Sample> SampleByIdAsync()
        {
            using (var ctx = new ClisCtx())
            {
                return await ctx.Samples.Where(o => o.LabNr == this.LabNr).FirstOrDefaultAsync();
            }
        }
    }
}
