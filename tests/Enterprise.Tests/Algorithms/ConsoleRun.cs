using System;
using System.IO;
using Xunit;

namespace Enterprise.Tests.Algorithms
{
    /// <summary>
    /// Tests that swap Console.In/Out join this collection, which runs alone, so no other test
    /// writes into the captured output.
    /// </summary>
    [CollectionDefinition("Console", DisableParallelization = true)]
    public class ConsoleCollection { }

    public static class ConsoleRun
    {
        /// <summary>Runs the action with the given text as standard input and returns what it printed.</summary>
        public static string With(string input, Action action)
        {
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            var output = new StringWriter();
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            try { action(); }
            finally { Console.SetIn(oldIn); Console.SetOut(oldOut); }
            return output.ToString();
        }
    }

    /// <summary>A fresh folder under the system temp folder, deleted on Dispose.</summary>
    public sealed class TempDir : IDisposable
    {
        public string Root { get; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ent-" + Guid.NewGuid().ToString("N"))).FullName;

        public string File(string name, string text = null)
        {
            string path = Path.Combine(Root, name);
            if (text != null) System.IO.File.WriteAllText(path, text);
            return path;
        }

        public void Dispose() => Directory.Delete(Root, true);
    }
}
