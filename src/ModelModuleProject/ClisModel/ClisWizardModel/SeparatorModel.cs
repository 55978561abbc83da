using System.Collections.ObjectModel;

namespace VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel
{
    /// <summary>
    /// Модель разделителей для диалогового ОАВТ
    /// </summary>
    public class SeparatorModel : ObservableCollection<string>
    {
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public SeparatorModel()
        {
            // Added in this order, so the comma is the first choice and the semicolon the second.
            Add(",");
            Add(";");
        }
    }
}
