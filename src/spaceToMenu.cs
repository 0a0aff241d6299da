using UnityEngine;
using UnityEngine.SceneManagement;
public class spaceToMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Scrolls upward at 50 units per second while local Y is at or below 0.
        if(GetComponent<RectTransform>().localPosition.y <=0)
        {
            GetComponent<RectTransform>().position += new Vector3(0,50*Time.deltaTime);
        }
        if(Input.GetButton("Jump"))
        {
            SceneManager.LoadScene("title");
        }
    }
}
