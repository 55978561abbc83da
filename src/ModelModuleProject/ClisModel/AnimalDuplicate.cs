/*
 * Carries a string Id, an AddNewSample flag and an Animal value as plain get/set properties over
 * private fields, with no checks or logic on assignment.
 */
namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class AnimalDuplicate
    {
        private string id;

        /// <summary>
        /// The setter stores null or empty strings unchanged.
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }
        private bool addNewSample;

        public bool AddNewSample
        {
            get { return addNewSample; }
            set { addNewSample = value; }
        }
        
        private Animal animal;

        public Animal Animal
        {
            get { return animal; }
            set { animal = value; }
        }
    }
}
