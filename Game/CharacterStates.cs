using UnityEngine;

// These are the states the character can be in
// Use this information if you want to create your own animation system
[System.Serializable]
public class CharacterStates
{
    /// <summary>
    /// Serializable with public fields, so Unity shows and saves these flags in the inspector.
    /// </summary>
    public bool sprinting = false;
    public bool jumped = false;
    public bool jumpedTwice = false;
    public bool sliding = false;
    public bool powerSliding = false;
    public bool rolling = false;
    public bool end = false;

    /// <summary>
    /// Clears every flag to false, the same values the field initializers give, so a reused
    /// instance matches a freshly constructed one.
    /// </summary>
    public virtual void Reset ()
    {
        sprinting = false;
        jumped = false;
        jumpedTwice = false;
        sliding = false;
        powerSliding = false;
        rolling = false;
        end = false;
    }
}
