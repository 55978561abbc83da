/*
 * Pairs an integer id with a tag name, stored as plain get/set properties.
 */
namespace VELRATOR.ModelModuleProject.InventoryModel.ContainerModel
{
    public class Duplicate
    {
        int id;
        string tag_Name;

        public int Id { get => id; set => id = value; }
        public string Tag_Name { get => tag_Name; set => tag_Name = value; }
    }
}
