/*
 * Checks one animal and returns whether it passed; readIndex and animalType are optional, so a
 * caller may pass just the animal.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IValidationService
    {
        bool ValidateAnimal(Animal animal, int readIndex = 0, string animalType = "");
    }
}
