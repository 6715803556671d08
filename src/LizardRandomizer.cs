/*
 * Hooks into Rain World so the lizard configs in configged are rerandomized each time the game
 * process starts, and again when y is pressed with dev tools on. RandomizeAllLizards runs each
 * config through the LizardFactory method chosen by mode, saves every result and then asks
 * LizardCustomizer to rebreed. All hooks are added once, during mod init.
 */
using System;
using System.Linq;
using BepInEx;
using LizardCustomizer;
using UnityEngine;
using static LizardCustomizer.DataManager;

namespace Randomizer
{
    [BepInPlugin("lizardrandomizer", "Lizard Randomizer", "1.0.0")]
    public class LizardRandomizer : BaseUnityPlugin
    {
        
        public enum Mode
        {
            Shuffle,
            Existing
            
        }

        /// <summary>
        /// Because this is static, it selects the factory method for every randomization. Existing
        /// draws ranges from stock configs, while Shuffle uses fixed ones.
        /// </summary>
        public static Mode mode = Mode.Existing;
        

        /// <summary>
        /// Keeps the hooks from being added a second time if mod init runs again.
        /// </summary>
        private bool IsInit;

        private void OnEnable()
        {
            On.RainWorld.OnModsInit += RainWorldOnOnModsInit;
        }

        private void RainWorldOnOnModsInit(On.RainWorld.orig_OnModsInit orig, RainWorld self)
        {
            // The game's own initialization runs first, before any hook is added.
            orig(self);

            try
            {
                if (IsInit) return;


                On.RainWorldGame.RawUpdate += OnRawUpdate;
                On.ProcessManager.PreSwitchMainProcess += OnPreSwitchMainProcess;
                On.RainWorldGame.ShutDownProcess += RainWorldGameOnShutDownProcess;
                On.GameSession.ctor += GameSessionOnctor;

                IsInit = true;
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown, so it still reaches the caller.
                Logger.LogError(ex);
                throw;
            }
        }

        private void OnPreSwitchMainProcess(On.ProcessManager.orig_PreSwitchMainProcess orig, ProcessManager self,
            ProcessManager.ProcessID ID)
        {
            orig(self, ID);
        
            // Only a switch into the game process randomizes. Every other process ID leaves the
            // configs alone.
            if (ID == ProcessManager.ProcessID.Game)
            {
                foreach (var template in templates)
                {
                    PrintParams((template.breedParameters as LizardBreedParams), template);
                }
                RandomizeAllLizards();
            }
            
        }


        private void OnRawUpdate(On.RainWorldGame.orig_RawUpdate orig, RainWorldGame self, float dt)
        {
            orig.Invoke(self, dt);
            if (self.devToolsActive)
            {
                // GetKeyDown is true only on the frame y goes down, so one press randomizes once.
                if (Input.GetKeyDown("y"))
                {
                    // The key press is ignored while the game has no session.
                    if (self.session != null)
                    {
                        RandomizeAllLizards();
                    }
                }
            }
        }


        
        
        
        
        


        private void RandomizeAllLizards()
        {
            foreach (var target in configged)
            {
                if (target == null)
                {
                    Debug.Log("Configged returned null! ");
                    continue;
                }

                Debug.Log("Randomizing: " + target.templateName);
                // The result is stored back at the position IndexOfString gives for this template
                // name.
                var index = IndexOfString(target.templateName);
                
                switch (mode)
                {
                    case Mode.Shuffle:
                        configged[index] = LizardFactory.Shuffle(target);

                        break;
                    
                    case Mode.Existing:
                        configged[index] = LizardFactory.FromExisting(target);

                        break;

                }
                Debug.Log("Randomized: " + target.templateName);
            }
            
            // Saving pairs templates[i] with configged[i] by position and names each entry after
            // that template's type.
            for (int i = 0; i < templates.Length; i++)
            {
                SaveLizardConfig(templates[i].type.ToString(), configged[i]);
            }

            // This runs only after every config has been saved.
            LizardCustomizer.LizardCustomizer.RebreedLizards();
            Debug.Log("All Lizards Randomized!");
        }



        

        private void RainWorldGameOnShutDownProcess(On.RainWorldGame.orig_ShutDownProcess orig, RainWorldGame self)
        {
            orig.Invoke(self);
            // Called after the game shuts down, and also after each session is constructed.
            ClearMemory();
        }

        private void GameSessionOnctor(On.GameSession.orig_ctor orig, GameSession self, RainWorldGame game)
        {
            orig.Invoke(self, game);
            ClearMemory();

        }

        

        private void ClearMemory()
        {
            

        }
    }
}
