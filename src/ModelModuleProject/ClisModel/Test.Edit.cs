namespace VELRATOR.ModelModuleProject.ClisModel
{
    /// <summary>
    /// Copying edited values onto a stored test, after Sample.Edit: Id, TestId and the sample stay.
    /// </summary>
    public partial class Test
    {
        public void Edit(Test test)
        {
            Date = test.Date;
            IsOk = test.IsOk;
            IsSend = test.IsSend;
            Note = test.Note;
            ChipType = test.ChipType;
            ChipTypeId = test.ChipTypeId;
            EditOnStep3(test);
        }

        /// <summary>
        /// The columns the third import brings (TestImport3Headers): call rate, Sentrix and plate.
        /// </summary>
        public void EditOnStep3(Test test)
        {
            CallRate = test.CallRate;
            Sentrix = test.Sentrix;
            SentrixPosition = test.SentrixPosition;
            WGPlate = test.WGPlate;
            PlatePosition = test.PlatePosition;
        }
    }
}
