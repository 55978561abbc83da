namespace VELRATOR.ServicesModuleProject.Interfaces
{
    public class StringService : IStringService
    {
        public bool HasLetters(string s)
        {
            return Tool.HasLetters(s);
        }

        public string ReplaceWhiteSpaceWithString(string toReplace, string inString)
        {
            return Tool.ReplaceWhiteSpaceWithString(toReplace, inString);
        }

        /// <summary>
        /// Drops the ", " left after the last of several joined error messages.
        /// </summary>
        public string TrimMyErrorStrEnd(string toTrim)
        {
            return toTrim.TrimEnd(' ', ',');
        }
    }
}
