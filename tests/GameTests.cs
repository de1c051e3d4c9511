/*
 * Runs Program.Main as a player would: lines go in, and its printed output is checked. Main resets
 * its statics and rebuilds the scene, so one test can play several separate games. One print
 * follows each input line, so output lines can be tied to the frames before them.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

// Plays the start as a player does: input lines in, what it prints out. One class, so the runs
// (which share the engine's statics and the working directory) never overlap.
public class GameTests
{
    static string Play(params string[] lines)
    {
        var output = new StringWriter();
        // With input redirected, Main runs until the lines run out or the game quits.
        Console.SetIn(new StringReader(string.Join("\n", lines)));
        Console.SetOut(output);
        Program.Main();
        return output.ToString();
    }

    /// <summary>
    /// Counts whole lines after trimming, so a line that only contains the text doesn't count.
    /// </summary>
    static int Count(string output, string text) => output.Split('\n').Count(l => l.Trim() == text);

    [Fact]
    public void ArrowsWalkAndTurnThePlayer()
    {
        // With one frame per line, each line shows one frame's move or turn: 4 degrees for one
        // frame of right.
        var output = Play("up", "right", "down left", "up down");
        Assert.Contains("player 0.39 0.00 0.00 heading 0.00 walking", output);
        Assert.Contains("player 0.39 0.00 0.00 heading 4.00 standing", output);
        // Backing along the heading of 4 degrees, and left turns right while reversing.
        Assert.Contains("player 0.00 0.00 0.03 heading 8.00 walking", output);
        // Both held: no move, still walking.
        Assert.Equal(2, Count(output, "player 0.00 0.00 0.03 heading 8.00 walking"));
    }

    [Fact]
    public void CameraFollowsBehindAndAbove()
    {
        var output = Play("up", "right");
        // These fit a camera 20 back and 6 up from the player, pitched atan(6/20) ≈ 16.70 degrees.
        // After the 4-degree turn it sits at 0.39 − 20·cos 4° ≈ −19.56 and 20·sin 4° ≈ 1.40.
        Assert.Contains("camera -19.61 6.00 0.00 looking 16.70 90.00 0.00", output);
        Assert.Contains("camera -19.56 6.00 1.40 looking 16.70 94.00 0.00", output);
    }

    [Fact]
    public void KeysArePickedUpByColour()
    {
        // There is only one red key, so the second red touch finds nothing active and plays no
        // sound.
        var output = Play("key red", "key red", "key lightBlue");
        Assert.Equal(2, Count(output, "sound collectSound"));
        Assert.EndsWith("keys <color=red>■</color><color=cyan>■</color>", output.Split('\n').Last(l => l.StartsWith("keys")).Trim());
    }

    [Fact]
    public void GateOpensOnlyWithItsKey()
    {
        var output = Play("gate red", "key green", "gate red");
        Assert.DoesNotContain("sound unlockDoorSound", output);
        Assert.Contains("red 0.00", output);

        output = Play("key red", "gate red");
        Assert.Equal(1, Count(output, "sound unlockDoorSound"));
        // An opened gate is raised to 15, and the others stay at 0.
        Assert.Contains("red 15.00 purple 0.00", output);
    }

    [Fact]
    public void GoldenGateWantsThreeGoldenKeys()
    {
        var output = Play("key gold", "key gold", "gate gold");
        Assert.DoesNotContain("winSound", output);
        Assert.DoesNotContain("scene", output);

        output = Play("key gold", "key gold", "key gold", "gate gold");
        Assert.Contains("sound winSound", output);
        Assert.Contains("gates gold 15.00", output);
        // The win sound comes in the frame that requests the scene, so it prints before the scene
        // line.
        Assert.True(output.IndexOf("sound winSound") < output.IndexOf("scene ScareScene"));
    }

    [Fact]
    public void SavedProgressTakesEffectAtStart()
    {
        File.WriteAllText("PlayerPrefs.txt", "hasKey6=1\ngate3Open=1\n");
        try
        {
            var output = Play("gate red", "gate red");
            // One coloured gate a frame: the saved orange gate first, the red one next.
            Assert.Contains("orange 15.00 lightBlue 0.00 green 0.00 red 0.00", output);
            Assert.Contains("orange 15.00 lightBlue 0.00 green 0.00 red 15.00", output);
        }
        finally
        {
            // Deleted so that later runs start with no saved progress.
            File.Delete("PlayerPrefs.txt");
        }
    }

    [Fact]
    public void ScareSceneShowsTheQuitButtonAfterThreeSeconds()
    {
        // After the load there are 1 + 185 + 6 = 192 frames, or exactly 3 seconds at 1/64 s,
        // before the button shows. The final click ends the game, so "up" is never read.
        var output = Play("key gold", "key gold", "key gold", "gate gold", "click", "wait 2.9", "wait 0.1", "click", "up");
        var seen = output.Split('\n').SkipWhile(l => !l.StartsWith("scene")).Skip(1).Select(l => l.Trim()).ToArray();
        Assert.Equal(new[] { "cancel button hidden", "cancel button hidden", "cancel button hidden", "cancel button shown", "cancel button shown", "game quit", "" }, seen);
    }
}
