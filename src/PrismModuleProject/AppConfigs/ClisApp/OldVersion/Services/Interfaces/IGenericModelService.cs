/*
 * Extends the parent model service with observable child and grandchild collections; all three
 * type parameters must be reference types.
 */
using System.Collections.ObjectModel;
using System.Data.Entity;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IGenericModelService<P, S, T> : IGenericParentModelService<P>
        where P : class 
        where S : class
        where T : class
    {
        ObservableCollection<S> Child { get; set; }

        ObservableCollection<T> GrandChild { get; set; }
    }
}
