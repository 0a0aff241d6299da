/*
 * Fades in an overlay Image once Controller sets changeMap on a death or fall, then loads the next
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ResetGame : MonoBehaviour
{
    public bool changeMap;
    public bool endGame;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Alpha rises 0.1 per frame, or 0.02 for the end, so about 10 or 50 frames.
        if (changeMap)
            GetComponent<Image>().color += new Color(0, 0, 0, endGame ? 0.02f : 0.1f);

        if (changeMap)
        {
            if (GetComponent<Image>().color.a >= 1)
            {
                // At full opacity loads "end" or reloads the current scene.
                Time.timeScale = 1;
                if (endGame)
                {
                    SceneManager.LoadScene("end");
                }
                else
                {
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                }
               
            }
        }
    }
}
