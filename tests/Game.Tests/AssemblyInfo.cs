using Xunit;

// The game keeps its state in statics (as Unity scripts do), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
