/*
 * Manages a list of directory paths as a group. Create makes any that are missing, and Delete
 * removes existing ones recursively with their contents. IsExisting and IsDeleted report whether
 * every path exists or none does, and with an empty Paths list both return true.
 */
using System.Collections.Generic;
using System.IO;

namespace VELRATOR.ServicesModuleProject
{
    public class FolderConfig
    {
        public FolderConfig()
        {
            Paths = new List<string>();
        }

        public List<string> Paths
        {
            get { return paths; }
            set { paths = value; }
        }
        List<string> paths;


        public void Delete()
        {
            foreach (string path in Paths)
            {
                if (Directory.Exists(path))
                {
                    // The recursive flag removes files and subdirectories as well; paths that do
                    // not exist are skipped.
                    Directory.Delete(path, true);
                }
            }
        }

        public void Create()
        {
            foreach (string path in Paths)
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
        }

        public bool IsExisting()
        {
            bool allExist = true;
            foreach (string path in Paths)
            {
                if (!Directory.Exists(path))
                {
                    allExist = false;
                    // The loop stops at the first missing path, since one missing path is enough
                    // to return false.
                    break;
                }
            }
            return allExist;
        }

        public bool IsDeleted()
        {
            bool allNotExist = true;
            foreach (string path in Paths)
            {
                if (Directory.Exists(path))
                {
                    allNotExist = false;
                    break;
                }
            }
            return allNotExist;
        }
    }
}
