using UnityEngine;

/// <summary>
/// Marks a barrel as burnable; nothing in these files reads the flag.
/// </summary>
public class Barrel : MonoBehaviour
{
    public bool burnable;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
