// Drives the plug-in as the host does, through the game's hooked methods, never LizardFactory itself.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LizardCustomizer;
using Randomizer;
using UnityEngine;
using Xunit;
using static LizardCustomizer.DataManager;

// Hooks and the customizer's data are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test begins with Switch, which reloads the stock lizards, because the templates, configs,
/// hooks and held keys are static and shared by all tests.
/// </summary>
public class RandomizerTests
{
    private static readonly string[] blacklist = { "visualRadius", "dontOverride", "perfectVisionAngle", "periferalVisionAngle", "relationshipMeToItIntensity", "cosmeticChance", "idleCounterSubtractWhenCloseToIdlePos" };

    // Names whose range each mode fixes, whatever the stock lizards hold.
    private static readonly (string field, float min, float max)[] bothModes = { ("legs", 2, 4), ("tailSegments", 1, 19), ("meatPoints", 1, 19), ("headSize", 0, 4), ("bodySizeFac", 0, 4), ("hueBaseValue", 0, 1), ("tailColorationStart", 0, 1) };
    /// <summary>
    /// These bounds are checked only in Shuffle mode. In Existing mode the bounds come from the
    /// stock lizards, which the last test checks.
    /// </summary>
    private static readonly (string field, float min, float max)[] shuffleOnly = { ("headShieldAngle", 0, 100), ("attemptBiteRadius", 0, 200), ("bodyStiffnes", 0, 1), ("wiggleDelay", 0, 99), ("tailLengthFactor", 0, 3), ("preLoungeCrouchMovement", -1, 0), ("bodyRadFac", 0, 2) };

    static RandomizerTests()
    {
        // The plug-in is created once for the run, as the loader does.
        Program.StartPlugin();
    }

    /// <summary>
    /// Debug.Log writes to Console.Out, so swapping it in collects the log. The finally restores
    /// the real writer even when the action throws. Console.Error is not captured.
    /// </summary>
    private static string Capture(Action action)
    {
        var host = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(host); }
        return output.ToString();
    }

    /// <summary>
    /// The tests count randomizing passes by how often this line appears in the log.
    /// </summary>
    private static int Passes(string output) => Regex.Matches(output, "All Lizards Randomized!").Count;

    /// <summary>Stock lizards, then a switch to the process; returns what was logged.</summary>
    private static string Switch(ProcessManager manager, LizardRandomizer.Mode mode, ProcessManager.ProcessID id = ProcessManager.ProcessID.Game)
    {
        // The mode is set before the switch, and LoadLizards resets templates and configged from
        // the stock files, undoing the previous test. Only the switch is captured, so output from
        // loading stays out of the count.
        LizardRandomizer.mode = mode;
        Program.LoadLizards();
        return Capture(() => manager.PreSwitchMainProcess(id));
    }

    private static object Get(object breedParams, string field) => typeof(LizardBreedParams).GetField(field).GetValue(breedParams);

    /// <summary>
    /// This reads the stock file from disk rather than configged, because entering the game
    /// overwrites configged with randomized values.
    /// </summary>
    private static LizardConfig Stock(int i) => LoadLizardConfig(templates[i].type.ToString(), Program.DefaultLizardsFolder);

    /// <summary>
    /// Only LizardBreedParams fields are compared, so a LizardConfig's templateName is left out.
    /// </summary>
    private static void AssertSameParams(object expected, object actual)
    {
        foreach (var field in typeof(LizardBreedParams).GetFields())
        {
            Assert.Equal(field.GetValue(expected), field.GetValue(actual));
        }
    }

    /// <summary>
    /// The first check shows the rebreed copied each config into its template. The second reads
    /// back the file saved under the template's type name and shows the save matched.
    /// </summary>
    private static void AssertRebredAndSaved()
    {
        for (int i = 0; i < templates.Length; i++)
        {
            AssertSameParams(configged[i], templates[i].breedParameters);
            AssertSameParams(configged[i], LoadLizardConfig(templates[i].type.ToString(), SavedLizardsFolder));
        }
    }

    [Fact]
    public void EnteringTheGame_RandomizesSavesAndRebreedsEveryLizard()
    {
        Assert.Equal(1, Passes(Switch(new ProcessManager(), LizardRandomizer.Mode.Existing)));
        AssertRebredAndSaved();
        // This holds only if each random headSize differs from the stock value.
        Assert.All(Enumerable.Range(0, templates.Length), i => Assert.NotEqual(Get(Stock(i), "headSize"), Get(templates[i].breedParameters, "headSize")));
    }

    [Fact]
    public void EnteringTheGame_InShuffleMode_IgnoresTheStockLizards()
    {
        Assert.Equal(1, Passes(Switch(new ProcessManager(), LizardRandomizer.Mode.Shuffle)));
        AssertRebredAndSaved();
        // The stock lizards do not decide this range in Shuffle mode: it stays within -1 to 0.
        Assert.All(templates, template => Assert.InRange((float)Get(template.breedParameters, "preLoungeCrouchMovement"), -1f, 0f));
    }

    [Fact]
    public void PressingYWithDevTools_RandomizesAgainOnce()
    {
        var manager = new ProcessManager();
        Switch(manager, LizardRandomizer.Mode.Existing);
        RainWorldGame game = manager.currentMainLoop;
        Input.HeldKeys.Add("y");
        try
        {
            // Dev tools are off here, so the held y does nothing.
            Assert.Equal(0, Passes(Capture(() => game.RawUpdate(1f / 40f))));
            game.devToolsActive = true;
            // NextFrame has not run since the key went in, so GetKeyDown still sees a fresh press.
            Assert.Equal(1, Passes(Capture(() => game.RawUpdate(1f / 40f))));
            // Still held on the next frame: one press randomizes once.
            Input.NextFrame();
            Assert.Equal(0, Passes(Capture(() => game.RawUpdate(1f / 40f))));
        }
        finally
        {
            Input.HeldKeys.Remove("y");
            // Clearing y and rolling the frame leaves heldLastFrame empty, so later tests start
            // with no key down.
            Input.NextFrame();
        }
    }

    [Fact]
    public void ASwitchToAnotherProcess_ChangesNothing()
    {
        // A switch to MainMenu sets currentMainLoop to null and builds no game or GameSession. No
        // pass is logged, and the templates keep the stock values.
        Assert.Equal(0, Passes(Switch(new ProcessManager(), LizardRandomizer.Mode.Existing, ProcessManager.ProcessID.MainMenu)));
        Assert.All(Enumerable.Range(0, templates.Length), i => AssertSameParams(Stock(i), templates[i].breedParameters));
    }

    [Fact]
    public void ASecondModsInit_HooksNothingTwice()
    {
        // This is a second OnModsInit on a fresh RainWorld. If hooks were added twice, entering
        // the game would log two passes.
        Capture(() => new RainWorld().OnModsInit());
        Assert.Equal(1, Passes(Switch(new ProcessManager(), LizardRandomizer.Mode.Existing)));
    }

    [Theory]
    [InlineData(LizardRandomizer.Mode.Existing)]
    [InlineData(LizardRandomizer.Mode.Shuffle)]
    public void BlacklistedFields_KeepTheirValues(LizardRandomizer.Mode mode)
    {
        Switch(new ProcessManager(), mode);
        Assert.All(Enumerable.Range(0, templates.Length), i => Assert.All(blacklist, name => Assert.Equal(Get(Stock(i), name), Get(templates[i].breedParameters, name))));
    }

    [Theory]
    [InlineData(LizardRandomizer.Mode.Existing)]
    [InlineData(LizardRandomizer.Mode.Shuffle)]
    public void CountsAndFixedRanges_HoldOverRepeatedPasses(LizardRandomizer.Mode mode)
    {
        // Shuffle mode checks both lists. Existing mode checks only the bounds it fixes itself.
        var ranges = mode == LizardRandomizer.Mode.Shuffle ? bothModes.Concat(shuffleOnly).ToArray() : bothModes;
        // Each pass starts again from the stock lizards, and twenty draws per template make an
        // out-of-range value likely to show.
        for (int pass = 0; pass < 20; pass++)
        {
            Switch(new ProcessManager(), mode);
            foreach (var template in templates)
            {
                // The range allows 2 to 4, but the value must be exactly 2 or 4, so 3 fails.
                Assert.Contains((int)Get(template.breedParameters, "legs"), new[] { 2, 4 });
                foreach (var (field, min, max) in ranges)
                {
                    // Convert.ToSingle is used because the fields mix int and float; unboxing an
                    // int straight to float would throw.
                    Assert.InRange(Convert.ToSingle(Get(template.breedParameters, field)), min, max);
                }
                Assert.All((float[])Get(template.breedParameters, "tailWidths"), width => Assert.InRange(width, 0f, 4f));
            }
        }
    }

    [Fact]
    public void Existing_StaysWithinTheStockLowestAndHighest_AndReachesBoth()
    {
        var limbGripDelays = new System.Collections.Generic.HashSet<int>();
        for (int pass = 0; pass < 20; pass++)
        {
            Switch(new ProcessManager(), LizardRandomizer.Mode.Existing);
            foreach (var template in templates)
            {
                // With two lizard types and twenty passes, this collects 40 draws. All of them
                // must be stock values, and both 0 and 1 must appear. The biteDelay and
                // biteDominance bounds are likewise the stock lowest and highest.
                limbGripDelays.Add((int)Get(template.breedParameters, "limbGripDelay"));
                Assert.InRange((int)Get(template.breedParameters, "biteDelay"), 2, 14);
                Assert.InRange((float)Get(template.breedParameters, "biteDominance"), 0.16f, 0.8f);
            }
        }
        // The stock lizards hold 0 and 1: both come back, nothing else does.
        Assert.Equal(new[] { 0, 1 }, limbGripDelays.OrderBy(delay => delay));
    }
}
