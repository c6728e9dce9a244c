using Xunit;

namespace Game.Tests
{
    public class ComixTests
    {
        [Fact]
        public void LevelComixPlaysBeforeItsLevelAndATapOnItsLastPageLoadsTheLevel()
        {
            using (var player = new TestPlayer())
            {
                player.Start();
                // Untapped, the first bubble comes after three frames, about 5 s in; two taps skip the rest of them.
                string comix = player.Run("click Singleplayer", "wait 1", "click campaign1", "wait 3", "click Page0", "wait 0.1", "click Page0", "wait 1", "show");
                Assert.Contains("scene level01comix", comix);
                Assert.Contains("Label \"level01Comix0\"", comix);

                // The last page's bubble is up; a tap during its hold ends the comic.
                string last = "";
                for (int i = 0; i < 120 && !last.Contains("Label \"level01Comix8\""); i++)
                    last = player.Run("wait 0.5", "show");
                Assert.Contains("scene level01comix", last);
                string level = player.Run("click Page2", "wait 3", "show");
                Assert.Contains("Setting Level01Scenario", level);
                Assert.Contains("scene level01", level);
                Assert.DoesNotContain("scene level01comix", level);
            }
        }
    }
}
