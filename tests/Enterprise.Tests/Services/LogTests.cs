/*
 * Checks that Log4NetService, and the reporting and scaffolding services built on it, reach
 * log4net with the expected levels and messages. Each test instance hangs a memory appender on the
 * root logger of the default repository and counts its Updated events in updates. Dispose takes
 * the appender off again. That repository is shared by the whole process, so every message carries
 * a new Guid, and a single matching event can be picked out of whatever else has been logged.
 */
using System;
using System.IO;
using System.Linq;
using log4net;
using log4net.Core;
using log4net.Repository.Hierarchy;
using Prism.Logging;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ServicesModuleProject;
using Xunit;

namespace Enterprise.Tests.Services
{
    public class LogTests : IDisposable
    {
        private readonly MemoryAppenderWithEvents appender = new MemoryAppenderWithEvents();
        private readonly Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
        private int updates;

        public LogTests()
        {
            // As the log watcher joins it: the appender on the root logger of a configured repository.
            hierarchy.Root.AddAppender(appender);
            // log4net treats an unconfigured hierarchy as disabled for every level, so without
            // this flag nothing reaches the appender.
            hierarchy.Configured = true;
            appender.Updated += (s, e) => updates++;
        }

        /// <summary>
        /// Removing the appender keeps later tests, which add their own appender, from filling this
        /// one.
        /// </summary>
        public void Dispose() => hierarchy.Root.RemoveAppender(appender);

        /// <summary>
        /// Single throws when the text was logged zero times or several times, so a test fails in
        /// both cases.
        /// </summary>
        private LoggingEvent Logged(string text) => appender.GetEvents().Single(e => e.RenderedMessage == text);

        /// <summary>
        /// Each row pairs a category with the level name the appender must record for it.
        /// </summary>
        [Theory]
        [InlineData(Category.Debug, "DEBUG")]
        [InlineData(Category.Warn, "DEBUG")]
        [InlineData(Category.Info, "INFO")]
        [InlineData(Category.Exception, "ERROR")]
        public void EachCategoryReachesTheAppenderAtItsLevel(Category category, string level)
        {
            var text = "message " + Guid.NewGuid();
            new Log4NetService().Log(text, category, Priority.None);

            Assert.Equal(level, Logged(text).Level.Name);
            Assert.True(updates > 0);
        }

        [Fact]
        public void FileAppenderWritesWhatIsLogged()
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            new Log4NetPart().ConfigureFileAppender(file);
            var text = "to file " + Guid.NewGuid();
            new Log4NetService().Log(text, Category.Info, Priority.None);
            // ToList takes the appenders before any is removed from the root. Closing each one
            // releases the file and writes out what it holds, before the file is read below.
            foreach (var fileAppender in hierarchy.Root.Appenders.OfType<log4net.Appender.FileAppender>().ToList())
            {
                hierarchy.Root.RemoveAppender(fileAppender);
                fileAppender.Close();
            }

            // The line ending with the message must contain INFO; the layout's other fields are
            // not checked.
            Assert.Contains("INFO", File.ReadAllLines(file).Single(l => l.EndsWith(text)));
            File.Delete(file);
        }

        [Fact]
        public void ReportTellsWhoTimedWhat()
        {
            var operation = "Save " + Guid.NewGuid();
            new SharedReportingService(new Log4NetService()).Report(SharedMessageType.Timer, 120, operation);

            // The whole text is fixed: the user name, the group in brackets, the operation, and
            // the 120 ms passed in.
            Assert.Equal($"{Permissions.Instance.UserName}({Permissions.Instance.UserGroup}), operation {operation} took 120 ms.",
                appender.GetEvents().Single(e => e.RenderedMessage.Contains(operation)).RenderedMessage);
        }

        [Fact]
        public void TimedOperationIsReported()
        {
            var logger = new Log4NetService();
            var operation = "Import " + Guid.NewGuid();
            bool ran = false;
            new SharedScaffoldingService(new StopwatchService(), logger, null, new SharedReportingService(logger)).TryCatch_Timer(() => ran = true, operation);

            Assert.True(ran);
            // The duration varies from run to run, so only its digits are matched, at the end of
            // the message.
            Assert.Matches($@"operation {operation} took \d+ ms\.$", appender.GetEvents().Single(e => e.RenderedMessage.Contains(operation)).RenderedMessage);
        }

        [Fact]
        public void ReportOfAnUnknownKindFails()
        {
            // Assert.Throws requires exactly Exception and not a subtype; 9 is cast into
            // SharedMessageType as the unknown kind.
            Assert.Throws<Exception>(() => new SharedReportingService(new Log4NetService()).Report((SharedMessageType)9, 1));
        }
    }
}
