/*
 * Serializes an object to a memory stream and back, and turns any stream into a byte array.
 */
using System.IO;

namespace VELRATOR.ServicesModuleProject.Serialization
{
    public interface ISerializationService
    {
        MemoryStream SerializeToStream(object o);
        object DeserializeFromStream(MemoryStream stream);

        byte[] StreamToByteArray(Stream stream);

    }
}
