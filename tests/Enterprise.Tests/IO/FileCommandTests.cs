/*
 * Exercises the IO module's file commands against a folder holding a.txt, b.txt and c.pdf, which
 * is built afresh for each test under a random temporary root. DirectoryFiles and DirectoryFiles2
 * list the files. Their FileInfo arrays are then handed straight to MoveFilesCmd, DeleteFilesCmd
 * and RenameFilesCmd. Text written by TxtFileService is read back through FileToolsService.
 */
using System;
using System.IO;
using System.Linq;
using VELRATOR.IOModuleProject;
using VELRATOR.IOModuleProject.FileSystem;
using Xunit;
using FileType = VELRATOR.IOModuleProject.FileSystem.FileType;

namespace Enterprise.Tests.IO
{
    public class FileCommandTests : IDisposable
    {
        // The rename commands join paths with '\'; on Linux such names land beside the folder,
        // so the folder sits inside a root that is removed as a whole.
        private readonly string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        /// <summary>
        /// dir is a child of root, so deleting root in Dispose also removes anything written next
        /// to dir.
        /// </summary>
        private readonly string dir;

        public FileCommandTests()
        {
            WpfOnMono.Install();
            dir = Directory.CreateDirectory(Path.Combine(root, "files")).FullName;
            foreach (var name in new[] { "a.txt", "b.txt", "c.pdf" })
                File.WriteAllText(Path.Combine(dir, name), name);
        }

        public void Dispose() => Directory.Delete(root, true);

        /// <summary>
        /// The names are sorted, so the assertions don't depend on the order in which the file
        /// system lists files.
        /// </summary>
        private static string[] Names(FileInfo[] files) => files.Select(f => f.Name).OrderBy(n => n).ToArray();

        [Fact]
        public void DirectoryListsTheFilesOfOneType()
        {
            Assert.Equal(new[] { "c.pdf" }, Names(new DirectoryFiles { DirPath = dir, Filter = FileType.pdf }.Files));
            // Given two types at once, Files lists files of either type: both .txt files and the
            // .pdf.
            Assert.Equal(new[] { "a.txt", "b.txt", "c.pdf" }, Names(new DirectoryFiles2().Files(dir, new[] { FileType.txt, FileType.pdf })));
        }

        [Fact]
        public void MoveThenDeleteActOnTheGivenFiles()
        {
            var target = Directory.CreateDirectory(Path.Combine(root, "moved")).FullName;
            // Only the two .txt files are passed to the command, so c.pdf stays in dir, as the
            // next line checks.
            new MoveFilesCmd { Path = target + Path.DirectorySeparatorChar }.Execute(new DirectoryFiles2().Files(dir, FileType.txt));
            Assert.Equal(new[] { "c.pdf" }, Names(new DirectoryFiles2().Files(dir)));

            // With no type given, Files lists every file in the folder, here the two moved .txt
            // files.
            new DeleteFilesCmd().Execute(new DirectoryFiles2().Files(target));
            Assert.Empty(Directory.GetFiles(target));
        }

        [Fact]
        public void MovingAMissingFileFails()
        {
            var missing = new[] { new FileInfo(Path.Combine(dir, "gone.txt")) };
            // gone.txt was never created, so the move throws FileNotFoundException instead of
            // skipping the file.
            Assert.Throws<FileNotFoundException>(() => new MoveFilesCmd { Path = root + Path.DirectorySeparatorChar }.Execute(missing));
        }

        [Fact]
        public void RenameFollowsTheFormTheUserFilledIn()
        {
            // The form as OpenRenameFormCmd writes it, after the user gave a.txt a new name.
            var form = dir + @"\tempRenameForm.txt";
            // After the first line come the entries. "a.txt = z.txt" gives a.txt a new name, while
            // "b.txt =" has nothing after the sign, and b.txt keeps its name.
            File.WriteAllLines(form, new[] { "//po znaku równości wpisz nową nazwę", "a.txt = z.txt", "b.txt =" });

            new RenameFilesCmd().Execute(new DirectoryFiles2().Files(dir, FileType.txt));

            Assert.True(File.Exists(dir + "\\" + "z.txt"));
            Assert.False(File.Exists(Path.Combine(dir, "a.txt")));
            Assert.True(File.Exists(Path.Combine(dir, "b.txt")));
            // Once the renames are done, the form file is gone.
            Assert.False(File.Exists(form));
        }

        [Fact]
        public async System.Threading.Tasks.Task TextWrittenAndAppendedReadsBack()
        {
            var path = Path.Combine(dir, "log.txt");
            var output = new TxtFileService();
            // false writes a new file and true appends to it. Each string becomes one line, so the
            // read-back ends with a newline after each string.
            output.FileOut(path, new[] { "one" }, false);
            output.FileOut(path, new[] { "two" }, true);

            var tools = new FileToolsService { Path = path };
            Assert.True(tools.Exists());
            Assert.Equal("one" + Environment.NewLine + "two" + Environment.NewLine, await tools.ReadTxt(path));
        }
    }
}
