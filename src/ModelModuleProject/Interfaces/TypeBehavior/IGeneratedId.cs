/*
 * Produces the next id number and sets an id string three ways.
 */
namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IGeneratedId
    {
        int NextIdNr();

        void IdString();
        void IdString(int nr);
        void IdString(string idStr);
    }
}
