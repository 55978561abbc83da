/*
 * Stores a name given at construction and exposes it through a read-only Name property.
 */
namespace VELRATOR.DesignPatternsModuleProject.ObserverPattern
{
    public class Info
    {
        private string name;

        // Constructor
        public Info(string name)
        {
            this.name = name;
        }

        // Property
        public string Name
        {
            get { return this.name; }
        }
    }
}
