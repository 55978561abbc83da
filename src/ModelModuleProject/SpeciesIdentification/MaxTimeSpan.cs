/*
 * Persists a dictionary entry's time span as a raw tick count and exposes it as a TimeSpan,
 * converting on every read and write.
 */
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VELRATOR.ModelModuleProject.SpeciesIdentification
{
    public class MaxTimeSpan : DictionaryEntity
    {

        public long Ticks { get; set; }

        /// <summary>
        /// NotMapped keeps Span out of the schema, so only Ticks is stored.
        /// </summary>
        [NotMapped]
        public TimeSpan Span
        {
            get
            {
                return TimeSpan.FromTicks(Ticks);
            }
            set
            {
                Ticks = value.Ticks;
            }
        }


    }
}
