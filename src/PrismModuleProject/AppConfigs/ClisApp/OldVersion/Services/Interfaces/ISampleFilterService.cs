/*
 * Extends the match contract with the sample criteria that a filter holds as settable state, so a
 * caller sets them and IsMatch can read them. Enum criteria cover sample type, quantities and
 * status, and text criteria cover the ids, isolate and note.
 */
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    //Because Sample have more properties then animal we have to choos more reusable way of creating filters, by heaving this properties in service.
    public interface ISampleFilterService : IFilterService
    {
        SampleType SampleTypeFilter { get; set; }
        Quantity QuantitiesFilter { get; set; }
        Quantity IsolateQuantities { get; set; }
        SampleStatus StatusFilter { get; set; }

        string Isolate { get; set; }

        string IdFilter { get; set; }
        string SecIdFilter { get; set; }

        string SNote { get; set; }

        #region date properties

        /// <summary>
        /// Each criterion in this region comes as three strings: an exact value plus a Max and a
        /// Min bound. All are raw text, so any conversion to dates or numbers is left to the
        /// implementation.
        /// </summary>
        string AdmissionDate { get; set; }

        string AdmissionDateMax { get; set; }

        string AdmissionDateMin { get; set; }


        string CollectionDate { get; set; }

        string CollectionDateMax { get; set; }

        string CollectionDateMin { get; set; }

        /// <summary>
        /// Despite the region name, it also holds the DNAConcentration, Nr260280 and Water
        /// criteria.
        /// </summary>
        string DNAConcentration { get; set; }

        string DNAConcentrationMax { get; set; }


        string DNAConcentrationMin { get; set; }

        string IsolationDate { get; set; }

        string IsolationDateMax { get; set; }


        string IsolationDateMin { get; set; }

        string Nr260280 { get; set; }

        string Nr260280Max { get; set; }

        string Nr260280Min { get; set; }

        string Water { get; set; }

        string WaterMax { get; set; }

        string WaterMin { get; set; }


        #endregion date properties
    }
}
