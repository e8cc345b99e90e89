// The scene is global (FileManager.fm and the other singletons): tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
