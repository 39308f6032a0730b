using Xunit;

// myNetwork's server address, STOCK_INIT_URL and the Xamarin.Forms application are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
