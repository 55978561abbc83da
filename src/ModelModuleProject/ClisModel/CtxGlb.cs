namespace VELRATOR.ModelModuleProject.ClisModel
{
    /// <summary>
    /// The context the Animal master queries read through (with AsNoTracking): a new ClisCtx on
    /// each read, so paged queries running at the same time never share one.
    /// </summary>
    public static class CtxGlb
    {
        public static ClisCtx Ctx => ClisCtx.Db;
    }
}
