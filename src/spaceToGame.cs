using UnityEngine;
using UnityEngine.SceneManagement;
public class spaceToGame : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetButton("Jump"))
        {
            // Wiping every saved key, including map and spawn, starts a fresh game.
            PlayerPrefs.DeleteAll();
            SceneManager.LoadScene("game");
        }
        if(Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
