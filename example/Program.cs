// The start: does the host's part, as the game, its engine and its mod loader would, and no more.
using System;
using System.Linq;
using System.Reflection;
using Randomizer;
using RWCustom;
using UnityEngine;
using static LizardCustomizer.DataManager;

public static class Program
{
    public static readonly string DefaultLizardsFolder = Custom.RootFolderDirectory() + "/LizardCustomizer/DefaultLizards/";

    /// <summary>Optional argument: Shuffle or Existing, the randomizing mode.</summary>
    public static void Main(string[] args)
    {
        if (args.Length > 0) LizardRandomizer.mode = Enum.Parse<LizardRandomizer.Mode>(args[0]);
        LoadLizards();
        StartPlugin();

        var manager = new ProcessManager();
        manager.PreSwitchMainProcess(ProcessManager.ProcessID.Game);
        RainWorldGame game = manager.currentMainLoop;
        game.devToolsActive = true;
        Input.HeldKeys.Add("y");
        game.RawUpdate(1f / 40f);
        Input.HeldKeys.Remove("y");
        game.ShutDownProcess();

        foreach (var template in templates)
        {
            PrintParams((LizardBreedParams)template.breedParameters, template);
        }
    }

    /// <summary>
    /// Fills the game's lizard templates, one per lizard type, and as the customizer does at its
    /// start-up, one config each from its stock file, handed on to the templates.
    /// </summary>
    public static void LoadLizards()
    {
        var types = Enum.GetValues<CreatureTemplate.Type>();
        templates = types.Select(type => new CreatureTemplate(type, new LizardBreedParams())).ToArray();
        configged = types.Select(type => LoadLizardConfig(type.ToString(), DefaultLizardsFolder)).ToArray();
        LizardCustomizer.LizardCustomizer.RebreedLizards();
    }

    /// <summary>Creates the plug-in as the loader does, sends it OnEnable as the engine does, then starts the mods.</summary>
    public static void StartPlugin()
    {
        var plugin = new LizardRandomizer();
        typeof(LizardRandomizer).GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
        new RainWorld().OnModsInit();
    }
}
