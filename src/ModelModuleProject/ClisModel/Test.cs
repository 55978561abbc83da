using System;
using System.Collections.Generic;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public partial class Test
    {
        public int Id { get; set; }
        public string TestId { get; set; }
        public DateTime? Date { get; set; }
        public double? CallRate { get; set; }
        public string WGPlate { get; set; }
        public string PlatePosition { get; set; }
        public string Sentrix { get; set; }
        public string SentrixPosition { get; set; }
        public bool? IsOk { get; set; }
        public bool? IsSend { get; set; }
        public string Note { get; set; }
        public int? ChipTypeId { get; set; }
        public virtual ChipType ChipType { get; set; }
        public int SampleId { get; set; }
        public virtual Sample Sample { get; set; }
    }
}
