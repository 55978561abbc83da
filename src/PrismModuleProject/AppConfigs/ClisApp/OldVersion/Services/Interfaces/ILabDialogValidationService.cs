/*
 * Validation state for the lab dialogs: the animal, sample and test with their id strings, a Sex,
 * a LabValidationErrors object, and SendValidationError to send an error.
 */
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface ILabDialogValidationService
    {
        Animal Animal { get; set; }

        string AnimalId { get; set; }

        Sex Sex { get; set; }

        Sample Sample { get; set; }

        string SampleId { get; set; }

        Test Test { get; set; }

        string TestId { get; set; }

        LabValidationErrors LabValidationErrors { get; set; }

        void SendValidationError();
    }
}
