/*
 * Starts the player host directly, checks the printed output for the loader scene and its
 * SkipButton, then quits and expects the host to report it ended.
 */
using System.IO;
using GamePlayer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartOpensLoaderShowsItAndQuits()
        {
            var output = new StringWriter();
            var host = new Host(output);
            host.Start(null);
            host.Execute("show");
            Assert.Contains("scene Loader", output.ToString());
            Assert.Contains("SkipButton", output.ToString());
            host.Execute("quit");
            Assert.True(host.Ended);
        }
    }
}
