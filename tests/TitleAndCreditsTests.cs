/*
 * Boots the title and the credits scene, and checks quitting, the credits' rise and stop, and the
 * return to the title.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TitleAndCreditsTests
{
    [Fact]
    public void EscapeOnTheTitleQuits()
    {
        Scenes.Boot();
        Scenes.Run("esc");
        Assert.True(Application.quit);
    }

    [Fact]
    public void CreditsRiseToZeroThenStopAndJumpGoesToTheTitle()
    {
        Scenes.Boot();
        SceneManager.LoadScene("end");
        // After 101 frames the credits are at -100; 150 frames later they have risen to between 0
        // and 1, and they stop there.
        Scenes.Run("wait 101");
        Transform credits = GameObject.Find("Credits").transform;
        Assert.Equal(-100, credits.localPosition.y, 2);
        Scenes.Run("wait 150");
        float top = credits.localPosition.y;
        Assert.InRange(top, 0, 1);
        Scenes.Run("wait 10");
        Assert.Equal(top, credits.localPosition.y);
        Scenes.Run("jump");
        Assert.Equal("title", SceneManager.GetActiveScene().name);
    }
}
