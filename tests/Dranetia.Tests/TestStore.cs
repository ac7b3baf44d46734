using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dranetia.Tests
{
    static class TestStore
    {
        // Points the C-CURE store at a new empty folder and returns it.
        public static string Fresh()
        {
            var dir = Path.Combine(Path.GetTempPath(), "ccure-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("CCURE_DATA", dir);
            return dir;
        }
    }
}
