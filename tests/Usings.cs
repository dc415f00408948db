using Xunit;

// The game keeps statics (GameManager.instance, EventBus, MyRandom): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
