using System;
using System.Diagnostics;
using System.IO;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using Xunit;

namespace Enterprise.Tests.Model
{
    /// <summary>
    /// ConfigModel.Instance is made once a program run, so each run here is an AppDomain of its
    /// own. Under Mono C:\clis\config.xml lies below the current directory, set to a temporary one.
    /// </summary>
    public class ConfigModelReadBackTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        private readonly string before = Environment.CurrentDirectory;

        public ConfigModelReadBackTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "C:", "clis"));
            Environment.CurrentDirectory = dir;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = before;
            Directory.Delete(dir, true);
        }

        private static string Run(CrossAppDomainDelegate run)
        {
            var domain = AppDomain.CreateDomain("config", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(run);
                return (string)domain.GetData("style");
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void Save()
        {
            WpfOnMono.Install();
            ConfigModel.Instance.GraphicStyle = GraphicStyle.SecondIteration;
            new ConfigViewModel().SaveConfig.Execute(null);
        }

        private static void Read()
        {
            WpfOnMono.Install();
            AppDomain.CurrentDomain.SetData("style", ConfigModel.Instance.GraphicStyle.ToString());
        }

        /// <summary>
        /// With MONO_IOMAP File.Open finds C:\clis\config.xml at C:/clis/config.xml but
        /// File.Exists looks for the name as written: a link joins the two, as on Windows.
        /// </summary>
        private void Link() =>
            Process.Start(new ProcessStartInfo("ln", "-s \"C:/clis/config.xml\" \"C:\\clis\\config.xml\"") { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardError = true }).WaitForExit();

        [MonoFact]
        public void SavedStyle_IsTheNextRunsStyle()
        {
            Run(Save);
            Link();

            Assert.Equal(nameof(GraphicStyle.SecondIteration), Run(Read));
        }

        /// <summary>A settings file that is no ConfigModel: its message, then the defaults.</summary>
        [MonoFact]
        public void UnreadableFile_GivesTheDefaults()
        {
            File.WriteAllText(Path.Combine(dir, "C:", "clis", "config.xml"), "not xml");
            Link();

            Assert.Equal(nameof(GraphicStyle.FirstIteration), Run(ReadUnreadable));
        }

        private static void ReadUnreadable()
        {
            WpfOnMono.Shown = new System.Collections.Generic.List<string>();
            Read();
        }

        /// <summary>On Windows C:\clis\config.xml is the user's own settings file.</summary>
        private sealed class MonoFactAttribute : FactAttribute
        {
            public MonoFactAttribute()
            {
                if (Type.GetType("Mono.Runtime") == null)
                    Skip = "Writes C:\\clis\\config.xml, the user's settings, on Windows";
            }
        }
    }
}
