/*
 * Page view model that lists animals for a sample sheet and requires a selection before the page
 * is valid. The constructor flattens the model's animals, their samples and their tests into one
 * SampleSheet row per qualifying test, and wraps that list in the default collection view exposed
 * as Animals. The rows are a snapshot taken at construction. The selection itself is tracked by
 * MultiSelectionService, which the constructor does not set and which must be assigned before
 * IsPageValid is called. The companion view passes the grid's selected items to that service's
 * AnimalSelectionChanged command.
 */
namespace   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    using   VELRATOR.ModelModuleProject.ClisModel;
    using   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
    using   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
    using   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views;
    using   VELRATOR.ServicesModuleProject.Interfaces;
    using   Unity;
    using   Prism.Commands;
    using   Prism.Logging;
    using   System;
    using   System.Collections.Generic;
    using   System.Collections.ObjectModel;
    using   System.ComponentModel;
    using   System.Linq;
    using   System.Windows.Data;

    public class SampleSheetDataViewModel : PageViewModelAbstract
    {
        #region Private declarations
        private IDictionariesService                dictionariesService     = null;
        private IHeaderService                      headersService          = null;
        private IMultiSelectionSheetService         multiSelectionService   = null;
        private ICollectionView                     animalView              = null;
        private IDictionariesService                dictionariesModel       = null;
        private List<SampleSheetView>               selectedAnimals         = null;
        private SampleSheetFilter                   filter                  = null;
        #endregion Private declarations

        #region Constructors
        public SampleSheetDataViewModel(IUnityContainer container, IWizardService wizardService, ILoggerFacade loggerService, IErrorHandlerService errorHandlerService, IDictionariesService dictionariesService, IHeaderService headersService)
            : base(container, wizardService, loggerService, errorHandlerService)
        {
            this.dictionariesService    = dictionariesService;
            this.headersService         = headersService;
            // Keeps a test only if its TestId equals that of the element Max() returns for its
            // sample's tests, and only if its CallRate is set. E.g. a sample whose tests have ids
            // 4 and 9, with Max() picking id 9, yields at most one row, and none if that test's
            // CallRate is null. A sample with no tests yields nothing, and Max() is never called
            // for it.
            var list                    = (from animal in wizardService.ModelsService.AnimalModelService.Collection
                                           from sample in animal.Samples
                                           from test in sample.Tests
                                           where test.TestId == sample.Tests.Max().TestId && test.CallRate != null
                                           select new SampleSheet()
                                           {
                                                IdStr               = animal.IdStr,
                                                Name                = animal.Name,
                                                Sample              = animal.Samples,
                                                WGPlate             = test.WGPlate,
                                                PlatePosition       = test.PlatePosition,
                                                Sentrix             = test.Sentrix,
                                                SentrixPosition     = test.SentrixPosition,
                                                Sex                 = animal.Sex,
                                                Race                = animal.Race,
                                                CallRate            = test.CallRate
                                           }).ToList();
            // The list is built once with ToList, so animals added to the model later do not
            // appear in this view.
            animalView                  = CollectionViewSource.GetDefaultView(list);
        }
        #endregion Constructors
        #region Properties
        /// <summary>
        /// This is separate from MultiSelectionService.SelectedAnimals, which is what IsPageValid
        /// checks.
        /// </summary>
        public List<SampleSheetView> SelectedAnimals 
        {
            get { return selectedAnimals; }
            set { selectedAnimals = value; }
        }

        public IHeaderService GridHeaders
        {
            get { return headersService; }
        }

        public IMultiSelectionSheetService MultiSelectionService
        { 
            get
            {
                return multiSelectionService;
            }
            set
            {
                SetProperty(ref multiSelectionService, value);
            }
        }

        public ICollectionView Animals
        {
            get { return animalView; }
        }

        public SampleSheetFilter    Filter 
        { 
            get { return filter; }
            set { filter = value; } 
        }

        public IDictionariesService   DictionariesModel
        {
            get
            {
                return dictionariesModel;
            }
            set
            {
                SetProperty(ref dictionariesModel, value);
            }
        }
        #endregion Properties
        #region Methods
        /// <summary>
        /// Throws rather than returning false when no selection service was assigned. Otherwise the
        /// page is valid only with a non-null, non-empty selection, e.g. one selected animal gives
        /// true and zero gives false.
        /// </summary>
        internal override bool IsPageValid()
        {
            // some operation require at lease one animal to be selected
            if (MultiSelectionService == null)
                throw new Exception("MultiSelectionService is null");
            if (MultiSelectionService.SelectedAnimals != null)
                return MultiSelectionService.SelectedAnimals.Count > 0;
            return false;
        }

        public override string DisplayName
        {
            get
            {
                // The step is read on each get, e.g. step 2 gives "Select data for sample sheet.
                // Step 2".
                return "Select data for sample sheet. Step " + wizardService.Step;
            }
        }
        #endregion Methods
    }
}
