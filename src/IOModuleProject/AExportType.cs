/*
 * Base class for exporters that write objects of type T as tabular text. Each object is turned
 * into a table by ToTable, narrowed to a string row by the export definition service, and handed
 * to an abstract writer hook as a row, a column or a mix with the service's header. Initialize
 * stores the target path and calls Configure, so it must precede any write. Dispose and
 * DisposeAsync delegate to the subclass cleanup.
 */
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System.Threading.Tasks;
using System.Collections.Generic;
using System;

namespace VELRATOR.IOModuleProject
{
    public abstract class AExportType<T> : IExportType<T>
        where T : IStringTableConverter
    {
        private IExportDefinitionService exportDefService;
        protected string path;

        protected abstract void Configure(bool append);
        protected abstract void WriteRow(Dictionary<int, string> sections, string[] row);
        protected abstract void WriteColumn(string[] row);
        protected abstract void WriteHederColumnMix(string[] header, string[] row);
        protected abstract void WriteHeaderDataMixAsRow(Dictionary<int, string> sections, string[] header, string[] row);
        protected abstract void CleanUp();
        protected abstract Task CleanUpAsync();

        public AExportType(IExportDefinitionService exportDefService)
        {
            this.exportDefService = exportDefService;

        }

        /// <summary>
        /// All four object writers go through this method, so every exported object gets the same
        /// SelectData filtering.
        /// </summary>
        private string[] BuildData(T typeData)
        {
            string[] row = exportDefService.SelectData(typeData.ToTable());
            return row;
        }

        public void Initialize(string path, bool append = false)
        {
            this.path = path;
            Configure(append);
        }

        public void Dispose()
        {
            CleanUp();
        }

        public async Task DisposeAsync()
        {
            await CleanUpAsync();
        }
        #region Interfaces Members

        public void WriteHeader()
        {
            // Only the header write passes the service's sections; object rows pass null, so
            // WriteRow must accept a null sections map.
            WriteRow(exportDefService.Sections, exportDefService.Header);
        }

        public void WriteObjAsRow(T data)
        {
            var row = BuildData(data);
            WriteRow(null, row);
        }

        public void WriteObjAsColumn(T data)
        {
            var column = BuildData(data);
            WriteColumn(column);
        }

        public void WriteObjAsColumnMixedWithHeader(T data)
        {
            var row = BuildData(data);
            WriteHederColumnMix(exportDefService.Header, row);
        }

        public void WriteObjAsRowMixedWithHeader(T data)
        {
            var row = BuildData(data);
            WriteHeaderDataMixAsRow(exportDefService.Sections, exportDefService.Header, row);
        }

        #endregion Interfaces Members
    }
}
