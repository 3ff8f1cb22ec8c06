using Xunit;

// Windows Forms and GDI+ under Mono are not thread safe: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
