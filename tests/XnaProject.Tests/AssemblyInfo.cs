using Xunit;

// The game keeps its session, player data and signed-in gamers in static fields, so the tests run
// one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
