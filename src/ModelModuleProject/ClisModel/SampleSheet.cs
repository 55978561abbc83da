namespace VELRATOR.ModelModuleProject.ClisModel
{
    using System.Collections.Generic;
    using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

    /// <summary>
    /// One data row of a sample sheet: an animal with the plate and chip place of its latest test.
    /// </summary>
    public class SampleSheet : IStringTableConverter
    {
        public string IdStr { get; set; }
        public string Name { get; set; }
        public List<Sample> Sample { get; set; }
        public string WGPlate { get; set; }
        public string PlatePosition { get; set; }
        public string Sentrix { get; set; }
        public string SentrixPosition { get; set; }
        public Sex Sex { get; set; }
        public Race Race { get; set; }
        public double? CallRate { get; set; }

        /// <summary>
        /// The columns ExportSampleSheetData picks from (it skips column 4, the call rate):
        /// Sample_ID, Sample_Name, Sample_Plate, Sample_Well, SentrixBarcode_A, SentrixPosition_A,
        /// Gender and Sample_G (the race).
        /// </summary>
        public string[] ToTable()
        {
            return new[] { IdStr, Name, WGPlate, PlatePosition, $"{CallRate}", Sentrix, SentrixPosition, Sex?.Name, Race?.Name };
        }

        public void FromTable(string[] row, int step)
        {
        }

        public void FromTable(string[] row, int step, int counter)
        {
        }
    }
}
