/*
 * Plays whole games through Play's helpers and Scenes.Run, which feeds inputs or waits frames,
 * then checks combat on the live objects and the saved PlayerPrefs: taking forms, turning back
 * into a slime, slashes, fireballs, hits, death with its restart, and killing the slime. Each test
 * first builds a fresh game with NewGame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class CombatTests
{
    [Fact]
    public void SlimeLandingOnARatTakesItsFormAndSavesIt()
    {
        NewGame();
        Controller rat = Creature(e_state.RAT);
        Absorb(e_state.RAT);
        // The absorbed rat compares to null, meaning it is gone from the map.
        Assert.True(rat == null);
        Assert.Equal((e_state.RAT, 4f, 4f, 3), (Player.state, Player.jump, Player.speed, Player.health));
        Assert.Same(Prefab(e_state.RAT).GetComponent<Animator>().runtimeAnimatorController, Player.GetComponent<Animator>().runtimeAnimatorController);
        Assert.Same(Prefab(e_state.RAT).GetComponent<Controller>().slash, Player.slash);
        // The form is saved as its number, 1 for the rat, the same index that Prefab uses.
        Assert.Equal((1, 4f, 4f, 3), (PlayerPrefs.GetInt("state"), PlayerPrefs.GetFloat("jump"), PlayerPrefs.GetFloat("speed"), PlayerPrefs.GetInt("health")));
    }

    [Fact]
    public void DropOrFallingToOneHealthTurnsThePlayerBackIntoASlime()
    {
        NewGame();
        AnimContainer container = Object.FindObjectOfType<AnimContainer>();
        // Two cases: a drop command from health 4, and plain waiting at health 1. Both must end as
        // a slime with jump 4, speed 3 and health 1.
        foreach (string command in new[] { "drop 20", "wait 20" })
        {
            (Player.state, Player.jump, Player.speed, Player.health) = (e_state.KOBOLD, 5, 3, command == "drop 20" ? 4 : 1);
            Scenes.Run(command);
            Assert.Equal((e_state.SLIME, 4f, 3f, 1), (Player.state, Player.jump, Player.speed, Player.health));
            Assert.Same(container.anims[0], Player.GetComponent<Animator>().runtimeAnimatorController);
            Assert.Same(container.slimeSprite, Player.GetComponent<SpriteRenderer>().sprite);
            Assert.Equal(0, PlayerPrefs.GetInt("state"));
        }
    }

    /// <summary>The player, facing the camera, attacks in form: its slash or fireball goes 1 unit back.</summary>
    static void Attack(e_state form)
    {
        (Player.state, Player.health, Player.slash) = (form, 4, Prefab(form).GetComponent<Controller>().slash);
        Scenes.Run("action");
    }

    [Fact]
    public void SlashHurtsAndTurnsTheCreatureAndOnlyAKoboldsBreaksAPlainBarrel()
    {
        foreach (e_state form in new[] { e_state.KOBOLD, e_state.RAT })
        {
            NewGame();
            Vector3 p = Player.transform.position;
            Controller kobold = Creature(e_state.KOBOLD);
            // The kobold stands 1 unit behind and 0.3 left, the plain barrel 0.8 behind and 0.31
            // right, and the burnable one farther back at 1.5.
            kobold.transform.position = p + new Vector3(-0.3f, 0, -1);
            Barrel barrel = Barrel(false), burnable = Barrel(true);
            barrel.transform.position = p + new Vector3(0.31f, 0, -0.8f);
            burnable.transform.position = p + new Vector3(0.31f, 0, -1.5f);
            Attack(form);
            Scenes.Run("wait 2");
            // The kobold's slash leaves the kobold one health lower than the rat's slash does.
            Assert.Equal(form == e_state.KOBOLD ? 1 : 2, kobold.health);
            Assert.Same(Player.gameObject, kobold.target);
            // The plain barrel survives only the rat's slash, and the burnable one survives both.
            Assert.Equal(form == e_state.RAT, barrel != null);
            Assert.True(burnable != null);
            Scenes.Run("wait 15");
            // By 17 frames after the attack, every slash is gone.
            Assert.Empty(Object.FindObjectsOfType<Slash>());
        }
    }

    [Fact]
    public void FireballFliesBreaksABurnableBarrelAndEndsAtItsFirstContactOrAfterItsTime()
    {
        NewGame();
        Barrel burnable = Barrel(true);
        burnable.transform.position = Player.transform.position + new Vector3(0, 0, -2);
        Attack(e_state.MAGE);
        fireball ball = Object.FindObjectOfType<fireball>();
        Scenes.Run("wait 5");
        // Spawned 1 unit back, the ball is 1.5 back after 5 frames: 0.1 unit per frame.
        Assert.Equal(Player.transform.position.z - 1.5f, ball.transform.position.z, 3);
        Scenes.Run("wait 3");
        // Three frames later it has met the barrel at 2 back, and both are gone.
        Assert.True(burnable == null && ball == null);
        Scenes.Run("wait 40");
        // Away from the barrels, the next ball meets nothing and ends by its time: alive at 35
        // frames, gone at 37.
        Player.transform.position = new Vector3(6, 0, 5.6f);
        Scenes.Run("action");
        ball = Object.FindObjectOfType<fireball>();
        Scenes.Run("wait 35");
        Assert.True(ball != null);
        Scenes.Run("wait 2");
        Assert.True(ball == null);
    }

    [Fact]
    public void HitLowersHealthAndBlinksThePlayerFor40FramesInWhichHitsDoNothing()
    {
        NewGame();
        Player.health = 3;
        Player.DoDamage(1);
        // The second hit lands inside the blink and does nothing, so health goes from 3 to 2.
        Player.DoDamage(1);
        Scenes.Run("wait 15");
        Assert.Equal(2, Player.health);
        Assert.Equal(160, GameObject.Find("HealthBar").GetComponent<RectTransform>().sizeDelta.x);
        Assert.Equal(0.5f, Player.GetComponent<SpriteRenderer>().color.a);
        Scenes.Run("wait 25");
        // Forty frames after the hit, the blink is over and full alpha returns, so the next hit
        // counts.
        Assert.Equal(1, Player.GetComponent<SpriteRenderer>().color.a);
        Player.DoDamage(1);
        Assert.Equal(1, Player.health);
    }

    [Fact]
    public void DeadOrFallenPlayerFadesOutAndTheLevelRestartsOnTheSameMap()
    {
        NewGame("map2");
        // A new slime has health 1, so this single hit kills it.
        Player.DoDamage(1);
        Scenes.Run("wait 5");
        Assert.Equal(0.5f, GameObject.Find("ScreenFade").GetComponent<UnityEngine.UI.Image>().color.a, 3);
        Scenes.Run("wait 6");
        // On map2 the teleport names map1, so the rebuilt level is map2 again, with the dead flag
        // cleared.
        Assert.Equal("map1", Object.FindObjectOfType<Teleport>().mapname);
        Assert.False(Player.GetComponent<Animator>().GetBool("dead"));

        NewGame();
        // This point is off the floor: within 30 frames the player falls below -1, and 30 frames
        // later it stands on the spawn.
        Player.transform.position = new Vector3(8.4f, 0, 1.2f);
        Scenes.Run("wait 30");
        Assert.True(Player.transform.position.y < -1);
        Scenes.Run("wait 30");
        Assert.Equal(new Vector3(0.8f, 0, 3.2f).ToString(), Player.transform.position.ToString());
    }

    [Fact]
    public void KillingTheSlimeRemovesItAfterItsDeathAndFadesSlowlyToTheEnd()
    {
        NewGame("map2");
        Controller slime = Creature(e_state.SLIME);
        slime.DoDamage(5);
        Scenes.Run("wait 30");
        // The killed slime is removed within 30 frames, and the end scene loads between 45 and 55
        // frames.
        Assert.True(slime == null);
        Scenes.Run("wait 15");
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        Scenes.Run("wait 10");
        Assert.Equal("end", SceneManager.GetActiveScene().name);
    }
}
