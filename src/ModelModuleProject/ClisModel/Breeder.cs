/*
 * A breeder dictionary entry that adds nothing to DictionaryEntity.
 */
using VELRATOR.ModelModuleProject.CommonModel.DbData;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class Breeder : DictionaryEntity
    {
        
    }
}
