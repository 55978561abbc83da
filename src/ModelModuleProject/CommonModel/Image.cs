/*
 * Image pairs an id with raw bytes, and LoadImage reads a file's bytes through Tool.ReadBytes.
 */
namespace VELRATOR.ModelModuleProject.CommonModel
{
    using System.IO;

    public class Image
    {
        int id;
        byte[] data;

        public int Id { get => id; set => id = value; }
        public byte[] Data { get => data; set => data = value; }

        public static byte[] LoadImage(string path)
        {
            byte[] data = null;
            // When the file does not exist, the method returns null instead of throwing, so
            // callers must check the result.
            if (File.Exists(path))
            {
                Tool.ReadBytes(path, ref data);
            }
            return data;
        }
    }
}
