/*
 * Filters Animal records against eighteen user-editable criteria for a filtered list. Each
 * criterion is a bindable property whose setter stores the value and then calls
 * RefreshFilterValue, so every edit re-runs filtering. Filter flattens an animal and its parents
 * into plain strings, with "" for any missing relation, and accepts the animal only if every
 * criterion check passes. FilteringActionsDefinition lists one clearing action per criterion for
 * the base class. The DeleteFilter command turns a numeric string into an index and hands it to
 * the base reset methods.
 */
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using System;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class AnimalFilterService : FilterServiceAbstract, IAnimalFilterService
    {
        #region Variables

        /// <summary>
        /// Text criteria hold the raw user input; FilteringActionsDefinition puts them back to ""
        /// when cleared.
        /// </summary>
        private string idFilter;
        private string nameFilter;
        private string birthDate;
        private string birthDateFrom;
        private string birthDateTo;
        /// <summary>
        /// Race, Sex and Breeder filters hold whole objects, but Filter compares only their Name,
        /// so a different instance with the same name still matches.
        /// </summary>
        private Race raceFilter;
        private Sex sexFilter;
        private string embriotransferFilter;
        private Breeder breederFilter;
        private string twinFilter;
        private string originFilter;
        private string dadIdFilter;
        private string dadNameFilter;
        private string momIdFilter;
        private string momNameFilter;
        private string momsDadIdFilter;
        private string momsDadNameFilter;
        private string bloodTypeFilter;
        private string noteFilter;
        /// <summary>
        /// Created on first read of DeleteFilter and then reused, so bindings always get the same
        /// command instance.
        /// </summary>
        private MyDelegateCommand delete;
        private IErrorHandlerService errorHandler;
        private ISharedScaffoldingService sharedScaffoldingService;

        #endregion

        #region Properties

        /// <summary>
        /// Every setter below follows the same pattern: SetProperty stores the value and raises
        /// change notification, then RefreshFilterValue runs. Its result is ignored, so the refresh
        /// runs even when the value is unchanged.
        /// </summary>
        public string IdFilter
        {
            get { return idFilter; }
            set
            {
                SetProperty(ref idFilter, value);
                this.RefreshFilterValue();
            }
        }

        public string NameFilter
        {
            get { return nameFilter; }
            set
            {
                SetProperty(ref nameFilter, value);
                this.RefreshFilterValue();
            }
        }

        /// <summary>
        /// Applied as an exact match on DateOfBirth, independent of the From/To range below; all
        /// three date checks must pass together.
        /// </summary>
        public string BirthDate
        {
            get { return birthDate; }
            set
            {
                SetProperty(ref birthDate, value);
                this.RefreshFilterValue();
            }
        }

        /// <summary>
        /// Used with x &gt;= f and BirthDateTo with x &lt;= f, so both ends are inclusive. For
        /// example, From and To set to the same day still keep animals born on that day.
        /// </summary>
        public string BirthDateFrom
        {
            get { return birthDateFrom; }
            set
            {
                SetProperty(ref birthDateFrom, value);
                this.RefreshFilterValue();
            }
        }

        public string BirthDateTo
        {
            get { return birthDateTo; }
            set
            {
                SetProperty(ref birthDateTo, value);
                this.RefreshFilterValue();
            }
        }

        public Race RaceFilter
        {
            get { return raceFilter; }
            set
            {
                SetProperty(ref raceFilter, value);
                this.RefreshFilterValue();
            }
        }

        public Sex SexFilter
        {
            get { return sexFilter; }
            set
            {
                SetProperty(ref sexFilter, value);
                this.RefreshFilterValue();
            }
        }

        public string EmbriotransferFilter
        {
            get { return embriotransferFilter; }
            set
            {
                SetProperty(ref embriotransferFilter, value);
                this.RefreshFilterValue();
            }
        }

        public Breeder BreederFilter
        {
            get { return breederFilter; }
            set
            {
                SetProperty(ref breederFilter, value);
                this.RefreshFilterValue();
            }
        }

        public string TwinFilter
        {
            get { return twinFilter; }
            set
            {
                SetProperty(ref twinFilter, value);
                this.RefreshFilterValue();
            }
        }

        public string OriginFilter
        {
            get { return originFilter; }
            set
            {
                SetProperty(ref originFilter, value);
                this.RefreshFilterValue();
            }
        }

        public string DadIdFilter
        {
            get { return dadIdFilter; }
            set
            {
                SetProperty(ref dadIdFilter, value);
                this.RefreshFilterValue();
            }
        }

        public string DadNameFilter
        {
            get { return dadNameFilter; }
            set
            {
                SetProperty(ref dadNameFilter, value);
                this.RefreshFilterValue();
            }
        }

        public string MomIdFilter
        {
            get { return momIdFilter; }
            set
            {
                SetProperty(ref momIdFilter, value);
                this.RefreshFilterValue();
            }
        }

        public string MomNameFilter
        {
            get { return momNameFilter; }
            set
            {
                SetProperty(ref momNameFilter, value);
                this.RefreshFilterValue();
            }
        }

        public string MomsDadIdFilter
        {
            get { return momsDadIdFilter; }
            set
            {
                SetProperty(ref momsDadIdFilter, value);
                this.RefreshFilterValue();
            }
        }

        public string MomsDadNameFilter
        {
            get { return momsDadNameFilter; }
            set
            {
                SetProperty(ref momsDadNameFilter, value);
                this.RefreshFilterValue();
            }
        }

        public string BloodTypeFilter
        {
            get { return bloodTypeFilter; }
            set
            {
                SetProperty(ref bloodTypeFilter, value);
                this.RefreshFilterValue();
            }
        }

        public string NoteFilter
        {
            get { return noteFilter; }
            set
            {
                SetProperty(ref noteFilter, value);
                this.RefreshFilterValue();
            }
        }

        public MyDelegateCommand DeleteFilter
        {
            get
            {
                // The can-execute lambda returns true for every argument, so the command is never
                // disabled.
                if (delete == null) delete = new MyDelegateCommand(Delete, obj => true);
                return delete;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// ISharedScaffoldingService is stored before the reset so Filter can wrap its work in
        /// TryCatch. ResetAllFilters gives every criterion its reset value at construction.
        /// </summary>
        public AnimalFilterService(IUnityContainer container, IErrorHandlerService errorHandlerService, ISharedScaffoldingService sharedScaffoldingService)
        {
            errorHandler = errorHandlerService;
            this.sharedScaffoldingService = sharedScaffoldingService;
            ResetAllFilters();
        }

        #endregion

        #region Initalize Filtering

        protected override void FilteringActionsDefinition()
        {
            // Kept equal to the eighteen entries in FiterAction. Adding a criterion means adding a
            // property, an entry here, and a check in Filter.
            FilterCount = 18;
            // Entry order gives each criterion its slot. The fourth entry clears BirthDateFrom and
            // BirthDateTo together, so the date range is one slot and the count stays 18, not 19.
            FiterAction = new Action[]
            {
                () => IdFilter = "",
                () => NameFilter = "",
                () => BirthDate = "",
                () => { BirthDateFrom = ""; BirthDateTo = ""; },
                () => RaceFilter = null,
                () => SexFilter = null,
                () => EmbriotransferFilter = "",
                () => BreederFilter = null,
                () => TwinFilter = "",
                () => OriginFilter = "",
                () => DadIdFilter = "",
                () => DadNameFilter = "",
                () => MomIdFilter = "",
                () => MomNameFilter = "",
                () => MomsDadIdFilter = "",
                () => MomsDadNameFilter = "",
                () => BloodTypeFilter = "",
                () => NoteFilter = ""
            };
        }

        #endregion

        #region Filtering

        public override bool Filter(object obj)
        {
            // The whole evaluation runs inside the scaffolding service's TryCatch, whose result is
            // returned as the filter verdict.
            return sharedScaffoldingService.TryCatch(() =>
            {
                Animal animal = obj as Animal;

                // Related objects may be null. Defaulting their names to "" lets every comparison
                // below go through FilterString without null checks.
                string racename = "";
                if (animal.Race != null) racename = animal.Race.Name;

                string sexname = "";
                if (animal.Sex != null) sexname = animal.Sex.Name;

                string breedername = "";
                if (animal.Breeder != null) breedername = animal.Breeder.Name;

                // damid and damname are taken from animal.Dad and are matched against DadIdFilter
                // and DadNameFilter.
                string damid = "";
                string damname = "";
                if (animal.Dad != null)
                {
                    damid = animal.Dad.IdStr;
                    damname = animal.Dad.Name;
                }

                string momid = "";
                string momname = "";
                // argomid and argoname hold the mother's father. They are read only when Mom is
                // present, so an animal without a mother yields "" for all four mother-side
                // values.
                string argomid = "";
                string argoname = "";
                if (animal.Mom != null)
                {
                    momid = animal.Mom.IdStr;
                    momname = animal.Mom.Name;
                    if (animal.Mom.Dad != null)
                    {
                        argomid = animal.Mom.Dad.IdStr;
                        argoname = animal.Mom.Dad.Name;
                    }
                }

                // The checks are joined with &&, so evaluation stops at the first failing
                // criterion. Embriotransfer, IsTwin and IsOriginOnPaper go through FilterNullable,
                // with the string filter compared against the nullable field.
                return FilterString(animal.IdStr, IdFilter) &&
                FilterString(animal.Name, NameFilter) &&
                FilterDate(animal.DateOfBirth, BirthDate, (x, f) => x == f) &&
                FilterDate(animal.DateOfBirth, BirthDateFrom, (x, f) => x >= f) &&
                FilterDate(animal.DateOfBirth, BirthDateTo, (x, f) => x <= f) &&
                FilterString(racename, RaceFilter == null ? "" : RaceFilter.Name) &&
                FilterString(sexname, SexFilter == null ? "" : SexFilter.Name) &&
                FilterNullable(animal.Embriotransfer, EmbriotransferFilter) &&
                FilterString(breedername, BreederFilter == null ? "" : BreederFilter.Name) &&
                FilterNullable(animal.IsTwin, TwinFilter) &&
                FilterNullable(animal.IsOriginOnPaper, OriginFilter) &&
                FilterString(damid, DadIdFilter) &&
                FilterString(damname, DadNameFilter) &&
                FilterString(momid, MomIdFilter) &&
                FilterString(momname, MomNameFilter) &&
                FilterString(argomid, MomsDadIdFilter) &&
                FilterString(argoname, MomsDadNameFilter) &&
                FilterString(animal.BloodTypeTestNr, BloodTypeFilter) &&
                FilterString(animal.Note, NoteFilter);
            });
        }

        #endregion

        #region Delete Filters

        /// <summary>
        /// The parameter must be a string holding an integer. A non-string throws
        /// InvalidCastException on the cast. A null or non-numeric string makes int.Parse throw.
        /// </summary>
        void Delete(object parameter)
        {
            string str = (string)parameter;
            int filterCnr = int.Parse(str);
            ResetSelectedFilters(filterCnr);
            // -1 is first passed to ResetSelectedFilters like any index and then also triggers a
            // full reset.
            if (filterCnr == -1) ResetAllFilters();
        }

        #endregion

    }
}
