/*
 * Keeps every component set the program offers in one ordered, observable list, along with a name
 * index and a separate list per kind. Built-in sets are placed first, then pseudocomponent sets,
 * then user-defined sets, and Add computes each insert position from the counts of the kinds
 * before it. TypeIndex numbers each pseudocomponent and custom set within its kind from 1, and
 * Remove renumbers the rest so the numbers stay contiguous. Built-in sets come from the native
 * library's set list, pseudocomponent sets from .txt files and custom sets from .json files, with
 * directory and file errors reported through the calculator's message queue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Collections.ObjectModel;
using ThermoFAST.Dll;
using ThermoFAST.Message;
using ThermoFAST.Pseudocomponents;

namespace ThermoFAST.PureFluid
{
    public class ComponentSetList
    {
        private readonly TFCalculator calculator;

        /// <summary>
        /// Name index used by FromName; Add and Rename keep it in step with the items, and lookups
        /// are case-sensitive.
        /// </summary>
        private readonly Dictionary<string, IComponentSet<Component>> nameLookup = 
            new Dictionary<string, IComponentSet<Component>>();

        /// <summary>
        /// Backing list for Items, ordered as built-in block, then pseudocomponent block, then
        /// custom block; the per-kind lists below give the size of each block.
        /// </summary>
        private readonly ObservableCollection<IComponentSet<Component>> _items =
            new NativeObservableCollection<IComponentSet<Component>>();
        public ReadOnlyObservableCollection<IComponentSet<Component>> Items { get; }

        private readonly List<BuiltinComponentSet> builtinComponentSets = new List<BuiltinComponentSet>();
        public int BuiltinComponentSetCount => builtinComponentSets.Count;

        private readonly List<PseudocomponentSet> pseudocomponentSets = new List<PseudocomponentSet>();
        public int PseudocomponentSetCount => pseudocomponentSets.Count;

        private readonly List<CustomComponentSet> customComponentSets = new List<CustomComponentSet>();
        public int CustomComponentSetCount => customComponentSets.Count;

        public ComponentSetList(TFCalculator calculator)
        {
            this.calculator = calculator;

            // Consumers see a read-only view that still raises the backing collection's change
            // notifications.
            Items = new ReadOnlyObservableCollection<IComponentSet<Component>>(_items);
        }

        public IComponentSet<Component> FromName(string name)
        {
            if (nameLookup.ContainsKey(name))
            {
                return nameLookup[name];
            }
            return null;
        }

        public void Add(IComponentSet<Component> componentSet)
        {
            // The indexer overwrites, so adding a second set with a name already in use repoints
            // the lookup to the new set while both sets remain in Items.
            nameLookup[componentSet.Name] = componentSet;
            if (componentSet is BuiltinComponentSet builtinComponentSet)
            {
                componentSet.TypeIndex = builtinComponentSets.Count;
                _items.Insert(builtinComponentSets.Count, componentSet);
                builtinComponentSets.Add(builtinComponentSet);
            }
            else if (componentSet is PseudocomponentSet pseudocomponentSet)
            {
                // Because Remove keeps the numbers contiguous from 1, this normally yields Count +
                // 1, which appends the set to the end of its block.
                componentSet.TypeIndex = GetLowestUnusedTypeIndex(pseudocomponentSets);
                // Example: with 3 built-in sets and pseudocomponent sets numbered 1 and 2, the new
                // set gets TypeIndex 3 and is inserted at Items position 3 + 3 - 1 = 5, right
                // after the last pseudocomponent set.
                _items.Insert(builtinComponentSets.Count + componentSet.TypeIndex - 1, componentSet);

                // Pseudocomponent sets the typeIndex
                pseudocomponentSets.Insert(componentSet.TypeIndex - 1, pseudocomponentSet);
            }
            else if (componentSet is CustomComponentSet customComponentSet)
            {
                // Customized component sets
                componentSet.TypeIndex = GetLowestUnusedTypeIndex(customComponentSets);
                // Custom sets follow both earlier blocks, so both of their counts are added to the
                // offset.
                _items.Insert(builtinComponentSets.Count + pseudocomponentSets.Count + componentSet.TypeIndex - 1, 
                    componentSet);

                customComponentSets.Insert(componentSet.TypeIndex - 1, customComponentSet);
            }
        }

        public void Rename(IComponentSet<Component> componentSet, string name)
        {
            if (componentSet == null)
            {
                throw new ArgumentNullException(nameof(componentSet));
            }
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("A component set name is required.", nameof(name));
            }
            // Only sets already in Items can be renamed, so the name index cannot gain entries for
            // unregistered sets.
            if (!_items.Contains(componentSet))
            {
                throw new ArgumentException("The component set is not registered.", nameof(componentSet));
            }

            // Renaming a set to its own current name is allowed; only a different owner of the
            // name is rejected.
            if (nameLookup.TryGetValue(name, out var existing) && existing != componentSet)
            {
                throw new ArgumentException("Another component set already uses this name.", nameof(name));
            }

            // Collects every key that still points at this set, including any left from an earlier
            // name, into an array before removing them, because the dictionary cannot be changed
            // while it is being enumerated.
            foreach (var staleName in nameLookup.Where(pair => pair.Value == componentSet).Select(pair => pair.Key).ToArray())
            {
                nameLookup.Remove(staleName);
            }
            nameLookup[name] = componentSet;
            componentSet.Name = name;
        }

        public void Remove(IComponentSet<Component> componentSet)
        {
            // The name is read before removal, so a set that was renamed outside Rename leaves its
            // current-name entry behind only if that name differs from the key.
            nameLookup.Remove(componentSet.Name);
            _items.Remove(componentSet);

            if (componentSet is BuiltinComponentSet builtinComponentSet)
            {
                builtinComponentSets.Remove(builtinComponentSet);
                // Renumbers the remaining sets of this kind from 1 in list order, closing the gap
                // left by the removed set so GetLowestUnusedTypeIndex appends again.
                for (int i = 0; i < builtinComponentSets.Count; i++)
                {
                    builtinComponentSets[i].TypeIndex = i + 1;
                }
            }
            else if (componentSet is PseudocomponentSet pseudocomponentSet)
            {
                pseudocomponentSets.Remove(pseudocomponentSet);
                for (int i = 0; i < pseudocomponentSets.Count; i++)
                {
                    pseudocomponentSets[i].TypeIndex = i + 1;
                }
            }
            else if (componentSet is CustomComponentSet customComponentSet)
            {
                customComponentSets.Remove(customComponentSet);
                for (int i = 0; i < customComponentSets.Count; i++)
                {
                    customComponentSets[i].TypeIndex = i + 1;
                }
            }
        }

        /// <summary>
        /// Empties the name index, the displayed list and all three per-kind lists together so the
        /// insert offsets in Add start again from zero.
        /// </summary>
        public void Clear()
        {
            nameLookup.Clear();
            _items.Clear();
            builtinComponentSets.Clear();
            pseudocomponentSets.Clear();
            customComponentSets.Clear();
        }

        public void LoadFilters()
        {
            foreach (Dll.ComponentSet supportedComponentSet in Dll.ComponentSet.Items)
            {
                // One built-in set is created per set the native library reports, keeping that
                // set's name.
                var componentSet = new BuiltinComponentSet(supportedComponentSet.Name);
                foreach (string componentName in supportedComponentSet.ComponentNames)
                {
                    // Component names the catalogue does not know are skipped, so a built-in set
                    // may hold fewer components than the library lists.
                    if (BuiltinComponent.ByName.TryGetValue(componentName, out BuiltinComponent component))
                    {
                        componentSet.Add(component);
                    }
                }
                Add(componentSet);
            }
        }

        public void LoadPseudocomponentSets()
        {
            // Remove the old pseudocomponent set lists.
            foreach (PseudocomponentSet pseudocomponentSet in pseudocomponentSets.ToList())
            {
                Remove(pseudocomponentSet);
            }

            // Process the files in the Pseudocomponent Sets Directory.
            if (Directory.Exists(TFCalculator.PseudocomponentSetsDirectory))
            {
                // Files are read oldest first by creation time, so the TypeIndex order follows the
                // order in which the files were created; each set takes its file name without the
                // extension as its name.
                foreach (var fileName in Directory.GetFiles(TFCalculator.PseudocomponentSetsDirectory, "*.txt")
                    .OrderBy(f => File.GetCreationTime(f)))
                {
                    PseudocomponentSet pseudocomponentSet = 
                        new PseudocomponentSet(Path.GetFileNameWithoutExtension(fileName));
                    // Load skips malformed rows instead of failing, so every file found produces a
                    // set, even an empty one.
                    pseudocomponentSet.Load(fileName);
                    Add(pseudocomponentSet);
                }
            }
        }

        public void LoadCustomComponentSets()
        {
            // The success flag is discarded; failures are reported only through the calculator's
            // message queue.
            TryLoadCustomComponentSets();
        }

        internal bool TryLoadCustomComponentSets()
        {
            // When the directory cannot be read, the current custom sets are left untouched.
            if (!TryGetCustomComponentFiles(out string[] fileNames))
            {
                return false;
            }

            var loadedSets = new List<CustomComponentSet>();
            bool success = true;
            foreach (string fileName in fileNames)
            {
                var componentSet = new CustomComponentSet(calculator, Path.GetFileNameWithoutExtension(fileName));
                // TryLoad enqueues its own message on failure; a failed file makes the whole pass
                // unsuccessful but does not stop the remaining files from loading.
                if (componentSet.TryLoad(fileName))
                {
                    loadedSets.Add(componentSet);
                }
                else
                {
                    success = false;
                }
            }

            // Replace the existing sets only when every data file passed.
            // Otherwise preserve built-ins plus already-restored in-memory sets.
            if (success)
            {
                // Removes the old sets from a copy of the list, which also resets their numbering
                // before the new sets are added in file order.
                foreach (CustomComponentSet componentSet in customComponentSets.ToList())
                {
                    Remove(componentSet);
                }
                foreach (CustomComponentSet componentSet in loadedSets)
                {
                    Add(componentSet);
                }
            }
            else
            {
                foreach (CustomComponentSet componentSet in loadedSets)
                {
                    // Loaded sets whose names are already registered are dropped, so sets already
                    // in memory keep their places.
                    if (!nameLookup.ContainsKey(componentSet.Name))
                    {
                        Add(componentSet);
                    }
                }
            }

            // True only when the directory was readable and every file in it loaded.
            return success;
        }

        private bool TryGetCustomComponentFiles(out string[] files)
        {
            string directory = TFCalculator.CustomComponentSetsDirectory;
            files = Array.Empty<string>();

            FileAttributes attributes;
            try
            {
                // Reading the attributes first tells a missing path, which is a normal case, apart
                // from one that exists but cannot be read or is not a directory.
                attributes = File.GetAttributes(directory);
            }
            catch (FileNotFoundException)
            {
                return true; // Missing directory is an empty collection.
            }
            catch (DirectoryNotFoundException)
            {
                return true;
            }
            catch (Exception exception) when
                (exception is IOException || exception is UnauthorizedAccessException
                 || exception is System.Security.SecurityException)
            {
                calculator.Messages.Enqueue(new ComponentSetDirectoryReadError(directory, exception.Message));
                return false;
            }

            // A path that exists as a file is reported as an error rather than treated as an empty
            // directory.
            if ((attributes & FileAttributes.Directory) == 0)
            {
                calculator.Messages.Enqueue(
                    new ComponentSetDirectoryReadError(directory, "The path is not a directory."));
                return false;
            }

            try
            {
                // Oldest file first, matching the ordering used for pseudocomponent sets.
                files = Directory.GetFiles(directory, "*.json").OrderBy(file => File.GetCreationTime(file)).ToArray();
                return true;
            }
            catch (Exception exception) when
                (exception is IOException || exception is UnauthorizedAccessException
                 || exception is System.Security.SecurityException)
            {
                calculator.Messages.Enqueue(new ComponentSetDirectoryReadError(directory, exception.Message));
                return false;
            }
        }

        /// <summary>
        /// Gets the lowest integer that is not used by the type index of a componentSet in the list.
        /// </summary>
        /// <param name="componentSets">A component set list.</param>
        /// <returns>The lowest integer that is not used by the type index of a componentSet in the list.</returns>
        private static int GetLowestUnusedTypeIndex(IEnumerable<IComponentSet<Component>> componentSets)
        {
            // Example: with TypeIndex values {1, 2, 4} the loop passes 1 and 2 and returns 3; an
            // empty list returns 1.
            var usedNumbers = new HashSet<int>(componentSets.Select(cs => cs.TypeIndex));
            int candidate = 1;
            while (usedNumbers.Contains(candidate))
            {
                candidate++;
            }
            return candidate;
        }

        /// <summary>
        /// Gets a unique name by adding a number in parentheses if the provided name already exists in the list.
        /// </summary>
        /// <param name="name">The base name to check and modify for uniqueness.</param>
        /// <returns>A unique name based off of the provided name.</returns>
        public string GetUniqueName(string name)
        {
            var existingNames = new HashSet<string>();
            foreach (IComponentSet<Component> componentSet in Items)
            {
                existingNames.Add(componentSet.Name);
            }

            // Only the base name gets a counter appended; for "Set" when "Set" and "Set (1)" exist
            // the result is "Set (2)". The check is case-sensitive and covers sets of every kind.
            string newName = name;
            int counter = 1;
            while (existingNames.Contains(newName))
            {
                newName = $"{name} ({counter})";
                counter++;
            }
            return newName;
        }
    }
}
