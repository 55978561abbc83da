/*
 * Reads the column names from a CSV header and builds one reordered header list each for animal,
 * sample and test. Each list follows an index sequence from the database sequence service. Setting
 * Path, Delimiter or Step to a new value marks all three lists stale. Each header getter rebuilds
 * only its own list, and only when it is stale.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
   public class CsvHeaderSequenceService : ICsvHeaderSequenceService
   {
      #region fields
      private List<string> csvHeader;
      private IReadCsvHeaderService readHeaderService; 
      private IDbSequenceService dbSequenceService;

      private string path;
      private string delimiter;
      private int step;

      private ObservableCollection<string> animalHeader;
      private ObservableCollection<string> sampleHeader;
      private ObservableCollection<string> testHeader;
      #endregion

      #region cetrs/dtrs
      public CsvHeaderSequenceService(IDbSequenceService dbSequenceService, IReadCsvHeaderService readHeaderService)
      {
         this.dbSequenceService = dbSequenceService;
         this.readHeaderService = readHeaderService;
      } 
      #endregion
      #region private members
      /// <summary>
      /// The step is passed to the sequence service before any sequence is read, so the sequences
      /// match the current step. The file is read again on every call, so three stale getters read
      /// it three times.
      /// </summary>
      private void Initialize(string path, string delimiter, int step)
      {
         this.dbSequenceService.Step = step;
         this.csvHeader = readHeaderService.ReadCsvHeader(path, delimiter);
         // The placeholder inserted at index 0 shifts every column up by one. Example: header
         // "Id;Name" with sequence [2,0,1] gives "Name", placeholder, "Id".
         this.csvHeader.Insert(0, "Ignoruj Pole");
      }
      
      /// <summary>
      /// Each sequence value is used directly as an index into the header with the placeholder
      /// included. A value greater than the number of CSV columns throws
      /// ArgumentOutOfRangeException.
      /// </summary>
      private ObservableCollection<string> SequencedCsvHeader<T>(ObservableCollection<int> dbSequence)
      {
         var sequencedCsvHeader = new ObservableCollection<string>();
         foreach (var item in dbSequence)
         {
            sequencedCsvHeader.Add(this.csvHeader[item]);
         }
         return sequencedCsvHeader;
      }
      /// <summary>
      /// The flags start true, so the first read of each header loads it even if no property was
      /// set.
      /// </summary>
      private bool refreshAnimal = true;
      private bool refreshSample = true;
      private bool refreshTest = true;
      #endregion
      #region properties
      public string Path
      {
         get { return path; }
         set
         {
            // Assigning the same value keeps the cached headers, so only a real change forces the
            // file to be read again.
            if (path != value)
            {
               this.refreshAnimal = true;
               this.refreshSample = true;
               this.refreshTest = true;
            }
            path = value;
         }
      }
      public string Delimiter
      {
         get { return delimiter; }
         set
         {
            if (delimiter != value)
            {
               this.refreshAnimal = true;
               this.refreshSample = true;
               this.refreshTest = true;
            }
            delimiter = value;
         }
      }
      public int Step
      {
         get { return step; }
         set
         {
            if (step != value)
            {
               this.refreshAnimal = true;
               this.refreshSample = true;
               this.refreshTest = true;
            }
            step = value;
         }
      }
      public ObservableCollection<string> AnimalHeader
      {
         get
         {
            // Only this flag is cleared, so the sample and test headers stay stale on their own
            // until each of them is read.
            if (this.refreshAnimal)
            {
               this.Initialize(path, delimiter, step);
               this.animalHeader = SequencedCsvHeader<Animal>(this.dbSequenceService.AnimalSequence);
               this.refreshAnimal = false;
            }
            return this.animalHeader;
         }
      }
      public ObservableCollection<string> SampleHeader
      {
         get
         {
            if (this.refreshSample)
            {
               this.Initialize(path, delimiter, step);
               this.sampleHeader = SequencedCsvHeader<Animal>(this.dbSequenceService.SampleSequence);
               this.refreshSample = false;
            }
            return this.sampleHeader;
         }
      }

      public ObservableCollection<string> TestHeader
      {
         get
         {
            if (this.refreshTest)
            {
               this.Initialize(path, delimiter, step);
               this.testHeader = SequencedCsvHeader<Animal>(this.dbSequenceService.TestSequence);
               this.refreshTest = false;
            }
            return this.testHeader;
         }
      }
      #endregion
   }
}
