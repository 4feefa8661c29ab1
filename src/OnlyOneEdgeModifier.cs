/*
 * Rounds the two corners along one chosen edge of a procedural image by the same radius and leaves
 * the other two corners square.
 */
using UnityEngine;
using UnityEngine.UI.ProceduralImage;

[ModifierID("Only One Edge")]
public class OnlyOneEdgeModifier : ProceduralImageModifier
{
    [SerializeField]
    private float radius;

    [SerializeField]
    private ProceduralImageEdge side;

    public float Radius
    {
        get
        {
            return radius;
        }
        set
        {
            radius = value;
            _Graphic.SetVerticesDirty(); 
        } 
    }

    public ProceduralImageEdge Side { 
        get 
        { 
            return side;
        }
        set
        {
            // Setting Side only stores the edge and, unlike Radius, does not call
            // SetVerticesDirty.
            side = value;
        }
    }

    public override Vector4 CalculateRadius(Rect imageRect)
    {
       // Each edge fills the two vector components of its corners. With radius 8, Top gives
       // (8,8,0,0) and Right gives (0,8,8,0), so neighbouring edges share one component.
       switch(side)
        {
            case ProceduralImageEdge.Top:
            return new Vector4(radius,radius,0.0f,0.0f);
            
            case ProceduralImageEdge.Right:
            return new Vector4(0f,radius,radius,0.0f);

            case ProceduralImageEdge.Bottom:
            return new Vector4(0.0f,0.0f,radius,radius);
            
            case ProceduralImageEdge.Left:
            return new Vector4(radius,0.0f,0.0f,radius);

            // Only a side value outside the four enum members reaches this case, and it gives all
            // square corners.
            default:
            return new Vector4(0.0f,0.0f,0.0f,0.0f);
        }                      
    }

    public enum ProceduralImageEdge { Top,Bottom,Left,Right }

}
