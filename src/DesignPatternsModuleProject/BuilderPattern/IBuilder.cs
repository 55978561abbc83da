/*
 * Builder contract with two part-building steps and a Product property of type Class; the
 * interface enforces no call order.
 */
namespace VELRATOR.DesignPatternsModuleProject.BuilderPattern
{
    public interface IBuilder
    {
        void BuildPart1();
        void BuildPart2();
        Class Product { get; }
    }
}
