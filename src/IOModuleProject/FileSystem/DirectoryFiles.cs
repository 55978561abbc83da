/*
 * Lists a folder's files as FileInfo arrays, optionally narrowed to one extension and paged.
 * FileFilters groups FileType values into static category arrays. DirectoryFiles holds state: set
 * DirPath, Filter, Size and Skip, then read Files, which rescans the folder on every read.
 * DirectoryFiles2 offers the same lookups as overloads that take the path and filter as arguments,
 * and each returns null when the folder does not exist.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VELRATOR.IOModuleProject.FileSystem
{
    public static class FileFilters
    {
        /// <summary>
        /// Fills the category arrays once, before any FileFilters member is first used.
        /// </summary>
        static FileFilters()
        {
            Documents = new[] { default(FileType), FileType.pdf, FileType.doc, FileType.pptx, FileType.swf, FileType.epub, FileType.mobi };
            Images = new[] { FileType.jpg, FileType.bmp };
            Videos = new[] { FileType.avi, FileType.mp4, FileType.flv };
            Instals = new[] { FileType.exe, FileType.iso, FileType.msi };
            Trash = new[] { FileType.partial };
        }
        public static FileType[] Documents;
        public static FileType[] Images;
        public static FileType[] Videos;
        public static FileType[] Instals;
        public static FileType[] Trash;
        
    }
    public class DirectoryFiles
    {
        private string dirPath;

        public string DirPath
        {
            get { return dirPath; }
            // DirInfo changes only when the new path exists; otherwise it keeps the previous
            // folder, so Files may still list the old one.
            set { dirPath = value;
                if (Directory.Exists(dirPath))
                {
                    DirInfo = new DirectoryInfo(dirPath);  
                }              
            }
        }
        private FileType filter;
        public DirectoryInfo DirInfo { get; set; }
        private string FilterStr { get; set; }
        public FileType Filter
        {
            get { return filter; }
            set
            {
                filter = value;
                // FilterStr holds the enum name used to build the search pattern, so pdf becomes
                // "*.pdf"; until Filter is set it stays null and Files returns every file.
                FilterStr = filter.ToString();
            }
        }
        public int Size { get; set; }
        public int Skip { get; set; }

        public FileInfo[] Files
        {

            get
            {
                if (DirInfo != null)
                {
                    // With Size 10 and Skip 20 the result is files 21 to 30 in GetFiles order;
                    // Size 10 with Skip 0 gives the first 10; Size 0 with Skip 0 gives all files.
                    if (Size > 0 && Skip>0)
                    {
                        if (string.IsNullOrWhiteSpace(FilterStr))
                            return DirInfo.GetFiles().Skip(Skip).Take(Size).ToArray();
                        else
                            return DirInfo.GetFiles("*." + FilterStr).Skip(Skip).Take(Size).ToArray();
                    }
                    else if(Size > 0)
                    {
                        if (string.IsNullOrWhiteSpace(FilterStr))
                            return DirInfo.GetFiles().Take(Size).ToArray();
                        else
                            return DirInfo.GetFiles("*." + FilterStr).Take(Size).ToArray();
                    }
                    else if (Size == 0 && Skip==0)
                    {
                        if (string.IsNullOrWhiteSpace(FilterStr))
                            return DirInfo.GetFiles();
                        else
                            return DirInfo.GetFiles("*." + FilterStr);
                    }
                }
                // Reached when DirInfo is null or no case matches, such as Size 0 with Skip 5, or
                // a negative Size.
                return null;
            }
        }

        /// <summary>
        /// Maps each category to its FileType values; only Document has an entry.
        /// </summary>
        Dictionary<FileCategory, List<FileType>> CategoryTypesRelations = new Dictionary<FileCategory, List<FileType>>()
        { 
            {
                FileCategory.Document,
                new List<FileType>(){FileType.doc,FileType.pdf}
            }
        };

        Dictionary<FileCategory, string> CategoryPathRelations = new Dictionary<FileCategory, string>()
        { 
            {
                FileCategory.Document,
                @"C:\Users\jdoe\Documents\"
            }
        };


    }

    public class DirectoryFiles2
    {
        public FileInfo[] Files(string dirPath)
        {
            if (!Directory.Exists(dirPath))
                return null;

            DirectoryInfo dir = new DirectoryInfo(dirPath);

            return dir.GetFiles().ToArray();
        }

       

        public FileInfo[] Files(string dirPath, FileType fileType)
        {
            if (!Directory.Exists(dirPath))
                return null;

            DirectoryInfo dir = new DirectoryInfo(dirPath);

            // With a three-letter extension, GetFiles also matches longer extensions that begin
            // with it, so "*.doc" picks up ".docx" files too.
            return dir.GetFiles("*." + fileType.ToString()).ToArray();
        }

        public FileInfo[] Files(string dirPath, FileType fileType,int skip, int size)
        {
            if (!Directory.Exists(dirPath))
                return null;

            DirectoryInfo dir = new DirectoryInfo(dirPath);

            // Skip 5 with size 10 returns entries 6 to 15 of the filtered listing.
            return dir.GetFiles("*." + fileType.ToString()).Skip(skip).Take(size).ToArray();
        }

        public FileInfo[] Files(string dirPath, FileType[] fileTypes)
        {
            if (!Directory.Exists(dirPath))
                return null;

            DirectoryInfo dir = new DirectoryInfo(dirPath);

            List<FileInfo> files = new List<FileInfo>();
            // Results are grouped by type in array order; an empty array gives an empty result.
            foreach (FileType type in fileTypes)
            {
                files.AddRange(dir.GetFiles("*." + type.ToString()));
            }

            return files.ToArray();
        }
    }
}
