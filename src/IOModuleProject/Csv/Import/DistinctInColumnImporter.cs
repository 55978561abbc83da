/*
 * Reads a CSV like SimpleImporter, but first picks a fixed list of DistinctValuesList processors
 * according to Step. Each processor gets one integer, and each call to ConfigureProcesor replaces
 * the whole Procesors list.
 */
using VELRATOR.IOModuleProject.Csv;
using System.Collections.Generic;
using System.Security.AccessControl;

namespace VELRATOR.IOModuleProject.Csv.Import
{
    public class DistinctInColumnImporter : SimpleImporter
    {
        /// <summary>
        /// Only the values 0 to 3 are handled; any other value leaves Procesors as it was.
        /// </summary>
        public int Step { get; set; }
        public DistinctInColumnImporter()
        {
        }

        /// <summary>
        /// Reads Step when it runs, so Step must be set before this is called.
        /// </summary>
        public override void ConfigureProcesor()
        {
            // Step 0 builds six processors and step 1 builds three. Steps 2 and 3 reuse 10 and 4
            // from step 0.
            if (Step == 0)
            {
                this.Procesors = new List<DataProcesor>{  new DistinctValuesList(17),
                                                        new DistinctValuesList(18),
                                                        new DistinctValuesList(28),
                                                        new DistinctValuesList(4),
                                                        new DistinctValuesList(7),
                                                        new DistinctValuesList(10) };

            }
            else if (Step == 1)
            {
                this.Procesors = new List<DataProcesor> { new DistinctValuesList(8),
                                                        new DistinctValuesList(6),
                                                        new DistinctValuesList(16) };
            }
            else if (Step == 2)
            {
                this.Procesors = new List<DataProcesor> { new DistinctValuesList(10) };

            }
            else if (Step == 3)
            {
                this.Procesors = new List<DataProcesor> {new DistinctValuesList(4),
                                                         new DistinctValuesList(0) };

            }
        }
    }

}
