using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.ClisModel;
using System;
using System.Collections.Generic;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    /// <summary>
    /// Export definition for a multi-selection of tests: eleven fixed column captions, with each
    /// row cut to its first eleven values.
    /// </summary>
    public class ExportTestMultiSelection : IExportDefinitionService
    {
        private string[] header;
        public string[] Header
        {
            get
            {
                // The caption array is built once on first read and the same instance is returned
                // afterwards.
                if (header==null)
                {
                    header = new string[]
                  {
                      "Test Id",
                      "Test date",
                      "Chip Type",
                      "Validation",
                      "Call Rate",
                      "Plate",
                      "Well",
                      "Sentrix",
                      "Sentrix Position",
                      "Send",
                      "Note"
                    };
                }
                return header;
            }
        }

        public string[] SelectData(string[] fullRow)
        {
            // The length matches the eleven captions in Header. Test.ToTable holds the sample's lab
            // number after the test id, which this export leaves out, so fullRow must hold at least
            // twelve values or the copy throws.
            string[] currentRow = new string[11];
            for (int i = 0; i < currentRow.Length; i++)
            {
                currentRow[i] = fullRow[i == 0 ? 0 : i + 1];
            }

            return currentRow;
        }
        public Dictionary<int, string> Sections
        {
            get
            {
                // This export defines no sections.
                return null;
            }
        }

    }
}
