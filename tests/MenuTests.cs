using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
    [Fact]
    public void MaxScoreManaKeepsTheTargetWithin3To12AndShowsIt()
    {
        var go = new GameObject("Max score");
        var mana = go.AddComponent<MaxScoreMana>();
        mana.text = go.AddComponent<Text>();

        ScoreCounter.MaxScore = 11;
        mana.Up();
        mana.Up();
        Host.Frame();
        Assert.Equal(12, ScoreCounter.MaxScore);
        Assert.Equal("12", mana.text.text);

        for (int i = 0; i < 10; i++) mana.Down();
        Host.Frame();
        Assert.Equal(3, ScoreCounter.MaxScore);
        Assert.Equal("3", mana.text.text);
    }
}
