/*
 * Checks creature behaviour in a running game: patrolling, chasing, the mage's cast, and how
 * hunters choose and keep their targets.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class NpcTests
{
    [Fact]
    public void CreaturesPatrolTheirSquareThenKoboldChasesAndSlashesTheSlime()
    {
        NewGame();
        Controller kobold = Creature(e_state.KOBOLD);
        Vector3 spawn = kobold.transform.position;
        Scenes.Run("wait 95");
        // After 95 frames the kobold is within 0.2 of the corner 1.5 left and 1.5 back of its
        // spawn.
        Assert.InRange((kobold.transform.position - (spawn + new Vector3(-1.5f, 0, -1.5f))).magnitude, 0, 0.2f);
        // With the slime 1.5 away, the kobold closes in within 20 frames and kills it within 16
        // more.
        Player.transform.position = kobold.transform.position + Vector3.left * 1.5f;
        Scenes.Run("wait 20");
        Assert.True((Player.transform.position - kobold.transform.position).magnitude < 1.5f);
        Scenes.Run("wait 16");
        Assert.True(Player.GetComponent<Animator>().GetBool("dead"));
    }

    [Fact]
    public void MageCastsFromWithinTwoAndAlmostStops()
    {
        NewGame("map2");
        Controller mage = Creature(e_state.MAGE);
        // At 1.8 behind, the player is within the mage's range of two, so the mage casts at once
        // and stays put.
        Player.transform.position = mage.transform.position + Vector3.back * 1.8f;
        Vector3 at = mage.transform.position;
        Scenes.Run("wait");
        Assert.Same(mage.transform, Object.FindObjectOfType<fireball>().par);
        Assert.True((mage.transform.position - at).magnitude < 0.01f);
    }

    [Fact]
    public void HuntingFollowsStatesDropsDeadTargetsAndTakesANearerPreyBeyondTwo()
    {
        NewGame();
        Controller kobold = Creature(e_state.KOBOLD);
        Controller[] rats = Object.FindObjectsOfType<Controller>().Where(c => c.state == e_state.RAT).ToArray();
        Scenes.Run("wait");
        Assert.Same(kobold.gameObject, rats[0].target);
        // The kobold may be hunting any of its three preys.
        Assert.Contains(kobold.target, new[] { Player.gameObject, rats[0].gameObject, rats[1].gameObject });

        // A rat beside the kobold, the other one 3 away and the slime 3.5 away.
        Vector3 k = kobold.transform.position;
        rats[0].transform.position = k + Vector3.back * 0.6f;
        rats[1].transform.position = k + Vector3.left * 3;
        Player.transform.position = k + Vector3.left * 3.5f;
        // This target, the slime, is 3.5 away, beyond two, so the rat 0.6 away replaces it; once
        // that rat dies, the other rat is taken.
        kobold.target = Player.gameObject;
        Scenes.Run("wait");
        Assert.Same(rats[0].gameObject, kobold.target);
        rats[0].DoDamage(5);
        Scenes.Run("wait");
        Assert.Same(rats[1].gameObject, kobold.target);
        // Within 2, a target is kept though a nearer prey comes.
        rats[1].transform.position = kobold.transform.position + Vector3.left * 1.8f;
        Player.transform.position = kobold.transform.position + Vector3.back * 0.7f;
        Scenes.Run("wait");
        Assert.Same(rats[1].gameObject, kobold.target);
    }
}
