/*
 * Gets the column order for a test CSV import from a stored mapping that is looked up for the
 * current Step. The test-file part of that mapping is deserialized into an int array, which is
 * cached in a field after the first successful read. Any exception is shown in a message box, and
 * null is returned.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.ComponentModel.DataAnnotations.Schema;
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class TestImportFromCsv : AImportFormat
    {
        [NotMapped]
        private int[] sequence = null;

        public override int[] SequenceInFile
        {
            get
            {
                try
                {
                    if (sequence is null)
                    {
                        MappingCsv mapping = default;
                        mapping = AImportFormat.GetMapping(mapping, Step, StringResources.Default);

                        // Returning here leaves the field null, so the next read tries the lookup
                        // again.
                        if (mapping is null)
                            return null;

                        ObservableCollection<int> oc = AImportFormat.Deserialization(mapping.TestFile);
                        sequence = oc.ToArray();
                    }

                    return sequence;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                    return null;
                }
            }
        }
    }
}
