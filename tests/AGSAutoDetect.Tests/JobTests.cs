using System;
using System.IO;
using Xunit;

namespace AGSAutoDetect.Tests
{
    /// <summary>
    /// The working directory is process-wide, so every test that changes it is in this collection,
    /// which xunit runs one test at a time.
    /// </summary>
    [CollectionDefinition("WorkingDirectory", DisableParallelization = true)]
    public class WorkingDirectoryCollection
    {
    }

    [Collection("WorkingDirectory")]
    public class JobTests : IDisposable
    {
        private readonly string previousDirectory;
        private readonly string gameFolder;

        public JobTests()
        {
            previousDirectory = Directory.GetCurrentDirectory();
            gameFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(gameFolder);
            Directory.SetCurrentDirectory(gameFolder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previousDirectory);
            Directory.Delete(gameFolder, true);
        }

        [Fact]
        public void MissingConfigFileIsLoggedAndNothingStarts()
        {
            new AGSAutoDetect().Run();

            var log = File.ReadAllText(Path.Combine(gameFolder, "AutoDetectLog.txt"));
            Assert.Contains("Did not file configuration file in", log);
            Assert.DoesNotContain("Starting executable", log);
        }
    }
}
