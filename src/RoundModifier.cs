using UnityEngine;
using UnityEngine.UI.ProceduralImage;

/// <summary>
/// Gives a pill or circle shape at any size.
/// </summary>
[ModifierID("Round")]
public class RoundModifier : ProceduralImageModifier
{
    //It doesn't matter the size of the image, for small image it will be small corner
    //For Bigger image it will give big corner, half of the shorter side
    public override Vector4 CalculateRadius(Rect imageRect)
    {
        // Half the shorter side, so a 200x80 rect gets 40 on every corner. A square gets a full
        // circle.
        float minor = Mathf.Min(imageRect.width, imageRect.height) * 0.5f;
        return new Vector4(minor,minor,minor,minor);
    }

}
