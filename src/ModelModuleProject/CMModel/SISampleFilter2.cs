/*
 * Holds the filter state for a list of species-identification samples and decides, sample by
 * sample, whether each one stays visible. Text boxes bind to the string properties, whose setters
 * call the Refresh callback. Filter then combines a pass flag for every field with a logical AND.
 * The option, date and sent/not-sent controls of a dialog described by DialogInfo instead call
 * RunFilter, which runs the first command in the shared static command list. As built here, that
 * command marshals onto the UI thread and awaits RefreshUI on every registered IRefreshUI object.
 * The static command list, counter and label map are shared by all instances, while field values
 * and the interaction table belong to each instance.
 */
using VELRATOR.GraphicsModuleProject;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using static VELRATOR.ModelModuleProject.CommonModel.DbData.CommonModelImp2;
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Sample = VELRATOR.ModelModuleProject.SpeciesIdentification.Sample;

namespace VELRATOR.ModelModuleProject.CMModel
{
    /// <summary>
    /// Static members (command list, refresh command, counter, labels, option list) are shared by
    /// every filter instance; everything else is per instance, so two open filters keep separate
    /// criteria but trigger the same refresh command.
    /// </summary>
    public class SISampleFilter2 : AFilter, IFilter, ITriggerFactory, IInteractions<SISampleFilter2>, ITypeCommands, IDialogBuilder2
    {
        /// <summary>
        /// Incremented by each instance constructor and copied into Id, so the first instance built
        /// gets Id 1, the second Id 2, and so on for the life of the process.
        /// </summary>
        public static int counter = 0;
        /// <summary>
        /// Shared by all instances; the static constructor puts refreshInfo at index 0, and
        /// RunFilter and ResetFilter execute whatever sits at index 0.
        /// </summary>
        [NotMapped] public static List<CommandInput> Commands2 = new();
        /// <summary>
        /// Built by a static field initializer, which runs before the static constructor body, so
        /// it already exists when refreshInfo wraps it; CanRefreshUI always returns true, so the
        /// command is always enabled.
        /// </summary>
        [NotMapped] public static AwaitableDelegateCommand RefreshUICommand =
            new AwaitableDelegateCommand(RefreshUIAsync, CanRefreshUI);

        /// <summary>
        /// The entry whose RefreshObj list the parameterless RefreshUIAfterCmdAsync walks; it
        /// starts as an empty list, so a refresh does nothing until IRefreshUI objects are added to
        /// it.
        /// </summary>
        protected static CommandInput refreshInfo;

        /// <summary>
        /// Filled lazily by the Label getter on first access and then reused by every instance.
        /// </summary>
        private static Dictionary<string, string> label;

        private string zleceniodawcaf;
        private string sampleidf;
        private string customeridf;

        /// <summary>
        /// Each date field has an Equal value and a Greater/Less pair; Filter passes the three
        /// values to FilterDate to get one pass flag each.
        /// </summary>
        private string acceptancedatef;
        private string acceptancedatefEqual;
        private string acceptancedatefGreater;
        private string acceptancedatefLess;
        
        private string labtestdatef;
        private string labtestdatefEqual;
        private string labtestdatefGreater;
        private string labtestdatefLess;

        private string issueddatef;
        private string issueddatefEqual;
        private string issueddatefGreater;
        private string issueddatefLess;

        /// <summary>
        /// One text filter per species in the DNA result; Filter matches each against the string
        /// form of that species' value.
        /// </summary>
        private string resultdnacattlef;
        private string resultdnapigf;
        private string resultdnasheepf;
        private string resultdnahenf;
        private string resultdnahorsef;
        private string resultdnaturkeyf;
        private string resultdnadogf;
        private string resultdnacatf;

        private string executorf;
        private string authorizationf;
        private string notef;
        private string ratingchbf;
        private string ratingtxtf;
        private string ratingf;
        /// <summary>
        /// Nullable so they can back radio buttons; EvaluateState folds the OptionsRB/DatesRB pair
        /// and the IsSend/IsNotSend pair into a single three-state value.
        /// </summary>
        private bool? optionsRB;
        private bool? datesRB;
        private bool? notDoneRB;
        private string filterOption;

        /// <summary>
        /// The fixed choices offered in the FilterOption combo box of the dialog; the list is
        /// static and exposed read-only through FilterOptions.
        /// </summary>
        private static List<string> filterOptions = new List<string>()
        {
            "po terminie",
            "mniej niż tydzień do terminu",
            "mniej niż 2 tygodnie do terminu",
            "mniej niż miesiąc do terminu"
        };

        private DateTime? fromFilterDate;
        private DateTime? toFilterDate;
        private bool? isSend;
        private bool? isNotSend;
        /// <summary>
        /// Built on first access through the IInteractions interface and cached per instance.
        /// </summary>
        private Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<SISampleFilter2>>> interactions;

        /// <summary>
        /// Chains to the tagged constructor with a fixed tag, so instances created without
        /// arguments show that tag in the PrintId debug output.
        /// </summary>
        public SISampleFilter2() : this("default ctor")
        {
        }

        /// <summary>
        /// Field initializers have already created Commands2 and RefreshUICommand by the time this
        /// body runs. Adding refreshInfo here puts it at index 0 before any instance exists.
        /// </summary>
        static SISampleFilter2()
        {
            refreshInfo = new CommandInput()
            {
                Label = CommandsEnum.RefreshUI,
                Command = RefreshUICommand,
                RefreshObj = new List<IRefreshUI>()
            };
            Commands2.Add(refreshInfo);
        }

        /// <summary>
        /// The order matters: the reset commands and RunFilter must exist before ResetDialogFilter
        /// runs, because the dialog property setters it calls execute RunFilter.
        /// </summary>
        public SISampleFilter2(string tag)
        {
            counter++;
            // Taken from the shared counter after the increment, so Id matches the number of
            // instances created so far, including this one.
            Id = counter;

            // Every text filter starts as "", so each Contains test in Filter receives an empty
            // string and matches any non-null value until the user types something. Refresh is
            // still null here, so these setters trigger no callback.
            ZleceniodawcaF = "";
            SampleIdF = "";
            CustomerIdF = "";

            ResultDNACattleF = "";
            ResultDNAPigF = "";
            ResultDNASheepF = "";
            ResultDNAHenF = "";
            ResultDNAHorseF = "";
            ResultDNATurkeyF = "";
            ResultDNADogF = "";
            ResultDNACatF = "";

            ExecutorF = "";
            AuthorizationF = "";
            NoteF = "";
            RatingChBF = "";
            RatingTXTF = "";
            RatingF = "";

            // Each command clears one filter property through its private handler; the range
            // commands clear both the Greater and Less values.
            ResetZleceniodawcaF = new DelegateCommand(ResetZleceniodawcaFFilter);
            ResetSampleIdF = new DelegateCommand(ResetSampleIdFFilter);
            ResetCustomerIdF = new DelegateCommand(ResetCustomerIdFFilter);
            ResetAcceptanceDateFEqual = new DelegateCommand(ResetAcceptanceDateFEqualFilter);
            ResetAcceptanceDateFRange = new DelegateCommand(ResetAcceptanceDateFRangeFilter);
            ResetLabTestDateFEqual = new DelegateCommand(ResetLabTestDateFEqualFilter);
            ResetLabTestDateFRange = new DelegateCommand(ResetLabTestDateFRangeFilter);
            ResetIssuedDateFEqual = new DelegateCommand(ResetIssuedDateFEqualFilter);
            ResetIssuedDateFRange = new DelegateCommand(ResetIssuedDateFRangeFilter);
            ResetResultDNACattleF = new DelegateCommand(ResetResultDNACattleFFilter);
            ResetResultDNAPigF = new DelegateCommand(ResetResultDNAPigFFilter);
            ResetResultDNASheepF = new DelegateCommand(ResetResultDNASheepFFilter);
            ResetResultDNAHenF = new DelegateCommand(ResetResultDNAHenFFilter);
            ResetResultDNAHorseF = new DelegateCommand(ResetResultDNAHorseFFilter);
            ResetResultDNATurkeyF = new DelegateCommand(ResetResultDNATurkeyFFilter);
            ResetResultDNADogF = new DelegateCommand(ResetResultDNADogFFilter);
            ResetResultDNACatF = new DelegateCommand(ResetResultDNACatFFilter);

            ResetExecutorF = new DelegateCommand(ResetExecutorFFilter);
            ResetAuthorizationF = new DelegateCommand(ResetAuthorizationFFilter);
            ResetNoteF = new DelegateCommand(ResetNoteFFilter);
            ResetRatingChBF = new DelegateCommand(ResetRatingChBFFilter);
            ResetRatingTXTF = new DelegateCommand(ResetRatingTXTFFilter);
            ResetRatingF = new DelegateCommand(ResetRatingFFilter);

            ResetAll = new DelegateCommand(ResetAllFilter);

            // Runs the command at index 0 of the shared list, passing this filter as the
            // parameter. Any exception is shown in a message box instead of reaching the caller,
            // so a failing refresh does not break the property setter that triggered it.
            RunFilter = new(() => {
                try
                {
                    if (this != null)
                    {
                        Commands[0].Command.Execute(this);
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.ToString());
                }
            });

            // Restores the dialog defaults and then runs the filter command once more.
            // ResetDialogFilter already runs it several times through the setters, so this is the
            // last of several runs.
            ResetFilter = new(() =>
                {
                    try
                    {
                        ResetDialogFilter();
                        if (this != null)
                        {
                            Commands[0].Command.Execute(this);
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Windows.MessageBox.Show(ex.ToString());
                    }
                }
            );

            // Must follow the RunFilter assignment above; otherwise the IsSend, FilterOption and
            // date setters would call Execute on a null command.
            ResetDialogFilter();
            PrintId(tag);
            // Set after ResetDialogFilter. Its setter clears OptionsDatesGroup, so the value
            // ResetDialogFilter derived from OptionsRB and DatesRB does not survive construction.
            // Because the value is false, the filter is not run here.
            NotDoneRB = false;
        }

        /// <summary>
        /// Each setter with side effects fires in this order. IsSend, IsNotSend, FilterOption,
        /// FromFilterDate and ToFilterDate each execute RunFilter, so one reset runs the filter
        /// command five times. It touches only the dialog controls; the text filters are cleared by
        /// ResetAll.
        /// </summary>
        public void ResetDialogFilter()
        {
            // On the first call datesRB is still null, so EvaluateState(true, null) gives true.
            // The next line's EvaluateState(true, false) keeps OptionsDatesGroup true.
            OptionsRB = true;
            DatesRB = false;
            // EvaluateState(true, false) after both lines leaves Send true.
            IsSend = true;
            IsNotSend = false;

            FilterOption = null;

            FromFilterDate = null;
            ToFilterDate = null;
        }

        /// <summary>
        /// Writes the instance Id, the caller's tag, the current FilterOption and the number of
        /// objects registered for refresh at index 0 of the shared list to the debug output.
        /// </summary>
        public void PrintId(string tag)
        {
            System.Diagnostics.Debug.WriteLine(Environment.NewLine + "SISampleFilter2 instance:" +
                                               Id + ", " + tag + ", data:" +
                                               FilterOption + ", refresh:" + Commands2[0].RefreshObj.Count +
                                               Environment.NewLine);
        }

        public int Id { get; set; }

        /// <summary>
        /// Instance view of the static Commands2 list, so every instance reads and changes the same
        /// list.
        /// </summary>
        [NotMapped]
        public List<CommandInput> Commands
        {
            get { return Commands2; }
        }

        /// <summary>
        /// Keys are property names and match the nameof arguments used in DialogInfo; the values
        /// are the captions shown for those controls.
        /// </summary>
        [NotMapped]
        public static Dictionary<string, string> Label
        {
            get
            {
                if (label == null)
                {
                    label = new Dictionary<string, string>()
                    {
                        {"FilterOption", "Opcja filtra"},
                        {"FromFilterDate", "Od"},
                        {"ToFilterDate", "Do"},
                        {"IsSend", "Wysłane"},
                        {"IsNotSend", "Niewysłane"}
                    };
                }

                return SISampleFilter2.label;
            }
        }

        /// <summary>
        /// Callback assigned from outside; every text-filter setter invokes it after storing the
        /// value, and a null value is skipped.
        /// </summary>
        public Action Refresh { get; set; }

        public DelegateCommand ResetZleceniodawcaF { get; set; }
        public DelegateCommand ResetSampleIdF { get; set; }
        public DelegateCommand ResetCustomerIdF { get; set; }
        public DelegateCommand ResetAcceptanceDateFEqual { get; set; }
        public DelegateCommand ResetAcceptanceDateFRange { get; set; }
        public DelegateCommand ResetLabTestDateFEqual { get; set; }
        public DelegateCommand ResetLabTestDateFRange { get; set; }
        public DelegateCommand ResetIssuedDateFEqual { get; set; }
        public DelegateCommand ResetIssuedDateFRange { get; set; }

        public DelegateCommand ResetResultDNACattleF { get; set; }
        public DelegateCommand ResetResultDNAPigF { get; set; }
        public DelegateCommand ResetResultDNASheepF { get; set; }
        public DelegateCommand ResetResultDNAHenF { get; set; }
        public DelegateCommand ResetResultDNAHorseF { get; set; }
        public DelegateCommand ResetResultDNATurkeyF { get; set; }
        public DelegateCommand ResetResultDNADogF { get; set; }
        public DelegateCommand ResetResultDNACatF { get; set; }

        public DelegateCommand ResetExecutorF { get; set; }
        public DelegateCommand ResetAuthorizationF { get; set; }
        public DelegateCommand ResetNoteF { get; set; }
        public DelegateCommand ResetRatingChBF { get; set; }
        public DelegateCommand ResetRatingTXTF { get; set; }
        public DelegateCommand ResetRatingF { get; set; }

        /// <summary>
        /// Clears every text filter at once; see ResetAllFilter.
        /// </summary>
        public DelegateCommand ResetAll { get; set; }

        private void ResetZleceniodawcaFFilter()
        {
            ZleceniodawcaF = "";
        }

        private void ResetSampleIdFFilter()
        {
            SampleIdF = "";
        }

        private void ResetCustomerIdFFilter()
        {
            CustomerIdF = "";
        }

        private void ResetAcceptanceDateFEqualFilter()
        {
            AcceptanceDateFEqual = "";
        }

        /// <summary>
        /// A range has two ends, so both the lower (Greater) and upper (Less) values are cleared;
        /// each assignment calls Refresh separately.
        /// </summary>
        private void ResetAcceptanceDateFRangeFilter()
        {
            AcceptanceDateFGreater = "";
            AcceptanceDateFLess = "";
        }
        
        private void ResetLabTestDateFEqualFilter()
        {
            LabTestDateFEqual = "";
        }

        private void ResetLabTestDateFRangeFilter()
        {
            LabTestDateFGreater = "";
            LabTestDateFLess = "";
        }
        
        private void ResetIssuedDateFEqualFilter()
        {
            IssuedDateFEqual = "";
        }

        private void ResetIssuedDateFRangeFilter()
        {
            IssuedDateFGreater = "";
            IssuedDateFLess = "";
        }

        private void ResetResultDNACattleFFilter()
        {
            ResultDNACattleF = "";
        }

        private void ResetResultDNAPigFFilter()
        {
            ResultDNAPigF = "";
        }

        private void ResetResultDNASheepFFilter()
        {
            ResultDNASheepF = "";
        }

        private void ResetResultDNAHenFFilter()
        {
            ResultDNAHenF = "";
        }

        private void ResetResultDNAHorseFFilter()
        {
            ResultDNAHorseF = "";
        }

        private void ResetResultDNATurkeyFFilter()
        {
            ResultDNATurkeyF = "";
        }

        private void ResetResultDNADogFFilter()
        {
            ResultDNADogF = "";
        }

        private void ResetResultDNACatFFilter()
        {
            ResultDNACatF = "";
        }


        private void ResetExecutorFFilter()
        {
            ExecutorF = "";
        }

        private void ResetAuthorizationFFilter()
        {
            AuthorizationF = "";
        }

        private void ResetNoteFFilter()
        {
            NoteF = "";
        }

        private void ResetRatingChBFFilter()
        {
            RatingChBF = "";
        }

        private void ResetRatingTXTFFilter()
        {
            RatingTXTF = "";
        }

        private void ResetRatingFFilter()
        {
            RatingF = "";
        }

        /// <summary>
        /// Each assignment goes through a setter that calls Refresh, so one reset calls the Refresh
        /// callback 29 times, once per cleared property, when it is set. It does not touch the
        /// dialog options; ResetDialogFilter handles those.
        /// </summary>
        private void ResetAllFilter()
        {
            ZleceniodawcaF = "";
            SampleIdF = "";
            CustomerIdF = "";

            AcceptanceDateF = "";
            LabTestDateF = "";
            IssuedDateF = "";
            // The helper calls clear the Equal, Greater and Less values; the three plain date
            // strings above are cleared directly.
            ResetAcceptanceDateFEqualFilter();
            ResetAcceptanceDateFRangeFilter();
            ResetLabTestDateFEqualFilter();
            ResetLabTestDateFRangeFilter();
            ResetIssuedDateFEqualFilter();
            ResetIssuedDateFRangeFilter();

            ResultDNACattleF = "";
            ResultDNAPigF = "";
            ResultDNASheepF = "";
            ResultDNAHenF = "";
            ResultDNAHorseF = "";
            ResultDNATurkeyF = "";
            ResultDNADogF = "";
            ResultDNACatF = "";

            ExecutorF = "";
            AuthorizationF = "";
            NoteF = "";
            RatingChBF = "";
            RatingTXTF = "";
            RatingF = "";
        }

        /// <summary>
        /// Every text-filter property uses this pattern: store the value through the inherited
        /// SetProperty, then invoke Refresh. The callback runs even when the value is unchanged.
        /// </summary>
        public string ZleceniodawcaF
        {
            get { return zleceniodawcaf; }
            set
            {
                SetProperty(ref zleceniodawcaf, value);
                Refresh?.Invoke();
            }
        }

        public string SampleIdF
        {
            get { return sampleidf; }
            set
            {
                SetProperty(ref sampleidf, value);
                Refresh?.Invoke();
            }
        }

        public string CustomerIdF
        {
            get { return customeridf; }
            set
            {
                SetProperty(ref customeridf, value);
                Refresh?.Invoke();
            }
        }

        /// <summary>
        /// The plain date strings are cleared by ResetAllFilter but are not among the values Filter
        /// reads; matching uses the Equal/Greater/Less triplet below.
        /// </summary>
        public string AcceptanceDateF
        {
            get { return acceptancedatef; }
            set
            {
                SetProperty(ref acceptancedatef, value);
                Refresh?.Invoke();
            }
        }

        /// <summary>
        /// Passed to FilterDate as the exact-date criterion for the acceptance date; the Greater
        /// and Less values below give the bounds.
        /// </summary>
        public string AcceptanceDateFEqual
        {
            get { return acceptancedatefEqual; }
            set
            {
                SetProperty(ref acceptancedatefEqual, value);
                Refresh?.Invoke();
            }
        }

        public string AcceptanceDateFGreater
        {
            get { return acceptancedatefGreater; }
            set
            {
                SetProperty(ref acceptancedatefGreater, value);
                Refresh?.Invoke();
            }
        }

        public string AcceptanceDateFLess
        {
            get { return acceptancedatefLess; }
            set
            {
                SetProperty(ref acceptancedatefLess, value);
                Refresh?.Invoke();
            }
        }

        public string LabTestDateF
        {
            get { return labtestdatef; }
            set
            {
                SetProperty(ref labtestdatef, value);
                Refresh?.Invoke();
            }
        }

        public string LabTestDateFEqual
        {
            get { return labtestdatefEqual; }
            set
            {
                SetProperty(ref labtestdatefEqual, value);
                Refresh?.Invoke();
            }
        }

        public string LabTestDateFGreater
        {
            get { return labtestdatefGreater; }
            set
            {
                SetProperty(ref labtestdatefGreater, value);
                Refresh?.Invoke();
            }
        }

        public string LabTestDateFLess
        {
            get { return labtestdatefLess; }
            set
            {
                SetProperty(ref labtestdatefLess, value);
                Refresh?.Invoke();
            }
        }

        public string IssuedDateF
        {
            get { return issueddatef; }
            set
            {
                SetProperty(ref issueddatef, value);
                Refresh?.Invoke();
            }
        }

        public string IssuedDateFEqual
        {
            get { return issueddatefEqual; }
            set
            {
                SetProperty(ref issueddatefEqual, value);
                Refresh?.Invoke();
            }
        }

        public string IssuedDateFGreater
        {
            get { return issueddatefGreater; }
            set
            {
                SetProperty(ref issueddatefGreater, value);
                Refresh?.Invoke();
            }
        }

        public string IssuedDateFLess
        {
            get { return issueddatefLess; }
            set
            {
                SetProperty(ref issueddatefLess, value);
                Refresh?.Invoke();
            }
        }

        /// <summary>
        /// Matched in Filter against Cattle.ToString(), so the text must appear in the printed form
        /// of the value.
        /// </summary>
        public string ResultDNACattleF
        {
            get { return resultdnacattlef; }
            set
            {
                SetProperty(ref resultdnacattlef, value);
                Refresh?.Invoke();
            }
        }

        public string ResultDNAPigF
        {
            get { return resultdnapigf; }
            set
            {
                SetProperty(ref resultdnapigf, value);
                Refresh?.Invoke();
            }
        }

        public string ResultDNASheepF
        {
            get { return resultdnasheepf; }
            set
            {
                SetProperty(ref resultdnasheepf, value);
                Refresh?.Invoke();
            }
        }

        public string ResultDNAHenF
        {
            get { return resultdnahenf; }
            set
            {
                SetProperty(ref resultdnahenf, value);
                Refresh?.Invoke();
            }
        }

        public string ResultDNAHorseF
        {
            get { return resultdnahorsef; }
            set
            {
                SetProperty(ref resultdnahorsef, value);
                Refresh?.Invoke();
            }
        }

        public string ResultDNATurkeyF
        {
            get { return resultdnaturkeyf; }
            set
            {
                SetProperty(ref resultdnaturkeyf, value);
                Refresh?.Invoke();
            }
        }

        public string ResultDNADogF
        {
            get { return resultdnadogf; }
            set
            {
                SetProperty(ref resultdnadogf, value);
                Refresh?.Invoke();
            }
        }

        public string ResultDNACatF
        {
            get { return resultdnacatf; }
            set
            {
                SetProperty(ref resultdnacatf, value);
                Refresh?.Invoke();
            }
        }

        public string ExecutorF
        {
            get { return executorf; }
            set
            {
                SetProperty(ref executorf, value);
                Refresh?.Invoke();
            }
        }

        public string AuthorizationF
        {
            get { return authorizationf; }
            set
            {
                SetProperty(ref authorizationf, value);
                Refresh?.Invoke();
            }
        }

        public string NoteF
        {
            get { return notef; }
            set
            {
                SetProperty(ref notef, value);
                Refresh?.Invoke();
            }
        }

        public string RatingChBF
        {
            get { return ratingchbf; }
            set
            {
                SetProperty(ref ratingchbf, value);
                Refresh?.Invoke();
            }
        }

        public string RatingTXTF
        {
            get { return ratingtxtf; }
            set
            {
                SetProperty(ref ratingtxtf, value);
                Refresh?.Invoke();
            }
        }

        public string RatingF
        {
            get { return ratingf; }
            set
            {
                SetProperty(ref ratingf, value);
                Refresh?.Invoke();
            }
        }

        /// <summary>
        /// Predicate for a filtered view. The object must be a Sample. Each criterion yields a
        /// flag, and the sample passes only if all flags are true. An empty text filter matches any
        /// non-null value, and most criteria pass when the sample's value is null. Any exception,
        /// including a failed cast, is shown in a message box and excludes the sample.
        /// </summary>
        public bool Filter(object obj)
        {
            try
            {
                Sample sampleVar = (Sample) obj;

                // A missing value does not reject the sample. With ZleceniodawcaF "" every sample
                // passes, because Contains("") is true.
                bool zleceniodawcaflag = (sampleVar.Zleceniodawca != null)
                    ? sampleVar.Zleceniodawca.Contains(ZleceniodawcaF)
                    : true;
                // Numeric match on the printed ID: SampleId 1234 with SampleIdF "23" gives
                // "1234".Contains("23"), which is true, so partial digits match anywhere in the
                // number.
                bool sampleidflag = sampleVar.SampleId.ToString().Contains(SampleIdF);
                bool customeridflag = (sampleVar.CustomerId != null) ? sampleVar.CustomerId.Contains(CustomerIdF) : true;

                // FilterDate returns one flag each for the equal, less-than and greater-than
                // criteria; all three must be true for the sample to pass.
                FilterDate(sampleVar.AcceptanceDate, AcceptanceDateFEqual, 
                    AcceptanceDateFLess, AcceptanceDateFGreater, 
                    out bool acceptancedateflagEqual, out bool acceptancedateflagLess, out bool acceptancedateflagGreater);

                FilterDate(sampleVar.LabTestDate, LabTestDateFEqual, 
                    LabTestDateFLess, LabTestDateFGreater, 
                    out bool labtestdateflagEqual, out bool labtestdateflagLess, out bool labtestdateflagGreater);

                // When Expertise is null the date passed is null, so the issued-date result
                // depends on how FilterDate treats a null date.
                FilterDate(sampleVar.Expertise?.IssuedDate, IssuedDateFEqual,
                    IssuedDateFLess, IssuedDateFGreater, 
                    out bool issueddateflagEqual, out bool issueddateflagLess, out bool issueddateflagGreater);

                // If Expertise is null the whole expression is null and the flag is true. If
                // Expertise exists but ResultDNA is null, reading Cattle throws, and the catch
                // below rejects the sample.
                bool resultdnacattleflag = (sampleVar.Expertise?.ResultDNA.Cattle != null)
                    ? sampleVar.Expertise.ResultDNA.Cattle.ToString().Contains(ResultDNACattleF)
                    : true;
                bool resultdnapigflag = (sampleVar.Expertise?.ResultDNA.Pig != null)
                    ? sampleVar.Expertise.ResultDNA.Pig.ToString().Contains(ResultDNAPigF)
                    : true;
                bool resultdnasheepflag = (sampleVar.Expertise?.ResultDNA.Sheep != null)
                    ? sampleVar.Expertise.ResultDNA.Sheep.ToString().Contains(ResultDNASheepF)
                    : true;
                bool resultdnahenflag = (sampleVar.Expertise?.ResultDNA.Hen != null)
                    ? sampleVar.Expertise.ResultDNA.Hen.ToString().Contains(ResultDNAHenF)
                    : true;
                bool resultdnahorseflag = (sampleVar.Expertise?.ResultDNA.Horse != null)
                    ? sampleVar.Expertise.ResultDNA.Horse.ToString().Contains(ResultDNAHorseF)
                    : true;
                bool resultdnaturkeyflag = (sampleVar.Expertise?.ResultDNA.Turkey != null)
                    ? sampleVar.Expertise.ResultDNA.Turkey.ToString().Contains(ResultDNATurkeyF)
                    : true;
                bool resultdnadogflag = (sampleVar.Expertise?.ResultDNA.Dog != null)
                    ? sampleVar.Expertise.ResultDNA.Dog.ToString().Contains(ResultDNADogF)
                    : true;
                bool resultdnacatflag = (sampleVar.Expertise?.ResultDNA.Cat != null)
                    ? sampleVar.Expertise.ResultDNA.Cat.ToString().Contains(ResultDNACatF)
                    : true;

                // Unlike the fields above, a non-blank executor filter rejects a sample without
                // Expertise or with a null Executor. Example: ExecutorF "AB" and Expertise null
                // leaves the flag false, so the sample is hidden.
                bool executorflag = String.IsNullOrWhiteSpace(ExecutorF) ? true : false;
                bool ExpertiseIsNull = (sampleVar.Expertise == null);
                if (!executorflag && !ExpertiseIsNull)
                {
                    executorflag = (sampleVar.Expertise.Executor != null)
                        ? sampleVar.Expertise.Executor.ToString().Contains(ExecutorF)
                        : false;
                }

                // Same rule as the executor: a blank or whitespace filter passes everything;
                // otherwise the sample needs an Expertise with a non-null Authorized whose text
                // contains the filter.
                bool authorizedflag = String.IsNullOrWhiteSpace(AuthorizationF) ? true : false;
                if (!authorizedflag && !ExpertiseIsNull)
                {
                    authorizedflag = (sampleVar.Expertise.Authorized != null)
                        ? sampleVar.Expertise.Authorized.ToString().Contains(AuthorizationF)
                        : false;
                }

                // The note test only runs when Expertise, Note and Note.Text all exist. Missing
                // any of them leaves the flag true, so a note filter never hides a sample that has
                // no note.
                bool noteflag = true;
                bool NoteIsNull = (sampleVar.Expertise?.Note == null);
                if (!ExpertiseIsNull)
                {
                    if (!NoteIsNull)
                    {
                        noteflag = (sampleVar.Expertise.Note.Text != null)
                            ? sampleVar.Expertise.Note.Text.Contains(NoteF)
                            : true;
                    }
                }

                // RatingChBF is matched against the printed Rating value; a null Rating passes.
                bool ratingflag = (sampleVar.Rating != null) ? sampleVar.Rating.ToString().Contains(RatingChBF) : true;


                // This and the next test both read RatingText, one with RatingTXTF and one with
                // RatingF, so a sample passes only if its RatingText contains both strings.
                bool ratingstxtflag = (sampleVar.RatingText != null)
                    ? sampleVar.RatingText.ToString().Contains(RatingTXTF)
                    : true;

                bool ratingfflag = (sampleVar.RatingText != null) ? sampleVar.RatingText.Contains(RatingF) : true;


                // A single false flag hides the sample; with every filter empty and no exception,
                // the result is true.
                return (zleceniodawcaflag && sampleidflag && customeridflag &&
                        acceptancedateflagEqual && acceptancedateflagLess && acceptancedateflagGreater &&
                        labtestdateflagEqual && labtestdateflagLess && labtestdateflagGreater &&
                        issueddateflagEqual && issueddateflagLess && issueddateflagGreater &&
                        resultdnacattleflag && resultdnapigflag && resultdnasheepflag && resultdnahenflag &&
                        resultdnahorseflag && resultdnaturkeyflag && resultdnadogflag && resultdnacatflag &&
                        executorflag && authorizedflag && noteflag &&
                        ratingflag && ratingstxtflag && ratingfflag);
            }
            catch (Exception ex)
            {
                // The message box appears once for each failing sample, so a systematic error
                // during a list refresh shows repeated dialogs.
                System.Windows.MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Writing either radio button recomputes OptionsDatesGroup from both. Example: OptionsRB
        /// true with DatesRB false gives true, and OptionsRB false with DatesRB true gives false.
        /// </summary>
        public bool? OptionsRB
        {
            get { return optionsRB; }
            set
            {
                try
                {
                    SetProperty(ref optionsRB, value);
                    OptionsDatesGroup = EvaluateState(optionsRB, datesRB);
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Counterpart of OptionsRB; shares the same group recomputation.
        /// </summary>
        public bool? DatesRB
        {
            get { return datesRB; }
            set
            {
                SetProperty(ref datesRB, value);
                OptionsDatesGroup = EvaluateState(optionsRB, datesRB);
            }
        }


        /// <summary>
        /// Selecting this option clears the combined options/dates state. The filter runs only when
        /// the value becomes true, not when it is cleared.
        /// </summary>
        public bool? NotDoneRB
        {
            get { return notDoneRB; }
            set
            {
                SetProperty(ref notDoneRB, value);

                OptionsDatesGroup = null;
                if (notDoneRB == true)
                {
                    RunFilter.Execute();
                }
            }
        }

        /// <summary>
        /// Plain auto-property: setting it raises no change notification by itself. Null means
        /// neither the options nor the dates choice is in force.
        /// </summary>
        public bool? OptionsDatesGroup { get; set; }

        /// <summary>
        /// Any assignment, including null from ResetDialogFilter, runs the filter command
        /// immediately.
        /// </summary>
        public string FilterOption
        {
            get { return filterOption; }
            set
            {
                SetProperty(ref filterOption, value);
                RunFilter.Execute();
            }
        }

        /// <summary>
        /// Exposes the static choice list that DialogInfo binds to the FilterOption combo box.
        /// </summary>
        public static List<string> FilterOptions
        {
            get { return filterOptions; }
        }

        /// <summary>
        /// Both date bounds rerun the filter on every assignment, including when they are reset to
        /// null.
        /// </summary>
        public DateTime? FromFilterDate
        {
            get { return fromFilterDate; }
            set
            {
                SetProperty(ref fromFilterDate, value);
                RunFilter.Execute();
            }
        }

        public DateTime? ToFilterDate
        {
            get { return toFilterDate; }
            set
            {
                SetProperty(ref toFilterDate, value);
                RunFilter.Execute();
            }
        }

        /// <summary>
        /// Recomputes Send from both sent flags and reruns the filter. Example: IsSend true and
        /// IsNotSend false give Send true; both true give null.
        /// </summary>
        public bool? IsSend
        {
            get { return isSend; }
            set
            {
                SetProperty(ref isSend, value);
                Send = EvaluateState(isSend, isNotSend);
                RunFilter.Execute();
            }
        }

        public bool? IsNotSend
        {
            get { return isNotSend; }
            set
            {
                SetProperty(ref isNotSend, value);
                Send = EvaluateState(isSend, isNotSend);
                RunFilter.Execute();
            }
        }


        /// <summary>
        /// Three-state result of IsSend/IsNotSend: true, false, or null when the pair is tied or
        /// unset. Setting it raises no notification by itself.
        /// </summary>
        public bool? Send { get; set; }

        /// <summary>
        /// Also executed by the dialog property setters and by NotDoneRB when it becomes true.
        /// </summary>
        public DelegateCommand RunFilter { get; set; }

        public DelegateCommand ResetFilter { get; set; }

        /// <summary>
        /// Builds a new description list on every read: one horizontal option group whose controls
        /// are bound by property name to this instance, with captions looked up in Label.
        /// </summary>
        public List<ControlListInfo> DialogInfo
        {
            get
            {
                return new()
                {
                    new ControlListInfo()
                        {ControlType = GroupControlType.OptionsControl4, Label1 = "Opcje", Label2 = "Względem dat",
                            ControlList = new()
                        {

                            ControlInfoHelper2
                                    .ComboBoxBinding<SISampleFilter2, string>(Label, nameof(FilterOption), this, FilterOptions, new object(), 
                                        ControlType.FilteredComboBox), 
                            ControlInfoHelper.DatePickerDialogInfo(Label, nameof(FromFilterDate), this),
                            ControlInfoHelper.DatePickerDialogInfo(Label, nameof(ToFilterDate), this),
                            ControlInfoHelper.RadioButtonDialogInfo(Label, "Send", true, nameof(IsSend), this),
                            ControlInfoHelper.RadioButtonDialogInfo(Label, "Send", false, nameof(IsNotSend), this),
                            ControlInfoHelper.RadioButtonBindingInfo(true, nameof(OptionsRB), this),
                            ControlInfoHelper.RadioButtonBindingInfo(false, nameof(DatesRB), this)
                        }, Orientation = Orientation.Horizontal}
                };
            }
        }

        /// <summary>
        /// Explicit interface implementation, so it is reachable only through IInteractions. The
        /// table is built for Master mode on the first read and the same dictionary is returned
        /// afterward.
        /// </summary>
        Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<SISampleFilter2>>> IInteractions<SISampleFilter2>.Interactions
        {
            get
            {
                if (interactions == null)
                {
                    var IB = new InteractionBuilder4<SISampleFilter2>();
                    interactions = IB.Interactions(InteractionMode.Master);
                }

                return interactions;
            }

        }

        /// <summary>
        /// Forwards the interface call to the static factory so the same actions are available
        /// without an instance.
        /// </summary>
        TriggerAction<System.Windows.FrameworkElement> ITriggerFactory.TriggerActionsFactory(int type) => 
            TriggerActionsFactory(type);
        /// <summary>
        /// Type 0 yields a new ModularFilterDialogAction on each call; every other value returns
        /// null, so callers must handle a missing action.
        /// </summary>
        public static TriggerAction<System.Windows.FrameworkElement> TriggerActionsFactory(int type)
        {
            switch (type)
            {
                case 0: return new ModularFilterDialogAction();
            }
            return null;
        }

        /// <summary>
        /// Folds two radio-button states into one. (true,false) gives true, (false,true) gives
        /// false, and with one side null the other side's value is returned as true or false. Ties
        /// such as (true,true) or (false,false), and (null,null), fall through to null.
        /// </summary>
        public bool? EvaluateState(bool? s1, bool? s2)
        {
            if (s1 != null && s2 != null)
            {
                if (s1 == true && s2 != true)
                {
                    return true;
                }
                else if (s2 == true && s1 != true)
                {
                    return false;
                }
            }

            // Only s2 is known, so its value decides: (null,true) gives true and (null,false)
            // gives false.
            if (s1 == null && s2 != null)
            {
                if (s2 == true)
                {
                    return true;
                }
                else if (s2 != true)
                {
                    return false;
                }
            }


            // Only s1 is known: (true,null) gives true and (false,null) gives false.
            if (s1 != null && s2 == null)
            {
                if (s1 == true)
                {
                    return true;
                }
                else if (s1 != true)
                {
                    return false;
                }
            }

            if (s1 == null && s2 == null)
            {
                return null;
            }

            // Reached when both values are set but equal, for example (false,false), which none of
            // the branches above returns for.
            return null;
        }

        #region PropertyChangedImplement
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the name of the calling member when the
        /// argument is omitted.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        /// <summary>
        /// Keeps the shared refresh command permanently enabled.
        /// </summary>
        private static bool CanRefreshUI()
        {
            return true;
        }

        /// <summary>
        /// Dispatcher.Invoke&lt;Task&gt; runs the async lambda on the UI thread and returns its
        /// Task, which is then awaited, so the refresh completes before this method finishes.
        /// Failures are shown in a message box instead of faulting the command.
        /// </summary>
        private static async Task RefreshUIAsync()
        {
            try
            {
                await System.Windows.Application.Current.Dispatcher.Invoke<Task>(async () => await RefreshUIAfterCmdAsync());
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Refreshes the objects attached to any command entry, in list order, awaiting each before
        /// starting the next. A null RefreshObj means nothing to refresh; cmdIndex must be a valid
        /// index into cmds.
        /// </summary>
        protected static async Task RefreshUIAfterCmdAsync(List<CommandInput> cmds, int cmdIndex)
        {
            if (cmds[cmdIndex].RefreshObj == null)
                return;

            foreach (var item in cmds[cmdIndex].RefreshObj)
                await item.RefreshUI();
        }

        /// <summary>
        /// Same walk as the overload above, fixed to the shared refreshInfo entry, which is the
        /// target of RefreshUICommand.
        /// </summary>
        protected static async Task RefreshUIAfterCmdAsync()
        {
            if (SISampleFilter2.refreshInfo.RefreshObj == null)
                return;

            foreach (var item in SISampleFilter2.refreshInfo.RefreshObj)
                await item.RefreshUI();
        }

        public IFilter RegisterNewFilter()
        {
            throw new NotImplementedException();
        }
    }
}
