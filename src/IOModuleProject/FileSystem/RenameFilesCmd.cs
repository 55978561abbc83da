/*
 * Completes the rename that OpenRenameFormCmd starts. Execute reads the edited tempRenameForm.txt
 * from the first file's folder, parses "old = new" lines into a dictionary, renames the matching
 * files in place, then deletes the form, in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace VELRATOR.IOModuleProject.FileSystem
{
    public class RenameFilesCmd : ICommand
    {
        #region ICommand Implementation
        public bool CanExecute(object parameter)
        {
            return true;
        }
        #endregion

        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            FileInfo[] filesToRename = (FileInfo[])parameter;
            string tempFilePath;
            List<string> tempFileLines;

            TempFileLines(filesToRename,out tempFilePath, out tempFileLines);

            Dictionary<string, string> namesToRename = ExtractInfo(tempFileLines);

            RenameFiles(filesToRename, namesToRename);

            // Runs only after all renames succeed; if a Move throws, the form stays on disk.
            DeleteTempFile(tempFilePath);
            
        }

        //only rename contained in list
        private static void RenameFiles(FileInfo[] fileList, Dictionary<string,string> namesToRename)
        {
            foreach (KeyValuePair<string,string> item in namesToRename)
            {
                // Only files in the passed array are renamed, matched by exact Name; entries
                // naming other files are ignored.
                FileInfo fileToRename = fileList.FirstOrDefault(k => k.Name == item.Key);
                if (fileToRename == null)
                    continue;
                // The new name stays in the same folder; Move throws if that name is already
                // taken.
                System.IO.File.Move(fileToRename.FullName, fileToRename.DirectoryName + "\\" + item.Value);
            }
        }

        private static void DeleteTempFile(string tempFilePath)
        {
            if (File.Exists(tempFilePath))
            {
                File.Delete(tempFilePath);
            }
        }

        private static void TempFileLines(FileInfo[] list,out string name, out List<string> lines)
        {
            string path = list[0].DirectoryName;
            name = path + @"\tempRenameForm.txt";

            // Throws FileNotFoundException when the form was never created.
            StreamReader sr = new StreamReader(name);
            lines = new List<string>();
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                lines.Add(line);
            }
            sr.Close();
        }

        private Dictionary<string, string> ExtractInfo(List<string> lines)
        {
            Dictionary<string, string> nameAssociations = new Dictionary<string, string>();

            foreach (string line in lines)
            {
                // Skips the header lines and any other line containing "//".
                if (!line.Contains("//"))
                {
                    string[] splittedLine = line.Split('=');
                    // "a.txt = b.txt" splits into two parts and maps "a.txt" to "b.txt"; "a.txt ="
                    // with no new name, blank lines and lines with a second '=' are dropped, and
                    // Add throws if an old name appears twice.
                    if (splittedLine.Count() == 2 && !string.IsNullOrWhiteSpace(splittedLine[0]) && !string.IsNullOrWhiteSpace(splittedLine[1]))
                        nameAssociations.Add(splittedLine[0].Trim(), splittedLine[1].Trim());
                }
            }
            
            return nameAssociations;
        }
        #endregion
    }
}
