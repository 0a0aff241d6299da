/*
 * The screen starts fully black and game time is paused. The Image's alpha then drops by 0.1 each
 * frame until it reaches 0, and game time resumes. When the player, meaning a Controller that is
 * not an NPC, enters the trigger, the destination is saved to PlayerPrefs and time is paused
 * again. The screen then fades back to black, and the active scene is reloaded.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class Teleport : MonoBehaviour
{
    public string mapname;
    public int nbSpawn;
    public bool changeMap=false;

    public GameObject fader;

    /// <summary>
    /// Init stays true only until the first fade-in ends, so the fade-in branch stops running
    /// afterward.
    /// </summary>
    bool init = true;

    // Start is called before the first frame update
    void Start()
    {
        fader = GameObject.Find("ScreenFade");
        // Update still runs while timeScale is 0, and the fade steps by a fixed amount each frame.
        // So the fade still plays while gameplay is frozen, taking about ten frames from alpha 1
        // to 0.
        Time.timeScale = 0;
        fader.GetComponent<Image>().color = new Color(0,0,0,1);

    }

    // Update is called once per frame
    void Update()
    {
        if(changeMap){fader.GetComponent<Image>().color += new Color(0,0,0,0.1f);} //fondu vers noir
        
        else //fondu vers clair
        {
            if(init){fader.GetComponent<Image>().color -= new Color(0,0,0,0.1f);}
        }

        if(changeMap)
        {
            if(fader.GetComponent<Image>().color.a>=1){ //changement de scene
                Time.timeScale = 1;
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
        }

        if(changeMap == false)
        {
            // Float steps can push alpha a little below zero, so the test uses <= and then sets
            // alpha to exactly 0.
            if(fader.GetComponent<Image>().color.a <=0 && init) //enleve le fondu
            {
                fader.GetComponent<Image>().color = new Color(0,0,0,0);
                init = false;
                Time.timeScale =1;
            }
        }
    }
    
    void OnTriggerEnter(Collider c)
    {
        if(c.GetComponent<Controller>()!=null && !c.GetComponent<Controller>().isNpc)
        {
            PlayerPrefs.SetString("map",mapname);
            PlayerPrefs.SetInt("spawnNumber",nbSpawn);
            changeMap = true;
            Time.timeScale = 0;
        }
    }
}
