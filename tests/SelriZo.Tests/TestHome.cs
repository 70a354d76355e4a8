using Xunit;

// Every test points SelriZoPaths.Root at its own folder through XDG_DATA_HOME, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelriZo.Tests;

internal static class TestHome
{
    /// <summary>A fresh, empty SelriZo home for one test; returns SelriZoPaths.Root.</summary>
    public static string Use()
    {
        // A new folder per call, so nothing an earlier test wrote can be seen.
        var dataHome = Path.Combine(Path.GetTempPath(), "selrizo-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataHome);
        // The variable is process-wide, so the most recent call applies to every thread.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
        return SelriZo.Shared.SelriZoPaths.Root;
    }
}
