using Xunit;

// The formatter's parsers and the panel keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
