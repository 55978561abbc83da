/*
 * Filters report fields by two substring criteria. Each setter stores its value and then calls
 * Refresh, so whatever view owns the filter can re-run it; the reset commands just assign empty
 * strings through those setters.
 */
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System;
using System.Windows;

namespace VELRATOR.ModelModuleProject.CMModel
{
    public class ReportFieldFilter : AFilter, IFilter
    {
        private string namef;
        public string NameF
        {
            get => namef;
            // Refresh runs after every assignment, even one that leaves the value unchanged, and
            // it is still null while the constructor runs.
            set { SetProperty(ref namef, value); Refresh?.Invoke(); }
        }

        private string textf;
        public string TextF
        {
            get => textf;
            set { SetProperty(ref textf, value); Refresh?.Invoke(); }
        }

        public ReportFieldFilter()
        {
            // Empty strings match everything, since Contains("") is true; a null criterion would
            // instead make Filter throw.
            NameF = "";
            TextF = "";

            ResetNameF = new Prism.Commands.DelegateCommand(ResetNameFFilter); ;
            ResetTextF = new Prism.Commands.DelegateCommand(ResetTextFFilter);
            ResetAll = new Prism.Commands.DelegateCommand(ResetAllFilter);
        }

        public Action Refresh { get; set; }

        public Prism.Commands.DelegateCommand ResetNameF { get; set; }
        private void ResetNameFFilter()
        {
            NameF = "";
        }

        public Prism.Commands.DelegateCommand ResetTextF { get; set; }
        private void ResetTextFFilter()
        {
            TextF = "";
        }

        public Prism.Commands.DelegateCommand ResetAll { get; set; }
        private void ResetAllFilter()
        {
            NameF = "";
            TextF = "";
        }

        /// <summary>
        /// Matching is case-sensitive: NameF "Tot" keeps Name "Total" but drops "total". A null
        /// property passes its check, and any exception, such as obj not being a ReportField, is
        /// shown in a message box and rejects the item.
        /// </summary>
        public bool Filter(object obj)
        {
            try
            {
                ReportField si = (ReportField)obj;

                bool nameOk = si.Name != null ? si.Name.Contains(NameF) : true;
                bool textOk = si.Text != null ? si.Text.Contains(TextF) : true;

                return nameOk && textOk;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        public IFilter RegisterNewFilter()
        {
            throw new NotSupportedException();
        }
    }

}
