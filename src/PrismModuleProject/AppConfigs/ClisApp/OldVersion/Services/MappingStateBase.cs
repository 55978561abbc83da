using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    /// <summary>
    /// This <see cref="MappingStateBase"/> abstract class is the base of the mapping states and holds their context.
    /// </summary>
    public abstract class MappingStateBase
    {
        /// <summary>
        /// This protected field stores the <see cref="IMappingStateService"/> interface.
        /// </summary>
        protected IMappingStateService context;

        /// <summary>
        /// This constructor initializes a new instance of the <see cref="MappingStateBase"/> abstract class.
        /// </summary>
        /// <param name="context"></param>
        public MappingStateBase(IMappingStateService context)
        {
            // The context is kept exactly as passed, without a null check, so derived states can
            // reach the mapping state service through it.
            this.context = context;
        }
    }
}
