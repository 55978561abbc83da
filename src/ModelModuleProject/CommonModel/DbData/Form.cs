/*
 * Form adds a name and an optional creation time to the id and bytes it inherits from Image.
 */
namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    using System;

    public class Form : Image
    {
        string name;
        DateTime? created;
        
        public string Name { get => name; set => name = value; }
        public DateTime? Created { get => created; set => created = value; }
    }
}
