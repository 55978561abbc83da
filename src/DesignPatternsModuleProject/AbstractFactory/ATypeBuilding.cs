using System;

namespace VELRATOR.DesignPatternsModuleProject.AbstractFactory
{
    /// <summary>
    /// Base builder that parses the requested type and delegates creation.
    /// </summary>
    public abstract class ATypeBuilding
    {
        /// <summary>
        /// Receives only values that parsed as a Type member; unmatched members may still produce
        /// null.
        /// </summary>
        protected abstract AType MakeType(Type type);

        /// <summary>
        /// Creates an object of the type given by its name.
        /// </summary>
        /// <param name="value">name of the requested type</param>
        /// <returns>created object or null when the name is not known</returns>
        public AType OrderType(string value)
        {
            Type type;
            // TryParse also accepts numeric strings such as "0", and any number parses even if it
            // names no member.
            if (Enum.TryParse(value, out type))
                return MakeType(type);
            else
                return null;
        }
    }
}
