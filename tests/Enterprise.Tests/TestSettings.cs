using Xunit;

// Tests share process-wide state (log4net's root logger, the console, the current directory):
// they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
