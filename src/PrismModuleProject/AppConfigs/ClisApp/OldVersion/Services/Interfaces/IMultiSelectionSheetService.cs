/*
 * Multi-row selection of SampleSheet rows, held under the name SelectedAnimals, with the command
 * for changes to that selection.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using Unity;
using VELRATOR.ModelModuleProject.CommonModel;
using System.Collections.Generic;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IMultiSelectionSheetService
    {
        List<SampleSheet> SelectedAnimals { get; set; }
        
        MyDelegateCommand AnimalSelectionChanged { get; }
    }
}
