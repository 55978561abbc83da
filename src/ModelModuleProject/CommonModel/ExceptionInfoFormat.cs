/*
 * Exception text format: UserFriendly or DeveloperFriendly, with UserFriendly as default 0.
 */
namespace VELRATOR.ModelModuleProject.CommonModel
{
    public enum ExceptionInfoFormat { UserFriendly, DeveloperFriendly };
}
