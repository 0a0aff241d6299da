using UnityEngine;

/// <summary>
/// Marks a barrel as burnable: a slash leaves it whole, and only a fireball breaks it.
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
