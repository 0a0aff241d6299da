using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public GameObject follow;
    MapLoader map;
    bool init = true;
    // Start is called before the first frame update
    void Start()
    {
        map = GameObject.Find("MapLoader").GetComponent<MapLoader>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = follow.transform.position;
        // Camera height is 5 above the target's y, but never below 5.
        Vector3 height = new Vector3(pos.x, 5 + follow.transform.position.y > 5 ? 5 + follow.transform.position.y : 5, follow.transform.position.z);

        // Left edge clamp: with height.y at 5 the camera x stays at least 5.
        if(height.x < (5 + height.y - 5))
        {
            height.x = 5 + height.y - 5;
        }

        if(height.z < (2.8f + height.y - 5))
        {
            height.z = 2.8f + height.y - 5;
        }

        // Right edge clamp scaled by 0.8 world units per map cell; for a map width of 27 at height
        // 5 the limit is (27-7)*0.8 = 16.
        if (height.x > ((map.width - 7) * 0.8f - (height.y - 5)))
        {
            height.x = (map.width - 7) * 0.8f - (height.y - 5);
        }

        if (height.z > ((map.height - 4) * 0.8f - (height.y - 5)))
        {
            height.z = (map.height - 4) * 0.8f - (height.y - 5);
        }

        // The first frame snaps to the target so the camera does not sweep in from its scene
        // position.
        if (init)
        {
            transform.position = height;
            init = false;
        }
        else
        {
            // Follow speed rises with the target's speed, so the camera requires a Controller on
            // the followed object.
            transform.position = Vector3.Lerp(transform.position, height, Time.deltaTime * (follow.GetComponent<Controller>().speed + 0.5f));
        }
        
    }
}
