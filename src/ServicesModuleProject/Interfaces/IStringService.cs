/*
 * Small string helpers: a letter check, whitespace replacement, and trimming the end of an error
 * string.
 */
namespace VELRATOR.ServicesModuleProject.Interfaces
{
    public interface IStringService
    {
        bool HasLetters(string s);
        string ReplaceWhiteSpaceWithString(string toReplace, string inString);
        string TrimMyErrorStrEnd(string toTrim);

    }
}
