using System;
using System.Collections.Generic;
using System.Linq;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using Xunit;

namespace Enterprise.Tests.Model
{
    /// <summary>
    /// The record log tab's pages and count (RecordLog.QueryForMaster(start, count) and
    /// QueryForMasterCount) build their query over the Clis database's rows; here over rows in
    /// memory, with the header filters set as the tab's boxes set them.
    /// </summary>
    public class RecordLogPageTests
    {
        public RecordLogPageTests() => WpfOnMono.Install();

        [Fact]
        public void PagesAndCount_HoldTheRowsTheHeaderFiltersKeep_InIdOrder()
        {
            var logs = new List<RecordLog>
            {
                new RecordLog { Id = 4, User = "anna", LogDate = new DateTime(2020, 1, 3) },
                new RecordLog { Id = 1, User = "anna", LogDate = new DateTime(2020, 1, 1) },
                new RecordLog { Id = 3, User = "jan", LogDate = new DateTime(2020, 1, 2) },
                new RecordLog { Id = 2, User = null, LogDate = new DateTime(2020, 1, 5) },
                new RecordLog { Id = 5, User = "anna", LogDate = null },
                new RecordLog { Id = 6, User = null, LogDate = new DateTime(2020, 1, 2) },
            }.AsQueryable();
            RecordLog.filter.UserF = "ann";
            RecordLog.filter.LogDateFLess = "2020-01-04";
            try
            {
                Assert.Equal(new[] { 1, 4 }, RecordLog.Page(logs, 0, 2).Select(r => r.Id));
                Assert.Equal(new[] { 6 }, RecordLog.Page(logs, 2, 2).Select(r => r.Id));
                Assert.Equal(3, RecordLog.FilterQuery(RecordLog.filter, logs).Count());
            }
            finally
            {
                RecordLog.filter.UserF = "";
                RecordLog.filter.LogDateFLess = null;
            }
        }
    }
}
