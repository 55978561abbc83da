/*
 * Checks three services. SharedScaffoldingService.TryCatch hands failures to an error handler,
 * MultiSelectionService's command updates the selection, and PathService builds export file names.
 * WpfOnMono.Install runs before each test, since xUnit builds a new instance for each one.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ServicesModuleProject.Interfaces;
using Xunit;

namespace Enterprise.Tests.Services
{
    public class ScaffoldingTests
    {
        public ScaffoldingTests() => WpfOnMono.Install();

        /// <summary>Keeps the last error handed over (the program's handler also shows it).</summary>
        private class LastError : IErrorHandlerService
        {
            public string Text;
            public void HandleErrors(Exception error) => Text = error.ToString();
            public void HandleErrors(string error) => Text = error;
        }

        [Fact]
        public void FailureReachesTheHandlerWithEveryCause()
        {
            var handler = new LastError();
            var scaffolding = new SharedScaffoldingService(new StopwatchService(), null, handler, null);

            // The outer exception wraps an inner one. The handler's text must name both messages,
            // and the failed call returns null, the default for string.
            var result = scaffolding.TryCatch<string>(() => throw new InvalidOperationException("import stopped", new IOException("disk full")));

            Assert.Null(result);
            Assert.Contains("Exeption message: import stopped", handler.Text);
            Assert.Contains("Exeption message: disk full", handler.Text);
            // With the switch on, TryCatch lets the exception through unchanged instead of handing
            // it to the handler.
            scaffolding.SwitchOffTryCatch = true;
            Assert.Throws<IOException>(() => scaffolding.TryCatch(() => throw new IOException("disk full")));
        }

        [Fact]
        public void SelectionKeepsTheRowsAndTellsTheSlave()
        {
            var service = new MultiSelectionService<object>(null);
            int updates = 0;
            service.UpdateSlave += () => updates++;
            object first = new object(), second = new object();

            // Two rows, then an empty selection. Selected follows the latest list, SelectedOne
            // keeps the first row of the earlier list, and each call raises UpdateSlave once.
            service.SelectionChanged.Execute(new ArrayList { first, second });
            service.SelectionChanged.Execute(new ArrayList());

            Assert.Empty(service.Selected);
            Assert.Same(first, service.SelectedOne);
            Assert.Equal(2, updates);
        }

        [Fact]
        public void ExportPathCarriesTheNameAndTheTime()
        {
            var paths = new PathService(new DateService());

            // The name, an underscore, then the date and time as dd-dd-dddd_dd-dd-dd under
            // c:\clis\exports; the next line shows that without a name the file starts with the
            // date.
            Assert.Matches(@"^c:\\clis\\exports\\report_\d{2}-\d{2}-\d{4}_\d{2}-\d{2}-\d{2}\.csv$", paths.ExportPath("report"));
            Assert.Matches(@"^c:\\clis\\exports\\\d{2}-\d{2}-\d{4}_\d{2}-\d{2}-\d{2}\.csv$", paths.ExportPath());
        }
    }
}
