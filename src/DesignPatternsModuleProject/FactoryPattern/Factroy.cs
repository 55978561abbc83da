namespace VELRATOR.DesignPatternsModuleProject.FactoryPattern
{
    /// <summary>
    /// Module contain all creatable objects, method for retrieving, switch the next created object.
    /// </summary>
    public class Factroy
    {
        /// <summary>
        /// Finding requested type of a class and calling a function for creating it.
        /// </summary>
        /// <param name="type">requested type for object to create</param>
        /// <returns>created object from requested class</returns>
        public BaseClass CreateObject(TypeEnum type)
        {
            // Adding a TypeEnum member without a case here makes it return null rather than fail.
            switch (type)
            {
                case TypeEnum.Class1:
                    return new Class1();
                case TypeEnum.Class2:
                    return new Class2();
                default:
                    // Reached for parsed numeric values outside the declared members.
                    return null;
            }
        }
    }
}
