/// <summary>
/// Wizard import 'ToDatabase' - as a page in the wizard controller
/// </summary>
namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    using System;
    using System.Collections.Generic;
    using Prism.Events;
    using Prism.Regions;
    using Services.Interfaces;
    using VELRATOR.ModelModuleProject.ClisModel;
    using Unity;
    using VELRATOR.ModelModuleProject.CommonModel;
    using VELRATOR.ServicesModuleProject.Interfaces;
    using Prism.Logging;

    /// <summary>
    /// Wizard import - storing in database view model 
    /// </summary>
    public class ToDatabaseViewModel : OperationPageViewModelAbstract
    {
        #region Fields

        /// <summary>
        /// Kept from the constructor and used to publish the data-grid refresh events.
        /// </summary>
        private IEventAggregator eventAggregator;
        private IRegionManager regionManager;
        /// <summary>
        /// The three update services are filled by one of the Resolve methods below just before a
        /// step runs, so they are null until DoOperation picks a step.
        /// </summary>
        private IUpdateDatabaseService updateDbAnimalService;
        private IUpdateDatabaseService updateDbSampleService;
        private IUpdateDatabaseService updateDbTestService;

        #endregion

        #region Constructors

        /// <summary>
        /// Container, wizard, logger and error services go to the base class; the update services
        /// are resolved per step rather than here.
        /// </summary>
        public ToDatabaseViewModel(IUnityContainer container,
                                         IWizardService wizardService,
                                         IEventAggregator eventAggregator,
                                         IRegionManager regionManager,
                                         ILoggerFacade loggerService,
                                         IErrorHandlerService errorHandlerService)
            : base(container, wizardService, loggerService, errorHandlerService)
        {
            this.eventAggregator = eventAggregator;
            this.regionManager = regionManager;
        }
        #endregion


        #region Method

        /// <summary>
        /// Each Resolve method takes the three update services from the container by registration
        /// name. The four sets differ only in the sample service and, for step 3, the test service.
        /// Example: Step 0 takes "SampleImport0" and Step 1 takes "SampleImport", while animals use
        /// "AnimalImport" in every step.
        /// </summary>
        private void ResolveImport0DbOperations()
        {
            updateDbAnimalService = container.Resolve<IUpdateDatabaseService>("AnimalImport");
            updateDbSampleService = container.Resolve<IUpdateDatabaseService>("SampleImport0");
            updateDbTestService = container.Resolve<IUpdateDatabaseService>("TestImport");
        }

        private void ResolveImport1DbOperations()
        {
            updateDbAnimalService = container.Resolve<IUpdateDatabaseService>("AnimalImport");
            updateDbSampleService = container.Resolve<IUpdateDatabaseService>("SampleImport");
            updateDbTestService = container.Resolve<IUpdateDatabaseService>("TestImport");
        }

        private void ResolveImport2DbOperations()
        {
            updateDbAnimalService = container.Resolve<IUpdateDatabaseService>("AnimalImport");
            updateDbSampleService = container.Resolve<IUpdateDatabaseService>("SampleImport2");
            updateDbTestService = container.Resolve<IUpdateDatabaseService>("TestImport");
        }

        private void ResolveImport3DbOperations()
        {
            updateDbAnimalService = container.Resolve<IUpdateDatabaseService>("AnimalImport");
            updateDbSampleService = container.Resolve<IUpdateDatabaseService>("SampleImport3");
            updateDbTestService = container.Resolve<IUpdateDatabaseService>("TestImport3");
        }

        /// <summary>
        /// Storing imported data into database.
        /// </summary> 

        public override void DoOperation()
        {
            // The guard makes storing run at most once per instance. IsOperationFinished becomes
            // true even when Step is outside 0 to 3 and nothing is stored, or when the chosen step
            // handled an error, so a second call does nothing in either case.
            if (!IsOperationFinished)
            {
                // Steps 0 and 1 share Step01 and differ only in the sample service resolved; Step
                // 2 stores samples alone, and Step 3 stores all three sets unmerged.
                switch (wizardService.Step)
                {
                    case 0:
                        ResolveImport0DbOperations();
                        OperationTemplateMethod(Step01); break;
                    case 1:
                        ResolveImport1DbOperations();
                        OperationTemplateMethod(Step01); break;
                    case 2:
                        ResolveImport2DbOperations();
                        OperationTemplateMethod(Step2); break;
                    case 3:
                        ResolveImport3DbOperations();
                        OperationTemplateMethod(Step3); break;
                }

                IsOperationFinished = true;
            }
        }


        /// <summary>
        /// Wraps a step with start and finish log entries. Every step catches its own exceptions,
        /// so the finish entry is written even after a failed update; for example, a throw in Step2
        /// still logs "Import step2 finished db update." after the error handler runs.
        /// </summary>
        private void OperationTemplateMethod(Action action)
        {
            loggerService.Log(string.Format("Import step{0} started db update.", wizardService.Step), Category.Info, Priority.Medium);
            action();
            loggerService.Log(string.Format("Import step{0} finished db update.", wizardService.Step), Category.Info, Priority.Medium);
        }



        /// <summary>
        /// Publishes the three grid refresh events with a null payload, so subscribers get only the
        /// signal and no data.
        /// </summary>
        private void RefreshAllData()
        {
            this.eventAggregator.GetEvent<RefreshAnimalDataGridEvent>().Publish(null);
            this.eventAggregator.GetEvent<RefreshSampleDataGridEvent>().Publish(null);
            this.eventAggregator.GetEvent<RefreshTestDataGridEvent>().Publish(null);
        }

        /// <summary>
        /// Steps 0 and 1 first merge the imported rows with the duplicate choices, then save them
        /// with false as the second argument, unlike Steps 2 and 3, which pass true.
        /// </summary>
        private void Step01()
        {
            try
            {
                // update database

                List<Animal> adata = this.wizardService.CompileAnimalData.CompileDuplicatedOrModifiedData
                                                                          (this.wizardService.CsvMappingService.ImportFile.Animals,
                                                                           this.wizardService.DuplicateService.AnimalDuplicatesList,
                                                                           this.wizardService.DuplicateService.ModifiedAnimalDuplicatesList,
                                                                           this.wizardService.DuplicateService.ModifiedAnimalDuplicatesToSaveList);

                // Samples and tests are compiled against their duplicate lists only; animals also
                // take the modified-duplicate lists.
                List<Sample> sdata = this.wizardService.CompileSampleData.CompileDuplicatedData(this.wizardService.CsvMappingService.ImportFile.Samples, this.wizardService.DuplicateService.SampleDuplicatesList);
                List<Test> tdata = this.wizardService.CompileTestData.CompileDuplicatedData(this.wizardService.CsvMappingService.ImportFile.Tests, this.wizardService.DuplicateService.TestDuplicatesList);

                // Saved in the order animals, samples, tests. If one update throws, the later ones
                // and the UI refresh are skipped and the error goes to the handler.
                this.updateDbAnimalService.UpdateRecords(adata, false);
                this.updateDbSampleService.UpdateRecords(sdata, false);
                this.updateDbTestService.UpdateRecords(tdata, false);

                RefreshUI();
            }
            catch (Exception ex) 
            { 
                this.errorHandlerService.HandleErrors(ex); 
            }
        }


        /// <summary>
        /// Production refreshes the grids through events, while Development runs the command at
        /// index 3 of Animal.Commands2; any other application type refreshes nothing.
        /// </summary>
        private void RefreshUI()
        {
            if (AppInfo.Instance.AppType == ApplicationType.Production)
            {
                 RefreshAllData();
            }
            else if (AppInfo.Instance.AppType == ApplicationType.Development)
            {
                 Animal.Commands2[3].Command.Execute(null);
            }
        }

        private void Step2()
        {
            try
            {
                 // The raw imported samples are stored as they are, with no duplicate merging.
                 List<Sample> sdata = this.wizardService.CsvMappingService.ImportFile.Samples;

                 this.updateDbSampleService.UpdateRecords(sdata, true);
                 RefreshUI();
            }
            catch (Exception ex) 
            { 
                this.errorHandlerService.HandleErrors(ex); 
            }
        }
        

        private void Step3()
        {
            try
            {
                List<Animal> adata = this.wizardService.CsvMappingService.ImportFile.Animals;
                List<Test> tdata = this.wizardService.CsvMappingService.ImportFile.Tests; 
                List<Sample> sdata = this.wizardService.CsvMappingService.ImportFile.Samples;

                // Stored unmerged in the order animals, tests, samples; a throw skips the
                // remaining updates and the refresh.
                this.updateDbAnimalService.UpdateRecords(adata, true);
                this.updateDbTestService.UpdateRecords(tdata, true);
                this.updateDbSampleService.UpdateRecords(sdata, true);
                RefreshUI();
            }
            catch (Exception ex) 
            { 
                this.errorHandlerService.HandleErrors(ex); 
            }
        }


        #endregion

        #region Implementation of IShellAware

        /// <summary>
        /// Gets the display name for page.
        /// </summary>
        public override string DisplayName
        {
            get { return "Storing in database"; }
        }
        #endregion
    }
}
