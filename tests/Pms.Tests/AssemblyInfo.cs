using Xunit;

// The PMS keeps its state in singletons and one database file: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
