using UnityEngine;

/// <summary>
/// Holds the animator controllers and the plain slime sprite that a player reverts to when it drops
/// its absorbed form.
/// </summary>
public class AnimContainer : MonoBehaviour
{
    public RuntimeAnimatorController[] anims;
    public Sprite slimeSprite;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
