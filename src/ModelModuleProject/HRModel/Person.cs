/*
 * Holds a person's numeric Id, name and surname as plain settable properties.
 */
namespace VELRATOR.ModelModuleProject.HRModel
{
    public class Person
    {
        #region Properties

        public int Id { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        #endregion

    }
}
