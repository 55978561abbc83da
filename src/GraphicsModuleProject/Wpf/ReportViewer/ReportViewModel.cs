/*
 * A view model that only holds a title, fixed to "Report" at construction; ReportView uses it as
 * its DataContext.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf.ReportViewer
{
    public class ReportViewModel
    {
        public string Title { get => _title; set => _title = value; }

        private string _title;

        public ReportViewModel()
        {
            Title = "Report";
        }
    }
}
