/*
 * Checks the menu and interface scripts through the static state they share: ScoreCounter's
 * levels, scores, ships and music, Time.timeScale, and scene loads, which the loaded field records
 * and which are checked after a frame. Host.MarkAdReady sets up the ad path, and
 * Host.QuitRequested shows whether a quit was asked for.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : EngineTest
{
    [Fact]
    public void MenuStartsALevelAtOnceOrAfterAReadyAdSendsToAScene_AndQuits()
    {
        var menu = Make<Menu>();
        // With no ad ready, StartGame loads one of ScoreCounter.levels.
        menu.StartGame();
        Host.Frame();
        Assert.Contains(loaded, ScoreCounter.levels);

        loaded = null;
        // A ready ad still ends in a level being loaded.
        Host.MarkAdReady();
        menu.StartGame();
        Host.Frame();
        Assert.Contains(loaded, ScoreCounter.levels);

        menu.SendToScene("ShipSelect");
        Host.Frame();
        Assert.Equal("ShipSelect", loaded);
        Assert.False(Host.QuitRequested);
        menu.Quit();
        // Quit sets the flag at once, with no frame needed.
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void MaxScoreManaKeepsTheTargetWithin3To12AndShowsIt()
    {
        var mana = Make<MaxScoreMana>(m => m.text = m.gameObject.AddComponent<Text>());

        ScoreCounter.MaxScore = 11;
        // 11 plus two steps stops at the cap of 12, and ten steps down stop at the floor of 3; the
        // text follows after a frame.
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

    [Fact]
    public void ShipSelectStepsEachPlayerThroughTheShipsBothWaysWithWrapAround()
    {
        Ship[] ships = { NewShip(0.1f), NewShip(0.2f), NewShip(0.3f) };
        var select = Make<ShipSelect>(s =>
        {
            s.ships = ships;
            s.lMatrix = Make<Image>();
            s.rMatrix = Make<Image>();
            s.lShip = Make<Image>();
            s.rShip = Make<Image>();
        });
        // On activation, player 1 gets the first ship and player 2 the second.
        Assert.Same(ships[0], ScoreCounter.P1Ship);
        Assert.Same(ships[1], ScoreCounter.P2Ship);

        // Passing false steps back: from index 0 it wraps to 2, and the left images take that
        // ship's colour and sprite. Passing true steps forward from 2 back to 0.
        select.P1ShipSelect(false);
        Assert.Same(ships[2], ScoreCounter.P1Ship);
        Assert.Equal(ships[2].signatureColor, select.lMatrix.color);
        Assert.Same(ships[2].signatureSprite, select.lShip.sprite);
        select.P1ShipSelect(true);
        Assert.Same(ships[0], ScoreCounter.P1Ship);

        // Player 2 steps forward from 1 to 2 and wraps to 0, then steps back from 0 to 2.
        select.P2ShipSelect(true);
        select.P2ShipSelect(true);
        Assert.Same(ships[0], ScoreCounter.P2Ship);
        Assert.Equal(ships[0].signatureColor, select.rMatrix.color);
        Assert.Same(ships[0].signatureSprite, select.rShip.sprite);
        select.P2ShipSelect(false);
        Assert.Same(ships[2], ScoreCounter.P2Ship);
    }

    [Fact]
    public void PvPStarterShowsTheChosenShipsAndStartsOnlyWhenBothAreChosen()
    {
        Ship ship1 = NewShip(0.1f), ship2 = NewShip(0.2f), ship3 = NewShip(0.3f);
        var starter = Make<PvPStarter>(p => { p.P1 = Make<Image>(); p.P2 = Make<Image>(); });
        starter.AssignP1(ship1);
        // With only player 1 assigned, StartGame loads nothing.
        starter.StartGame("Ice_1");
        Host.Frame();
        Assert.Null(loaded);
        Assert.Same(ship1.signatureSprite, starter.P1.sprite);

        var colors = Make<ColorAssigner>(c =>
        {
            var assign = c.gameObject.AddComponent<AssignShips>();
            assign.Ship1 = ship2;
            assign.Ship2 = ship3;
            c.P1Hub = Make<Image>();
            c.P2Hub = Make<Image>();
        });
        // A frame later, the ships from AssignShips colour the hubs and replace both of the
        // starter's images, after which StartGame loads the scene.
        Host.Frame();
        Assert.Equal(ship2.signatureColor, colors.P1Hub.color);
        Assert.Equal(ship3.signatureColor, colors.P2Hub.color);
        Assert.Same(ship2.signatureSprite, starter.P1.sprite);
        Assert.Same(ship3.signatureSprite, starter.P2.sprite);

        starter.StartGame("Ice_1");
        Host.Frame();
        Assert.Equal("Ice_1", loaded);
    }

    [Fact]
    public void PauseScreenPausesAndPlaysGoesBackToTheMenuAndRestarts()
    {
        var pause = Make<PauseScreen>(p => { p.ControllerScreen = new GameObject(); p.PauseCanvas = new GameObject(); });
        SetScores(2);
        Time.timeScale = 0.5f;
        // Pause saves the time scale of 0.5 and Play restores it, swapping which canvas is shown.
        pause.Pause();
        Assert.Equal(0, Time.timeScale);
        Assert.True(pause.Paused && pause.PauseCanvas.activeSelf && !pause.ControllerScreen.activeSelf);
        pause.Play();
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(!pause.Paused && !pause.PauseCanvas.activeSelf && pause.ControllerScreen.activeSelf);

        pause.Pause();
        // Going back to the menu from a pause resets the time scale to 1 and the scores to 0.
        pause.BackToMainMenu("Menu");
        Host.Frame();
        Assert.Equal("Menu", loaded);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, ScoreCounter.Score.p1Score);

        SetScores(2);
        Host.MarkAdReady();
        // Restart with an ad ready loads a level and also clears the scores.
        pause.Restart();
        Host.Frame();
        Assert.Contains(loaded, ScoreCounter.levels);
        Assert.Equal(0, ScoreCounter.Score.p1Score);
    }

    static void SetScores(int score)
    {
        ScoreCounter.Score.p1Score = score;
        ScoreCounter.Score.p2Score = score;
    }

    [Fact]
    public void MusicPlaysOneLoopingSourceThatSurvivesSceneLoadsAndChangesOnlyToAnotherClip()
    {
        // Starting twice keeps the same looping music source.
        Host.Start(typeof(ScoreCounter).Assembly);
        AudioSource music = ScoreCounter.audio;
        Assert.True(music.loop);
        Host.Start(typeof(ScoreCounter).Assembly);
        Assert.Same(music, ScoreCounter.audio);

        var clip = new AudioClip();
        // After a frame, the assigner's clip is put on the music and played.
        Make<MusicAssigner>(m => m.clip = clip);
        var kept = Make<Audio>();
        var plain = new GameObject();
        Host.Frame();
        Assert.Same(clip, music.clip);
        Assert.True(music.isPlaying);

        // Loading Sun_1 keeps the music and the Audio object and destroys the plain object.
        SceneManager.LoadScene("Sun_1");
        Host.Frame();
        Assert.True(music && kept.gameObject);
        Assert.True(plain == null);

        // A stopped source given the same clip stays stopped; only a different clip is set and
        // played.
        music.Stop();
        Make<MusicAssigner>(m => m.clip = clip);
        Host.Frame();
        Assert.False(music.isPlaying);
        var other = new AudioClip();
        Make<MusicAssigner>(m => m.clip = other);
        Host.Frame();
        Assert.Same(other, music.clip);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void ShowVideoPlaysTheMovieThenLoadsItsScene()
    {
        Make<ShowVideo>(v => v.TranscendTo = "Menu");
        // Two frames are enough for the movie to hand over to Menu.
        Host.Frame();
        Host.Frame();
        Assert.Equal("Menu", loaded);
    }
}
