using UnityEngine;
using Xunit;

[Collection("engine")]
public class EngineTests
{
    public EngineTests() => Engine.Reset();

    [Fact]
    public void AutoTwinkleBlinksItsWidgetOverFrames()
    {
        var go = new GameObject("Star", typeof(UIWidget), typeof(AutoTwinkle));
        var widget = go.GetComponent<UIWidget>();
        var alphas = new System.Collections.Generic.List<float>();
        for (int i = 0; i < 12; i++)
        {
            Engine.Frame(0.125f);
            alphas.Add(widget.alpha);
        }
        // freqTime 0.5 s: shown at once, hidden after half a second, shown again after one.
        Assert.Equal(new float[] { 1, 1, 1, 1, 0, 0, 0, 0, 1, 1, 1, 1 }, alphas);
    }
}
