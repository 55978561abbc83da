using Microsoft.Win32;
using VELRATOR.IOModuleProject.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace VELRATOR.IOModuleProject
{
    /// <summary>
    /// This service wrapper handle file loader and load service function
    /// </summary>
    public class FileLoaderService : FileLoaderServiceAbstract, IDisposable, IFileLoaderService
    {
        private StreamReader reader;
        public List<string> Data;

        /// <summary>
        /// Path to file
        /// </summary>
        private string FilePath { get; set; }

        /// <summary>
        /// Lines counter in file
        /// </summary>
        private int LinesCount { get; set; }

        /// <summary>
        /// Constructor of File Loader Service
        /// </summary>
        public FileLoaderService()
        {
            FilePath = "";
            LinesCount = 0;
            Progress = "0 %";

            Data = new List<string>();
        }

        /// <summary>
        /// Dispose of reader
        /// </summary>
        public void Dispose()
        {
            // Disposing is allowed when no file was chosen, because reader is then null.
            if (reader != null)
                reader.Dispose();
        }

        /// <summary>
        /// Return information about file
        /// </summary>
        /// <returns>String about file name path and size</returns>
        public override string ToString()
        {
            // Size is the line count, not the byte size.
            return "\nFile: " + FilePath + "\nSize: " + LinesCount;
        }

        /// <summary>
        /// Function that start thread for read file
        /// </summary>
        public void ReadFile()
        {
            // The dialog blocks. If it is cancelled, FilePath, LinesCount and reader keep their
            // earlier values.
            FilePathDialog();

            // Iterations depends on the line count, so it must be set after the dialog has run.
            Iterations = LinesCount;
            PauseThreshold = 1000;
            PauseTime = 50;

            // Handlers are removed before being added, so each is attached only once.
            DoWorkAsync -= FileToList;
            DoWorkAsync += FileToList;
            AfterWork -= WorkDone;
            AfterWork += WorkDone;

            Start();
        }

        /// <summary>
        /// Functuion that return exec directory path
        /// </summary>
        /// <returns>Exec directory path</returns>
        private string AppDirectory()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// Function that calculate lines count in file
        /// </summary>
        /// <returns>Number of lines in file</returns>
        private int FileLinesCount()
        {
            // This reads the whole file once just to count lines, before the reader opens it
            // again.
            return File.ReadLines(FilePath).Count();
        }

        /// <summary>
        /// Open dialog window for file pathDialog
        /// </summary>
        private void FilePathDialog()
        {
            OpenFileDialog dialog = new OpenFileDialog();

            dialog.FileName = "Document";
            dialog.DefaultExt = ".csv";
            // The all-files entry lets files other than CSV be picked.
            dialog.Filter = "Pliki csv (*.csv)|*.csv|Wszystkie pliki (*.*)|*.*";
            dialog.InitialDirectory = AppDirectory();

            bool? result = dialog.ShowDialog();

            if (result == true)
            {
                FilePath = dialog.FileName;
                LinesCount = FileLinesCount();
                // Without an encoding argument, the reader uses UTF-8 and detects byte order
                // marks. This differs from Encoding.Default in ImportCsv.
                reader = new StreamReader(FilePath);
            }
        }

        /// <summary>
        /// Function to read data from file and put sync in List
        /// </summary>
        private void FileToList()
        {
            try
            {
                // Each call appends one line. At end of stream ReadLine returns null, and that
                // null is appended.
                Data.Add(reader.ReadLine());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Action after work is done
        /// </summary>
        private void WorkDone()
        {

        }
    }
}
