/*
 * Two fur lengths; Short comes first, so it is the default.
 */
namespace VELRATOR.ModelModuleProject.ZooModel
{
    public enum FurType
    {
        Short,
        Long
    }
}
