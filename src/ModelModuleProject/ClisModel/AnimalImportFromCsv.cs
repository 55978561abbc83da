/*
 * Provides the column order for a CSV animal import, read from a stored MappingCsv on first
 * request and cached in sequence. Later reads return the cached array. When no mapping is found
 * the getter returns null without caching, so the next read tries again. Any exception is shown in
 * a message box and also yields null.
 */
using VELRATOR.ModelModuleProject.CommonModel;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Windows;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class AnimalImportFromCsv : AImportFormat
    {
        [NotMapped]
        private int[] sequence;

        public override int[] SequenceInFile
        {
            get
            {
                try
                {
                    if (sequence == null)
                    {
                        MappingCsv mapping = null;
                        mapping = GetMapping(mapping, Step, StringResources.Default);
                        if (mapping == null)
                            return null;
                        // The mapping's AnimalFile text is turned into a list of column indexes.
                        ObservableCollection<int> list = Deserialization(mapping.AnimalFile);
                        sequence = list.ToArray();
                    }
                    return sequence;
                } catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                    return null;
                }
            }
        }
    }
}
