/*
 * Converts an object to a string row and fills it back from a row with a step and optional
 * counter.
 */
namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IStringTableConverter
    {
        string[] ToTable();

        void FromTable(string[] row, int step);

        void FromTable(string[] row, int step, int counter);
    }
}
