/*
 * Prism event that carries an object to subscribers.
 */
namespace VELRATOR.ModelModuleProject.SpeciesIdentification
{
    using Prism.Events;

    public class RefreshParentDialog : PubSubEvent<object>
    {
    }
}
