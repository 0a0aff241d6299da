using UnityEngine;

/// <summary>
/// Builds the map saved under PlayerPrefs "map" from its text file and puts the player on the spawn
/// point "spawnNumber", in the form it saved.
/// </summary>
public class MapLoader : MonoBehaviour
{
    // Map size in cells, 0.8 world units each.
    public int width;
    public int height;
    public GameObject ground;
    public GameObject barrel;
    public GameObject burnableBarrel;
    public GameObject teleport;
    // One per e_state, in the enum's order; the map letters below follow it, JOKER has none.
    public GameObject[] creatures;
    const string creatureLetters = "srkm?b";

    // Start is called before the first frame update
    void Start()
    {
        // Grid lines up to the first empty line, then one line per teleport: LETTER MAPNAME SPAWN.
        string[] lines = Resources.Load<TextAsset>(PlayerPrefs.GetString("map", "map1")).text.Replace("\r", "").Split('\n');
        height = System.Array.IndexOf(lines, "");
        if (height < 0)
        {
            height = lines.Length;
        }
        Controller player = null;
        foreach (Controller c in FindObjectsOfType<Controller>())
        {
            if (!c.isNpc)
            {
                player = c;
            }
        }

        for (int r = 0; r < height; r++)
        {
            // Rows are counted from the last grid line up.
            string line = lines[height - 1 - r];
            width = Mathf.Max(width, line.Length);
            for (int c = 0; c < line.Length; c++)
            {
                char cell = line[c];
                Vector3 pos = new Vector3(c * 0.8f, 0, r * 0.8f);
                if (cell == '~')
                {
                    continue;
                }
                Instantiate(ground, pos, Quaternion.identity);
                if (cell == (char)('0' + PlayerPrefs.GetInt("spawnNumber", 0)))
                {
                    player.transform.position = pos;
                }
                else if (cell == 'x' || cell == 'f')
                {
                    Instantiate(cell == 'x' ? barrel : burnableBarrel, pos, Quaternion.identity);
                }
                else if (creatureLetters.IndexOf(cell) >= 0)
                {
                    Instantiate(creatures[creatureLetters.IndexOf(cell)], pos, Quaternion.identity);
                }
                else if (char.IsUpper(cell))
                {
                    Teleport tp = Instantiate(teleport, pos, Quaternion.identity).GetComponent<Teleport>();
                    foreach (string tpLine in lines)
                    {
                        string[] words = tpLine.Split(' ');
                        if (words.Length == 3 && words[0] == cell.ToString())
                        {
                            tp.mapname = words[1];
                            tp.nbSpawn = int.Parse(words[2]);
                        }
                    }
                }
            }
        }

        // The form saved by Controller (state, jump, speed, health) comes back with the player.
        if (PlayerPrefs.HasKey("state"))
        {
            player.state = (e_state)PlayerPrefs.GetInt("state");
            player.jump = PlayerPrefs.GetFloat("jump");
            player.speed = PlayerPrefs.GetFloat("speed");
            player.health = PlayerPrefs.GetInt("health");
            player.GetComponentInChildren<Animator>().runtimeAnimatorController = GameObject.Find("AnimatorContainer").GetComponent<AnimContainer>().anims[(int)player.state];
            player.slash = creatures[(int)player.state].GetComponent<Controller>().slash;
        }
    }
}
