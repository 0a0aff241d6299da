using UnityEngine;

public class Shadow : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Pins the shadow at ground height 0.1, drawn 0.2 in front of the parent on Z.
        transform.position = new Vector3(transform.position.x,0.1f, transform.parent.position.z-0.2f);
        // The shadow shows only while the parent is above 0.2, that is, airborne.
        if(transform.parent.position.y > 0.2f){
            GetComponent<SpriteRenderer>().enabled = true;
        }
        else{
            GetComponent<SpriteRenderer>().enabled = false;
        }
    }
}
