namespace VELRATOR.ModelModuleProject.CommonModel
{
    /// <summary>
    /// Fixed texts used in several places: the name of the default CSV mapping, a date format
    /// that is safe in file names, the CSV file dialog filter and a validation message.
    /// </summary>
    public static class StringResources
    {
        public const string Default = "Default";

        public const string DayMonthYearHourMinuteSecond = "dd-MM-yyyy_HH-mm-ss";

        public const string CsvFileFilter = "CSV Files|*.csv|All Files|*.*";

        public const string StringNullEmptyWhiteSpace = "is null, empty or white space";
    }
}
