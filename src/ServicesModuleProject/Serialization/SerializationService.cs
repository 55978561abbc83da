/*
 * Converts objects to and from binary form with BinaryFormatter in a MemoryStream, and copies a
 * stream's whole content into a byte array. The logger is injected through the constructor.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Prism.Logging;

namespace VELRATOR.ServicesModuleProject.Serialization
{
    public class SerializationService: ISerializationService
    {
        private readonly ILoggerFacade logger;

        public SerializationService(ILoggerFacade loggerService)
        {
            this.logger = loggerService;
        }


        /// <summary>
        /// The object graph must be serializable, or Serialize throws. The returned stream is
        /// positioned at its end and belongs to the caller.
        /// </summary>
        public MemoryStream SerializeToStream(object o)
        {
            var stream = new MemoryStream();
            IFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, o);
            return stream;
        }

        public object DeserializeFromStream(MemoryStream stream)
        {
            IFormatter formatter = new BinaryFormatter();
            // Rewinding is required because a stream from SerializeToStream is left at its end.
            stream.Seek(0, SeekOrigin.Begin);
            object o = formatter.Deserialize(stream);
            return o;
        }
        
        public byte[] StreamToByteArray(Stream stream)
        {
            // A null stream is rejected with a general Exception before any reading.
            if (stream == null) throw new Exception("Stream is null!");

            var func1 = ConvertionFunc1(stream);
            
            return func1;
        }

        private static byte[] ConvertionFunc1(Stream stream)
        {

            long originalPosition = 0;

            // A seekable stream is read from its start, and its position is restored in the
            // finally block even when reading fails. A non-seekable stream is read from its
            // current position.
            if (stream.CanSeek)
            {
                originalPosition = stream.Position;
                stream.Position = 0;
            }

            try
            {
                byte[] readBuffer = new byte[4096];

                int totalBytesRead = 0;
                int bytesRead;

                // Each read fills the rest of the buffer. When the buffer is full, one extra byte
                // is probed: -1 means the end, otherwise the buffer doubles and that byte is
                // appended. For a 5000-byte stream: 4096 bytes fill the buffer, the probe makes
                // 4097 bytes in an 8192-byte buffer, and the remaining 903 bytes follow.
                while ((bytesRead = stream.Read(readBuffer, totalBytesRead, readBuffer.Length - totalBytesRead)) > 0)
                {
                    totalBytesRead += bytesRead;

                    if (totalBytesRead == readBuffer.Length)
                    {
                        int nextByte = stream.ReadByte();
                        if (nextByte != -1)
                        {
                            byte[] temp = new byte[readBuffer.Length * 2];
                            System.Buffer.BlockCopy(readBuffer, 0, temp, 0, readBuffer.Length);
                            System.Buffer.SetByte(temp, totalBytesRead, (byte)nextByte);
                            readBuffer = temp;
                            totalBytesRead++;
                        }
                    }
                }

                byte[] buffer = readBuffer;
                // An exact fit, such as a 4096-byte stream, returns the buffer itself. The
                // 5000-byte case is copied into a 5000-byte array, and an empty stream gives an
                // empty array.
                if (readBuffer.Length != totalBytesRead)
                {
                    buffer = new byte[totalBytesRead];
                    System.Buffer.BlockCopy(readBuffer, 0, buffer, 0, totalBytesRead);
                }
                return buffer;
            }
            finally
            {
                if (stream.CanSeek)
                {
                    stream.Position = originalPosition;
                }
            }
        }

    }
}
