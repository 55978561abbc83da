/*
 * Holds the text filters of a sample-sheet grid and decides which SampleSheet rows pass them. Each
 * filter property stores its value through SetProperty and then refreshes the ICollectionView
 * given to the constructor, so the view evaluates its rows again. AnimalFilter requires each text
 * filter to be a substring of its column. It also checks the call rate against an exact value, a
 * minimum and a maximum through FilterDouble. The DeleteFilter command clears one filter, or all
 * of them, by a column tag.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using Prism.Mvvm;
using System.ComponentModel;


namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class SampleSheetFilter : BindableBase
    {
        private ICollectionView animalView;

        public SampleSheetFilter(ICollectionView animalView)
        {
            // The view must be stored before the filters are set, because each setter calls
            // Refresh on it; as a result the constructor refreshes the view once per filter.
            this.animalView = animalView;
            IdFilter = "";
            NameFilter = "";
            PlateFilter = "";
            PlatePositionFilter = "";
            SentrixFilter = "";
            SentrixPosFilter = "";
            SexFilter = "";
            RaceFilter = "";
            CallRateFilter = "";
            CallRateFilterMin = "";
            CallRateFilterMax = "";
        }

        private MyDelegateCommand delete;
        /// <summary>
        /// Created on first access and reused; it can always execute.
        /// </summary>
        public MyDelegateCommand DeleteFilter
        {
            get
            {
                if (delete == null)
                    delete = new MyDelegateCommand(Delete, (obj) => true);
                return delete;
            }
        }

        // ********** Filtro ********** //  
        private string idFilter;
        public string IdFilter
        {
            get { return idFilter; }
            set
            {
                SetProperty(ref idFilter, value);
                // Refresh runs even when SetProperty found the value unchanged.
                animalView.Refresh();
            }
        }

        private string nameFilter;
        public string NameFilter
        {
            get { return nameFilter; }
            set
            {
                SetProperty(ref nameFilter, value);
                animalView.Refresh();
            }
        }

        private string plateFilter;
        public string PlateFilter
        {
            get { return plateFilter; }
            set
            {
                SetProperty(ref plateFilter, value);
                animalView.Refresh();
            }
        }

        private string platePositionFilter;
        public string PlatePositionFilter
        {
            get { return platePositionFilter; }
            set
            {
                SetProperty(ref platePositionFilter, value);
                animalView.Refresh();
            }
        }

        private string sentrixFilter;
        public string SentrixFilter
        {
            get { return sentrixFilter; }
            set
            {
                SetProperty(ref sentrixFilter, value);
                animalView.Refresh();
            }
        }

        private string sentrixPosFilter;
        public string SentrixPosFilter
        {
            get { return sentrixPosFilter; }
            set
            {
                SetProperty(ref sentrixPosFilter, value);
                animalView.Refresh();
            }
        }

        private string sexFilter;
        public string SexFilter
        {
            get { return sexFilter; }
            set
            {
                SetProperty(ref sexFilter, value);
                animalView.Refresh();
            }
        }

        private string raceFilter;
        public string RaceFilter
        {
            get { return raceFilter; }
            set
            {
                SetProperty(ref raceFilter, value);
                animalView.Refresh();
            }
        }

        private string callRateFilter;
        /// <summary>
        /// The call-rate filters are kept as text and are only parsed inside FilterDouble.
        /// </summary>
        public string CallRateFilter
        {
            get { return callRateFilter; }
            set
            {
                SetProperty(ref callRateFilter, value);
                animalView.Refresh();
            }
        }
        private string callRateFilterMin;
        public string CallRateFilterMin
        {
            get { return callRateFilterMin; }
            set
            {
                SetProperty(ref callRateFilterMin, value);
                animalView.Refresh();
            }
        }
        private string callRateFilterMax;
        public string CallRateFilterMax
        {
            get { return callRateFilterMax; }
            set
            {
                SetProperty(ref callRateFilterMax, value);
                animalView.Refresh();
            }
        }

        public bool AnimalFilter(object obj)
        {
            var item = obj as SampleSheet;

            // Returns true only when every check passes. An empty text filter matches any value,
            // because string.Contains with an empty string is true, and the matching is
            // case-sensitive. A non-SampleSheet item becomes null after the cast, and a null item,
            // text column, Sex or Race makes these checks throw.
            if (item.IdStr.Contains(IdFilter)
                && item.Name.Contains(NameFilter)
                && item.WGPlate.Contains(PlateFilter)
                && item.PlatePosition.Contains(PlatePositionFilter)
                && item.Sentrix.Contains(SentrixFilter)
                && item.SentrixPosition.Contains(SentrixPosFilter)
                && item.Sex.Name.Contains(SexFilter)
                && item.Race.Name.Contains(RaceFilter)
                && FilterDouble(item.CallRate, CallRateFilter, (x, f) => x == f)
                && FilterDouble(item.CallRate, CallRateFilterMin, (x, f) => x >= f)
                && FilterDouble(item.CallRate, CallRateFilterMax, (x, f) => x <= f)
                )
                return true;
            else
                return false;
        }


        /// <summary>
        /// The parameter is a column tag string parsed with int.Parse, so non-numeric text throws.
        /// Tag -1 clears every filter, each listed tag clears one filter, tag 67 clears both
        /// call-rate bounds, and any other tag changes nothing. Each cleared filter refreshes the
        /// view.
        /// </summary>
        private void Delete(object parameter)
        {
            var DeletedColumnTag = (string)parameter;
            int i = int.Parse(DeletedColumnTag);

            if (i == -1)
            {
                IdFilter = "";
                NameFilter = "";
                PlateFilter = "";
                PlatePositionFilter = "";
                SentrixFilter = "";
                SentrixPosFilter = "";
                SexFilter = "";
                RaceFilter = "";
                CallRateFilter = "";
                CallRateFilterMin = "";
                CallRateFilterMax = "";
                return;
            }
            //ID
            if (i == 0)
            {
                IdFilter = "";
            }
            //Name
            else if (i == 1)
            {
                NameFilter = "";
            }
            //WGPlate
            else if (i == 8)
            {
                PlateFilter = "";
            }
            //PlatePosition
            else if (i == 9)
            {
                PlatePositionFilter = "";
            }
            //Sentrix
            else if (i == 10)
            {
                SentrixFilter = "";
            }
            //SentrixPosition
            else if (i == 11)
            {
                SentrixPosFilter = "";
            }
            //Sex
            else if (i == 4)
            {
                SexFilter = "";
            }
            //Race
            else if (i == 3)
            {
                RaceFilter = "";
            }
            //CallRate
            else if (i == 5)
            {
                CallRateFilter = "";
            }

            else if (i == 67)
            {
                CallRateFilterMin = "";
                CallRateFilterMax = "";
            }

        }

        /// <summary>
        /// Applies one numeric filter to a nullable value. When the value exists, a filter that
        /// double.TryParse cannot read, including an empty one, is ignored and passes; a readable
        /// filter decides through the predicate. Example: a CallRate of 0.97 passes a minimum of
        /// "0.95" and fails a maximum of "0.9". A row with no call rate passes only while the
        /// filter is exactly empty, so any filter text hides it, even text that cannot be parsed.
        /// </summary>
        protected bool FilterDouble(double? item, string filter, System.Func<double, double, bool> predicate)
        {
            if (item != null)
            {
                var filt = (string)filter;
                // TryParse uses the current culture, so the decimal separator typed must match
                // that culture.
                if (double.TryParse(filt, out double z))
                {
                    var x = (bool)predicate(item.Value, z);
                    return x;
                }
                else
                    return true;
            }
            else
            {
                if (filter == "")
                    return true;
                else
                    return false;
            }
        }


    }
}
