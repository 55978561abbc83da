namespace VELRATOR.GraphicsModuleProject.Wpf.SearchBar
{
    /// <summary>
    /// Adds nothing to the base class. It is the concrete type that SearchBarView creates.
    /// </summary>
    public class SearchBarViewModel<T> : ASearchBarViewModel<T>
    {
    }
}
