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
        Vector3 goal = new Vector3(pos.x, 5 + follow.transform.position.y > 5 ? 5 + follow.transform.position.y : 5, follow.transform.position.z);

        // Left edge clamp: with goal.y at 5 the camera x stays at least 5.
        if(goal.x < (5 + goal.y - 5))
        {
            goal.x = 5 + goal.y - 5;
        }

        if(goal.z < (2.8f + goal.y - 5))
        {
            goal.z = 2.8f + goal.y - 5;
        }

        // Right edge clamp scaled by 0.8 world units per map cell; for a map width of 27 at height
        // 5 the limit is (27-7)*0.8 = 16.
        if (goal.x > ((map.width - 7) * 0.8f - (goal.y - 5)))
        {
            goal.x = (map.width - 7) * 0.8f - (goal.y - 5);
        }

        if (goal.z > ((map.height - 4) * 0.8f - (goal.y - 5)))
        {
            goal.z = (map.height - 4) * 0.8f - (goal.y - 5);
        }

        // The first frame snaps to the target so the camera does not sweep in from its scene
        // position.
        if (init)
        {
            transform.position = goal;
            init = false;
        }
        else
        {
            // Follow speed rises with the target's speed, so the camera requires a Controller on
            // the followed object.
            transform.position = Vector3.Lerp(transform.position, goal, Time.deltaTime * (follow.GetComponent<Controller>().speed + 0.5f));
        }
        
    }
}
