// Stand-in for the lizard customizer plug-in: its lizard configs, their files and the rebreed
// that hands them to the game's lizard templates.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using RWCustom;
using UnityEngine;

namespace LizardCustomizer
{
    /// <summary>A lizard's full set of breed settings, with the name of its template's type.</summary>
    public class LizardConfig : LizardBreedParams
    {
        public string templateName;
    }

    public static class DataManager
    {
        /// <summary>The game's lizard templates.</summary>
        public static CreatureTemplate[] templates = new CreatureTemplate[0];

        /// <summary>One config for each of the templates, in the same order.</summary>
        public static LizardConfig[] configged = new LizardConfig[0];

        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(LizardConfig));

        /// <summary>The customizer's own folder of saved lizards.</summary>
        public static string SavedLizardsFolder => Custom.RootFolderDirectory() + "/LizardCustomizer/SavedLizards/";

        /// <summary>Reads name.xml in the folder; null where there is no such file.</summary>
        public static LizardConfig LoadLizardConfig(string name, string folder)
        {
            string path = Path.Combine(folder, name + ".xml");
            if (!File.Exists(path)) return null;
            using (var stream = File.OpenRead(path))
            {
                return (LizardConfig)serializer.Deserialize(stream);
            }
        }

        public static void SaveLizardConfig(string name, LizardConfig config)
        {
            Directory.CreateDirectory(SavedLizardsFolder);
            using (var stream = File.Create(Path.Combine(SavedLizardsFolder, name + ".xml")))
            {
                serializer.Serialize(stream, config);
            }
        }

        /// <summary>The index in configged of the config for that template name; -1 where none is.</summary>
        public static int IndexOfString(string name)
        {
            return Array.FindIndex(configged, config => config != null && config.templateName == name);
        }

        public static void PrintParams(LizardBreedParams breedParams, CreatureTemplate template)
        {
            Debug.Log(template.type);
            foreach (var field in typeof(LizardBreedParams).GetFields())
            {
                object value = field.GetValue(breedParams);
                Debug.Log("  " + field.Name + ": " + (value is IEnumerable values ? string.Join(", ", values.Cast<object>()) : value));
            }
        }
    }

    public static class LizardCustomizer
    {
        /// <summary>Copies each config's settings into its template, so the game's lizards take them.</summary>
        public static void RebreedLizards()
        {
            for (int i = 0; i < DataManager.templates.Length; i++)
            {
                foreach (var field in typeof(LizardBreedParams).GetFields())
                {
                    object value = field.GetValue(DataManager.configged[i]);
                    field.SetValue(DataManager.templates[i].breedParameters, value is Array array ? array.Clone() : value);
                }
            }
        }
    }
}
