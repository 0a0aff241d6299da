using UnityEngine;

public class fireball : MonoBehaviour
{
    public float lifetime;
    public Transform par;
    public int damage = 2;
    public Vector3 dir = Vector3.zero;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Lives just over 0.7 seconds, about 3.5 units of travel at speed 5 when dir has length 1.
        if(lifetime>0.7f)
        {
            Destroy(gameObject);
        }
        transform.GetComponent<Rigidbody>().MovePosition(transform.position + dir*Time.deltaTime*5);
        lifetime+=Time.deltaTime;
    }
    private void OnTriggerEnter(Collider c)
    {
        if(c.gameObject.transform!=par)
        {
            // Unlike a slash, the fireball breaks any barrel, burnable or not.
            if(c.GetComponent<Barrel>()!=null)
            {
                if(!GameObject.Find("destroySound").GetComponent<AudioSource>().isPlaying){GameObject.Find("destroySound").GetComponent<AudioSource>().Play();}
                Destroy(c.gameObject);

            }
            if(c.GetComponent<Controller>()!=null)
            {
                c.GetComponent<Controller>().DoDamage(damage);
                // The hit character turns on the caster, if it is still there.
                if (par != null)
                {
                    c.GetComponent<Controller>().target = par.gameObject;
                }
            }
        }
        Debug.Log(c.gameObject.name);
        // Any trigger contact ends the fireball.
        Destroy(gameObject);
    }
}
