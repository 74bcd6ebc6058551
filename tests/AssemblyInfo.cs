// WinForms and the shared server setting want one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
