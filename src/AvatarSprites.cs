using UnityEngine;

public static class AvatarSprites
{
    /// <summary>The Resources/Avatars sprites, in the same order on every call.</summary>
    public static Sprite[] GetSprites()
    {
        return Resources.LoadAll<Sprite>("Avatars");
    }
}
