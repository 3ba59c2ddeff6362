/*
 * Tests the tutorial character Teddy. NewTeddy builds one from the given lines and stub UI parts,
 * and Tap presses and releases the left mouse button over two frames. The tests type lines frame
 * by frame and check how markup changes the face, hologram and shown text. They also check how
 * taps, Skip, RepeatTutorial and CloseTed move through the lines, and that finishing stores
 * Tutorial as 1 in PlayerPrefs.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TeddyTests : EngineTest
{
    static Teddy NewTeddy(params string[] lines) => Make<Teddy>(t =>
    {
        t.startText = lines;
        t.tedFace = Make<Animator>().gameObject;
        t.tedsHologram = Make<Image>();
        t.tedsArsenal = new[] { new Sprite() };
        t.tedsTalk = Make<Text>();
        t.skipTalk = Make<Button>();
    });

    static void Tap()
    {
        Host.Keys(KeyCode.Mouse0);
        Host.Frame();
        Host.Keys();
        Host.Frame();
    }

    [Fact]
    public void TeddyTypesItsMarkupTapsCompleteAndAdvanceSkipJumpsAndTheEndIsStored()
    {
        // Runs under a culture whose decimal separator is a comma, so the "0.5" in the markup is
        // handled under that culture; the culture is reset at the end.
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        CultureInfo.CurrentCulture = comma;
        var ted = NewTeddy("/H Hi<b>+ there!§2§", "_0_Hologram ô0.5ô shown", "Bye");
        Host.Frame();
        // The "/H " prefix picks the TedHappy face and is not shown. Typing shows "H" and then
        // "Hi<b>", the tag appearing whole in one step.
        Assert.Equal("H", ted.tedsTalk.text);
        Assert.True(Plays(ted.tedFace.transform, "TedHappy"));
        Host.Frame();
        Assert.Equal("Hi<b>", ted.tedsTalk.text);

        // Hiding the skip button first shows that a tap brings it back. The same tap completes the
        // line, dropping the "+" and "§2§" markup.
        ted.skipTalk.gameObject.SetActive(false);
        Tap();
        Assert.Equal("Hi<b> there!", ted.tedsTalk.text);
        Assert.True(ted.skipTalk.gameObject.activeSelf);
        // The next line's "_0_" shows the hologram with tedsArsenal[0]. The "ô0.5ô" markup is
        // removed, leaving two spaces.
        Tap();
        Host.Frame();
        Assert.True(ted.tedsHologram.enabled);
        Assert.Same(ted.tedsArsenal[0], ted.tedsHologram.sprite);
        Run(1);
        Assert.Equal("Hologram  shown", ted.tedsTalk.text);

        // Skip jumps to the last line. A tap there hides Teddy and stores Tutorial 1, after which
        // a new Teddy starts hidden.
        ted.Skip();
        Run(0.2f);
        Assert.Equal("Bye", ted.tedsTalk.text);
        Assert.True(ted.gameObject.activeSelf);
        Tap();
        Assert.False(ted.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial", 0));

        Assert.False(NewTeddy("Again").gameObject.activeSelf);
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    [Fact]
    public void RepeatTutorialStartsOverAndCloseTedStoresTheTutorial()
    {
        var ted = NewTeddy("/N Hello", "Bye");
        Run(0.2f);
        Assert.Equal("Hello", ted.tedsTalk.text);
        // RepeatTutorial restarts typing from the first line, and Tutorial stays 0 until CloseTed.
        ted.RepeatTutorial();
        Host.Frame();
        Assert.Equal("H", ted.tedsTalk.text);
        Tap();
        Assert.Equal("Hello", ted.tedsTalk.text);
        Tap();
        Run(0.2f);
        Assert.Equal("Bye", ted.tedsTalk.text);
        Assert.Equal(0, PlayerPrefs.GetInt("Tutorial", 0));
        ted.CloseTed();
        Assert.False(ted.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial", 0));
    }
}
