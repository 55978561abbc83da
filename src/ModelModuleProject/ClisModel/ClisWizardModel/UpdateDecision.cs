namespace VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel
{
    /// <summary>
    /// Модель данных для шага импорта словарей БД
    /// </summary>
    /// <typeparam name="T">Тип фикитивного поля объекта сравнения</typeparam>
    public class UpdateDecision<T>
    {
        #region Private Members

        /// <summary>
        /// Закрытое поле значения словаря из файла
        /// </summary>
        private T fromFile;

        /// <summary>
        /// Закрытое поле значения словаря из БД
        /// </summary>
        private T fromDb;

        /// <summary>
        /// Закрытое поле признака сохранения в БД
        /// </summary>
        private bool save;

        #endregion Private Members
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public UpdateDecision()
        {
            // инциализация данными по умолчанию
            Save = false;
            // Both values start at default(T): null for reference types such as string, zero or
            // the default struct for value types.
            FromFile = default(T);
            FromDb = default(T);
        }
        #region Public Properties

        /// <summary>
        /// Значение словаря из файла
        /// </summary>
        public T FromFile
        {
            get { return fromFile; }
            set { fromFile = value; }
        }

        /// <summary>
        /// Значение словаря из БД
        /// </summary>
        public T FromDb
        {
            get { return fromDb; }
            set { fromDb = value; }
        }

        /// <summary>
        /// Признак сохранения в БД
        /// </summary>
        public bool Save
        {
            // Starts false, so an entry is stored in the database only after it is explicitly set
            // to true.
            get { return save; }
            set { save = value; }
        }

        #endregion Public Properties
    }
}
