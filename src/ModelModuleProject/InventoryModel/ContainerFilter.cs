/*
 * Holds text criteria for filtering containers by tag name, tag description and width, height and
 * depth, and exposes them as bindable properties. Each setter stores its value through SetProperty
 * and then calls the Refresh callback if one is assigned, so the owner of the filtered view can
 * re-run Filter after every change. Reset commands are created in the constructor. Each one clears
 * a single criterion or a pair of range bounds through those same setters, and ResetAll clears
 * everything. Filter casts each item to a Container and returns true only when every name,
 * description and dimension test passes.
 */
using System;
using System.Linq;
using VELRATOR.ModelModuleProject.CommonModel;
using Prism.Commands;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.ModelModuleProject.InventoryModel
{
    /// <summary>
    /// SetProperty and FilterDouble are inherited from AFilter, which is where the per-dimension
    /// comparison actually happens.
    /// </summary>
    public class ContainerFilter : AFilter, IFilter
    {
        private string name;
        private string description;
        /// <summary>
        /// Each dimension has four text fields. One is a plain value that only ResetAll clears, and
        /// the other three are the Equal, Greater and Less criteria handed to FilterDouble.
        /// </summary>
        private string width;
        private string widthEqual;
        private string widthGreater;
        private string widthLess;
        private string height;
        private string heightEqual;
        private string heightGreater;
        private string heightLess;
        private string depth;
        private string depthEqual;
        private string depthGreater;
        private string depthLess;

        /// <summary>
        /// The owner assigns this after construction. While it is null, setters change values
        /// without any re-filter being triggered.
        /// </summary>
        private Action refresh;
        /// <summary>
        /// There is one command per criterion or range pair, each wrapping a private reset method.
        /// The range commands clear both bounds together.
        /// </summary>
        private DelegateCommand resetName;
        private DelegateCommand resetDescription;
        private DelegateCommand resetWidthEqual;
        private DelegateCommand resetWidthRange;
        private DelegateCommand resetHeightEqual;
        private DelegateCommand resetHeightRange;
        private DelegateCommand resetDepthEqual;
        private DelegateCommand resetDepthRange;
        private DelegateCommand resetAll;

        public ContainerFilter()
        {
            // Refresh is still null at this point, so these assignments trigger no refresh. The
            // numeric criteria stay null rather than empty until they are set or reset.
            Name = "";
            Description = "";

            ResetName = new DelegateCommand(ResetNameFilter);
            ResetDescription = new DelegateCommand(ResetDescriptionFilter);
            ResetWidthEqual = new DelegateCommand(ResetWidthEqualFilter);
            ResetWidthRange = new DelegateCommand(ResetWidthRangeFilter);
            ResetHeightEqual = new DelegateCommand(ResetHeightEqualFilter);
            ResetHeightRange = new DelegateCommand(ResetHeightRangeFilter);
            ResetDepthEqual = new DelegateCommand(ResetDepthEqualFilter);
            ResetDepthRange = new DelegateCommand(ResetDepthRangeFilter);

            ResetAll = new DelegateCommand(ResetAllFilter);

        }

        public Action Refresh { get => refresh; set => refresh = value; }
        public DelegateCommand ResetName { get => resetName; set => resetName = value; }
        public DelegateCommand ResetDescription { get => resetDescription; set => resetDescription = value; }
        public DelegateCommand ResetWidthEqual { get => resetWidthEqual; set => resetWidthEqual = value; }
        public DelegateCommand ResetWidthRange { get => resetWidthRange; set => resetWidthRange = value; }
        public DelegateCommand ResetHeightEqual { get => resetHeightEqual; set => resetHeightEqual = value; }
        public DelegateCommand ResetHeightRange { get => resetHeightRange; set => resetHeightRange = value; }
        public DelegateCommand ResetDepthEqual { get => resetDepthEqual; set => resetDepthEqual = value; }
        public DelegateCommand ResetDepthRange { get => resetDepthRange; set => resetDepthRange = value; }
        public DelegateCommand ResetAll { get => resetAll; set => resetAll = value; }



        /// <summary>
        /// Each reset assigns through the public setter rather than the field, so the change raises
        /// notification and a Refresh.
        /// </summary>
        private void ResetNameFilter()
        {
            Name = "";
        }

        private void ResetDescriptionFilter()
        {
            Description = "";
        }

        private void ResetWidthEqualFilter()
        {
            WidthEqual = "";
        }

        private void ResetWidthRangeFilter()
        {
            WidthGreater = "";
            WidthLess = "";
        }

        private void ResetHeightEqualFilter()
        {
            HeightEqual = "";
        }

        private void ResetHeightRangeFilter()
        {
            HeightGreater = "";
            HeightLess = "";
        }

        private void ResetDepthEqualFilter()
        {
            DepthEqual = "";
        }

        private void ResetDepthRangeFilter()
        {
            DepthGreater = "";
            DepthLess = "";
        }

        /// <summary>
        /// Each assignment triggers its own refresh.
        /// </summary>
        private void ResetAllFilter()
        {
            Name = "";
            Description = "";
            Width = "";
            Height = "";
            Depth = "";
            // The range helpers clear both Greater and Less, so these six calls cover all nine
            // numeric criteria.
            ResetWidthEqualFilter();
            ResetWidthRangeFilter();
            ResetHeightEqualFilter();
            ResetHeightRangeFilter();
            ResetDepthEqualFilter();
            ResetDepthRangeFilter();
        }

        public string Name
        {
            get { return name; }
            set
            {
                SetProperty(ref name, value);
                // This runs on every assignment, even one that repeats the current value, because
                // the result of SetProperty is not checked.
                if (Refresh != null) Refresh();
            }
        }

        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                SetProperty(ref description, value);
                if (Refresh != null) Refresh();
            }
        }


        public string Width
        {
            get { return width; }
            set
            {
                SetProperty(ref width, value);
                if (Refresh != null) Refresh();
            }
        }

        public string WidthEqual
        {
            get
            {
                return widthEqual;
            }

            set
            {
                SetProperty(ref widthEqual, value);
                if (Refresh != null) Refresh();
            }
        }

        public string WidthGreater
        {
            get
            {
                return widthGreater;
            }

            set
            {
                SetProperty(ref widthGreater, value);
                if (Refresh != null) Refresh();
            }
        }

        public string WidthLess
        {
            get
            {
                return widthLess;
            }

            set
            {
                SetProperty(ref widthLess, value);
                if (Refresh != null) Refresh();
            }
        }

        public string Height
        {
            get
            {
                return height;
            }

            set
            {
                SetProperty(ref height, value);
                if (Refresh != null) Refresh();
            }
        }

        public string HeightEqual
        {
            get
            {
                return heightEqual;
            }

            set
            {
                SetProperty(ref heightEqual, value);
                if (Refresh != null) Refresh();
            }
        }

        public string HeightGreater
        {
            get
            {
                return heightGreater;
            }

            set
            {
                SetProperty(ref heightGreater, value);
                if (Refresh != null) Refresh();
            }
        }

        public string HeightLess
        {
            get
            {
                return heightLess;
            }

            set
            {
                SetProperty(ref heightLess, value);
                if (Refresh != null) Refresh();
            }
        }

        public string Depth
        {
            get { return depth; }
            set
            {
                SetProperty(ref depth, value);
                if (Refresh != null) Refresh();
            }
        }

        public string DepthEqual
        {
            get
            {
                return depthEqual;
            }

            set
            {
                SetProperty(ref depthEqual, value);
                if (Refresh != null) Refresh();
            }
        }

        public string DepthGreater
        {
            get
            {
                return depthGreater;
            }

            set
            {
                SetProperty(ref depthGreater, value);
                if (Refresh != null) Refresh();
            }
        }

        public string DepthLess
        {
            get
            {
                return depthLess;
            }

            set
            {
                SetProperty(ref depthLess, value);
                if (Refresh != null) Refresh();
            }
        }

        public bool Filter(object obj)
        {
            try
            {
                // An item that is not a Container makes this cast throw, and control passes to the
                // catch below.
                Container container = (Container)obj;

                // The flag starts true only for a blank criterion, and a non-null Tag overwrites
                // it. For example, with Name "box", a Tag.Name of "Big box" passes and a null
                // Tag.Name passes, but a null Tag fails.
                bool add_Name = string.IsNullOrWhiteSpace(Name);
                if (container.Tag != null) { add_Name = container.Tag.Name == null || container.Tag.Name.Contains(Name); }

                // This follows the same rule as the name test. A null Tag description passes, and
                // an empty Description matches any non-null text because Contains("") is true.
                bool add_Description = string.IsNullOrWhiteSpace(Description);
                if (container.Tag != null) { add_Description = container.Tag.Description == null || container.Tag.Description.Contains(Description); }

                bool widthEqual, widthGreater, widthLess;
                // Inputs go in Equal, Less, Greater order, while outputs come back as equal,
                // greater, less. Keep this order in line with the FilterDouble signature when
                // editing.
                FilterDouble(container.Size.Width, WidthEqual, WidthLess, WidthGreater,
                    out widthEqual, out widthGreater, out widthLess);

                bool heightEqual, heightGreater, heightLess;
                FilterDouble(container.Size.Height, HeightEqual, HeightLess, HeightGreater,
                    out heightEqual, out heightGreater, out heightLess);

                bool depthEqual, depthGreater, depthLess;
                FilterDouble(container.Size.Depth, DepthEqual, DepthLess, DepthGreater,
                    out depthEqual, out depthGreater, out depthLess);

                // All eleven flags (name, description and three per dimension) must be true for
                // the container to be kept.
                return add_Name
                    && add_Description
                    && widthEqual && widthGreater && widthLess
                    && heightEqual && heightGreater && heightLess
                    && depthEqual && depthGreater && depthLess;
            }
            catch (Exception e)
            {
                // Any exception, including a failed cast, shows its full text in a message box and
                // then keeps the item by returning true.
                System.Windows.MessageBox.Show(e.ToString());
                return true;
            }
        }

        public IFilter RegisterNewFilter()
        {
            throw new NotImplementedException();
        }
    }
}
