/*
 * Pairs an imported animal with its stored counterpart, along with per-field edit and conflict
 * flags; ToSave is true once any edit flag is set.
 */
namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class ModifiedAnimalDuplicate
    {
        private bool newSample;
        private bool[] edit, conflicts;
        private Animal animal, animalInDb;

        public bool NewSample { get => newSample; set => newSample = value; }
        public bool[] Edit { get => edit; set => edit = value; }
        public bool[] Conflict { get => conflicts; set => conflicts = value; }
        public bool ToSave
        {
            get
            {
                // Edit must be assigned before ToSave is read, since a null array throws; an empty
                // array gives false.
                foreach (var edit in Edit)
                    if (edit)
                        return true;
                return false;
            }
        }
        public Animal Animal { get => animal; set => animal = value; }
        public Animal AnimalInDb { get => animalInDb; set => animalInDb = value; }
    }
}
