using Xunit;

// The engine stand-in and the game keep static state, as Unity does: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
