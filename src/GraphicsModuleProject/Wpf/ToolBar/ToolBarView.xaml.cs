/*
 * Builds a toolbar from a model resource. Init lets a ToolbarModel add its sample interactions and
 * then its SISampleFilter2 interactions to the view. It then wraps the resource in a
 * ToolbarViewModel and sets that as the DataContext. Reset removes everything in the Root panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.SpeciesIdentification.ViewResources;

namespace VELRATOR.GraphicsModuleProject.Wpf.ToolBar
{
    /// <summary>
    /// Interaction logic for ToolbarView.xaml
    /// </summary>
    public partial class ToolbarView
    {
        /// <summary>
        /// Construct ToolbarView
        /// </summary>
        public ToolbarView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Init with Resource
        /// </summary>
        public void Init(IModelResource resource)
        {
            // For any other resource type, no interactions are added, but the DataContext is still
            // set below.
            if (resource is ToolbarModel)
            {
                var tbRes = resource as ToolbarModel;
                tbRes.AddSampleInteractionsToToolbar(this);
            }

            //for SISampleFilter2
            if (resource is ToolbarModel)
            {
                var tbRes = resource as ToolbarModel;
                tbRes.AddSISampleFilter2InteractionsToToolbar(this);
            }

            // Init DataContext of view
            var newCtx = new ToolbarViewModel(resource);
            // Assigned after the model has added its interactions; earlier bindings keep the old
            // context until this line.
            this.DataContext = newCtx;
        }

        public void Reset()
        {
            // Only the Root children are cleared; the DataContext from the last Init is left in
            // place.
            this.Root.Children.Clear();
        }
    }

    /// <summary>
    /// ViewModel
    /// </summary>
    public class ToolbarViewModel
    {
        private IModelResource _modelResource;

        /// <summary>ViewModel</summary>
        public ToolbarViewModel(IModelResource tr)
        {
            // The resource is stored unchecked and cannot be changed afterwards because the setter
            // is private.
            this.ModelResource = tr;
        }

        /// <summary>
        /// The resource to point model
        /// </summary>
        public IModelResource ModelResource
        {
            get
            {
                return _modelResource;
            }
            private set
            {
                _modelResource = value;
            }
        }
    }
}
