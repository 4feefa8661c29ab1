/*
 * Gives a procedural image its own radius for each corner component and returns that radius
 * unchanged, whatever the image rect is.
 */
using UnityEngine;
using UnityEngine.UI.ProceduralImage;

[ModifierID("Free")]
public class FreeModifier : ProceduralImageModifier
{
    [SerializeField]
    private Vector4 radius;

    public Vector4 Radius
    {
        get
        {
            return radius;
        }
        set
        {
            radius = value;
            // Marking the vertices dirty makes the graphic rebuild its mesh, so the new radius
            // shows.
            _Graphic.SetVerticesDirty();
        }
    }

    public override Vector4 CalculateRadius(Rect imageRect)
    {
        return radius;
    }

    protected void OnValidate()
    {//editor callback in /unity

        // Whenever the inspector changes a value, each negative component is clamped to zero.
        radius.x = Mathf.Max(0, radius.x);
        radius.y = Mathf.Max(0, radius.y);
        radius.z = Mathf.Max(0, radius.z);
        radius.w = Mathf.Max(0, radius.w);
    }

}
