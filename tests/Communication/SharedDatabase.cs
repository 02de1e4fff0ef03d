using Xunit;

// The data layer's tests and these share SqlHelperGeneric's one process-wide database setting, so
// test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
