using System.Collections.ObjectModel;
using System.IO;
using VELRATOR.IOModuleProject;
using VELRATOR.ServicesModuleProject.Serialization;

namespace VELRATOR.ModelModuleProject
{
    /// <summary>
    /// Import definition of one entity: the file column of each field (1-based, 0 = none), and
    /// the delimiter and step that AImportType.Initialize writes here before reading.
    /// </summary>
    public abstract partial class AImportFormat : IImportDefinitionService
    {
        public abstract int[] SequenceInFile { get; }
        public char Delimiter { get; set; }
        public int Step { get; set; }

        /// <summary>
        /// Reads back a column order stored by SerializationService.SerializeToStream (the wizard's
        /// MappingCsv files). No stored order gives null.
        /// </summary>
        public static ObservableCollection<int> Deserialization(byte[] data)
        {
            if (data == null) return null;
            return (ObservableCollection<int>)new SerializationService(null).DeserializeFromStream(new MemoryStream(data));
        }
    }
}
