/*
 * Declares a DataProcesor subclass whose empty constructor assigns no processing function.
 */
using System.Windows;
using System.Windows.Media.Media3D;
using CsvHelper;

namespace VELRATOR.IOModuleProject.Csv.Import
{
    public class WordFrequencyCounter : DataProcesor
    {
       public WordFrequencyCounter()
        { 
           
        }
    }
}
