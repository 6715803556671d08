/*
 * Randomizes the public fields of a LizardConfig in place through reflection and returns the same
 * object. FromExisting bounds each float and int by the lowest and highest value found in the
 * stock configs loaded for every template in configged, while Shuffle uses fixed ranges
 * throughout. Both methods first pick a value by field type, then let name-specific blocks
 * overwrite it, so a later block's range wins over an earlier one. Fields named in blacklist are
 * skipped by both.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LizardCustomizer;
using RWCustom;
using UnityEngine;
using static LizardCustomizer.DataManager;


namespace Randomizer
{




    internal class LizardFactory
    {


        /// <summary>
        /// The incoming config is changed and then returned as the same object. The ranges come
        /// from the stock versions of the templates listed in configged.
        /// </summary>
        public static LizardConfig FromExisting(LizardConfig config)
        {
                
            // GetFields with no arguments returns only public fields, so non-public state of
            // LizardConfig is never touched.
            FieldInfo[] fields = typeof(LizardConfig).GetFields();

            // With no public fields there is nothing to randomize, so the config comes back
            // unchanged.
            if (fields.Length == 0)
            {
                Debug.LogError("No fields found!");
                return config;
            }
            List<LizardConfig> targets = new List<LizardConfig>();
            // Each stock config is loaded by template name from the DefaultLizards folder under
            // the game root. A load that throws or returns null leaves that template out of the
            // ranges.
            foreach (LizardConfig conf in configged)
            {
                try
                {
                    LizardConfig target = LoadLizardConfig(conf.templateName, Custom.RootFolderDirectory() + "/LizardCustomizer/DefaultLizards/");
                    if(target != null)
                    {
                        targets.Add(target);
                    }
                }
                catch
                {

                }
            }

           


            foreach (FieldInfo field in fields)
            {
                if (isBlacklisted(field.Name)) continue;
                // A float lands between the lowest and highest stock value, both ends included.
                // For example, stock values 0.2, 0.5 and 0.8 give anything from 0.2 to 0.8.
                if (field.FieldType == typeof(float))
                {
                    List<float> options = new List<float>();
                    foreach (LizardConfig conf in targets)
                    {
                        options.Add((float)field.GetValue(conf));
                    }
                    field.SetValue(config, Random.Range(options.Min(), options.Max()));
                    options.Clear();                }
                else if (field.FieldType == typeof(int))
                {
                    List<int> options = new List<int>();
                    foreach (LizardConfig conf in targets)
                    {
                        options.Add((int)field.GetValue(conf));
                    }
                    // The integer Range excludes its maximum, so one past the highest stock value
                    // makes it inclusive: with stock values 3 and 6 the result is 3, 4, 5 or 6.
                    field.SetValue(config, Random.Range(options.Min(), options.Max() + 1));
                    options.Clear();
                }
                else if (field.FieldType == typeof(bool))
                {
                    // Range(0, 2) yields 0 or 1, so each bool is true half the time, whatever the
                    // stock values are.
                    field.SetValue(config, Random.Range(0, 2) == 1);
                }
                else if (field.FieldType == typeof(bool[]))
                {
                    // GetValue hands back the array the config holds, so writing its elements
                    // changes the config in place and keeps the array's length.
                    for (int i = 0; i < (field.GetValue(config) as bool[]).Length; i++)
                    {
                        (field.GetValue(config) as bool[])[i] = Random.Range(0, 2) == 1;
                    }
                }
                else if (field.FieldType == typeof(float[]))
                {
                    // Float arrays get 0 to 4 per element, with no reference to the stock values.
                    for (int i = 0; i < (field.GetValue(config) as float[]).Length; i++)
                    {
                        (field.GetValue(config) as float[])[i] = Random.Range(0.0f, 4.0f);
                    }
                }
                // These name checks run after the type branch and overwrite what it chose.
                // Range(1, 3) yields 1 or 2, which doubles to 2 or 4.
                if (field.Name.Equals("legs")) //must use even numbers
                {
                    field.SetValue(config, Random.Range(1, 3) * 2);
                }
                
                if(field.Name.Equals("tailSegments") || field.Name.Equals("meatPoints")) //must not use 0 for some reason
                {
                    // The integer Range excludes 20, so the result is 1 to 19.
                    field.SetValue(config, Random.Range(1, 20));
                }

                if(field.Name.Equals("headSize") || field.Name.Equals("limbSize") || field.Name.Equals("bodyLengthFac") || field.Name.Equals("bodySizeFac")) //float with a  fixed range
                {
                   // A fixed 0 to 4 replaces the stock-derived range for these size factors.
                   field.SetValue(config, Random.Range(0f,4f));
                }
                
                // This also catches every float field whose name contains Color, replacing its
                // stock-derived range with 0 to 1.
                if(field.Name.Equals("hueBaseValue") || field.Name.Equals("hueMaxDeviationValue") || field.Name.Equals("lightnessBaseValue") || field.Name.Equals("lightnessCurve") || field.Name.Equals("tailColorationStart") || (field.Name.Contains("Color") && field.FieldType == typeof(float)) ) //normal 0-1 range floats
                {
                    field.SetValue(config,Random.Range(0f, 1f));
                }
               
            }
            targets.Clear();

            return config;
        }
        
        
        
        
        
        
        /// <summary>
        /// Works like FromExisting but loads no stock configs, so every range here is a fixed one.
        /// </summary>
        public static LizardConfig Shuffle(LizardConfig config)
        {
                
            FieldInfo[] fields = typeof(LizardConfig).GetFields();

            if (fields.Length == 0)
            {
                Debug.LogError("No fields found!");
                return config;
            }

            foreach (FieldInfo field in fields)
            {
                if (isBlacklisted(field.Name)) continue;
                // Type defaults are 0 to 10 for floats and 0 to 99 for ints, before the name
                // blocks below replace them.
                if (field.FieldType == typeof(float))
                {
                    field.SetValue(config, Random.Range(0f, 10f));
                }
                else if (field.FieldType == typeof(int))
                {
                    field.SetValue(config, Random.Range(0, 100));
                }
                else if (field.FieldType == typeof(bool))
                {
                    field.SetValue(config, Random.Range(0, 2) == 1);
                }
                else if (field.FieldType == typeof(bool[]))
                {
                    for (int i = 0; i < (field.GetValue(config) as bool[]).Length; i++)
                    {
                        (field.GetValue(config) as bool[])[i] = Random.Range(0, 2) == 1;
                    }
                }
                else if (field.FieldType == typeof(float[]))
                {
                    for (int i = 0; i < (field.GetValue(config) as float[]).Length; i++)
                    {
                        (field.GetValue(config) as float[])[i] = Random.Range(0.0f, 4.0f);
                    }
                }
                if (field.Name.Equals("legs")) //must use even numbers
                {
                    field.SetValue(config, Random.Range(1, 3) * 2);
                }
                
                if(field.Name.Equals("tailSegments") || field.Name.Equals("meatPoints")) //must not use 0 for some reason
                {
                    field.SetValue(config, Random.Range(1, 20));
                }

                if(field.Name.Equals("headSize") || field.Name.Equals("limbSize") || field.Name.Equals("bodyLengthFac") || field.Name.Equals("bodySizeFac")) //float with a  fixed range
                {
                   field.SetValue(config, Random.Range(0f,4f));
                }
                if(field.Name.Equals("headShieldAngle") || field.Name.Equals("biteInFront") || field.Name.Equals("biteRadBonus")) //float with a  fixed range
                {
                    field.SetValue(config, Random.Range(0f,100f));
                }
                // bodyStiffnes is also listed in the 0 to 1 block further down, which runs later
                // and overwrites this value, so it ends between 0 and 1.
                if(field.Name.Equals("bodyStiffnes")) //float with a  fixed range
                {
                    field.SetValue(config, Random.Range(0f,1000f));
                }
                
                
                if(field.Name.Equals("attemptBiteRadius")) //float with a  fixed range
                {
                    field.SetValue(config, Random.Range(0f,200f));
                }
                
                
                
                
                
                // These delays get 0 to 99, since the integer Range excludes 100.
                if(field.Name.Equals("wiggleDelay") || field.Name.Equals("limbGripDelay") || field.Name.Equals("biteDelay") || field.Name.Equals("preLoungeCrouch") || field.Name.Equals("shakePrey"))
                {
                    field.SetValue(config, Random.Range(0,100));
                }
                
                
                
                
                if(field.Name.Equals("tailLengthFactor")) //float with a  fixed range
                {
                    field.SetValue(config, Random.Range(0f, 3f));
                }
               
                
                
                // This block runs after the ones above, so any name listed both here and earlier
                // ends in 0 to 1. Listing a name twice changes nothing.
                if(field.Name.Equals("waterFriction") || field.Name.Equals("jawOpenLowerJawFac") || field.Name.Equals("noGripSpeed") || field.Name.Equals("feetDown") || field.Name.Equals("throughSurfaceVision") || field.Name.Equals("biteDominance") || field.Name.Equals("neckStiffness")|| field.Name.Equals("bodyStiffnes") || field.Name.Equals("liftFeet") || field.Name.Equals("movementBasedVision") || field.Name.Equals("biteChance") || field.Name.Equals("stepLength") || field.Name.Equals("legPairDisplacement") || field.Name.Equals("bodyStiffnes") || field.Name.Equals("waterFriction") || field.Name.Equals("biteDamageChance") || field.Name.Equals("limbQuickness") || field.Name.Equals("findLoungeDirection") || field.Name.Equals("tailStiffnessDecline") || field.Name.Equals("loungeTendensy") || field.Name.Equals("riskOfDoubleLoungeDelay") || field.Name.Equals("getFreeBiteChance") || field.Name.Equals("tailColorationStart") || field.Name.Equals("hueBaseValue") || field.Name.Equals("hueMaxDeviationValue") || field.Name.Equals("lightnessBaseValue") || field.Name.Equals("lightnessCurve") || field.Name.Equals("danger") || field.Name.Equals("waterVision") || field.Name.Equals("hueMaxDeviationValue") || field.Name.Equals("lightnessBaseValue") || field.Name.Equals("lightnessCurve") || (field.Name.Contains("Color") && field.FieldType == typeof(float)) ) //normal 0-1 range floats
                {
                    field.SetValue(config,Random.Range(0f, 1f));
                }
                if(field.Name.Equals("preLoungeCrouchMovement"))
                {
                    // This is the only negative range, from -1 to 0.
                    field.SetValue(config, Random.Range(-1f,0f));
                }

                if (field.Name.Equals("bodyRadFac") || field.Name.Equals("loungeJumpyness"))
                {
                    // These two get 0 to 2 instead of the float default.
                    field.SetValue(config, Random.Range(0f,2f));
                }
            }

            return config;
        }
        
        
        
        /// <summary>
        /// The comparison ignores case, so a field named visualradius would match visualRadius too.
        /// </summary>
        private static bool isBlacklisted(string name)
        {
            return blacklist.Any(target => target.Equals(name, System.StringComparison.OrdinalIgnoreCase));
        }


        /// <summary>
        /// These are the names both randomizers skip, so those fields keep whatever value the
        /// config already had.
        /// </summary>
        private static string[] blacklist = new[] {"visualRadius", "dontOverride", "perfectVisionAngle", "periferalVisionAngle", "relationshipMeToItIntensity", "cosmeticChance", "idleCounterSubtractWhenCloseToIdlePos"};
    }
}
