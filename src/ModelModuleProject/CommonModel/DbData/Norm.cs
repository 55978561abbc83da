/*
 * Declares Norm as a dictionary entity that adds no members of its own.
 */
namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public class Norm : DictionaryEntity
    {        
    }
}
