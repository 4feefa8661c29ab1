/*
 * Checks the four corner radii each modifier's CalculateRadius returns for a 200 by 80 rect.
 * OnImage builds a fresh GameObject per test, adds an Image to it and then the modifier, and
 * returns the modifier so the test can set its Radius or Side.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModifierTests
{
    static T OnImage<T>() where T : Component, new()
    {
        var go = new GameObject("image");
        go.AddComponent<Image>();
        return go.AddComponent<T>();
    }

    static readonly Rect Wide = new Rect(0, 0, 200, 80);

    [Fact]
    public void FreeGivesTheFourRadiiAsSet()
    {
        var free = OnImage<FreeModifier>();
        free.Radius = new Vector4(1, 2, 3, 4);
        Assert.Equal(new Vector4(1, 2, 3, 4), free.CalculateRadius(Wide));
    }

    [Fact]
    public void RoundGivesHalfTheShorterSide()
    {
        // Half of the shorter side: min(200, 80) / 2 = 40 on every corner.
        Assert.Equal(new Vector4(40, 40, 40, 40), OnImage<RoundModifier>().CalculateRadius(Wide));
    }

    [Fact]
    public void UniformGivesOneRadiusToEveryCorner()
    {
        var uniform = OnImage<UniformModifier>();
        uniform.Radius = 7;
        Assert.Equal(new Vector4(7, 7, 7, 7), uniform.CalculateRadius(Wide));
    }

    [Theory]
    [InlineData(OnlyOneEdgeModifier.ProceduralImageEdge.Top, 10, 10, 0, 0)]
    [InlineData(OnlyOneEdgeModifier.ProceduralImageEdge.Right, 0, 10, 10, 0)]
    [InlineData(OnlyOneEdgeModifier.ProceduralImageEdge.Bottom, 0, 0, 10, 10)]
    [InlineData(OnlyOneEdgeModifier.ProceduralImageEdge.Left, 10, 0, 0, 10)]
    public void OnlyOneEdgeRoundsTheTwoCornersOfItsSide(OnlyOneEdgeModifier.ProceduralImageEdge side, float x, float y, float z, float w)
    {
        // Each side rounds two neighbouring components, Top x and y round to Left w and x, so the
        // order wraps from w back to x.
        var edge = OnImage<OnlyOneEdgeModifier>();
        edge.Radius = 10;
        edge.Side = side;
        Assert.Equal(new Vector4(x, y, z, w), edge.CalculateRadius(Wide));
    }
}
