using UnityEngine;
/// <summary>
/// Declaration order sets the integer values, with SLIME as 0.
/// </summary>
public enum e_state
    {
        SLIME,
        RAT,
        KOBOLD,
        MAGE,
        BIRD
    }
