/*
 * Applies one radius to all four corners of a procedural image, whatever the image size.
 */
using UnityEngine;
using UnityEngine.UI.ProceduralImage;

[ModifierID("Uniform")]
public class UniformModifier : ProceduralImageModifier
{
    [SerializeField]
    private float radius;

    public float Radius
    {
        get
        {
            return radius;
        }
        set
        {
            radius = value;
            // Marking the vertices dirty makes the graphic rebuild its mesh with the new radius.
            _Graphic.SetVerticesDirty();
        }
    }

    public override Vector4 CalculateRadius(Rect imageRect)
    {
        return new Vector4(radius, radius, radius, radius);
    }
}
