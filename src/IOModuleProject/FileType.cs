/*
 * Input kinds Text and Csv. FileSystem holds another FileType enum, so code importing both
 * namespaces must qualify the name.
 */
namespace VELRATOR.IOModuleProject
{
    public enum FileType
    {
        Text,
        Csv
    }
}
