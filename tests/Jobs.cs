/*
 * Drives the game's scenes with the same typed commands the host reads and checks what they leave
 * in scene objects, PlayerPrefs, audio and the ads manager. The constructor clears PlayerPrefs and
 * starts the host on scene 0 without touch input, so every test begins from a first start.
 * Parallel runs are turned off because tests share static state: GameObject.live, the singleton
 * instances, PlayerPrefs and the console writer. Small helpers chain commands and look objects up
 * by name or tag; Slice presses at a target's position, slices and releases.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game's jobs, through the example's scenes, driven as the host drives them; each starts from cleared PlayerPrefs.
public class Jobs
{
    /// <summary>
    /// The order matters: SlicingAFruit uses each tag's index here to pick the splash colour from a
    /// list in the same order.
    /// </summary>
    static readonly string[] fruitTags = { "Fruit", "YellowFruits", "GreenFruits", "PurpleFruit" };

    /// <summary>
    /// xUnit builds a new instance for each test, so this clear-and-start runs before every test.
    /// </summary>
    public Jobs()
    {
        PlayerPrefs.DeleteAll();
        Host.Start(false);
    }

    /// <summary>
    /// Commands run in order, each one finished before the next starts.
    /// </summary>
    static void Do(params string[] commands) => Array.ForEach(commands, Host.Do);
    static GameObject Find(string name) => Host.Find(name);
    static Text Text(string name) => Find(name).GetComponent<Text>();
    /// <summary>
    /// The result is copied to an array so that objects destroyed later do not change what a caller
    /// is holding.
    /// </summary>
    static GameObject[] Live(params string[] tags) => GameObject.live.Where(g => tags.Contains(g.tag)).ToArray();
    static AudioSource Audio(string name) => Find(name).GetComponent<AudioSource>();

    // the pointer pressed on the thing, sliced, released
    static GameObject Slice(GameObject target)
    {
        // BladeFollowsThePointerWhileHeld shows a press puts the blade at the pressed x and y, so
        // the blade lands on the target before the slice.
        Do($"press {target.transform.position.x} {target.transform.position.y}", "slice", "release");
        // The reference is returned even after destruction; callers compare it with == null, which
        // reports a destroyed object as null while its name and tag stay readable.
        return target;
    }

    static GameObject SpawnBomb()
    {
        // SendMessage calls the spawner's SpawnSingleBomb by name, and the last live bomb is taken
        // as the one just spawned.
        FruitSpawner.instance.gameObject.SendMessage("SpawnSingleBomb");
        return Live("Bomb").Last();
    }

    static void AssertMenuButtons(bool shown) =>
        Assert.All(new[] { "ScoreButton", "SettingButton", "AudioButton" }, b => Assert.Equal(shown, Find(b).activeSelf));

    [Fact]
    public void FirstStartShowsConsentAndPersonalisedChoiceIsStored()
    {
        Assert.True(Find("GdprPanel").activeSelf);
        Do("click showPersoAds");
        // AdsState 1 marks the personalised choice.
        Assert.Equal(1, PlayerPrefs.GetInt("AdsState"));
        Assert.Equal("perso", AdsManager.instance.banner);
        Assert.False(Find("GdprPanel").activeSelf);
        AssertMenuButtons(true);
    }

    [Fact]
    public void ConsentPanelOnlyOnFirstStartAndNonPersonalisedChoice()
    {
        Do("click showNonPersoAds");
        // The default -1 separates a stored 0, the non-personalised choice, from a missing key.
        Assert.Equal(0, PlayerPrefs.GetInt("AdsState", -1));
        Assert.Equal("non-perso", AdsManager.instance.banner);
        // A restart with a stored choice, and a return to the menu from scene 1, must both leave
        // the panel hidden.
        Host.Start(false);
        Assert.False(Find("GdprPanel").activeSelf);
        Do("load 1", "click LoadMenuScene");
        Assert.False(Find("GdprPanel").activeSelf);
    }

    [Fact]
    public void ConsentPanelOpensClosesAndOpensPolicy()
    {
        Do("click CloseGdprPanel", "click showGdprPanel");
        Assert.True(Find("GdprPanel").activeSelf);
        AssertMenuButtons(false);
        Do("click CloseGdprPanel");
        Assert.False(Find("GdprPanel").activeSelf);
        AssertMenuButtons(true);
        // Console output is captured to read the open-URL line, then restored to an auto-flushing
        // standard output so later prints still appear.
        var output = new StringWriter();
        Console.SetOut(output);
        Do("click showGdprPanel", "click PrivacyPolicy");
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Contains("OpenURL https://policy.example/privacy", output.ToString());
        Assert.False(Find("GdprPanel").activeSelf);
        AssertMenuButtons(true);
    }

    [Fact]
    public void ClassicNewGame()
    {
        // A stored best of 7 with a new game must show 7 as best and 0 as the current score;
        // AdsState 1 makes both banner and interstitial personalised.
        PlayerPrefs.SetInt("Score", 7);
        PlayerPrefs.SetInt("AdsState", 1);
        Do("load 1");
        Assert.Equal("0", Text("Score").text);
        Assert.Equal("7", Text("HighScore").text);
        Assert.All(GameManager.instance.lifePointsImages, i => Assert.True(i.enabled));
        Assert.Equal("Entering", Audio("GameManager").clip.name);
        Assert.True(Audio("GameManager").isPlaying);
        Assert.Equal("perso", AdsManager.instance.banner);
        Assert.Equal("perso", AdsManager.instance.interstitial);
        Do("wait 2");
        Assert.Single(Live(fruitTags));
    }

    [Fact]
    public void ReplayAfterGameOverStartsAgain()
    {
        // With no stored consent, the interstitial requested for the replay is non-personalised.
        Do("load 1", "wait 2", "click Death", "wait 3", "click NewGame");
        Assert.False(Find("GameOverMenu").activeSelf);
        Assert.True(Find("Blade").activeSelf && Find("PauseButton").activeSelf);
        Assert.All(GameManager.instance.lifePointsImages, i => Assert.True(i.enabled));
        Assert.Equal("non-perso", AdsManager.instance.interstitial);
        var fruits = Live(fruitTags).Length;
        Do("wait 2");
        // One more fruit arrives two seconds after the replay, as after a first start.
        Assert.Equal(fruits + 1, Live(fruitTags).Length);
    }

    [Fact]
    public void BladeFollowsThePointerWhileHeld()
    {
        Do("load 1", "press 3 4");
        Assert.Equal(new Vector3(3f, 4f, 0f), Find("Blade").transform.position);
        Assert.True(Find("Blade").GetComponent<BoxCollider2D>().enabled);
        Assert.True(Audio("Blade").isPlaying);
        Do("release");
        Assert.False(Find("Blade").GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void BladeOnAndroidFollowsTouchZero()
    {
        Host.Start(true);
        Do("load 2", "press 3 4", "wait 1");
        Assert.Equal(new Vector3(3f, 4f, 0f), Find("Blade").transform.position);
        Assert.True(Find("Blade").GetComponent<BoxCollider2D>().enabled);
        Do("release");
        Assert.False(Find("Blade").GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void FruitWavesUntilStopped()
    {
        // The first wave comes at exactly two seconds: none at 1.9, one at 2.0.
        Do("load 1", "wait 1.9");
        Assert.Empty(Live(fruitTags));
        Do("wait 0.1");
        Assert.Single(Live(fruitTags));
        Assert.InRange(Live("Bomb").Length, 0, 2);
        // A launched fruit starts with an upward speed of 14.
        Assert.Equal(14f, Live(fruitTags)[0].GetComponent<Rigidbody2D>().velocity.y);
        // After StopSpawning and ten more seconds, exactly five fruit are live.
        Do("wait 2", "click StopSpawning", "wait 10");
        Assert.Equal(5, Live(fruitTags).Length);
    }

    [Fact]
    public void SlicingAFruit()
    {
        Do("load 1", "wait 2");
        var fruit = Slice(Live(fruitTags)[0]);
        Assert.True(fruit == null);
        // Halves are named from the clone's name, so "X(Clone)" gives names starting "XHalf"; they
        // fly apart at x speeds 3 and -3.
        var halves = GameObject.live.Where(g => g.name.StartsWith(fruit.name.Replace("(Clone)", "Half"))).ToArray();
        Assert.Equal(2, halves.Length);
        Assert.True(halves.All(h => h.GetComponent<AudioSource>().enabled));
        Assert.Equal(new[] { 3f, -3f }, halves.Select(h => h.GetComponent<Rigidbody2D>().velocity.x));
        // For example, tag "YellowFruits" has index 1, giving "YellowSplash(Clone)".
        var splash = new[] { "Red", "Yellow", "Green", "Purple" }[Array.IndexOf(fruitTags, fruit.tag)] + "Splash(Clone)";
        Assert.NotNull(Find(splash));
        Assert.Equal("1", Text("Score").text);
        Assert.Equal("1", Text("HighScore").text);
        Assert.Equal(1, PlayerPrefs.GetInt("Score"));
    }

    [Fact]
    public void NothingIsSlicedOnceGameIsOver()
    {
        Do("load 1", "wait 2", "click Death");
        var fruit = Live(fruitTags)[0];
        // The blade collision is sent straight to the fruit after game over; the fruit must
        // survive with no score and no halves.
        fruit.SendMessage("OnCollisionEnter2D", new Collision2D(Find("Blade")));
        Assert.True(fruit != null);
        Assert.Equal("0", Text("Score").text);
        Assert.Empty(GameObject.live.Where(g => g.name.Contains("Half")));
    }

    [Fact]
    public void BestScoreIsKeptAcrossARestart()
    {
        // Two slices make a best of 2; after a restart one slice scores 1, which must not replace
        // it.
        Do("load 1", "wait 2.5");
        Slice(Live(fruitTags)[0]);
        Slice(Live(fruitTags)[0]);
        Host.Start(false);
        Do("load 1", "wait 2");
        Assert.Equal("2", Text("HighScore").text);
        Slice(Live(fruitTags)[0]);
        Assert.Equal("2", Text("HighScore").text);
    }

    [Fact]
    public void ClassicBombsTakeTheLivesThenEndTheGame()
    {
        Do("load 1");
        Slice(SpawnBomb());
        Assert.NotNull(Find("Blast(Clone)"));
        Assert.True(Audio("Blast(Clone)").enabled);
        Assert.Empty(Live("Bomb"));
        // Each bomb disables one life image from the end: after the first, true, true, false.
        Assert.Equal(new[] { true, true, false }, GameManager.instance.lifePointsImages.Select(i => i.enabled));
        Slice(SpawnBomb());
        Assert.False(Find("GameOverMenu").activeSelf);
        Slice(SpawnBomb());
        Assert.True(Find("GameOverMenu").activeSelf);
        Assert.All(GameManager.instance.lifePointsImages, i => Assert.False(i.enabled));
        // Losing a life with none left must change nothing.
        GameManager.instance.LoseLP();
        Assert.All(GameManager.instance.lifePointsImages, i => Assert.False(i.enabled));
    }

    [Fact]
    public void ArcadeBombTakesFivePointsNeverBelowZero()
    {
        Do("load 2");
        // In arcade a bomb takes five points: 6 - 5 = 1, then 1 - 5 is held at 0.
        GameManagerArcade.instance.IncrementScore(6);
        Slice(SpawnBomb());
        Assert.Equal("1", Text("Score").text);
        Assert.NotNull(Find("MinesFive(Clone)"));
        Slice(SpawnBomb());
        Assert.Equal("0", Text("Score").text);
    }

    [Fact]
    public void ModeFollowsTheLiveSceneAfterClassicMenuArcade()
    {
        // After classic, menu, then arcade, scoring and bombs follow arcade rules, and the classic
        // "Score" key is never written.
        Do("load 1", "click LoadMenuScene", "load 2", "wait 2");
        Slice(Live(fruitTags)[0]);
        Assert.Equal("1", Text("Score").text);
        Assert.False(PlayerPrefs.HasKey("Score"));
        Slice(SpawnBomb());
        Assert.NotNull(Find("MinesFive(Clone)"));
    }

    [Fact]
    public void WhatFallsOntoTheRomoverIsRemoved()
    {
        Do("load 1", "wait 2.5");
        Slice(Live(fruitTags)[0]);
        SpawnBomb();
        // A drop removes fruit, bombs and halves alike.
        Do("drop");
        Assert.Empty(Live(fruitTags.Append("Bomb").ToArray()));
        Assert.Empty(GameObject.live.Where(g => g.name.Contains("Half")));
    }

    [Fact]
    public void ClassicGameOver()
    {
        Do("load 1", "wait 2", "click Death");
        Assert.True(Find("GameOverMenu").activeSelf);
        Assert.False(Find("Blade").activeSelf || Find("PauseButton").activeSelf);
        Assert.True(Find("Score").GetComponent<Animator>().enabled);
        Assert.Equal("GameOver", Audio("GameManager").clip.name);
        // The banner goes at game over; the interstitial is shown two seconds later, not at 1.9.
        Assert.Null(AdsManager.instance.banner);
        Do("wait 1.9");
        Assert.Null(AdsManager.instance.interstitialShown);
        Do("wait 0.1");
        Assert.Equal("non-perso", AdsManager.instance.interstitialShown);
        Do("wait 10");
        Assert.Single(Live(fruitTags));
    }

    [Fact]
    public void PauseHoldsTheGameAndResumeUndoesIt()
    {
        Do("load 1", "click PauseGame");
        Assert.True(Find("PauseMenu").activeSelf);
        // Pause sets timeScale to 0, mutes the music and hides the blade; five paused seconds
        // spawn nothing, and the first fruit still needs two seconds after resuming.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Audio("MManager").mute);
        Assert.False(Find("Blade").activeSelf);
        Assert.Equal("Play", Find("PauseIcon").GetComponent<Image>().sprite.name);
        Do("wait 5");
        Assert.Empty(Live(fruitTags));
        Do("click PauseGame");
        Assert.False(Find("PauseMenu").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Audio("MManager").mute);
        Assert.True(Find("Blade").activeSelf);
        Assert.Equal("Pause", Find("PauseIcon").GetComponent<Image>().sprite.name);
        Do("wait 2");
        Assert.Single(Live(fruitTags));
    }

    [Fact]
    public void BackToTheMenu()
    {
        PlayerPrefs.SetInt("AdsState", 1);
        Do("load 2", "click PauseGame", "click LoadMenuScene");
        Assert.NotNull(Find("GdprState"));
        Assert.Null(Find("GameManagerArcade"));
        Assert.False(Audio("MManager").mute);
        Assert.True(Audio("MManager").isPlaying);
        Assert.Equal("perso", AdsManager.instance.banner);
    }

    [Fact]
    public void ArcadeNewGameAndTimer()
    {
        PlayerPrefs.SetInt("ScoreArcade", 4);
        Do("load 2");
        // The timer starts at 50, first drops at two seconds, then once a second.
        Assert.Equal("50", Text("Timer").text);
        Assert.Equal(Color.white, Text("Timer").color);
        Assert.Equal("BEST : 4", Text("HighScore").text);
        Do("wait 1.9");
        Assert.Equal("50", Text("Timer").text);
        Do("wait 0.1");
        Assert.Equal("49", Text("Timer").text);
        Do("wait 1");
        Assert.Equal("48", Text("Timer").text);
    }

    [Fact]
    public void ArcadeTimerRedUnderTenHoldsOnPauseAndEndsAfterZero()
    {
        // At 41 seconds: 49 at two seconds, minus 39 more, gives 10, still white.
        Do("load 2", "wait 41");
        Assert.Equal("10", Text("Timer").text);
        Assert.Equal(Color.white, Text("Timer").color);
        Do("click PauseGame", "wait 5", "click PauseGame", "wait 1");
        // Paused seconds do not count, so one more second gives 09, red, with the alarm.
        Assert.Equal("09", Text("Timer").text);
        Assert.Equal(Color.red, Text("Timer").color);
        Assert.Equal(Color.red, Text("Timer00").color);
        Assert.Equal("Alarm", Audio("AlarmSoundManager").clip.name);
        Assert.True(Audio("AlarmSoundManager").isPlaying);
        GameManagerArcade.instance.IncrementScore(5);
        Do("wait 9");
        // The game ends only one second after the timer reaches 00, and the timer stays at 00
        // afterwards.
        Assert.Equal("00", Text("Timer").text);
        Assert.False(Find("GameOverMenu").activeSelf);
        Do("wait 1");
        Assert.True(Find("GameOverMenu").activeSelf);
        Assert.False(Find("MainPanel").activeSelf || Find("Blade").activeSelf);
        Assert.True(Audio("GameManagerArcade").enabled);
        // A score of 5 beats no stored best, so it becomes the arcade best.
        Assert.Equal("5", Text("GameOverBestScore").text);
        Assert.Equal(5, PlayerPrefs.GetInt("ScoreArcade"));
        Do("wait 5");
        Assert.Equal("00", Text("Timer").text);
    }

    [Fact]
    public void ArcadeBestScoreKeptWhenNotBeaten()
    {
        PlayerPrefs.SetInt("ScoreArcade", 9);
        Do("load 2");
        GameManagerArcade.instance.IncrementScore(3);
        Do("click Death");
        Assert.Equal("3", Text("GameOverScore").text);
        // A score of 3 leaves the stored best of 9 unchanged.
        Assert.Equal("9", Text("GameOverBestScore").text);
        Assert.Equal(9, PlayerPrefs.GetInt("ScoreArcade"));
    }

    [Fact]
    public void MusicPlaysInTheMenuAndOneManagerIsKept()
    {
        var music = MManager.instance;
        Assert.True(music.soundPlaying);
        Assert.True(Audio("MManager").isPlaying);
        Do("load 1", "click LoadMenuScene", "load 2", "click LoadMenuScene");
        // Scene loads must keep the first music manager and leave one MManager and one AdsManager
        // object.
        Assert.Same(music, MManager.instance);
        Assert.Single(GameObject.live.Where(g => g.name == "MManager"));
        Assert.Single(GameObject.live.Where(g => g.name == "AdsManager"));
    }
}
