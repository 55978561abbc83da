// Kept out of the build (Compile Remove): members that another Animal piece also declares.
// Moved here from Animal.Interactions.cs; Animal.Delete.cs holds the fuller form of each (DeleteAnimal and
// DeleteAnimalsSamples delete and log, RefreshUIAsync and RefreshAnimalUI run the refresh targets).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VELRATOR.IOModuleProject;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public partial class Animal
    {
        private static async Task RefreshUIAsync()
        {
            await Task.Run(() => { });
        }

        private static async Task RefreshAnimalUI(int cmdIndex)
        {
            await Task.Run(() => { });
        }

        /// <summary>
        /// Looks up the animal by Id, returning if it is not found. For each property whose
        /// declared type is exactly List&lt;&gt;, and whose value is an IEntityCollection, it calls
        /// SetToDeleteSlaveEntities. Other generic types, and lists that do not implement the
        /// interface, are skipped.
        /// </summary>
        private static async Task DeleteAnimal(Animal obj, IDbService dal)
        {
            var animal = await dal.FindAsync<Animal>(obj.Id);
            if (animal == null)
                return;
            var entityType = animal.GetType();
            var properties = entityType.GetProperties();
            foreach (var propertyInfo in properties)
            {
                if (propertyInfo.PropertyType.IsGenericType)
                {
                    if (propertyInfo.PropertyType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var navi = propertyInfo.GetValue(animal) as IEntityCollection;
                        if (navi != null)
                        {
                            var arr = navi.SetToDeleteSlaveEntities();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the samples whose AnimalId matches this animal. It takes them out of the animal's
        /// Samples collection and updates the animal first. Only after that update completes does
        /// it remove each sample one by one through dal.
        /// </summary>
        private static async Task DeleteAnimalsSamples(Animal obj, IDbService dal)
        {
            var samples = await dal.Query<Sample>(s => s.AnimalId == obj.Id);
            var q = samples;

            foreach (var sample in q)
            {
                obj.Samples.Remove(sample);
            }

            var collections = new[] { (IEntityCollection)obj.Samples };
            await dal.UpdateAsync(obj);
            foreach (var sample in q)
            {
                await dal.RemoveAsync<Sample>(sample);
            }
        }

    }
}
