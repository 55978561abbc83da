/*
 * Writes an object of type T to an indented XML file and reads it back with XmlSerializer. Both
 * methods show any failure in a message box instead of throwing. Deserialize then returns
 * default(T), so a caller cannot tell a failed read from a stored default value.
 */
using System;
using System.IO;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;

namespace VELRATOR.ServicesModuleProject.Serialization
{
    public static class DataSerialization
    {
        public static void Serialize<T>(T dataToSerialize, string filePath)
        {
            try
            {
                // FileMode.Create truncates an existing file, so a failure during serialization
                // leaves a partial file.
                using (Stream stream = File.Open(filePath, FileMode.Create, FileAccess.ReadWrite))
                {
                    var serializer = new XmlSerializer(typeof(T));
                    XmlTextWriter tw = new XmlTextWriter(stream, System.Text.Encoding.Default);
                    tw.Formatting = Formatting.Indented;
                    serializer.Serialize(tw, dataToSerialize);
                    // Closing the writer flushes the XML to the stream before the using block
                    // disposes it.
                    tw.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        public static T Deserialize<T>(string filePath)
        {
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                T dataToReturn;
                using (Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read))
                {
                    dataToReturn = (T)serializer.Deserialize(stream);
                }
                return dataToReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return default(T);
            }
        }
    }
}
