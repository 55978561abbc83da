/*
 * Part tag enums by level. Level12Parts, Level123Parts and Level1234Parts each add one member to
 * the one before. Only Level1Parts has NK, and NK comes first, so N is 1 there but 0 in the
 * combined enums.
 */
namespace VELRATOR.AlgorithmModuleProject.ParsingLanguage
{
    public enum Level1234Parts { N, V, D, NP, VP, S };
    public enum Level123Parts { N, V, D, NP, VP };
    public enum Level12Parts { N, V, D, NP };
    public enum Level1Parts { NK,N, V, D };
    public enum Level2Parts { NP };
    public enum Level3Parts { VP };
    public enum Level4Parts { S };
}
