using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CanvasScaleTests
{
    // Job 12: scale and position follow the screen's size against 800 by 480.
    [Theory]
    [InlineData(1600, 960, 2f)]
    [InlineData(800, 480, 1f)]
    public void ScalesItsObjectsByTheScreen(int width, int height, float ratio)
    {
        Screen.width = width;
        Screen.height = height;
        Engine.LoadScene();
        GameObject button = new GameObject("Red Button");
        button.transform.position = new Vector3(6.5f, -4.5f);
        new GameObject("Canvas").AddComponent<CanvasScale>().Set("objects", new[] { button });
        Engine.Frame(1 / 60f);
        Screen.width = 800;
        Screen.height = 480;
        Assert.Equal(ratio, button.transform.localScale.x);
        Assert.Equal(ratio, button.transform.localScale.y);
        Assert.Equal(6.5f * ratio, button.transform.position.x);
        Assert.Equal(-4.5f * ratio, button.transform.position.y);
    }
}
