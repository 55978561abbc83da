/*
 * Models an animal record. It keeps static caches of the Sex, Race and Breeder rows, compares two
 * records field by field for conflicts, and clones a record or edits it from another. It also
 * detects duplicates through a normalized text and builds display and log texts. Equals and
 * GetHashCode both go through ToString, so identity rests on the IdStr plus Id text. SexDb, RaceDb
 * and BreederDb stay empty until GetAll has run. The text properties catch any exception, show it
 * in a message box and return null.
 */
using CsvHelper.Configuration;
using Unity;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Prism.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using DbService = VELRATOR.IOModuleProject.DbService;
using IDbService = VELRATOR.IOModuleProject.IDbService;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public partial class Animal : ICloneable, IDbId, ILabTypes<Animal>, IDictionaries, IFilter, ISlave<Sample>, ILogText, IDbQueryForMaster<Animal>,
        IDbQuery<Animal>, IInteractions<Animal>, IGroupInteractions<List<Animal>>, ITypeCommands, ITypeStatus,
        IRefreshModel<Animal>, IViewResource,IDialogBuilder, ITypeDbId, ITypeParents<Animal, Animal>,
        IDbName, IDataErrorInfo, ITestEntity<Animal>, IStringTableConverter,IDuplicate,IStringID<Animal>, IDataRowConverter
    {
        #region Statics

        /// <summary>
        /// Name lists that GetAdditionalThingys passes to ModelTool.InsertDictionariesAsync, one
        /// list per lookup table.
        /// </summary>
        static List<string> sexes = new List<string>();
        static List<string> races = new List<string>();
        static List<string> breeders = new List<string>();

        /// <summary>
        /// Replaced with new list objects on each GetAll, so a caller that kept the list from
        /// SexDb, RaceDb or BreederDb keeps the old rows after a reload.
        /// </summary>
        static List<Sex> sexDb = new List<Sex>();
        static List<Race> raceDb = new List<Race>();
        static List<Breeder> breederDb= new List<Breeder>();

        /// <summary>
        /// One shared filter: Filter and Refresh on every instance forward here, so setting Refresh
        /// through any Animal replaces it for all of them.
        /// </summary>
        public static AnimalFilter filter = new AnimalFilter();
        /// <summary>
        /// RegisterNewFilter adds each filter it creates here, and this code never removes them.
        /// </summary>
        public static List<AnimalFilter> filters = new List<AnimalFilter>();

        static IUnityContainer container;
        static ILoggerFacade logger;


        #region Commands

        [NotMapped] public static List<CommandInput> Commands2 = new List<CommandInput>();
        /// <summary>
        /// The command parameter is cast to Animal and also passed to its own method, so a
        /// parameter of any other type throws InvalidCastException.
        /// </summary>
        [NotMapped] public static AsyncDelegateCommand InsertCommand2 = new AsyncDelegateCommand(p => ((Animal)p).ExecuteInsertAsync(p), CanInsert2);
        [NotMapped] public static AsyncDelegateCommand UpdateCommand2 = new AsyncDelegateCommand(p => ((Animal)p).ExecuteUpdateAsync(p), CanUpdate);
        [NotMapped] public static AsyncDelegateCommand DeleteCommand2 = new AsyncDelegateCommand(DeleteSelfAsync, CanDelete);

        [NotMapped] public static AsyncDelegateCommand RefreshUICommand2 = new AsyncDelegateCommand(RefreshUIAsync2, CanRefreshUI2);



        #endregion

        #region IDataErrorInfo Error Strings

        public static readonly string IdStrEmptyError = ValidationErrors.StringNullEmptyWhiteSpace;
        public static readonly string IdStrRegexError = ValidationErrors.StringRegexError;
        public static readonly string IdStrSameError = ValidationErrors.StringsCanotBeEqual;
       

        public static readonly string SireAgeError = ValidationErrors.ShouldBeYoungerThanSire;
        public static readonly string DamAgeError = ValidationErrors.ShouldBeYoungerThanDam;


        /// <summary>
        /// No initializer, so these hold null unless a static constructor assigns them.
        /// </summary>
        public static readonly string SireSexError;
        public static readonly string DamSexError;



        #endregion

        #region IHeaderService Serializable


        public static IHeaderService import0Headers = new AnimalImport0Headers();
        public static IHeaderService import1Headers = new AnimalImport1Headers();
        public static IHeaderService import3Headers = new AnimalImport3Headers();

        /// <summary>
        /// No initializer, so this stays null until it is assigned.
        /// </summary>
        public static IHeaderService AnimalDbColumns;



        #endregion
       


        #endregion

        #region Data Conflict Calculator

        /// <summary>
        /// Returns eleven flags, where true means this record holds a value that the other lacks or
        /// contradicts: 0 Name, 1 DateOfBirth, 2 Sex, 3 Race, 4 Breeder, 5 BloodTypeTestNr, 6
        /// Embriotransfer, 7 IsOriginOnPaper, 8 IsTwin, 9 Dad, 10 Mom.
        /// </summary>
        public bool[] CalculateConflicts(Animal animal)
        {


            // A null argument returns null instead of an array, so callers must check the result
            // before indexing it.
            if (this == null || animal == null) return null;

            var result = new bool[11];
            result[0] = IsFieldInConflictLogic(Name, animal.Name); //string
            result[1] = IsFieldInConflictLogic(DateOfBirth, animal.DateOfBirth); //DateTime
             
            result[2] = IsFieldInConflictLogic(this.Sex, animal.Sex);//object
            result[3] = IsFieldInConflictLogic(this.Race, animal.Race);//object
            result[4] = IsFieldInConflictLogic(this.Breeder, animal.Breeder);//object

            result[5] = IsFieldInConflictLogic(BloodTypeTestNr, animal.BloodTypeTestNr);//string
            result[6] = IsFieldInConflictLogic(Embriotransfer, animal.Embriotransfer);//bool
            result[7] = IsFieldInConflictLogic(IsOriginOnPaper, animal.IsOriginOnPaper);//bool
            result[8] = IsFieldInConflictLogic(IsTwin, animal.IsTwin);//bool

            // Slots 9 and 10 are set only by these helpers. Any case they skip keeps the array's
            // default of false.
            DadDataConflict(animal, result);
            MomDataConflict(animal, result);

            return result;
        }

        #region Not Null <=> Null Logic
        /// <summary>
        /// If both sires are set, they are compared through Animal.Equals, that is by ToString
        /// text. If only this record has one, that is a conflict. If this record has none, slot 9
        /// stays false.
        /// </summary>
        void DadDataConflict(Animal animal, bool[] result)
        {
            if (Dad != null && animal.Dad != null)

                result[9] = IsFieldInConflictLogic<Animal>(Dad, animal.Dad);//object

            else if (Dad != null && animal.Dad == null)
                result[9] = true;
        }

        /// <summary>
        /// Same rules as DadDataConflict, applied to the dam and written to slot 10.
        /// </summary>
        void MomDataConflict(Animal animal, bool[] result)
        {
            if (Mom != null && animal.Mom != null)
                result[10] = IsFieldInConflictLogic<Animal>(Mom, animal.Mom);//object

            else if (Mom != null && animal.Mom == null)
                result[10] = true;
        }
        #endregion


        /// <summary>
        /// The rule is one-sided. A missing value on this side never conflicts, because the other
        /// record only adds data, while a missing value on the other side does, because this value
        /// would be lost. Examples: "A1" vs null gives true, null vs "A1" gives false, and "A1" vs
        /// "A1" gives false.
        /// </summary>
        bool IsFieldInConflictLogic<T>(T field1, T field2)
        {
            if (field1 == null && field2 == null)
                return false;
            else if (field1 == null && field2 != null)
                return false;
            else if (field1 != null && field2 == null)
                return true;
            else if (field1.Equals(field2)) return false;
            else
            {
                // For strings a blank value on this side is treated like null. So " " vs "X" gives
                // false, but "X" vs " " gives true, because the other side is not null.
                if (typeof(T) == typeof(string))
                {
                    if (String.IsNullOrWhiteSpace(field1.ToString())
                        && !String.IsNullOrWhiteSpace(field2.ToString()))
                        return false;
                }
            }

            return true;
        }


        #endregion

        #region ICloneable

        /// <summary>
        /// Copies the listed properties one by one. SexId, RaceId, BreederId, DadId and MomId are
        /// not in the initializer, so the clone gets whatever values the constructor and the
        /// property setters leave in them.
        /// </summary>
        public object Clone()
        {
            Animal animal = new Animal
            {
                Id = Id,
                IdStr = IdStr,
                Name = Name,
                BloodTypeTestNr = BloodTypeTestNr,
                DateOfBirth = DateOfBirth,
                IsOriginOnPaper = IsOriginOnPaper,
                IsTwin = IsTwin,
                Embriotransfer = Embriotransfer,
                Note = Note,
                Race = Race,
                Sex = Sex,
                Breeder = Breeder,

                Samples = Samples,

                Dad = Dad,
                Mom = Mom
            };
            return animal;
        }
        #endregion

        #region ITestEntity
        public string ReadIdStr { get { return IdStr; } }
        /// <summary>
        /// Matches on IdStr with ordinal, case-sensitive string equality.
        /// </summary>
        public Func<Animal, bool> IdStringPredicate(string idStr)
        {
            return item => item.IdStr == idStr;
        }
        /// <summary>
        /// The lambda captures this, so it reads IdStr when it is invoked rather than when it is
        /// created.
        /// </summary>
        public Func<Animal, bool> IdStringPredicate()
        {
            return item => item.IdStr == this.IdStr;
        }
        #endregion

        #region IDuplicate
        /// <summary>
        /// Id is not part of the compared text, so two records with the same data under different
        /// Ids count as duplicates. A blank IdStr on either side throws, and a null item throws
        /// NullReferenceException.
        /// </summary>
        public bool EqualsForDuplicate(Animal item)
        {
            string thisString = ToStringForDuplicate();
            string itemString = item.ToStringForDuplicate();
            if (thisString == itemString)
                return true;
            else return false;
        }

        /// <summary>
        /// Joins the fields with spaces. A null field adds only a space, which the later collapse
        /// removes, so a null Name and an empty Name produce the same text. DateOfBirth is
        /// formatted with the current culture, and Sex, Breeder and Race use their own ToString.
        /// </summary>
        public string ToStringForDuplicate()
        {
            if (String.IsNullOrEmpty(IdStr) || String.IsNullOrWhiteSpace(IdStr))
                throw new Exception("Animal id data corrupted");

            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("{0} ", IdStr);
            builder.AppendFormat("{0} ", Name);
            builder.AppendFormat("{0} ", DateOfBirth);
            builder.AppendFormat("{0} ", Sex);
            builder.AppendFormat("{0} ", Breeder);
            builder.AppendFormat("{0} ", Race);
            builder.AppendFormat("{0} ", Embriotransfer);
            builder.AppendFormat("{0} ", BloodTypeTestNr);
            builder.AppendFormat("{0} ", IsOriginOnPaper);
            builder.AppendFormat("{0} ", IsTwin);
            builder.AppendFormat("{0} ", Note);
            string s = builder.ToString().Trim();

            // Collapses every run of whitespace to one space, for example "PL  12\tX" becomes "PL
            // 12 X", so spacing differences do not defeat duplicate detection.
            s = Regex.Replace(s, @"\s+", " ");

            return s;
        }

        #endregion  

        #region IEditEntity

        /// <summary>
        /// Overwrites the editable fields from animal and leaves Id and IdStr unchanged. Dad and
        /// Mom are overwritten even when animal's are null, but the Sex, Race and Breeder helpers
        /// change something only when animal has a value.
        /// </summary>
        public void Edit(Animal animal)
        {
            this.Name = animal.Name;
            this.DateOfBirth = animal.DateOfBirth;
            this.IsTwin = animal.IsTwin;
            this.BloodTypeTestNr = animal.BloodTypeTestNr;
            this.IsOriginOnPaper = animal.IsOriginOnPaper;
            this.Embriotransfer = animal.Embriotransfer;
            this.Note = animal.Note;
            SexCase(animal);
            RaceCase(animal);
            BreederCase(animal);
            this.Dad = animal.Dad;
            this.Mom = animal.Mom;
            if (this.Mom != null)
                this.Mom.Dad = animal.Mom.Dad;
        }

        /// <summary>
        /// Sets only SexId, never the Sex object. When the ids differ, Sex is cleared so that it
        /// cannot disagree with the new SexId. Example: SexId 1 and animal.Sex.Id 2 give Sex null
        /// and SexId 2. When Sex starts null, the first branch aligns SexId and the second check
        /// then finds the ids equal.
        /// </summary>
        void SexCase(Animal animal)
        {
            if (animal.Sex != null)
            {
                if (this.Sex == null)
                {
                    SexId = animal.Sex.Id;
                }

                if (SexId != animal.Sex.Id)
                {
                    this.Sex = null;
                    SexId = animal.Sex.Id;
                }
            }
        }

        /// <summary>
        /// Unlike SexCase, this assigns the Race object as well as RaceId. If Race was null, the
        /// first branch makes the ids match, so the second check does nothing.
        /// </summary>
        void RaceCase(Animal animal)
        {
            if (animal.Race != null)
            {
                if (this.Race == null)
                {
                    this.Race = animal.Race;
                    this.RaceId = Race.Id;
                }

                if (RaceId != animal.Race.Id)
                {
                    this.Race = null;
                    this.Race = animal.Race;
                    this.RaceId = Race.Id;
                }
            }
        }

        /// <summary>
        /// Follows the same steps as RaceCase for the Breeder object and BreederId.
        /// </summary>
        void BreederCase(Animal animal)
        {
            if (animal.Breeder != null)
            {
                if (this.Breeder == null)
                {
                    this.Breeder = animal.Breeder;
                    this.BreederId = Breeder.Id;
                }

                if (BreederId != animal.Breeder.Id)
                {
                    this.Breeder = null;
                    this.Breeder = animal.Breeder;
                    this.BreederId = Breeder.Id;
                }
            }
        }


        /// <summary>
        /// Upper-cases with the invariant culture and leaves null fields null. Changing IdStr
        /// changes ToString, Equals and GetHashCode, so an instance already stored in a hash set or
        /// dictionary key can no longer be found.
        /// </summary>
        public void UpperCase()
        {
            if (IdStr != null) IdStr = IdStr.ToUpperInvariant();
            if (Name != null) Name = Name.ToUpperInvariant();
            if (Note != null) Note = Note.ToUpperInvariant();
            if (BloodTypeTestNr != null) BloodTypeTestNr = BloodTypeTestNr.ToUpperInvariant();
        }

        #endregion

        #region IGetReferenceAll

        /// <summary>
        /// StartNew with an async delegate returns Task&lt;Task&lt;string&gt;&gt;. The first await
        /// gets the inner task and the second gets its string.
        /// </summary>
        public async Task<string> GetAllAsync()
        {
            return await await Task.Factory
                .StartNew(() => GetAllReferenceThings());
        }

        public async Task<string> AddAllAsync()
        {
            return await await Task.Factory
                .StartNew(() => this.GetAdditionalThingys());
        }

        /// <summary>
        /// Loads the lookup lists (GetAll) for GetAllAsync.
        /// </summary>
        private async Task<string> GetAllReferenceThings()
        {
            // GetAll is synchronous, so it is pushed to the thread pool to keep the database reads
            // off the caller's thread.
            await Task.Run(() => GetAll());
            return "References retrieved";
        }

        /// <summary>
        /// Seeds the names in sexes, races and breeders into their tables when those are empty.
        /// </summary>
        private async Task<string> GetAdditionalThingys()
        {
            // One context serves all three inserts, which run one after another, and it is
            // disposed after the last one.
            IDbService dal = new DbService();
            using (ClisCtx ctx = new ClisCtx())
            {
                await ModelTool.InsertDictionariesAsync<Sex, RecordLog>(nameof(Sex), sexes, dal, ctx, Logger);
                await ModelTool.InsertDictionariesAsync<Race, RecordLog>(nameof(Race), races, dal, ctx, Logger);
                await ModelTool.InsertDictionariesAsync<Breeder, RecordLog>(nameof(Breeder), breeders, dal, ctx, Logger);
            }
            return "done";
        }


        /// <summary>
        /// Reloads the caches in the order sex, race, breeder on one context. If a later load
        /// throws, the caches loaded before it are already replaced and the rest keep their old
        /// rows.
        /// </summary>
        public void GetAll()
        {
            IDbService dal = new DbService();
            using (ClisCtx ctx = new ClisCtx())
            {
                LoadSexes(dal, ctx);
                LoadRaces(dal, ctx);
                LoadBreeders(dal, ctx);
            }
        }
        
        static void LoadSexes(IDbService dal, ClisCtx ctx)
        {
            // The rows are copied into a new list rather than the old list being cleared, so the
            // previous list object is left as it was.
            var getItems = dal.GetItems<Sex>(ctx);
            sexDb = new List<Sex>();
            sexDb.AddRange(getItems);
        }

        static void LoadRaces(IDbService dal, ClisCtx ctx)
        {
            var getItems = dal.GetItems<Race>(ctx);
            raceDb = new List<Race>();
            raceDb.AddRange(getItems);
        }

        static void LoadBreeders(IDbService dal, ClisCtx ctx)
        {
            var getItems = dal.GetItems<Breeder>(ctx);
            breederDb = new List<Breeder>();
            breederDb.AddRange(getItems);
        }

        [NotMapped]
        public static List<Sex> SexDb
        {
          get
            {
                return sexDb;
            }
        }
        [NotMapped]
        public static List<Race> RaceDb
        {
            get
            {
                return raceDb;
            }
        }
        [NotMapped]
        public static List<Breeder> BreederDb
        {
            get
            {
                return breederDb;
            }
        }

        #endregion

        #region IFilter

        /// <summary>
        /// Forwards to the shared static filter. The instance itself plays no part.
        /// </summary>
        public bool Filter(object obj)
        {
            return filter.Filter(obj);
        }

        [NotMapped]
        public Action Refresh
        {
            get { return filter.Refresh; }
            set { filter.Refresh = value; }
        }

        /// <summary>
        /// The new filter is separate from the static one, so Filter and Refresh on Animal never
        /// use it.
        /// </summary>
        public IFilter RegisterNewFilter()
        {
            AnimalFilter af = new AnimalFilter();
            filters.Add(af);
            return af;
        }

        #endregion

        #region ISlave
        /// <summary>
        /// The explicit implementation returns the list that Samples returns.
        /// </summary>
        [NotMapped]
        List<Sample> ISlave<Sample>.Slave
        {
            get { return Samples; }
        }
        #endregion
       
        #region ILogText
        /// <summary>
        /// Equals and GetHashCode depend on this text. An exception shows a message box and yields
        /// null.
        /// </summary>
        public override string ToString()
        {
            try
            {
                return ToString02();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
                return null;
            }

        }
        /// <summary>
        /// Returns IdStr alone with whitespace removed, for example "PL 12" becomes "PL12", without
        /// the Id.
        /// </summary>
        private string ToString01()
        {
            if (Tool.HasLetters(IdStr))
                return "";
            string t = IdStr.Trim();
            string r = Tool.ReplaceWhiteSpaceWithString(t, "");
            return r;
        }

        /// <summary>
        /// Identity text is IdStr joined to Id with all whitespace removed. For example, IdStr "PL
        /// 12" with Id 7 gives "PL127". This makes "PL1"+27 and "PL12"+7 equal. An IdStr of letters
        /// alone, or empty (Tool.HasLetters), gives an empty string.
        /// </summary>
        private string ToString02()
        {
            if (Tool.HasLetters(IdStr))
                return "";
            string t = (IdStr + this.Id).Trim();
            string r = Tool.ReplaceWhiteSpaceWithString(t, "");
            return r;
        }

        /// <summary>
        /// Compares ToString texts, so obj can be any object with matching text. For example, the
        /// string "PL127" equals an Animal with IdStr "PL 12" and Id 7, and every Animal whose text
        /// is empty equals every other such Animal. A null obj throws inside the try, shows a
        /// message box and returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {

                var thisObj = ToString();
                var input = obj.ToString();
                if (thisObj == input) return true;
                else return false;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
                return false;
            }

        }

        /// <summary>
        /// Hashes the same text that Equals compares, so equal instances hash alike. If ToString
        /// fails and returns null, the call throws, the exception is caught and the result is -1.
        /// </summary>
        public override int GetHashCode()
        {
            try
            {

                int hashOutput = 0;
                hashOutput = ToString().GetHashCode();
                return hashOutput;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
                return -1;
            }

        }

        /// <summary>
        /// Prints the values in the same order as the labels in FullTextLabel. A change to either
        /// order must be mirrored in the other, or labels and values go out of step.
        /// </summary>
        [NotMapped]
        public string FullText
        {
            get
            {
                try
                {
                    StringBuilder sb = new StringBuilder();
                    sb.PrintStringOrNull(IdStr);
                    sb.PrintStringOrNull(Name);
                    sb.PrintStringOrNull(BloodTypeTestNr);
                    sb.PrintStringOrNull(Note);
                    sb.PrintNullableOrNull(DateOfBirth);
                    sb.PrintNullableOrNull(IsTwin);
                    sb.PrintNullableOrNull(IsOriginOnPaper);
                    sb.PrintNullableOrNull(Embriotransfer);
                    sb.PrintDictionaryOrNull(Race);
                    sb.PrintDictionaryOrNull(Sex);
                    sb.PrintDictionaryOrNull(Breeder);

                    // A missing parent still prints a placeholder, so the values after it keep
                    // their positions.
                    if (this.Dad != null)
                    {
                        sb.PrintStringOrNull(this.Dad.IdStr);
                    }
                    else
                    {
                        sb.PrintNull();
                    }

                    if (this.Mom != null)
                    {
                        sb.PrintStringOrNull(this.Mom.IdStr);
                    }
                    else
                    {
                        sb.PrintNull();
                    }

                    // This prints the dam's sire. Mom is checked first so that a missing dam does
                    // not cause a null dereference.
                    if (this.Mom != null && this.Mom.Dad != null)
                    {
                        sb.PrintStringOrNull(this.Mom.Dad.IdStr);
                    }
                    else
                    {
                        sb.PrintNull();
                    }

                    return sb.ToString().Trim();
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.ToString());
                    return null;
                }

            }
        }


        [NotMapped]
        public string FullTextLabel
        {
            get
            {
                try
                {
                    StringBuilder sb = new StringBuilder();
                    // The Trim at the end removes the newline left after the last label.
                    sb.AppendFormat("{0}{1}", "IdStr:", Environment.NewLine);
                    sb.AppendFormat("{0}{1}", "Name:", Environment.NewLine);
                    sb.AppendFormat("{0}{1}", "Blood:", Environment.NewLine);
                    sb.AppendFormat("{0}{1}", "Note:", Environment.NewLine);
                    sb.AppendFormat("{0}{1}", "Birth:", Environment.NewLine);
                    sb.AppendFormat("{0}{1}", "IsTwin:", Environment.NewLine);
                    sb.AppendFormat("{0}{1}", "OriginDoc:", Environment.NewLine);
                    sb.AppendFormat("{0}{1}", "Embriotr:", Environment.NewLine);
                    sb.AppendFormat("{0}{1}", "Race:", Environment.NewLine);
                    sb.AppendFormat("{0}{1}", "Sex:", Environment.NewLine);
                    sb.AppendFormat("{0}{1}", "Breeder:", Environment.NewLine);
                    sb.AppendFormat("{0}{1}", "SireIdStr:", Environment.NewLine);
                    sb.AppendFormat("{0}{1}", "DamIdStr:", Environment.NewLine);
                    sb.AppendFormat("{0}{1}", "Moms DamIdStr:", Environment.NewLine);

                    return sb.ToString().Trim();
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.ToString());
                    return null;
                }

            }
        }


        [NotMapped]
        public string ParentText
        {
            get
            {
                try
                {
                    StringBuilder sb = new StringBuilder();
                    // The format indexes swap the arguments so that IdStr is written before the
                    // newline. A null IdStr leaves a leading newline, which Trim removes.
                    sb.AppendFormat("{1}{0}", Environment.NewLine, IdStr);
                    sb.PrintStringOrNull(Name);

                    if (this.Sex != null)
                    {
                        sb.PrintStringOrNull(this.Sex.Name);
                    }
                    else
                    {
                        sb.PrintNull();
                    }
                    return sb.ToString().Trim();
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.ToString());
                    return null;
                }

            }
        }

        /// <summary>
        /// The optional fields appear only when they have a value. The five id fields always
        /// appear, even when the matching objects are null. The Trim removes only the final space,
        /// so the text ends with a comma, for example "... DamId: 5,".
        /// </summary>
        [NotMapped]
        public string LogText
        {
            get
            {
                try
                {
                    StringBuilder sb = new StringBuilder();

                    sb.AppendFormat("IdStr: {0}, ", IdStr);

                    if (!String.IsNullOrWhiteSpace(Name))
                        sb.AppendFormat("Name: {0}, ", Name);

                    if (!String.IsNullOrWhiteSpace(BloodTypeTestNr))
                        sb.AppendFormat("BloodType: {0}, ", BloodTypeTestNr);

                    if (!String.IsNullOrWhiteSpace(Note))
                        sb.AppendFormat("Note: {0}, ", Note);

                    if (DateOfBirth.HasValue)
                        sb.AppendFormat("DateOfBirth: {0}, ", DateOfBirth);

                    if (IsTwin.HasValue)
                        sb.AppendFormat("IsTwin: {0}, ", IsTwin);

                    if (IsOriginOnPaper.HasValue)
                        sb.AppendFormat("IsOriginOnPaper: {0}, ", IsOriginOnPaper);

                    if (Embriotransfer.HasValue)
                        sb.AppendFormat("Embriotransfer: {0}, ", Embriotransfer);

                    sb.AppendFormat("RaceId: {0}, ", RaceId);
                    if (this.Race != null)
                    {
                        sb.AppendFormat("Race: {0}, ", this.Race);                      
                    }

                    sb.AppendFormat("SexId: {0}, ", SexId);
                    if (this.Sex != null)
                    {
                        sb.AppendFormat("Sex: {0}, ", this.Sex);
                    }

                    sb.AppendFormat("BreederId: {0}, ", BreederId);
                    if (this.Breeder != null)
                    {
                        sb.AppendFormat("Breeder: {0}, ", this.Breeder);
                    }

                    sb.AppendFormat("SireId: {0}, ", DadId);
                    if (Dad != null)
                    {
                        if (!String.IsNullOrWhiteSpace(Dad.IdStr))
                        {
                            sb.AppendFormat("Sire IdStr: {0}, ", Dad.IdStr);
                        }
                    }

                    sb.AppendFormat("DamId: {0}, ", MomId);
                    if (Mom != null)
                    {
                        if (!String.IsNullOrWhiteSpace(Mom.IdStr))
                        {
                            sb.AppendFormat("Dam IdStr: {0}, ", Mom.IdStr);
                        }
                    }
                    return sb.ToString().Trim();

                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.ToString());
                    return null;
                }

            }
        }


        #endregion

        #region IDbQuery

        /// <summary>
        /// Returns 0 when no row matches, because FirstOrDefault on int yields 0, so a result of 0
        /// means not found.
        /// </summary>
        public static int GetId(string idStr)
        {
            using (ClisCtx ctx = new ClisCtx())
            {
                return ctx.Animals.Where(a => a.IdStr == idStr)
                    .Select(a => a.Id)
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Runs the synchronous GetId on a thread-pool thread through StartNew and awaits its
        /// result.
        /// </summary>
        public static async Task<int> GetIdAsync(string idStr)
        {
            return await Task.Factory
                .StartNew(() => Animal.GetId(idStr));
        }



        #endregion
    }
}
