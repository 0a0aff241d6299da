/*
 * Slash hits whatever enters its trigger except its own parent, which is the wielder. It damages
 * any Controller it hits and makes that Controller target the wielder. It destroys a Barrel only
 * when damage is above 1 and the barrel is not burnable.
 */
using UnityEngine;

public class Slash : MonoBehaviour
{
    public int damage = 1;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void endSlash()
    {
        Destroy(gameObject);
    }
    private void OnTriggerEnter(Collider c)
    {
        // The wielder's own collider is skipped, so a swing never damages the one who made it.
        if(c.gameObject.transform!=transform.parent)
        {
            if(c.GetComponent<Controller>()!=null)
            {
                c.GetComponent<Controller>().DoDamage(damage);
                c.GetComponent<Controller>().target = transform.parent.gameObject;
            }
            if(c.GetComponent<Barrel>()!=null && damage > 1 && c.GetComponent<Barrel>().burnable != true)
            {
                // The isPlaying check lets a slash that breaks several barrels at once play the
                // shared sound only one time.
                if(!GameObject.Find("destroySound").GetComponent<AudioSource>().isPlaying) //son casser un truc
                {GameObject.Find("destroySound").GetComponent<AudioSource>().Play();}
                Destroy(c.gameObject);
            }
        }

    }
}
