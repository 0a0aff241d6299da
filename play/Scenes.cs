/*
 * Builds the game's scenes in code and drives them one typed command at a time. The prefabs live
 * in static fields, made once before Boot runs, and Character gives the player and the creature
 * prefabs the same body. Boot tells SceneManager how to build "title", "end" and "game", then
 * starts Engine on the title. Game builds the map loader, UI, sounds, animators, music, player and
 * camera, and hands the loader the prefabs. Run turns a line into held keys and a frame count and
 * steps Engine.Frame that many times. Screen reports the scene, credits, map state, each
 * Controller and the sounds started since the last report.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's scenes and prefabs, built in code as Unity's scene and prefab files would hold them;
/// art and sound are blank placeholders. Run holds typed keys for frames; Screen prints the state.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The only key names Run accepts, the same names Input looks up.
    /// </summary>
    static readonly string[] keys = { "left", "right", "up", "down", "jump", "action", "drop", "esc" };
    /// <summary>
    /// One clip for every source: at 0.02 s taken off per frame, a sound stops about 15 frames
    /// after it starts.
    /// </summary>
    static readonly AudioClip sound = new AudioClip { length = 0.3f };
    static readonly Sprite slimeSprite = new Sprite();
    // One controller per e_state; a creature's death clip ends with the DestroyThis event.
    static readonly RuntimeAnimatorController[] anims = Enum.GetValues<e_state>()
        .Select(s => new RuntimeAnimatorController { name = s.ToString(), eventMessage = "DestroyThis", eventBool = "dead", eventTime = 0.5f }).ToArray();
    /// <summary>
    /// The collider spans y -1 to 0, so its top face is at 0, where characters stand; 0.8 wide like
    /// a map cell, so neighbouring tiles only touch.
    /// </summary>
    static readonly GameObject ground = Prefab("ground", new Vector3(0, -0.5f, 0), new Vector3(0.8f, 1, 0.8f), false, typeof(SpriteRenderer));
    /// <summary>
    /// Solid, spanning y 0 to 0.6, so MovePosition stops a character walking into it.
    /// </summary>
    static readonly GameObject barrel = Prefab("barrel", new Vector3(0, 0.3f, 0), new Vector3(0.6f, 0.6f, 0.6f), false, typeof(Barrel), typeof(SpriteRenderer));
    /// <summary>
    /// Same box as barrel; the static constructor makes it burnable.
    /// </summary>
    static readonly GameObject burnableBarrel = Prefab("burnable barrel", new Vector3(0, 0.3f, 0), new Vector3(0.6f, 0.6f, 0.6f), false, typeof(Barrel), typeof(SpriteRenderer));
    /// <summary>
    /// A trigger from y 0 to 1, so a character on its cell overlaps it and gets OnTriggerEnter.
    /// </summary>
    static readonly GameObject teleport = Prefab("teleport", new Vector3(0, 0.5f, 0), new Vector3(0.8f, 1, 0.8f), true, typeof(Teleport));
    // The slash's clip ends with endSlash after its swing.
    static readonly GameObject slash = Prefab("slash", new Vector3(0, 0.25f, 0), new Vector3(1, 0.5f, 1), true, typeof(Slash), typeof(SpriteRenderer), typeof(Animator));
    // Raised off the ground, so that only what it flies into touches it.
    static readonly GameObject fireball = Prefab("fireball", new Vector3(0, 0.25f, 0), new Vector3(0.3f, 0.3f, 0.3f), true, typeof(fireball), typeof(SpriteRenderer), typeof(Rigidbody));
    // Speed, jump and health of each creature, in e_state's order.
    static readonly (float speed, float jump, int health)[] stats = { (3, 4, 3), (4, 4, 2), (3, 5, 3), (2, 4, 2), (3, 5, 3), (5, 6, 2) };
    /// <summary>
    /// Static fields initialise in text order, so anims, slash, fireball and stats must come above
    /// this. stats is indexed by each state's number and needs an entry there.
    /// </summary>
    static readonly GameObject[] creatures = Enum.GetValues<e_state>()
        .Select(s => Character(true, s.ToString().ToLower(), s, stats[(int)s].speed, stats[(int)s].jump, stats[(int)s].health,
            s == e_state.MAGE ? fireball : s == e_state.RAT || s == e_state.KOBOLD ? slash : null)).ToArray();

    /// <summary>
    /// Runs after every field initialiser. The creature prefabs hold slash and fireball by
    /// reference, so these changes reach them too.
    /// </summary>
    static Scenes()
    {
        burnableBarrel.GetComponent<Barrel>().burnable = true;
        // No eventBool, so on each live copy endSlash fires after 0.3 s of scaled time, about 15
        // frames at timeScale 1, and never while time is stopped.
        slash.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { eventMessage = "endSlash", eventTime = 0.3f };
        // Kinematic, so Physics.Step gives it no gravity.
        fireball.GetComponent<Rigidbody>().isKinematic = true;
    }

    /// <summary>A new run of the game, on the title.</summary>
    public static void Boot()
    {
        SceneManager.scenes["title"] = () => new GameObject("Title", typeof(spaceToGame));
        // The lambda's body is an assignment: the credits start at local y -200, which Screen
        // prints.
        SceneManager.scenes["end"] = () => new GameObject("Credits", typeof(RectTransform), typeof(spaceToMenu)).transform.localPosition = new Vector3(0, -200);
        SceneManager.scenes["game"] = Game;
        // Engine.Boot unloads everything live and clears PlayerPrefs first, so a second Boot
        // starts over with no saved map or form.
        Engine.Boot("title");
    }

    static void Game()
    {
        // MapLoader's Start only comes with the first frame, after Game returns, so the player
        // made below is there when it looks for the non-NPC Controller.
        MapLoader map = new GameObject("MapLoader").AddComponent<MapLoader>();
        (map.ground, map.barrel, map.burnableBarrel, map.teleport, map.creatures) = (ground, barrel, burnableBarrel, teleport, creatures);
        // Starts opaque black (alpha 1); Screen prints its alpha.
        new GameObject("ScreenFade", typeof(RectTransform), typeof(Image), typeof(ResetGame)).GetComponent<Image>().color = new Color(0, 0, 0, 1);
        GameObject healthBar = new GameObject("HealthBar", typeof(RectTransform));
        // AudioSource.Play records the object's name, so these names are what Screen lists.
        foreach (string name in new[] { "slashSound", "hitSound", "absorbSound", "jumpSound", "destroySound" })
        {
            new GameObject(name, typeof(AudioSource)).GetComponent<AudioSource>().clip = sound;
        }
        AnimContainer container = new GameObject("AnimatorContainer").AddComponent<AnimContainer>();
        (container.anims, container.slimeSprite) = (anims, slimeSprite);
        GameObject music = new GameObject("Music", typeof(AudioSource));
        music.GetComponent<AudioSource>().loop = true;
        // Added after loop is set, so MusicManager's Awake already sees a looping source.
        music.AddComponent<MusicManager>();
        // Live and not a prefab: a SLIME with health 1 and no attack.
        GameObject player = Character(false, "Player", e_state.SLIME, 3, 4, 1, null);
        player.GetComponent<Controller>().healthObj = healthBar;
        player.GetComponent<SpriteRenderer>().sprite = slimeSprite;
        // follow is set after AddComponent, so CameraFollow's Awake still sees it null.
        new GameObject("Camera").AddComponent<CameraFollow>().follow = player;
    }

    /// <summary>
    /// A template that is never live; MapLoader's Instantiate makes the live copies.
    /// </summary>
    static GameObject Prefab(string name, Vector3 center, Vector3 size, bool trigger, params Type[] components) =>
        Box(GameObject.Prefab(name, components), center, size, trigger);

    static GameObject Box(GameObject g, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        (box.center, box.size, box.isTrigger) = (center, size, trigger);
        return g;
    }

    /// <summary>The player, or a creature prefab (an NPC): its pivot at its feet, with a shadow.</summary>
    static GameObject Character(bool npc, string name, e_state state, float speed, float jump, int health, GameObject attack)
    {
        Type[] components = { typeof(Rigidbody), typeof(Animator), typeof(SpriteRenderer), typeof(Controller) };
        // A 0.5-high box centred 0.25 up spans y 0 to 0.5 from the position. Landing puts the
        // position at face - 0.25 + 0.25, on the face itself.
        GameObject g = Box(npc ? GameObject.Prefab(name, components) : new GameObject(name, components), new Vector3(0, 0.25f, 0), new Vector3(0.5f, 0.5f, 0.5f), false);
        Controller c = g.GetComponent<Controller>();
        (c.state, c.speed, c.jump, c.health, c.isNpc, c.slash) = (state, speed, jump, health, npc, attack);
        g.GetComponent<Animator>().runtimeAnimatorController = anims[(int)state];
        // For a creature the shadow is a template too, so Copy carries it along. Both start at the
        // origin, so its offset is zero and it follows the body.
        GameObject shadow = npc ? GameObject.Prefab("shadow", typeof(SpriteRenderer), typeof(Shadow)) : new GameObject("shadow", typeof(SpriteRenderer), typeof(Shadow));
        shadow.transform.parent = g.transform;
        return g;
    }

    /// <summary>One typed command: KEYS [FRAMES]. Holds the keys for the frames, then tells the screen.</summary>
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Examples: "left+jump 10" holds two keys for 10 frames, and "wait" holds none. An empty
        // line, an unknown key or a non-number count gives the usage text.
        string[] held = words.Length == 0 || words[0] == "wait" ? new string[0] : words[0].Split('+');
        int frames = 1;
        if (words.Length == 0 || words.Length > 2 || held.Except(keys).Any() || words.Length == 2 && !int.TryParse(words[1], out frames))
        {
            return "type KEYS [FRAMES]: KEYS is left, right, up, down, jump, action, drop or esc, several joined by +, or wait";
        }
        // Held only for this command; cleared below even if the game quits part way.
        Input.held.UnionWith(held);
        // A count of 0 or less runs no frame but still reports.
        for (int i = 0; i < frames && !Application.quit; i++)
        {
            Engine.Frame();
        }
        Input.held.Clear();
        return Screen();
    }

    /// <summary>What the screen would show: the scene and the state of what is on it.</summary>
    public static string Screen()
    {
        var s = new StringBuilder("scene " + SceneManager.GetActiveScene().name);
        foreach (spaceToMenu credits in UnityEngine.Object.FindObjectsOfType<spaceToMenu>())
        {
            s.Append($"\ncredits at y {credits.transform.localPosition.y:F2}");
        }
        // Only the game scene has MapLoader, so map lines appear only there.
        if (GameObject.Find("MapLoader") != null)
        {
            s.Append($"\nsaved map {PlayerPrefs.GetString("map", "map1")}, fade {GameObject.Find("ScreenFade").GetComponent<Image>().color.a:F2}, camera at {GameObject.Find("Camera").transform.position}");
            foreach (Controller c in UnityEngine.Object.FindObjectsOfType<Controller>())
            {
                s.Append($"\n{c.gameObject.name}: {c.state}, health {c.health}, at {c.transform.position}{(c.GetComponent<Animator>().GetBool("dead") ? ", dead" : "")}");
            }
            s.Append($"\nbarrels {UnityEngine.Object.FindObjectsOfType<Barrel>().Length}, health bar {GameObject.Find("HealthBar").GetComponent<RectTransform>().sizeDelta.x}");
        }
        if (AudioSource.started.Count > 0)
        {
            s.Append("\nsounds started: " + string.Join(", ", AudioSource.started));
        }
        // Cleared here, so each report lists only sounds started since the previous one.
        AudioSource.started.Clear();
        return s.ToString();
    }
}
