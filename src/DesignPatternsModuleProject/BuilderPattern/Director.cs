namespace VELRATOR.DesignPatternsModuleProject.BuilderPattern
{
    /// <summary>
    /// Runs the building steps on a builder in order.
    /// </summary>
    public class Director
    {
        /// <summary>
        /// The builder's Product is complete only after both steps have run in this order.
        /// </summary>
        public void Construct(IBuilder builder)
        {
            builder.BuildPart1();
            builder.BuildPart2();
        }
    }
}
