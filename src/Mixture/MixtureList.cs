/*
 * Keeps the list of mixture names shown to the user, built from a default entry plus the .json and
 * .txt files in the custom fluids directory. A HashSet mirrors Items so membership checks are
 * quick, and each add, remove or clear updates both. Remove also deletes the files of that name.
 * The default-name helper checks the files on disk as well as the list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace ThermoFAST.Mixture
{
    public class MixtureList
    {
        private readonly HashSet<string> nameLookup = new HashSet<string>();

        public static string DefaultMixture = "New Mixture";

        public ObservableCollection<string> Items = new NativeObservableCollection<string>();

        public MixtureList()
        {
        }

        /// <summary>
        /// Skips a name already present, compared case-sensitively, so a mixture with both a .json
        /// and a .txt file is listed once.
        /// </summary>
        public void Add(string name)
        {
            if (!nameLookup.Contains(name))
            {
                nameLookup.Add(name);
                Items.Add(name);
            }
        }

        public void Remove(string name)
        {
            if (nameLookup.Contains(name))
            {
                nameLookup.Remove(name);
                Items.Remove(name);
            }
            // The file deletion runs even when the name was not in the list.
            var jsonFile = Path.Combine(TFCalculator.CustomFluidsDirectory, name + ".json");
            if (File.Exists(jsonFile))
                File.Delete(jsonFile);
            var txtFile = Path.Combine(TFCalculator.CustomFluidsDirectory, name + ".txt");
            if (File.Exists(txtFile))
                File.Delete(txtFile);
        }

        public bool Contains(string name)
        {
            return nameLookup.Contains(name);
        }

        /// <summary>
        /// Prefers the .json file, then the .txt file. When neither exists, it returns the .json
        /// path.
        /// </summary>
        public string GetFileName(string name)
        {
            var jsonFile = Path.Combine(TFCalculator.CustomFluidsDirectory, name + ".json");
            if (File.Exists(jsonFile))
                return jsonFile;
            var txtFile = Path.Combine(TFCalculator.CustomFluidsDirectory, name + ".txt");
            if (File.Exists(txtFile))
                return txtFile;
            return jsonFile;
        }

        private bool NameExists(string name)
        {
            // A list match on the default name, in any casing, is ignored here, though a file with
            // that name still counts.
            if (!string.Equals(name, DefaultMixture, System.StringComparison.OrdinalIgnoreCase) && nameLookup.Contains(name))
                return true;
            var jsonFile = Path.Combine(TFCalculator.CustomFluidsDirectory, name + ".json");
            if (File.Exists(jsonFile))
                return true;
            var txtFile = Path.Combine(TFCalculator.CustomFluidsDirectory, name + ".txt");
            if (File.Exists(txtFile))
                return true;
            return false;
        }

        public string GetUniqueName(string name)
        {
            var newName = name;
            var next = 1;
            // Checks only the in-memory list: with A and A (1) taken, the result is A (2).
            while (nameLookup.Contains(newName))
            {
                newName = $"{name} ({next})";
                next++;
            }
            return newName;
        }

        public string GetDefaultName()
        {
            var index = 1;
            var prefix = "Mixture";
            var newName = $"{prefix} {index}";
            // Counts up from Mixture 1 until neither the list nor either file type uses the name.
            while (NameExists(newName))
            {
                index += 1;
                newName = $"{prefix} {index}";
            }
            return newName;
        }

        public void Clear()
        {
            nameLookup.Clear();
            Items.Clear();
        }

        public void Load()
        {
            Clear();
            // The default entry is added first so it stays the first item, ahead of the .json
            // names and then the .txt names. If the directory is missing, it is the only entry.
            Add(DefaultMixture);
            if (Directory.Exists(TFCalculator.CustomFluidsDirectory))
            {
                foreach (var file in Directory.GetFiles(TFCalculator.CustomFluidsDirectory, "*.json"))
                {
                    Add(Path.GetFileNameWithoutExtension(file));
                }
                foreach (var file in Directory.GetFiles(TFCalculator.CustomFluidsDirectory, "*.txt"))
                {
                    Add(Path.GetFileNameWithoutExtension(file));
                }
            }
        }
    }
}
