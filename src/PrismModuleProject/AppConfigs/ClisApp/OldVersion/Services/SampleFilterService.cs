/*
 * Holds the user's filter inputs for the sample list and decides, sample by sample, whether a
 * sample passes all of them. Each bindable filter property raises change notification and then
 * calls RefreshFilterValue, so editing any input reruns filtering at once. Filter compares text,
 * dates, numbers, nullable flags and quantity names through helpers on FilterServiceAbstract and
 * joins every check with AND. Clearing works through an ordered array of reset actions, and the
 * DeleteFilter command reaches it with a number.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.ClisModel.ViewResources;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

using System;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class SampleFilterService : FilterServiceAbstract,
        ISampleFilterService,
        IFilterService {
        /// <summary>
        /// Every setter below keeps the same order: store and notify through SetProperty, then call
        /// RefreshFilterValue. This way the new value is already in place when filtering reruns.
        /// </summary>
        private string idfilter;
        public string IdFilter {
            get => idfilter;
            set {
                SetProperty(ref idfilter, value);
                RefreshFilterValue();
            }
        }

        /// <summary>
        /// Matched against the sample's Nr, while IdFilter matches LabNr.
        /// </summary>
        private string secidfilter;
        public string SecIdFilter {
            get => secidfilter;
            set {
                SetProperty(ref secidfilter, value);
                RefreshFilterValue();
            }
        }

        /// <summary>
        /// Compared by Name, not by reference, against the sample's SampleType in Filter.
        /// </summary>
        private SampleType sampletypefilter;
        public SampleType SampleTypeFilter {
            get => sampletypefilter;
            set {
                SetProperty(ref sampletypefilter, value);
                RefreshFilterValue();
            }
        }

        /// <summary>
        /// Compared by Name against the sample's SampleStatus in Filter.
        /// </summary>
        private SampleStatus status;
        public SampleStatus StatusFilter {
            get => status;
            set {
                SetProperty(ref status, value);
                RefreshFilterValue();
            }
        }

        private string collectiondate;
        public string CollectionDate {
            get => collectiondate;
            set {
                SetProperty(ref collectiondate, value);
                RefreshFilterValue();
            }
        }

        /// <summary>
        /// Min and Max form an inclusive range on the collection date, checked apart from the exact
        /// CollectionDate. The admission, isolation, DNA, water and Nr260280 groups follow the same
        /// three-property pattern.
        /// </summary>
        private string collectiondatemin;
        public string CollectionDateMin {
            get => collectiondatemin;
            set {
                SetProperty(ref collectiondatemin, value);
                RefreshFilterValue();
            }
        }

        private string collectiondatemax;
        public string CollectionDateMax {
            get => collectiondatemax;
            set {
                SetProperty(ref collectiondatemax, value);
                RefreshFilterValue();
            }
        }


        private string admissiondate;
        public string AdmissionDate {
            get => admissiondate;
            set {
                SetProperty(ref admissiondate, value);
                RefreshFilterValue();
            }
        }

        private string admissiondatemin;
        public string AdmissionDateMin {
            get => admissiondatemin;
            set {
                SetProperty(ref admissiondatemin, value);
                RefreshFilterValue();
            }
        }

        private string admissiondatemax;
        public string AdmissionDateMax {
            get => admissiondatemax;
            set {
                SetProperty(ref admissiondatemax, value);
                RefreshFilterValue();
            }
        }


        private string isolationdate;
        public string IsolationDate {
            get => isolationdate;
            set {
                SetProperty(ref isolationdate, value);
                RefreshFilterValue();
            }
        }

        private string isolationdatemin;
        public string IsolationDateMin {
            get => isolationdatemin;
            set {
                SetProperty(ref isolationdatemin, value);
                RefreshFilterValue();
            }
        }

        private string isolationdatemax;
        public string IsolationDateMax {
            get => isolationdatemax;
            set {
                SetProperty(ref isolationdatemax, value);
                RefreshFilterValue();
            }
        }


        /// <summary>
        /// Filters on the sample's Quantity by the selected quantity's name; IsolateQuantities
        /// filters IzolatQuantity.
        /// </summary>
        private Quantity quantities;
        public Quantity QuantitiesFilter {
            get => quantities;
            set {
                SetProperty(ref quantities, value);
                RefreshFilterValue();
            }
        }

        /// <summary>
        /// Matched by substring of the number's text, not by equality; see the example in Filter.
        /// </summary>
        private string dnaconcentration;
        public string DNAConcentration {
            get => dnaconcentration;
            set {
                SetProperty(ref dnaconcentration, value);
                RefreshFilterValue();
            }
        }

        private string dnaconcentrationmin;
        public string DNAConcentrationMin {
            get => dnaconcentrationmin;
            set {
                SetProperty(ref dnaconcentrationmin, value);
                RefreshFilterValue();
            }
        }

        private string dnaconcentrationmax;
        public string DNAConcentrationMax {
            get => dnaconcentrationmax;
            set {
                SetProperty(ref dnaconcentrationmax, value);
                RefreshFilterValue();
            }
        }


        /// <summary>
        /// Water, WaterMin and WaterMax are not checked against a stored field. They are checked
        /// against the value that WaterConverter derives from DNAConcentration inside Filter.
        /// </summary>
        private string water;
        public string Water {
            get => water;
            set {
                SetProperty(ref water, value);
                RefreshFilterValue();
            }
        }

        private string watermin;
        public string WaterMin {
            get => watermin;
            set {
                SetProperty(ref watermin, value);
                RefreshFilterValue();
            }
        }

        private string watermax;
        public string WaterMax {
            get => watermax;
            set {
                SetProperty(ref watermax, value);
                RefreshFilterValue();
            }
        }


        /// <summary>
        /// Matched against the sample's nr260280 field with the same substring and inclusive range
        /// rules as DNAConcentration.
        /// </summary>
        private string nr260280;
        public string Nr260280 {
            get => nr260280;
            set {
                SetProperty(ref nr260280, value);
                RefreshFilterValue();
            }
        }

        private string nr260280min;
        public string Nr260280Min {
            get => nr260280min;
            set {
                SetProperty(ref nr260280min, value);
                RefreshFilterValue();
            }
        }

        private string nr260280max;
        public string Nr260280Max {
            get => nr260280max;
            set {
                SetProperty(ref nr260280max, value);
                RefreshFilterValue();
            }
        }



        /// <summary>
        /// Matched against the nullable IsIzolatOk flag through FilterNullable.
        /// </summary>
        private string isolate;
        public string Isolate {
            get => isolate;
            set {
                SetProperty(ref isolate, value);
                RefreshFilterValue();
            }
        }

        private Quantity isolatequantities;
        public Quantity IsolateQuantities {
            get => isolatequantities;
            set {
                SetProperty(ref isolatequantities, value);
                RefreshFilterValue();
            }
        }


        /// <summary>
        /// Matched against the sample's Note text.
        /// </summary>
        private string snote;
        public string SNote {
            get => snote;
            set {
                SetProperty(ref snote, value);
                RefreshFilterValue();
            }
        }

        /// <summary>
        /// Created on first access and always executable. Its parameter has to be a string holding
        /// the filter number; see Delete.
        /// </summary>
        private MyDelegateCommand delete;
        public MyDelegateCommand DeleteFilter {
            get {
                if(delete == null)
                    delete = new MyDelegateCommand(Delete, _ => true);
                return delete;
            }
        }

        /// <summary>
        /// Starts with every filter cleared through the base reset.
        /// </summary>
        public SampleFilterService(): base() {
            ResetAllFilters();
        }
        /// <summary>
        /// FilterCount matches the 20 entries of FiterAction, which follow the order of the
        /// properties above. Text filters reset to "" and selections reset to null. A range entry
        /// clears Min and Max together, and each of those assignments triggers its own refresh.
        /// </summary>
        protected override void FilteringActionsDefinition() {
            FilterCount = 20;
            FiterAction = new Action[]{
                                () => IdFilter = "",
                                () => SecIdFilter = "",
                                () => SampleTypeFilter = null,
                                () => StatusFilter = null,
                                () => CollectionDate = "",
                                () => {
                                        CollectionDateMin = "";
                                        CollectionDateMax = "";
                                    },
                                () => AdmissionDate = "",
                                () => {
                                        AdmissionDateMin = "";
                                        AdmissionDateMax = "";
                                    },
                                () => IsolationDate = "",
                                () => {
                                        IsolationDateMin = "";
                                        IsolationDateMax = "";
                                    },
                                () => QuantitiesFilter = null,
                                () => DNAConcentration = "",
                                () => {
                                        DNAConcentrationMin = "";
                                        DNAConcentrationMax = "";
                                    },
                                () => Water = "",
                                () => {
                                        WaterMin = "";
                                        WaterMax = "";
                                    },
                                () => Nr260280 = "",
                                () => {
                                        Nr260280Min = "";
                                        Nr260280Max = "";
                                    },
                                () => Isolate = "",
                                () => IsolateQuantities = null,
                                () => SNote = "",
            };
        }
        /// <summary>
        /// A sample passes only if every check holds. Because &amp;&amp; stops at the first
        /// failure, later helpers are not called for that sample.
        /// </summary>
        public override bool Filter(object obj) {
            Sample s = obj as Sample;
            // Water values are derived here. WaterConverter turns DNAConcentration into a boxed
            // double, which is unboxed as double before narrowing to float.
            var water = new WaterConverter();
            float dnaconc = (float)(double)water.Convert(s.DNAConcentration, null, null, null);
            // A missing SampleType or SampleStatus becomes an empty name rather than null before
            // string matching.
            string stname = "";
            if(s.SampleType != null) {
                stname = s.SampleType.Name;
            }
            string ststatusname = "";
            if(s.SampleStatus != null) {
                ststatusname = s.SampleStatus.Name;
            }
            // Null selections are compared as "", the same value the reset actions store in the
            // text filters. The plain number filters match by substring: a DNAConcentration of
            // 12.5 with filter 2.5 passes, because "12.5" contains "2.5". Min and Max bounds are
            // inclusive.
            return
                FilterString(s.LabNr, IdFilter) &&
                FilterString(s.Nr, SecIdFilter) &&
                FilterString(stname, (SampleTypeFilter == null ? "" : SampleTypeFilter.Name)) &&
                FilterString(ststatusname, (StatusFilter == null ? "" : StatusFilter.Name)) &&
                FilterDate(s.CollectionDate, CollectionDate, (x, f) => x == f) &&
                FilterDate(s.CollectionDate, CollectionDateMin, (x, f) => x >= f) &&
                FilterDate(s.CollectionDate, CollectionDateMax, (x, f) => x <= f) &&
                FilterDate(s.AdmissionDate, AdmissionDate, (x, f) => x == f) &&
                FilterDate(s.AdmissionDate, AdmissionDateMin, (x, f) => x >= f) &&
                FilterDate(s.AdmissionDate, AdmissionDateMax, (x, f) => x <= f) &&
                FilterDate(s.IsolationDate, IsolationDate, (x, f) => x == f) &&
                FilterDate(s.IsolationDate, IsolationDateMin, (x, f) => x >= f) &&
                FilterDate(s.IsolationDate, IsolationDateMax, (x, f) => x <= f) &&
                FilterNullableDictionary(s.Quantity,(QuantitiesFilter == null ? "" : QuantitiesFilter.Name)) &&
                FilterDouble(s.DNAConcentration, DNAConcentration, (x, f) => x.ToString().Contains(f.ToString())) &&
                FilterDouble(s.DNAConcentration, DNAConcentrationMin, (x, f) => x >= f) &&
                FilterDouble(s.DNAConcentration, DNAConcentrationMax, (x, f) => x <= f) &&
                FilterDouble(dnaconc, Water, (x, f) => x.ToString().Contains(f.ToString())) &&
                FilterDouble(dnaconc, WaterMin, (x, f) => x >= f) &&
                FilterDouble(dnaconc, WaterMax, (x, f) => x <= f) &&
                FilterDouble(s.nr260280, Nr260280, (x, f) => x.ToString().Contains(f.ToString())) &&
                FilterDouble(s.nr260280, Nr260280Min, (x, f) => x >= f) &&
                FilterDouble(s.nr260280, Nr260280Max, (x, f) => x <= f) &&
                FilterNullable(s.IsIzolatOk, Isolate) &&
                FilterNullableDictionary(s.IzolatQuantity, (IsolateQuantities == null ? "" : IsolateQuantities.Name)) &&
                FilterString(s.Note, SNote)
                ;
        }

        /// <summary>
        /// The parameter is cast to string and parsed as int, so a non-string value throws
        /// InvalidCastException and non-numeric text throws FormatException. ResetSelectedFilters
        /// always runs first, and -1 also resets every filter.
        /// </summary>
        private void Delete(object parameter) {
            string pname = (string)parameter;
            int num = int.Parse(pname);
            ResetSelectedFilters(num);
            if(num == -1)
                ResetAllFilters();
        }
    }
}
