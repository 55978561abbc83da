using Prism.Mvvm;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    /// <summary>
    /// Paging options shared by the Animal master queries: the page size and the last known total.
    /// </summary>
    public static class ViewResource
    {
        public static ViewOptions Options { get; } = new ViewOptions();
    }

    public class ViewOptions : BindableBase
    {
        private int recordsCount;

        public int RecordsPerPage { get; set; } = 100;

        public int RecordsCount
        {
            get { return recordsCount; }
            set { SetProperty(ref recordsCount, value); }
        }

        /// <summary>
        /// Takes a new total; bound views see the change through RecordsCount.
        /// </summary>
        public void RecordsCountChanged(int count)
        {
            RecordsCount = count;
        }
    }
}
