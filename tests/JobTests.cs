/*
 * Plays the game through Scene.Run exactly as typed commands would, then checks what show prints,
 * what the scripts log to standard error, the saved prefs and the scripts' fields. The constructor
 * points PlayerPrefs at a temp file and deletes it, captures standard output and error, and loads
 * a fresh scene. xUnit builds a new instance for each test, so each test gets that setup. Type
 * empties the captured output before each batch, and Shown runs show and picks out one object's
 * trimmed line. Timings are written as waits of whole 0.02 s frames.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts keep static singletons and counters, so scenes never share the process in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs of shared/JOBS.md typed into the start's own scene as a player would, then the rules
/// that they rest on. Every test starts as a new run does: a fresh scene and no saved prefs.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Output is cleared by every Type call, but the log is never cleared, so counts taken from it
    /// add up over a whole test.
    /// </summary>
    readonly StringWriter output = new StringWriter(), log = new StringWriter();
    /// <summary>
    /// Replaced when a test reloads the scene to check what a new run reads from the saved prefs.
    /// </summary>
    Scene scene;

    public JobTests()
    {
        // Deleting the file leaves every key missing, and File.Delete does not throw when the file
        // is already absent.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "car-puzzle-test-prefs.txt");
        File.Delete(PlayerPrefs.path);
        // Redirected before Load, so whatever the scene prints while it starts is captured as
        // well.
        Console.SetOut(output);
        Console.SetError(log);
        scene = Scene.Load();
    }

    /// <summary>Types the commands into the start and returns what it printed.</summary>
    string Type(params string[] commands)
    {
        // Emptying the builder empties the writer, so the returned text holds only this batch.
        output.GetStringBuilder().Clear();
        foreach (var command in commands)
            scene.Run(command);
        return output.ToString();
    }

    /// <summary>The line that `show` prints for the object, or null while it is not on screen.</summary>
    string Shown(string name) => Type("show").Split('\n').Select(line => line.Trim()).FirstOrDefault(line => line.StartsWith(name + " ("));

    /// <summary>
    /// Returns the six finish buttons' interactable flags: next, reset and back of the first set,
    /// then the same three of the second.
    /// </summary>
    static bool[] FinishButtons()
    {
        var finish = PuzzleCompleteButtonIntractive._instance;
        return new[] { finish.nextButtonFirst, finish.resetButtonFirst, finish.backButtonFirst, finish.nextButtonSecond, finish.resetButtonSecond, finish.backButtonSecond }
            .Select(button => button.GetComponent<Button>().interactable).ToArray();
    }

    /// <summary>
    /// Drops each piece inside its slot's collider. The wheel slot spans x 30 to 40 and y 20 to 30,
    /// so (36, 26) is inside it. The body slot spans x 50 to 70 and y 25 to 35, so (61, 31) is
    /// inside it.
    /// </summary>
    void CompleteFirstCar() => Type("click firstCarPuzzle", "click levelFirst1", "drag wheel 36 26", "drag body 61 31");

    [Fact]
    public void Menu_shows_the_chosen_sets_level_selection()
    {
        Type("click secondCarPuzzle");
        Assert.Null(Shown("backGroundMainMenu"));
        Assert.NotNull(Shown("selectSceneSecond"));
        Assert.NotNull(Shown("settingButton"));
        Assert.Null(Shown("selectSceneFirst"));
    }

    [Fact]
    public void Settings_panel_opens_and_done_closes_it()
    {
        Type("click firstCarPuzzle", "click settingButton");
        Assert.NotNull(Shown("rateButton"));
        Type("click doneButton");
        Assert.Null(Shown("settingPanel"));
    }

    [Fact]
    public void Store_links_open_their_addresses()
    {
        var printed = Type("click firstCarPuzzle", "click settingButton", "click rateButton", "click moreGamesButton");
        Assert.Contains("OpenURL market://details?id=", printed);
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=", printed);
    }

    [Theory]
    [InlineData(-1, -1, "lock shown, not interactable")]
    [InlineData(1, 3, "lock hidden, interactable")]
    [InlineData(5, 7, "lock shown, interactable")]
    public void Level_locks_at_start_follow_the_saved_values(int first, int second, string expected)
    {
        // A first value of -1 keeps the fresh run with no saved keys. Otherwise both keys are
        // saved and the scene is reloaded, so the scripts read them while they start.
        if (first >= 0)
        {
            PlayerPrefs.SetInt("LevelsUnlocked", first);
            PlayerPrefs.SetInt("LevelSecondUnlocked", second);
            scene = Scene.Load();
        }
        var locks = LockButton._instance;
        // Level 2 and its lock icon must show the same state in both sets.
        foreach (var (lockIcon, level) in new[] { (locks.lockButtonFirst[0], locks.interctableButtonFirst[0]), (locks.lockButtonSecond[0], locks.interctableButtonSecond[0]) })
            Assert.Equal(expected, (lockIcon.activeSelf ? "lock shown, " : "lock hidden, ") + (level.GetComponent<Button>().interactable ? "interactable" : "not interactable"));
    }

    [Theory]
    [InlineData("first", "First", "Second")]
    [InlineData("second", "Second", "First")]
    public void Unlock_prompt_offers_the_open_sets_ok_and_its_cross_saves_nothing(string menuButton, string set, string otherSet)
    {
        // For the first set this types "click firstCarPuzzle" and then "click lockFirst2".
        Type($"click {menuButton}CarPuzzle", $"click lock{set}2");
        Assert.NotNull(Shown("okButton" + set));
        Assert.Null(Shown("okButton" + otherSet));
        Type("click crossButton");
        Assert.Null(Shown("unlockPanelReuest"));
        Assert.NotNull(Shown($"lock{set}2"));
        // GetInt gives 0 for a missing key, so this pair holds whichever set's cross was clicked.
        Assert.Equal((0, 2), (PlayerPrefs.GetInt("LevelsUnlocked"), PlayerPrefs.GetInt("LevelSecondUnlocked")));
    }

    [Theory]
    [InlineData("first", "First", "LevelsUnlocked", 1)]
    [InlineData("second", "Second", "LevelSecondUnlocked", 3)]
    public void Confirming_the_unlock_opens_that_sets_levels_at_every_start(string menuButton, string set, string key, int saved)
    {
        var printed = Type($"click {menuButton}CarPuzzle", $"click lock{set}2", $"click okButton{set}");
        Assert.Contains("AppLovin interstitial shown", printed);
        Assert.Null(Shown("unlockPanelReuest"));
        Assert.Null(Shown($"lock{set}2"));
        // The button was made at the origin and has no Image, so its line has no size part.
        Assert.Equal($"level{set}2 (0, 0) interactable", Shown($"level{set}2"));
        Assert.All(FinishButtons(), Assert.True);
        Assert.Equal(saved, PlayerPrefs.GetInt(key));
        // The reload reads the key that the confirm saved, so the lock stays hidden in the new
        // run.
        scene = Scene.Load();
        Type($"click {menuButton}CarPuzzle");
        Assert.Null(Shown($"lock{set}2"));
    }

    [Fact]
    public void A_piece_dropped_on_another_slot_follows_the_pointer_then_flies_home_at_its_own_size()
    {
        // (60, 30) lies inside the body slot, which spans x 50 to 70, and not inside the wheel's
        // slot.
        var printed = Type("click firstCarPuzzle", "click levelFirst1", "drag wheel 60 30");
        Assert.Matches(@"^wheel \(5\d\.\d+, 2\d\.\d+\) size 8x8$", Shown("wheel"));
        Type("wait 1");
        Assert.Equal("wheel (20, 8) size 8x8", Shown("wheel"));
        Assert.NotNull(Shown("bodySlot"));
        Assert.Null(Shown("bodyOnCar"));
        // Checks only the first batch's output, that is, the drop itself.
        Assert.DoesNotContain("sound plays", printed);
    }

    [Fact]
    public void A_piece_dropped_on_its_slot_moves_onto_its_part_at_its_size_in_play_then_hides()
    {
        // (43, 25) is the drop point that must count as the wheel's own slot.
        var printed = Type("click firstCarPuzzle", "click levelFirst1", "drag wheel 43 25");
        Assert.Contains("wheelOnCar sound plays", printed);
        Assert.Equal("wheel (41, 25) size 10x10", Shown("wheel"));
        Assert.NotNull(Shown("wheelOnCar"));
        Assert.Null(Shown("wheelSlot"));
        // 0.1 s is 5 frames.
        Type("wait 0.1");
        Assert.Null(Shown("wheel"));
    }

    [Fact]
    public void The_completed_car_celebrates_on_its_timeline()
    {
        CompleteFirstCar();
        Assert.Null(Shown("backButtonGameSceneFirst"));
        // The waits add up from the moment the car is completed. The engine is still hidden at 0.9
        // s and shown at 1.1 s; the lights and horn show at 2.1 s, the panel at 4.1 s, three stars
        // at 4.7 s and five at 5.1 s.
        Type("wait 0.9");
        Assert.Null(Shown("startEngine"));
        Type("wait 0.2");
        Assert.NotNull(Shown("startEngine"));
        Assert.NotNull(Shown("balloonThird"));
        Assert.NotEqual("upperPanelFirstPuzzle (50, 70)", Shown("upperPanelFirstPuzzle"));
        Assert.Null(Shown("Lights1"));
        Type("wait 1");
        Assert.NotNull(Shown("Lights1"));
        Assert.NotNull(Shown("Light2"));
        Assert.NotNull(Shown("HornSOund"));
        Type("wait 2");
        Assert.NotNull(Shown("resetpanel"));
        Assert.Null(Shown("Lights1"));
        Assert.Null(Shown("starFirst1"));
        Type("wait 0.6");
        Assert.NotNull(Shown("starFirst3"));
        Assert.Null(Shown("starFirst4"));
        Assert.All(FinishButtons(), Assert.False);
        Type("wait 0.4");
        Assert.NotNull(Shown("starFirst5"));
        // Exactly one award word is on screen after the fifth star.
        Assert.Single(Type("show").Split('\n'), line => line.Trim().StartsWith("awardWord"));
        Assert.All(FinishButtons(), Assert.True);
        Assert.Null(Shown("upperPanelFirstPuzzle"));
    }

    [Fact]
    public void The_police_light_shines_while_Light2_is_on_and_goes_off_2_s_after_it()
    {
        CompleteFirstCar();
        // Light2 and the police light both shine 3 s after completion. At 4.1 s Light2 is off
        // while the police light still shines, and at 6.1 s the police light is off too.
        Type("wait 3");
        Assert.NotNull(Shown("Light2"));
        Assert.NotNull(Shown("policeLight"));
        Type("wait 1.1");
        Assert.Null(Shown("Light2"));
        Assert.NotNull(Shown("policeLight"));
        Type("wait 2");
        Assert.Null(Shown("policeLight"));
    }

    [Fact]
    public void Replay_puts_the_board_back_to_unsolved()
    {
        CompleteFirstCar();
        // 5.2 s is 260 frames, past the fifth star, so reset is clicked on a fully celebrated
        // board.
        Type("wait 5.2", "click resetButtonFirst");
        foreach (var gone in new[] { "balloonFirst", "resetpanel", "HornSOund", "startEngine", "wheelOnCar", "bodyOnCar", "wheelSlotGlow" })
            Assert.Null(Shown(gone));
        Assert.All(MainMenu._instance.starResetButton, star => Assert.False(star.activeSelf));
        Assert.All(FinishButtons(), Assert.False);
        Assert.Equal("upperPanelFirstPuzzle (50, 70)", Shown("upperPanelFirstPuzzle"));
        Assert.NotNull(Shown("backButtonGameSceneFirst"));
        Assert.NotNull(Shown("wheelSlot"));
        Assert.Equal("body (80, 8) size 16x8", Shown("body"));
        Assert.Equal("wheel (20, 8) size 8x8", Shown("wheel"));
        // After the replay, the wheel snaps onto its slot again just as on a fresh board.
        Assert.Contains("wheelOnCar sound plays", Type("drag wheel 36 26"));
    }

    [Fact]
    public void The_puzzle_manager_plays_its_sound_at_start_while_voice_is_on()
    {
        // No Type call has cleared the output yet, so it still holds what Load printed in the
        // constructor.
        Assert.Contains("GameManager sound plays", output.ToString());
    }

    [Fact]
    public void The_sun_turns_3_degrees_a_second()
    {
        // 10 s is 500 frames. The angle must be within 0.1 of 30.
        Type("wait 10");
        Assert.Equal(30, GameObject.Find("sun").transform.eulerAngles.z, 0.1);
    }

    [Fact]
    public void A_slots_collider_is_enabled_only_while_the_slot_shows()
    {
        Type("click firstCarPuzzle", "click levelFirst1");
        // Find sees only active objects, so the collider is fetched while the slot shows and then
        // checked by reference after the slot hides.
        var slot = GameObject.Find("wheelSlot").GetComponent<BoxCollider2D>();
        Assert.True(slot.enabled);
        Type("click backButtonGameSceneFirst");
        Assert.False(slot.enabled);
        Type("click levelFirst1");
        Assert.True(slot.enabled);
    }

    [Fact]
    public void The_celebration_is_scheduled_once_per_completed_board()
    {
        // With only the wheel placed, no panel shows even after 5.2 s.
        Type("click firstCarPuzzle", "click levelFirst1", "drag wheel 36 26", "wait 5.2");
        Assert.Null(Shown("resetpanel"));
        Type("drag body 61 31", "wait 5.2");
        // Counts the log lines on standard error. Placing the body completes the board, and that
        // completion must log the line exactly once.
        Assert.Single(Regex.Matches(log.ToString(), "ResetPanel First True"));
        Type("click resetButtonFirst", "drag wheel 36 26", "drag body 61 31", "wait 5.2");
        // A replay and a second completion add exactly one more line.
        Assert.Equal(2, Regex.Matches(log.ToString(), "ResetPanel First True").Count);
    }
}
