/*
 * Base view model that lets a user map the columns of a CSV file onto named import fields. It
 * keeps the file's header names, the user's chosen column for each field, and the positions of
 * those columns. Initialization reads the header of FilePath split by Delimiter, puts the ignore
 * entry first, and can restore an earlier selection from serialized bytes. Assignment pads or
 * trims the selection to the number of titles, records each title-to-column pair in Mapping, and
 * serializes either the names or their positions so a later initialization can restore them.
 * FilePath and Delimiter must be set before either initialization runs.
 */
using Unity;
using VELRATOR.ModelModuleProject.CommonModel.MVVM;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using VELRATOR.ServicesModuleProject.Serialization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
  public abstract class CsvMappingServiceAbstract : ViewModelAbstract
  {
    /// <summary>
    /// Keys are field titles and values are the chosen file column names; entries build up across
    /// assignments, and Reset does not clear them.
    /// </summary>
    private Dictionary<string, string> mapping;
    private string _filepath;
    private ObservableCollection<string> _fileColumns;
    private ObservableCollection<string> _assignedFileColumns;
    /// <summary>
    /// Positions into FileColumns, where 0 is the EmptyField entry.
    /// </summary>
    private ObservableCollection<int> _assignedFileColumnsNr;
    protected ILabTypesFileDataService importFile;
    protected IHeaderService headersService;
    private ISerializationService serializationService;
    private IErrorHandlerService errorHandler;
    private ISharedReportingService sharedReportingService;
    private ISharedScaffoldingService sharedScaffoldingService;
    private IReadCsvHeaderService readCsvHeaderService;

    [Dependency]
    public IReadCsvHeaderService ReadCsvHeaderService { get => readCsvHeaderService; set => readCsvHeaderService = value; }
    string delimiter = null;
    public string Delimiter { get => delimiter; set => delimiter = value; }
    private string name;

    public string Name { get => name; set => name = value; }

    public Dictionary<string, string> Mapping
    {
      get
      {
        return mapping;
      }
    }

    /// <summary>
    /// Placeholder for an unmapped field; it sits at index 0 of FileColumns and pads short
    /// selections.
    /// </summary>
    public readonly string EmptyField = "Ignoruj Pole";

    public string[] AnimalColumns
    {
      get
      {
        return headersService.Animal;
      }
    }

    public string[] SampleColumns
    {
      get
      {
        return headersService.Sample;
      }
    }

    public string[] TestColumns
    {
      get
      {
        return headersService.Test;
      }
    }
    public string FilePath
    {
      get => _filepath;
      set
      {
        if (value != _filepath)
        {
          _filepath = value;
          OnPropertyChanged("FilePath");
        }
      }
    }
    public ObservableCollection<string> FileColumns
    {
      get => _fileColumns;
      set
      {
        _fileColumns = value;
        OnPropertyChanged("FileColumns");
      }
    }

    public ObservableCollection<string> AssignedFileColumns
    {
      get => _assignedFileColumns;
      set
      {
        _assignedFileColumns = value;
        OnPropertyChanged("AssignedFileColumns");
      }
    }

    public ObservableCollection<int> AssignedFileColumnsNr
    {
      get => _assignedFileColumnsNr;
      set
      {
        _assignedFileColumnsNr = value;
        OnPropertyChanged("AssignedFileColumnsNr");
      }
    }

    public ILabTypesFileDataService ImportFile { get => importFile; set => importFile = value; }

    #region base construction

    protected CsvMappingServiceAbstract(ILabTypesFileDataService importFile,
      IHeaderService headersService,
      ISerializationService serializationService,
      IErrorHandlerService errors,
      ISharedScaffoldingService sharedScaffoldingService,
      ISharedReportingService sharedReportingService)
    {
      ImportFile = importFile;
      this.headersService = headersService;
      this.serializationService = serializationService;
      errorHandler = errors;
      this.sharedScaffoldingService = sharedScaffoldingService;
      this.sharedReportingService = sharedReportingService;
      mapping = new Dictionary<string, string>();
      FileColumns = new ObservableCollection<string>();
      AssignedFileColumns = new ObservableCollection<string>();
      AssignedFileColumnsNr = new ObservableCollection<int>();
    }
    #endregion


    //odpowiedzialne za wyczyszczenie widoku
    public void ResetMapping()
    {
      // Clears only the chosen names, leaving FileColumns, the positions and Mapping as they are.
      AssignedFileColumns.Clear();
    }

    //odpowiedzialne za mapowanie w pracowni zwierzat
    protected void InitializeMapping(byte[] array)
    {
      // Starts from empty collections, so with a null array the selection stays empty.
      Reset();

      if (array != null)
      {
        MemoryStream ms = new MemoryStream(array);
        // Restores names saved by AssignMapping; the cast needs the stored object to be an
        // ObservableCollection of strings, and the new instance raises a change notification.
        AssignedFileColumns = (ObservableCollection<string>)serializationService.
          DeserializeFromStream(ms);
      }

      //pobierz nazwy kolumn z pliku csv i umiesc je w filecolumns
      var res = ReadCsvHeaderService.ReadCsvHeader(FilePath, Delimiter);
      // Inserting at 0 shifts every header up one place: headers A,B give [EmptyField, A, B], so a
      // saved position of 2 means B.
      res.Insert(0, EmptyField);
      FileColumns = new ObservableCollection<string>(res);
    }

    //odpowiedzialne za mapowanie w pracowni ANi
    protected void InitializeMappingNr(byte[] array, string[] dbNames)
    {
      // The whole body, including the wrong-delimiter exception, runs through the shared TryCatch
      // wrapper.
      sharedScaffoldingService.TryCatch(() =>
      {
        Reset();

        if (array != null)
        {
          MemoryStream ms = new MemoryStream(array);
          AssignedFileColumnsNr = (ObservableCollection<int>)serializationService.
            DeserializeFromStream(ms);
        }

        //pobierz nazwy kolumn z pliku csv i umiesc je w filecolumns
        var res = ReadCsvHeaderService.ReadCsvHeader(FilePath, Delimiter);
        res.Insert(0, EmptyField);
        FileColumns = new ObservableCollection<string>(res);


        // Runs after FileColumns is filled: with delimiter "," a header "a;b;c" reads as one
        // column containing ';'.
        if (IsWrongDelimiter())
        {
          throw new Exception("Select other delimiter please.");
        }

        // Rebuilds the names from the saved positions against the newly read header; a saved
        // position at or beyond FileColumns.Count makes the indexer throw.
        foreach (var value in AssignedFileColumnsNr)
        {
          AssignedFileColumns.Add(FileColumns[value]);
        }
      });
    }

    /// <summary>
    /// Recognises only "," and ";"; for any other delimiter it returns false.
    /// </summary>
    public bool IsWrongDelimiter()
    {
      foreach (var fileColumn in FileColumns)
      {
        if (Delimiter == "," && fileColumn.Contains(";"))
          return true;
        if (Delimiter == ";" && fileColumn.Contains(","))
          return true;
      }
      return false;
    }

    //bazowe
    private void Reset()
    {
      FileColumns.Clear();
      AssignedFileColumns.Clear();
      AssignedFileColumnsNr.Clear();
    }

    //przypisywnie nazw kolumn ACs
    protected byte[] AssignMapping(string[] titles)
    {
      // Padding or trimming first makes index i valid for each title.
      ParseAssingment(titles);
      for (int i = 0; i < titles.Length; i++)
      {
        // Dictionary.Add throws if a title is already a key from an earlier call.
        mapping.Add(titles[i], AssignedFileColumns[i]);
      }
      // Saves the names, which InitializeMapping can deserialize later.
      return serializationService.StreamToByteArray(serializationService.
        SerializeToStream(AssignedFileColumns));
    }

    //przypisywanie kolumn w pracowni ANi
    protected byte[] AssignMappingNr(string[] titles)
    {
      // Null titles return null and leave all state untouched.
      if (titles != null)
      {
        ParseAssingment(titles, AssignedFileColumns);
        AssignedFileColumnsNr.Clear();
        for (int i = 0; i < titles.Length; i++)
        {
          // A page mapped again (Back, then Next) replaces its titles' entries.
          mapping[titles[i]] = AssignedFileColumns[i];
          // IndexOf returns the first match, so EmptyField gives 0 and a name missing from
          // FileColumns gives -1; with [EmptyField, A, B], choosing B stores 2.
          int temp = FileColumns.IndexOf(AssignedFileColumns[i]);
          AssignedFileColumnsNr.Add(temp);
        }
        // Saves positions rather than names, so InitializeMappingNr restores by position against
        // whatever header it reads.
        return serializationService.StreamToByteArray(serializationService.
          SerializeToStream(AssignedFileColumnsNr));
      }
      else { return null; }
    }

    private void ParseAssingment(string[] titles)
    {
      // Example: with 3 titles and 1 chosen column, difference is 2 and two EmptyField entries are
      // added; with 1 title and 3 chosen columns, difference is -2 and two entries are removed.
      int difference = titles.Length - AssignedFileColumns.Count;
      //jesli ustawienie na widoku nie jest wystarczajace 
      //tworze to brakujace ustawienia
      if (difference > 0)
      {
        for (int i = 0; i < difference; i++)
        {
          AssignedFileColumns.Add(EmptyField);
        }
      }
      //jesli jest wiecej ustawien niz musi to 
      //wywalam nadmiar
      else if (difference < 0)
      {
        difference *= -1;
        for (int i = 0; i < difference; i++)
        {
          AssignedFileColumns.Remove(AssignedFileColumns.Last());
        }
      }
    }

    //dowolnosc uzycia ObsColecjonClass
    private void ParseAssingment<T>(string[] titles, ObservableCollection<T> c)
    {
      int difference = titles.Length - c.Count;
      //jesli ustawienie na widoku nie jest wystarczajace 
      //tworze to brakujace ustawienia
      if (difference > 0)
      {
        for (int i = 0; i < difference; i++)
        {
          // Strings are padded with EmptyField and ints with 0, which is EmptyField's position;
          // for any other T no element is added.
          if (typeof(T) == typeof(string))
            c.Add((T)(object)EmptyField);
          if (typeof(T) == typeof(int))
            c.Add((T)(object)0);
        }
      }
      //jesli jest wiecej ustawien niz musi to 
      //wywalam nadmiar
      else if (difference < 0)
      {
        // Negates the difference so the loop removes as many entries as the collection has beyond
        // the title count.
        difference *= -1;
        for (int i = 0; i < difference; i++)
        {
          c.Remove(c.Last());
        }
      }
    }
  }
}
