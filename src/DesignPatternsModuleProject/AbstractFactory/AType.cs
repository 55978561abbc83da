/*
 * Holds a name and a part; MakeType asks the factory passed at construction for a part and stores
 * it, and ToString joins the name with that part's name.
 */
namespace VELRATOR.DesignPatternsModuleProject.AbstractFactory
{
    /// <summary>
    /// Typ
    /// </summary>
    public abstract class AType
    {
        private ITypeFactory factory;
        private string name;

        public AType(ITypeFactory factory)
        {
            this.factory = factory;
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        public IPart Part { get; set; }

        public void MakeType()
        {
            this.Part = this.factory.AddPart();
        }

        public override string ToString()
        {
            // Part must be set, by MakeType or the public setter, before this runs.
            string text = this.name + " has part " + this.Part.Name;
            return text;
        }
    }
}
