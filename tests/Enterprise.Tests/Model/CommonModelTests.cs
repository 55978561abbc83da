/*
 * Tests the rules of RecordLogFilter, the column-order read-back of AImportFormat and the import
 * counters, without a database. FilterInt and FilterDate take the text of the equal, less and
 * greater boxes and return one flag per box through out parameters. The tests compare all three
 * flags at once. The column order goes into bytes through SerializationService and comes back
 * through AImportFormat.Deserialization.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VELRATOR.ModelModuleProject;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ServicesModuleProject.Serialization;
using Xunit;

namespace Enterprise.Tests.Model
{
    /// <summary>
    /// Entities, filters' Filter methods, the importers and the EF contexts all name WPF types
    /// (MessageBox, MenuItem, IValueConverter) or make EF scan the WPF-laden assembly, so under
    /// Mono only the filter rules of AFilter, the import counters and the stored column order run.
    /// </summary>
    public class CommonModelTests
    {
        /// <summary>
        /// First row: 5 passes a blank equal box, passes less "10" since 5 &lt; 10, and passes
        /// greater "3" since 5 &gt; 3. The second row shows the bounds are strict, because 10 is
        /// neither less nor greater than 10. A null value fails equal "4", and text that is no
        /// number passes every box.
        /// </summary>
        [Theory]
        [InlineData(5, "", "10", "3", true, true, true)]
        [InlineData(10, "10", "10", "10", true, false, false)]
        [InlineData(null, "4", "", "", false, true, true)]
        [InlineData(7, "x", "y", "", true, true, true)]
        public void Filter_boxes_give_exact_upper_and_lower_flags_and_blank_or_bad_text_passes(int? value, string e, string l, string g, bool outE, bool outL, bool outG)
        {
            new RecordLogFilter().FilterInt(value, e, l, g, out var equal, out var less, out var greater);

            Assert.Equal(new[] { outE, outL, outG }, new[] { equal, less, greater });
        }

        /// <summary>
        /// Against 10:00 on 2020-01-15, equal "2020-01-15" fails because the time is compared, and
        /// less than it fails while greater passes. When 0001-01-01 is in every box, all three
        /// flags pass.
        /// </summary>
        [Theory]
        [InlineData("2020-01-15", "", "", false, true, true)]
        [InlineData("", "2020-01-15", "2020-01-15", true, false, true)]
        [InlineData("0001-01-01", "0001-01-01", "0001-01-01", true, true, true)]
        [InlineData("2020-01-16", "", "2020-01-16", false, true, false)]
        public void Date_filter_compares_with_the_time_of_day_and_ignores_the_default_date(string e, string l, string g, bool outE, bool outL, bool outG)
        {
            var logged = new DateTime(2020, 1, 15, 10, 0, 0);

            new RecordLogFilter().FilterDate(logged, e, l, g, out var equal, out var less, out var greater);

            Assert.Equal(new[] { outE, outL, outG }, new[] { equal, less, greater });
        }

        [Fact]
        public void Column_order_stored_by_the_mapping_service_reads_back()
        {
            // It is built with null, and only its stream methods are called.
            var serializer = new SerializationService(null);
            var stored = serializer.StreamToByteArray(serializer.SerializeToStream(new ObservableCollection<int> { 3, 0, 1 }));

            Assert.Equal(new[] { 3, 0, 1 }, AImportFormat.Deserialization(stored));
            // Null bytes give back null rather than an empty collection.
            Assert.Null(AImportFormat.Deserialization(null));
        }

        [Fact]
        public void Import_counters_are_valid_only_when_every_record_is_accounted_for()
        {
            var counters = new Counters();
            counters.Add("AnimalValidation", new ValidationCounter());
            counters.Add("AnimalFamily", new FamilyCounter());
            var validation = (ValidationCounter)counters.Counter("AnimalValidation");
            var family = (FamilyCounter)counters.Counter("AnimalFamily");

            validation.all = 4; validation.valid = 3; validation.error = 1;
            // Family: 2 sires and 3 dams make up all 5, so IsValid is true.
            family.all = 5; family.sire = 2; family.dam = 3;

            Assert.False(validation.IsValid);
            Assert.True(family.IsValid);
            // ToString gives the passed count, then the error count, each line ending in
            // Environment.NewLine.
            Assert.Equal("Validation passed 3" + Environment.NewLine + "Validation errors 1" + Environment.NewLine, validation.ToString());
            // Asking for a key that was never added throws KeyNotFoundException rather than
            // returning null.
            Assert.Throws<KeyNotFoundException>(() => counters.Counter("TestRecord"));
        }
    }
}
