using System.Linq;
using UnityEngine;

/// <summary>Starts games through the start's scenes and finds what is on them.</summary>
static class Play
{
    public static Controller Player => GameObject.Find("Player").GetComponent<Controller>();

    /// <summary>From the title, Jump starts a game; the map fades in with time frozen.</summary>
    public static void NewGame(string map = "map1")
    {
        Scenes.Boot();
        Scenes.Run("jump");
        PlayerPrefs.SetString("map", map);
        Scenes.Run("wait 12");
    }

    public static Controller Creature(e_state state) => Object.FindObjectsOfType<Controller>().First(c => c.isNpc && c.state == state);

    public static Barrel Barrel(bool burnable) => Object.FindObjectsOfType<Barrel>().First(b => b.burnable == burnable);

    public static GameObject Prefab(e_state state) => Object.FindObjectOfType<MapLoader>().creatures[(int)state];

    /// <summary>The player lands on a creature from above and absorbs it.</summary>
    public static void Absorb(e_state state)
    {
        Controller prey = Creature(state);
        Player.transform.position = prey.transform.position + Vector3.up * 0.8f;
        Scenes.Run("wait 30");
    }
}
