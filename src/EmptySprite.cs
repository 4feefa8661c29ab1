/*
 * Loads a default sprite from Resources and caches it, then tells callers whether a given sprite
 * is that default.
 */
using UnityEngine;

public static class EmptySprite
{
    static Sprite instance;

    public static Sprite Get()
    {
        if (instance == null)
            instance = Resources.Load<Sprite>("procedural_ui_image_default_sprite");
        return instance;
    }

    public static bool IsEmptySprite(Sprite s)
    {
        if (Get() == s)
            return true;
        return false;
    }
}
