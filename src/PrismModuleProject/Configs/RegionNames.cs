/*
 * Keeps region names in shared fields so that code registering a view and code looking a region up
 * use the same string. The status bar module and the bootstrapper's message popup lookup are
 * examples. A mismatched string would leave a view without its region.
 */
namespace VELRATOR.PrismModuleProject.Configs
{
    public static class RegionNames
    {
        public static readonly string HeaderRegion = "HeaderRegion";
        public static readonly string BodyRegion = "BodyRegion";
        public static readonly string ModalRegion = "ModalRegion";
        public static readonly string CustomerRegion = "CustomerRegion";
        public static readonly string WizardModalRegion = "WizardModalRegion";
        public static readonly string AnimalDetailsRegion = "AnimalDetailsRegion";
        public static readonly string LogTabRegion = "LogTabRegion";
        public static readonly string StatusBarRegion = "StatusBarRegion";
        public static readonly string BodyRegion1 = "BodyRegion1";
        public static readonly string BodyRegion2 = "BodyRegion2";
        public static readonly string MessageRegion = "MessageRegion";
    }
}
