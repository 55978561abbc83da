/*
 * Contract returning integers read against a menu text, between minParamCount (default 1) and
 * maxParamCount.
 */
namespace VELRATOR.ApplicationModuleProject.ConsoleApp
{
    public interface IConsoleIntArgsReader
    {
        int[] AquireIntArgs(int maxParamCount, string menu, int minParamCount = 1);
    }
}
