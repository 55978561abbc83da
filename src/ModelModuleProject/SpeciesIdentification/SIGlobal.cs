/*
 * Holds a process-wide Unity container and Prism logger for the species-identification code, which
 * set and read them through static properties.
 */
using Unity;
using Prism.Logging;
using System.ComponentModel.DataAnnotations.Schema;

namespace VELRATOR.ModelModuleProject.SpeciesIdentification
{
    public static class SIGlobal
    {
        private static IUnityContainer container;

        [NotMapped]
        public static IUnityContainer Container { get => container; set => container = value; }

        [NotMapped]
        public static ILoggerFacade Logger { get => logger; set => logger = value; }

        private static ILoggerFacade logger;

        public static string NameOfTypeRev1<T>()
        {
            // The types are compared exactly, so a subclass of Expertise or Sample returns null
            // like any other type.
            if (typeof(T) == typeof(Expertise))
            {
                return "expertise";
            }
            else if (typeof(T) == typeof(Sample))
            {
                return "sample";
            }
            else return null;
        }
    }
}
