/*
 * Sets sample and test statuses from measured values. A sample with no DNA concentration is new.
 * One with a concentration is isolated, and it is promoted to tested when IsTested is true after
 * its tests are evaluated. A test passes only above a 0.97 call rate, and a pass marks its sample
 * as tested.
 */
using System.Linq;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class DefaultStatusService:IStatusService
    {
        protected IDictionariesService dictionariesService;

        public DefaultStatusService(IDictionariesService dictionariesService)
        {

            this.dictionariesService = dictionariesService;
        }
       



        public void CalculateSampleStatus(Sample sample)
        {
			if (sample == null) return;


            
            if (sample.DNAConcentration.HasValue)
            {
                // FirstOrDefault(...).Id throws NullReferenceException if the status dictionary
                // lacks the named entry.
                sample.SampleStatusId = dictionariesService.SampleStatus.FirstOrDefault(s => s.Name == Sample.Headers.Status.IsolatedSample).Id;
                if (sample.Tests != null && sample.Tests.Count > 0)
                {
                    foreach (var item in sample.Tests)
                    {
                        CalculateTestStatus(item);
                    }
                    // IsTested is only ever set to true here, never cleared. A sample already
                    // flagged tested keeps the tested status even if none of its current tests
                    // pass.
                    if (sample.IsTested.HasValue && sample.IsTested.Value)
                    {
                        sample.SampleStatusId = dictionariesService.SampleStatus.FirstOrDefault(s => s.Name == Sample.Headers.Status.TestedSample).Id;
                    }
                    
                    
                }
            }
            else
            {
                sample.SampleStatusId = dictionariesService.SampleStatus.FirstOrDefault(s => s.Name == Sample.Headers.Status.NewSample).Id;
           
            }
            
        }




        public void CalculateTestStatus(Test test)
        {
			if (test == null) return;


            

            // Strictly greater: 0.98 passes, while exactly 0.97 fails. A null call rate also
            // fails.
            if (test.CallRate > 0.97 && test.CallRate != null)
            {
                test.IsOk = true;
                // Requires test.Sample to be loaded, otherwise this throws.
                test.Sample.IsTested = true;
            }
            else
            {
                test.IsOk = false;
            }

        }
    }
}
