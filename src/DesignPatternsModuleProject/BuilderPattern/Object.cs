namespace VELRATOR.DesignPatternsModuleProject.BuilderPattern
{
    /// <summary>
    /// Simple class instance what we need to create.
    /// </summary>
    public class Class
    {
        public string Part1 { get; set; }
        public string Part2 { get; set; }

        // Overwritten function for printing class object as text.
        public override string ToString() {
            // Unset parts are null and concatenate as empty text, so a product with no parts
            // prints a single space.
            return Part1 + " " + Part2;
        }
    }

    /// <summary>
    /// Extension of the builder, object that is built, building order.
    /// </summary>
    public class ObjectBuilder1 : IBuilder
    {
        /// <summary>
        /// One instance per builder, so building twice on the same builder overwrites the parts of
        /// the same object rather than making a new one.
        /// </summary>
        private Class obj;

        public ObjectBuilder1()
        {
            obj = new Class();
        }

        public void BuildPart1()
        {
            obj.Part1 = "Part X";
        }

        public void BuildPart2()
        {
            obj.Part2 = "Part Y";
        }

        // Getter for the built object.
        public Class Product
        {
            // Returns the live object, not a copy; later Build calls change a product already
            // handed out.
            get
            {
                return obj;
            }
        }
    }

    /// <summary>
    /// Extension of the builder, object that is built, building order.
    /// </summary>
    public class ObjectBuilder2 : IBuilder
    {
        /// <summary>
        /// Same single-instance rule as ObjectBuilder1; build twice and the earlier Product changes
        /// too.
        /// </summary>
        private Class obj;

        public ObjectBuilder2()
        {
            obj = new Class();
        }

        public void BuildPart1()
        {
            obj.Part1 = "Part A";
        }

        public void BuildPart2()
        {
            obj.Part2 = "Part B";
        }

        // Getter for the built object.
        public Class Product
        {
            get
            {
                return obj;
            }
        }
    }
}
