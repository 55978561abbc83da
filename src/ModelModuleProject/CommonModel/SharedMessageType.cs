/*
 * Shared message kinds: Timer or Count, with Timer as default 0.
 */
namespace VELRATOR.ModelModuleProject.CommonModel
{
    public enum SharedMessageType { Timer, Count };
}
