/*
 * Wizard kinds: Coffee, RouteChangingSteps, ClisDictionaries, then four ClisImport members
 * numbered 0 to 3.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard
{
    public enum WizardType
    {
        Coffee,
        RouteChangingSteps,
        ClisDictionaries,
        ClisImport0,
        ClisImport1,
        ClisImport2,
        ClisImport3
    }
}
