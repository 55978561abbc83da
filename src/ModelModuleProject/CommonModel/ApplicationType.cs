/*
 * Application type enum with four modes; ServiceBasedVersion is default 0.
 */
namespace VELRATOR.ModelModuleProject.CommonModel
{
    public enum ApplicationType { ServiceBasedVersion, Development, Production, LocalVersion };
}
