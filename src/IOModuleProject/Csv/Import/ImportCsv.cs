/*
 * Reads a delimited text file line by line, splits each line with Delimiter, and routes the fields
 * according to which processor properties are set. With no processor the raw fields go into Data.
 * With a single Procesor each row is run through it and its Procesed output is stored. With a
 * Procesors list every processor receives each row and nothing is stored. ReadCsvHeader applies
 * the same routing to the first line only and writes Header instead of Data. Derived classes
 * implement ConfigureProcesor and Import, and Path and Delimiter must be set before the protected
 * readers run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;

namespace VELRATOR.IOModuleProject.Csv.Import
{
    public abstract class ImportCsv
    {
        private ILineSplitter splitter;
        private char delimiter;
        /// <summary>
        /// Procesor and Procesors together select the reading mode; if both are non-null, lines are
        /// read but neither stored nor processed.
        /// </summary>
        private DataProcesor procesor;
        private List<DataProcesor> procesors;
        private string path;
        private List<string[]> data;
        private string[] header;

        /// <summary>
        /// Data starts as an empty list rather than null, so ReadCsv can clear and fill it;
        /// Delimiter stays '\0' until it is set.
        /// </summary>
        public ImportCsv()
        {
            Data = new List<string[]>();
            splitter = new LineSplitter();
        }

        public char Delimiter
        {
            get
            {
                return delimiter;
            }
            set
            {
                delimiter = value;
            }
        }

        public DataProcesor Procesor
        {
            get
            {
                return procesor;
            }
            set
            {
                procesor = value;
            }
        }

        public List<DataProcesor> Procesors
        {
            get
            {
                return procesors;
            }
            set
            {
                procesors = value;
            }
        }

        public string Path
        {
            get
            {
                return path;
            }
            set
            {
                path = value;
            }
        }

        public List<string[]> Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }

        public string[] Header
        {
            get
            {
                return header;
            }
            set
            {
                header = value;
            }
        }

        protected void ReadCsv()
        {
            try
            {
                if (Path == null)
                    throw new Exception("Path is null");

                // Cleared first so each call replaces the previous rows instead of appending to
                // them.
                Data.Clear();

                using (StreamReader w = new StreamReader(Path, Encoding.Default))
                {
                    string line = "";
                    int lineNumber = 0;

                    while ((line = w.ReadLine()) != null)
                    {
                        if (Procesor == null && Procesors == null)
                        {
                            string[] lineNew = splitter.Split(line, Delimiter);
                            Data.Add(lineNew);
                        }
                        else if (Procesor != null && Procesors == null)
                        {
                            string[] lineNew = splitter.Split(line, Delimiter);
                            Procesor.Input = lineNew;
                            Procesor.ProcesData();
                            // Procesed is read right after ProcesData, so each stored row is
                            // whatever the processor holds after handling this line.
                            Data.Add(Procesor.Procesed);
                        }
                        else if (Procesor == null && Procesors != null)
                        {
                            string[] lineNew = splitter.Split(line, Delimiter);

                            // Every processor gets the same field array in list order; results
                            // stay inside the processors, since nothing is added to Data in this
                            // mode.
                            foreach (DataProcesor procesor in Procesors)
                            {
                                procesor.Input = lineNew;
                                procesor.ProcesData();
                            }
                        }
                        lineNumber++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a null Path or a missing file, is shown in a message box
                // and not rethrown; rows added before the failure remain in Data.
                MessageBox.Show(ex.ToString());
            }
        }

        protected void ReadCsvHeader()
        {
            try
            {
                if (Path == null)
                    throw new Exception("Path is null");

                using (StreamReader w = new StreamReader(Path, Encoding.Default))
                {
                    string line = "";
                    int lineNumber = 0;

                    // ReadLine runs before lineNumber is tested, so after the first line one more
                    // line is consumed before the loop stops; an empty file leaves Header
                    // unchanged.
                    while ((line = w.ReadLine()) != null && lineNumber == 0)
                    {
                        if (Procesor == null && Procesors == null)
                        {
                            string[] lineNew = splitter.Split(line, Delimiter);
                            Header = lineNew;
                        }
                        else if (Procesor != null && Procesors == null)
                        {
                            string[] lineNew = splitter.Split(line, Delimiter);
                            Procesor.Input = lineNew;
                            Procesor.ProcesData();
                            Header = Procesor.Procesed;
                        }
                        else if (Procesor == null && Procesors != null)
                        {
                            string[] lineNew = splitter.Split(line, Delimiter);

                            // In list mode Header is never assigned; only the processors see the
                            // first line.
                            foreach (DataProcesor procesor in Procesors)
                            {
                                procesor.Input = lineNew;
                                procesor.ProcesData();
                            }
                        }
                        lineNumber++;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        public abstract void ConfigureProcesor();
        public abstract void Import();
    }
}
