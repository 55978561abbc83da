/*
 * Holds the header of a sample sheet (investigator, project, experiment, date and matrix type) as
 * bindable properties, and flattens them into one string row for table export. Each setter goes
 * through Prism's SetProperty, which raises a change notification only when the new value differs
 * from the stored one.
 */
namespace VELRATOR.ModelModuleProject.ClisModel {
    using VELRATOR.ModelModuleProject.CommonModel;
    using VELRATOR.ModelModuleProject.CommonModel.DbData;
    using System;
    using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
    using Prism.Mvvm;


    /// <summary>
    /// В строку инвестигатор запрашивается нужное имя из таблицы StaffMembers (LIMS)
    /// </summary>
    public class SampleSheetHeader : BindableBase, IStringTableConverter {

        private string investigator;
        private string projectName;
        private string experimentName;
        /// <summary>
        /// Stays DateTime.MinValue until set, and that value then appears in the exported row.
        /// </summary>
        private DateTime date;
        private ChipType matrixType;

        public string Investigator {
            get { return investigator; }
            set { this.SetProperty(ref investigator, value); }
        }

        public string ProjectName {
            get { return projectName; }
            set { this.SetProperty(ref projectName, value); }
        }

        public string ExperimentName {
            get { return experimentName; }
            set { this.SetProperty(ref experimentName, value); }
        }

        public DateTime Date {
            get { return date; }
            set { this.SetProperty(ref date, value); }
        }

        /// <summary>
        /// Тип матрицы из LIMS
        /// </summary>
        public ChipType MatrixType {
            get { return matrixType; }
            set { this.SetProperty(ref matrixType, value); }
        }

        /// <summary>
        /// Columns are fixed in the order investigator, project, experiment, date, matrix name. The
        /// date is formatted with the current culture, a null matrix type becomes an empty string
        /// instead of throwing, and null text fields stay null.
        /// </summary>
        public string[] ToTable() {
            return new string[] {
                Investigator,
                ProjectName,
                ExperimentName,
                $"{Date}",
                MatrixType != null ? MatrixType.Name : "" };
        }

        public void FromTable(string[] row, int step) {
        }

        public void FromTable(string[] row, int step, int counter) {
        }
    }
}
