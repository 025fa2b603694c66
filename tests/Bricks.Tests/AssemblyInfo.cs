using Xunit;

// The game keeps its state in statics (BaseGame, singletons, the server stand-in): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
