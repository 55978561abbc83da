/*
 * Holds the text-box filter values for a list of Test records. Each property setter stores its
 * value through SetProperty, then calls the base RefreshFilterValue. Filter checks one record
 * against all filters joined with AND. FilteringActionsDefinition builds the table of clear
 * actions. The DeleteFilter command parses a filter index, resets the selected filter, and resets
 * all filters when the index is -1.
 */
using System;
using System.Linq;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using Prism.Events;
using VELRATOR.ModelModuleProject.CommonModel;
using Prism.Regions;
using VELRATOR.ServicesModuleProject.Interfaces;
using Unity;
using Prism.Mvvm;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class TestFilterService : FilterServiceAbstract, ITestFilterService
    {
        #region Fields

        /// <summary>
        /// Backing fields for the filter properties; the strings are held as typed, and an empty
        /// value stands for no filter.
        /// </summary>
        private string testdate;
        private string testdatefrom;
        private string testdateto;
        /// <summary>
        /// A null chip type means no chip filter, because Filter turns null into an empty name.
        /// </summary>
        private ChipType chiptype;
        private string validation;
        private string callrate;
        private string callratemin;
        private string callratemax;
        private string plate;
        private string well;
        private string sentrixid;
        private string sentrixpos;
        private string send;
        private string tnote;
        private string testid;
        #endregion

        #region Properties  
        public string TestDate
        {
            get { return testdate; }
            set
            {
                // SetProperty's return value is ignored, so RefreshFilterValue runs on every set,
                // even when the value did not change.
                SetProperty(ref testdate, value, "TestDate");
                RefreshFilterValue();
            }
        }

        public string TestDateFrom
        {
            get { return testdatefrom; }
            set
            {
                SetProperty(ref testdatefrom, value, "TestDateFrom");
                RefreshFilterValue();
            }
        }

        public string TestDateTo
        {
            get { return testdateto; }
            set
            {
                SetProperty(ref testdateto, value, "TestDateTo");
                RefreshFilterValue();
            }
        }

        public ChipType ChipType
        {
            get { return chiptype; }
            set
            {
                SetProperty(ref chiptype, value, "ChipType");
                RefreshFilterValue();
            }
        }

        public string Validation
        {
            get { return validation; }
            set
            {
                SetProperty(ref validation, value, "Validation");
                RefreshFilterValue();
            }
        }

        public string CallRate
        {
            get { return callrate; }
            set
            {
                SetProperty(ref callrate, value, "CallRate");
                RefreshFilterValue();
            }
        }

        public string CallRateMin
        {
            get { return callratemin; }
            set
            {
                SetProperty(ref callratemin, value, "CallRateMin");
                RefreshFilterValue();
            }
        }

        public string CallRateMax
        {
            get { return callratemax; }
            set
            {
                SetProperty(ref callratemax, value, "CallRateMax");
                RefreshFilterValue();
            }
        }

        public string Plate
        {
            get { return plate; }
            set
            {
                SetProperty(ref plate, value, "Plate");
                RefreshFilterValue();
            }
        }

        public string Well
        {
            get { return well; }
            set
            {
                SetProperty(ref well, value, "Well");
                RefreshFilterValue();
            }
        }

        public string SentrixId
        {
            get { return sentrixid; }
            set
            {
                SetProperty(ref sentrixid, value, "SentrixId");
                RefreshFilterValue();
            }
        }

        public string SentrixPos
        {
            get { return sentrixpos; }
            set
            {
                SetProperty(ref sentrixpos, value, "SentrixPos");
                RefreshFilterValue();
            }
        }

        public string Send
        {
            get { return send; }
            set
            {
                SetProperty(ref send, value, "Send");
                RefreshFilterValue();
            }
        }

        public string TNote
        {
            get { return tnote; }
            set
            {
                SetProperty(ref tnote, value, "TNote");
                RefreshFilterValue();
            }
        }

        public string TestId
        {
            get { return testid; }
            set
            {
                SetProperty(ref testid, value, "TestId");
                RefreshFilterValue();
            }
        }

        /// <summary>
        /// Created on the first read of DeleteFilter and reused after that; its can-execute check
        /// always returns true.
        /// </summary>
        private MyDelegateCommand delete;
        public MyDelegateCommand DeleteFilter
        {
            get
            {
                if (delete == null)
                    delete = new MyDelegateCommand(this.Delete, (obj) => true);
                return delete;
            }
        }
        #endregion

        #region Constructors
        public TestFilterService()
        {
            // Resets the filters through the base class as soon as the service is built.
            ResetAllFilters();
        }
        #endregion

        #region Methods
        protected override void FilteringActionsDefinition()
        {
            // FilterCount is set to match the thirteen actions below. Each action clears one
            // filter, or clears a from/to or min/max pair together so the pair is removed as one
            // filter.
            FilterCount = 13;
            FiterAction = new Action[]
            {
                delegate{TestDate="";},
                delegate{TestDateFrom="";TestDateTo="";},
                delegate{ChipType=null;},
                delegate{Validation="";},
                delegate{CallRate="";},
                delegate{CallRateMin="";CallRateMax="";},
                delegate{Plate="";},
                delegate{Well="";},
                delegate{SentrixId="";},
                delegate{SentrixPos="";},
                delegate{Send="";},
                delegate{TNote="";},
                delegate{TestId="";}
            };
        }

        /// <summary>
        /// Method is used to filter collection . If value in the textbox is empty - all records are contained in the collection, otherwise every record in a collection contains proper value )
        /// </summary>
        /// <param name="obj">Must be of the same type as the collection to allow filtering</param>
        /// <returns>Returns if object passes the textbox filters and will be inluded in the collection (after collection will be refreshed) or not</returns>
        public override bool Filter(object obj)
        {
            // If obj is not a Test, x is null and the x.Date access below throws a
            // NullReferenceException.
            Test x = obj as Test;

            // The checks are joined with && and stop at the first one that fails. Date checks
            // compare .Date only, so the time of day is ignored. The from and to bounds are
            // inclusive, and so are the min and max bounds. The plain CallRate filter matches on
            // text: with f as 98, a rate of 0.9876 passes because "0.9876" contains "98". The chip
            // type is matched by its Name.
            return (FilterDate(x.Date, TestDate, (b, f) => b.Date == f.Date))
                && (FilterDate(x.Date, TestDateFrom, (b, f) => b.Date >= f.Date))
                && (FilterDate(x.Date, TestDateTo, (b, f) => b.Date <= f.Date))
                && (this.FilterNullableDictionary<ChipType>(x.ChipType, ChipType == null ? "" : ChipType.Name))
                && (this.FilterNullable<bool?>(x.IsOk, Validation))
                && (FilterDouble(x.CallRate, CallRate, (b, f) => b.ToString().Contains(f.ToString())))
                && (FilterDouble(x.CallRate, CallRateMin, (b, f) => b >= f))
                && (FilterDouble(x.CallRate, CallRateMax, (b, f) => b <= f))
                && (FilterString(x.WGPlate, Plate))
                && (FilterString(x.PlatePosition, Well))
                && (FilterString(x.Sentrix, SentrixId))
                && (FilterString(x.SentrixPosition, SentrixPos))
                && (this.FilterNullable<bool?>(x.IsSend, Send))
                && (FilterString(x.Note, TNote))
                && (FilterString(x.TestId, TestId));
        }

        /// <summary>
        /// The command parameter must be a string that holds an integer. Any other object throws on
        /// the cast, and non-numeric text throws on int.Parse. ResetSelectedFilters is called even
        /// for -1, and the full reset runs after it.
        /// </summary>
        private void Delete(object parameter)
        {
            string str = (string)parameter;
            int index = int.Parse(str);
            ResetSelectedFilters(index);
            if (index == -1)
                ResetAllFilters();
        }
        #endregion

    }
}
