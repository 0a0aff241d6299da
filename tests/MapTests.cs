/*
 * Plays the title and the maps through Play and Scenes.Run, and checks movement, jumping,
 * teleporting between maps, the camera, the player's shadow and the music object. Positions are
 * compared through their printed forms or with a rounding precision, and each test boots a fresh
 * game first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class MapTests
{
    [Fact]
    public void JumpOnTheTitleWipesSavedKeysAndStartsOnMap1()
    {
        Scenes.Boot();
        // This is set before Jump, which must wipe it, so the game starts on map1, whose teleport
        // leads to map2.
        PlayerPrefs.SetString("map", "map2");
        Scenes.Run("jump");
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        Assert.False(PlayerPrefs.HasKey("map"));
        Scenes.Run("wait");
        Assert.Equal("map2", Object.FindObjectOfType<Teleport>().mapname);
        Assert.Equal(2, Object.FindObjectsOfType<Controller>().Count(c => c.state == e_state.RAT));
        Assert.Equal(new Vector3(0.8f, 0, 3.2f).ToString(), Player.transform.position.ToString());
    }

    [Fact]
    public void AxesMoveThePlayerAtItsSpeedAndSetFacing()
    {
        NewGame();
        Animator animator = Player.GetComponent<Animator>();
        float x = Player.transform.position.x;
        Scenes.Run("right 10");
        // Ten frames at 0.02 each, at speed 3, move the player 0.6 to the right.
        Assert.Equal(x + 10 * 0.02f * 3, Player.transform.position.x, 3);
        Assert.True(animator.GetBool("isWalking") && animator.GetBool("side") && !animator.GetBool("back"));
        // As a kobold, moving right mirrors the sprite with an x scale of -1.
        Player.state = e_state.KOBOLD;
        Scenes.Run("up");
        Assert.True(animator.GetBool("back") && !animator.GetBool("side"));
        Scenes.Run("right");
        Assert.Equal(-1, Player.transform.localScale.x);
        Scenes.Run("wait");
        Assert.False(animator.GetBool("isWalking"));
    }

    [Fact]
    public void JumpRisesThenLandsAndCanJumpAgain()
    {
        NewGame();
        // What Run returns for this input must include the jump sound.
        Assert.Contains("jumpSound", Scenes.Run("jump"));
        Scenes.Run("wait 5");
        Assert.True(Player.transform.position.y > 0.2f);
        Scenes.Run("wait 40");
        // After 45 frames the player is back on the ground and can jump again.
        Assert.Equal(0, Player.transform.position.y);
        Scenes.Run("jump");
        Scenes.Run("wait 5");
        Assert.True(Player.transform.position.y > 0.2f);
    }

    [Fact]
    public void TeleportFadesOutAndBuildsItsMapWithThePlayerOnItsSpawnInItsForm()
    {
        NewGame();
        Absorb(e_state.RAT);
        // Placed 0.7 left of the teleport, five frames of moving right walk the player into it:
        // time freezes and the screen is partly faded.
        Player.transform.position = Object.FindObjectOfType<Teleport>().transform.position + Vector3.left * 0.7f;
        Scenes.Run("right 5");
        Assert.Equal(0, Time.timeScale);
        Assert.InRange(GameObject.Find("ScreenFade").GetComponent<UnityEngine.UI.Image>().color.a, 0.1f, 0.9f);
        Scenes.Run("wait 8");
        Assert.Equal("map1", Object.FindObjectOfType<Teleport>().mapname);
        Assert.Equal(new Vector3(0.8f, 0, 3.2f).ToString(), Player.transform.position.ToString());
        Assert.Equal(e_state.RAT, Player.state);
        // The rat form, its health of 3 and its slash all come through the map change.
        Assert.Equal(3, Player.health);
        Assert.Same(Prefab(e_state.RAT).GetComponent<Controller>().slash, Player.slash);
    }

    [Fact]
    public void CameraFollowsFiveAboveClampedToTheMap()
    {
        NewGame();
        Transform camera = GameObject.Find("Camera").transform;
        // With the player at the spawn x of 0.8, the camera is held at x 5; it sits 5 above, at
        // the player's z.
        Assert.Equal(new Vector3(5, 5, 3.2f).ToString(), camera.position.ToString());
        Player.transform.position = new Vector3(6, 0, 3);
        Scenes.Run("wait 100");
        Assert.Equal(new Vector3(6, 5, 3).ToString(), camera.position.ToString());
        Player.transform.position = new Vector3(11, 0, 0);
        Scenes.Run("wait 100");
        // At x 11 and z 0 the player is past the map's edge, so the camera stops at x 7.2 and z
        // 2.8.
        Assert.Equal(new Vector3((16 - 7) * 0.8f, 5, 2.8f).ToString(), camera.position.ToString());
    }

    [Fact]
    public void ShadowShowsAtGroundHeightOnlyWhileAirborne()
    {
        NewGame();
        Shadow shadow = Object.FindObjectsOfType<Shadow>().First(s => s.transform.parent == Player.transform);
        Scenes.Run("jump");
        Scenes.Run("wait 5");
        Assert.True(shadow.GetComponent<SpriteRenderer>().enabled);
        // While the player is airborne, the shadow lies at height 0.1, 0.2 toward negative z from
        // the player.
        Assert.Equal(0.1f, shadow.transform.position.y, 4);
        Assert.Equal(Player.transform.position.z - 0.2f, shadow.transform.position.z);
        Scenes.Run("wait 40");
        Assert.False(shadow.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void MusicPlaysOnAcrossRestartsAndStopsWhenTheGameIsLeft()
    {
        NewGame();
        MusicManager music = Object.FindObjectOfType<MusicManager>();
        // Setting changeMap starts a restart; afterwards the same single music object is still
        // playing.
        Object.FindObjectOfType<ResetGame>().changeMap = true;
        Scenes.Run("wait 12");
        Assert.Same(music, Object.FindObjectsOfType<MusicManager>().Single());
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
        SceneManager.LoadScene("end");
        Scenes.Run("wait 2");
        // Leaving for the end scene removes the music object within two frames.
        Assert.True(music == null);
    }
}
