using VELRATOR.IOModuleProject.Interfaces;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System;
using System.Windows;

namespace VELRATOR.IOModuleProject
{
    /// <summary>
    /// Template for importers: derived classes open the source in Configure, return one split row
    /// per ReadRow call and release resources in CleanUp.
    /// </summary>
    public abstract class AImportType<T> : IImportType<T>
        where T : IStringTableConverter, new()
    {
        protected IImportDefinitionService importDefService;
        /// <summary>
        /// Kompletní cesta k souboru
        /// </summary>
        protected string path;
        /// <summary>
        /// Hlavička souboru
        /// </summary>
        protected string[] header;
        /// <summary>
        /// Krok, od kterého se plní objekt
        /// </summary>
        private int step;

        public AImportType(IImportDefinitionService importDefService)
        {
            this.importDefService = importDefService;
        }

        /// <summary>
        /// Vytvoří řádek v pořadí a velikosti definované v dataMap
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private string[] SequenceRow(string[] row)
        {
            try
            {
                string[] newRow = new string[importDefService.SequenceInFile.Length];

                // The map may not be longer than the row, so a map of 4 entries needs at least 4
                // columns; failing this is caught below and the method returns null.
                if (importDefService.SequenceInFile.Length > row.Length) throw new Exception("map length must be <= row length");

                for (int i = 0; i < importDefService.SequenceInFile.Length; i++)
                {
                    if (importDefService.SequenceInFile[i] == 0)
                    {
                        newRow[i] = null;
                    }
                    else
                    {
                        // Map entries are 1-based column numbers and 0 means an empty cell, so map
                        // {3,0,1} on row {a,b,c} gives {c,null,a}.
                        newRow[i] = row[importDefService.SequenceInFile[i] - 1];
                    }
                }
                return newRow;
            }
            catch (Exception ex)
            {
                // Any failure, including a map entry past the row end, is shown to the user
                // instead of thrown, so callers receive null.
                MessageBox.Show(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// The delimiter and step are written to the shared definition service before Configure
        /// runs, because ReadRow in derived classes reads the delimiter from there.
        /// </summary>
        public void Initialize(string path, char delimiter, int step)
        {
            this.path = path;
            importDefService.Delimiter = delimiter;
            importDefService.Step = step;
            this.step = step;

            Configure();
        }

        public void ReadHeader()
        {
            header = ReadRow();
        }

        public T ReadType()
        {
            // Inicializace nového objektu Type
            T obj = new T();

            //načtení řádku ze souboru a rozdělení na jednotlivé atributy
            string[] row = ReadRow();

            // A null row ends reading and yields default(T), which callers can use as the end
            // marker.
            if (row == null) return default(T);

            // oRow may be null when the mapping fails; reading then stops like at the end of data.
            string[] oRow = SequenceRow(row);
            if (oRow == null) return default(T);

            // Objekt Types se naplní dat z oRow na x pozicích od zadaného kroku
            obj.FromTable(oRow, step);
            return obj;
        }
        // Přetížená metoda pro naplneni objektu s vlastnim pořadovým číslem
        public T ReadType(int counter)
        {
            // Inicializace nového objektu Type
            T obj = new T();

            //načtení řádku ze souboru a rozdělení na jednotlivé atributy
            string[] row = ReadRow();

            if (row == null) return default(T);

            string[] oRow = SequenceRow(row);
            if (oRow == null) return default(T);

            // Objekt Types se naplní dat z oRow na x pozicích od zadaného kroku
            obj.FromTable(oRow, step, counter);
            return obj;
        }

        #region Abstract members
        /// <summary>
        /// Konfigurace kdy se nastavuje readeru atd
        /// </summary>
        protected abstract void Configure();
        /// <summary>
        /// Cteni radku ze souboru
        /// </summary>
        /// <returns></returns>
        protected abstract string[] ReadRow();
        /// <summary>
        /// Uvolneni zdroju
        /// </summary>
        protected abstract void CleanUp();
        #endregion

        /// <summary>
        /// Dispose only delegates to CleanUp, so releasing resources depends on the derived class.
        /// </summary>
        public void Dispose()
        {
            CleanUp();
        }
    }
}
