using Xunit;

// The tests share one database and one Redis server.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
