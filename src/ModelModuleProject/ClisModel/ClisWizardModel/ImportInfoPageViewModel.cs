/*
 * Lets the user pick a CSV file in a wizard step and stores its path on the shared wizard model.
 * The step counts as valid once that path is set. The dialog opens at the last path kept in the
 * application-wide "FilePath" property, and a chosen file is written back to both that property
 * and the model, but only if it has the ".csv" extension. Before the step is shown, it adds and
 * then reads Animal, Sample and Test records in that order, and any exception appears in a message
 * box.
 */
using System;
using System.IO;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ServicesModuleProject.Interfaces;
using Unity;
using Prism.Commands;
using System.Windows.Input;
using System.Windows;

namespace VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel
{
    public class ImportInfoPageViewModel : WizardStepViewModelBase<ClisWizardModel>
    {
        private ILoadDialogService loadDialogService;
        private IPathService pathService;

        public ImportInfoPageViewModel(ClisWizardModel model) 
            : base(model)
        {
            // The load dialog service gets the same path service instance that later checks the
            // file extension.
            this.pathService = new PathService(new DateService());
            this.loadDialogService = new LoadDialogService(this.pathService);
            DisplayName = "File Path";
        }

        public override bool IsValid()
        {
            // An empty string still counts as valid here, because only null is rejected.
            return (BusinessObject.FilePath!=null)? true : false;
        }
        
        private ICommand fileDialogCommand;

        public ICommand FileDialogCommand
        {
            // The command is created on first read and reused, so every binding gets the same
            // instance.
            get { return fileDialogCommand ?? (fileDialogCommand = new DelegateCommand(() => FileDialogOperation())); }
        }

        private void FileDialogOperation()
        {
            // When no "FilePath" entry exists yet, the indexer yields null and the dialog gets no
            // starting path.
            string path = loadDialogService.LoadFileDialog(StringResources.CsvFileFilter, (string)Application.Current.Properties["FilePath"]);
            // If the extension check fails, neither store changes and any earlier path stays in
            // effect.
            if (pathService.IsExpectedExtension(path, ".csv"))
            {    Application.Current.Properties["FilePath"] = path;
                BusinessObject.FilePath = path;
            }
        }

        /* test database */
        public override async void BeforeShow()
        {
            // BeforeShow is async void, so a caller cannot observe its failures, and this catch is
            // the only place they surface.
            try
            {
            Animal animal = new Animal();
            await animal.AddAllAsync();
            await animal.GetAllAsync();

            Sample sample = new Sample();
            await sample.AddAllAsync();
            await sample.GetAllAsync();

            Test test = new Test();
            await test.AddAllAsync();
            await test.GetAllAsync();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        public override void PrepareForNext()
        {

        }

        public override void PrepareForPrevious()
        {

        }
    }
}
