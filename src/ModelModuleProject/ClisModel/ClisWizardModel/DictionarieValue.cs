namespace VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel
{
    /// <summary>
    /// Модель пары значений словаря
    /// </summary>
    public class DictionarieValue
    {

        #region Private Members

        /// <summary>
        /// Закрытое поле значения словаря из БД
        /// </summary>
        private string fromDb;

        /// <summary>
        /// Закрытое поле значения словаря из файла
        /// </summary>
        private string fromFile;

        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// Значение словаря из БД
        /// </summary>
        public string FromDb
        {
            // No default is assigned; both values stay null until set, unlike UpdateDecision,
            // whose constructor sets its fields explicitly.
            get { return fromDb; }
            set { fromDb = value; }
        }

        /// <summary>
        /// Значение словаря из файла
        /// </summary>
        public string FromFile
        {
            get { return fromFile; }
            set { fromFile = value; }
        }

        #endregion Public Properties
    }


}
