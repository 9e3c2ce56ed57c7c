/*
 * Drives the menu and puzzle screens end to end: text commands go through Play, the tests check
 * the text it reports, and Restart starts a new session so they can check what PlayerPrefs carried
 * over.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : GameTest
{
    [Fact]
    public void PreviewShowsThePictureAndComesBackWhereItWasDragged()
    {
        StartPuzzle(9, rotation: false);
        // Where the preview sits before it has ever been dragged.
        Assert.Contains("image Preview: Nature3 at (-235.00, -300.00)", Play("show"));

        Play("drag Preview 100 200");
        Assert.Equal(100, ((RectTransform)Find("Preview").transform).anchoredPosition.x, 3);

        // After a restart the preview returns to the dragged spot rather than its default.
        Restart();
        StartPuzzle(9, rotation: false);
        Assert.Contains("image Preview: Nature3 at (100.00, 200.00)", Play("show"));
    }

    [Fact]
    public void SoundButtonsStopAndMuteAndMenuButtonsClick()
    {
        // The click sound still plays before the music stops.
        Assert.Equal("speaker: plays ButtonClick\nspeaker: stops Music", Play("click MusicOff").Trim());
        Assert.Equal("speaker: plays ButtonClick\nspeaker: plays Music from the start", Play("click MusicOn").Trim());

        Play("click EffectsOff");
        // Concatenating the output of starting a puzzle, placing a piece and going back checks
        // that none of these plays any sound while effects are off.
        string muted = StartPuzzle(9, rotation: false) + Place(0) + Play("click Back");
        Assert.DoesNotContain("speaker: plays", muted);

        Play("click EffectsOn");
        // EffectsOff comes last because clicking it mutes effects; its own click sound still
        // plays.
        foreach (string button in new[] { "Nature", "Picture0", "Rotation", "EffectsOff" })
            Assert.Equal("speaker: plays ButtonClick", Play("click " + button).Trim());
    }

    [Fact]
    public void DailyRewardGivesAKeyOncePerDayAndKeepsTheStreakOnlyFromYesterday()
    {
        DailyChallangeScript reward = Find("DailyReward").GetComponent<DailyChallangeScript>();
        string collected = Play("click Collect");
        Assert.Contains("device: currentActivity.SetDailyRewardNotif()", collected);
        Assert.Null(Find("DailyReward"));
        Assert.Equal("1", Find("Keys").GetComponent<Text>().text);
        // A second collect on the same day must not add another key.
        reward.CollectReward();
        Assert.Equal(1, SpriteGenerator.keys);

        Restart();
        Assert.Null(Find("DailyReward"));
        Assert.Equal(1, PlayerPrefs.GetInt("keys"));

        // lastCollect holds a weekday name, so yesterday's name keeps the streak of 3.
        PlayerPrefs.SetInt("currentReward", 3);
        PlayerPrefs.SetString("lastCollect", DateTime.Now.AddDays(-1).DayOfWeek.ToString());
        Restart();
        Assert.NotNull(Find("DailyReward"));
        Assert.Equal(3, PlayerPrefs.GetInt("currentReward"));

        // A gap of two days resets the streak to 0.
        PlayerPrefs.SetString("lastCollect", DateTime.Now.AddDays(-2).DayOfWeek.ToString());
        Restart();
        Assert.NotNull(Find("DailyReward"));
        Assert.Equal(0, PlayerPrefs.GetInt("currentReward"));
    }

    [Fact]
    public void SwitchSceneLoadsTheSceneAfreshUnlessItHasNoNameOrButton()
    {
        Play("click Nature");
        GameObject menu = Find("Menu");
        Play("click SwitchScene");
        Assert.NotSame(menu, Find("Menu"));
        // The Nature picture buttons are gone after the reload.
        Assert.Equal(0, Find("ButtonParent").transform.childCount);

        menu = Find("Menu");
        // One switcher has a Button but no scene name, the other a name but no Button; clicking
        // must not reload the Menu.
        var unnamed = new GameObject("Unnamed", typeof(Button), typeof(switch_scenes));
        new GameObject("NoButton", typeof(switch_scenes)).GetComponent<switch_scenes>().sceneName = MainScene.Name;
        Play("click Unnamed");
        Assert.Same(menu, Find("Menu"));
    }
}
