/*
 * Checks three things: SerializationService's round trip of an ObservableCollection through a
 * stream and a byte array, DataSerialization's XML file for FolderConfig, and FolderConfig's
 * creating, checking and deleting of its folders. Each test has its own temporary folder, removed
 * with its contents in Dispose.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ServicesModuleProject.Serialization;
using Xunit;

namespace Enterprise.Tests.Services
{
    public class SerializationTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public SerializationTests() => WpfOnMono.Install();

        public void Dispose() => Directory.Delete(dir, true);

        [Fact]
        public void SequenceSurvivesTheStreamAndItsBytes()
        {
            // A column sequence as the mapping services keep it.
            var service = new SerializationService(null);
            var sequence = new ObservableCollection<int>(Enumerable.Range(0, 2000));
            var stream = service.SerializeToStream(sequence);

            var bytes = service.StreamToByteArray(stream);
            // The bytes are read back through a new MemoryStream, so the round trip depends only
            // on the array.
            var back = (ObservableCollection<int>)service.DeserializeFromStream(new MemoryStream(bytes));

            // The array must match the stream's content byte for byte, and the conversion must
            // leave the stream positioned at its end.
            Assert.Equal(stream.ToArray(), bytes);
            Assert.Equal(stream.Length, stream.Position);
            Assert.Equal(sequence, back);
        }

        [Fact]
        public void NoStreamGivesNoBytes()
        {
            // Assert.Throws requires exactly Exception, so a null stream must raise that type and
            // not ArgumentNullException.
            Assert.Throws<Exception>(() => new SerializationService(null).StreamToByteArray(null));
        }

        [Fact]
        public void FolderListSurvivesTheXmlFile()
        {
            var path = Path.Combine(dir, "folders.xml");
            DataSerialization.Serialize(new FolderConfig { Paths = { "a", "b" } }, path);

            Assert.Equal(new[] { "a", "b" }, DataSerialization.Deserialize<FolderConfig>(path).Paths);
        }

        [Fact]
        public void FoldersAreCreatedAndDeletedTogether()
        {
            // The second path is nested two levels deep, so Create has to make its parent as well.
            var folders = new FolderConfig { Paths = { Path.Combine(dir, "in"), Path.Combine(dir, "out", "csv") } };
            folders.Create();
            Assert.True(folders.IsExisting());
            // With one folder removed, the set counts as neither existing nor deleted: IsExisting
            // fails once a path is missing, and IsDeleted fails while a path remains.
            Directory.Delete(folders.Paths[0]);
            Assert.False(folders.IsExisting());
            Assert.False(folders.IsDeleted());

            // Delete then removes what is left, including the nested folder.
            folders.Delete();
            Assert.True(folders.IsDeleted());
        }
    }
}
