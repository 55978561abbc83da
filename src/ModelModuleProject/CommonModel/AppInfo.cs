namespace VELRATOR.ModelModuleProject.CommonModel
{
    /// <summary>
    /// How the running program is set up: the boot module sets it first, and the connection,
    /// login and menu code read it afterwards.
    /// </summary>
    public sealed class AppInfo
    {
        public static AppInfo Instance { get; } = new AppInfo();

        private AppInfo()
        {
        }

        public ApplicationType AppType { get; set; }

        public DbConnectionType DbConnectionType { get; set; }

        public AppLoginType AppLoginType { get; set; }

        public ExceptionInfoFormat ExceptionFormat { get; set; }
    }
}
