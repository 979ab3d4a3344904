/*
 * Renames or removes components of one custom component set in the JSON and tab-separated files of
 * the custom fluids directory, then updates live calculators. The constructor maps old names to
 * new ones, with null meaning removal, and keeps rewritten file text in savedMixtures without
 * writing. Apply writes those files and updates sets, mixtures and tuning components of every
 * calculator registered through Register. IdealGergTerm reads and writes straight through to a
 * shared parameter list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using ThermoFAST.PureFluid;
using ThermoFAST.Serialization;

namespace ThermoFAST;

/// <summary>Renames editable component-set references in custom JSON and TSV data.</summary>
public sealed class CustomComponentSetChanges
{
    /// <summary>
    /// Weak references let calculators be collected; dead entries are pruned on each Register and
    /// skipped in Apply.
    /// </summary>
    private static readonly List<WeakReference<TFCalculator>> calculators = new List<WeakReference<TFCalculator>>();
    private readonly Dictionary<string, string> savedMixtures = new Dictionary<string, string>();
    private readonly CustomComponentSet componentSet; private readonly string originalName;
    private readonly Dictionary<string, string> names;
    internal static void Register(TFCalculator calculator)
    {
        lock (calculators) { calculators.RemoveAll(reference => !reference.TryGetTarget(out _)); calculators.Add(new WeakReference<TFCalculator>(calculator)); }
    }
    public CustomComponentSetChanges(CustomComponentSet componentSet, string newSetName, IDictionary<Component, string> componentNames)
    {
        this.componentSet = componentSet; originalName = componentSet.Name;
        // Keys compare ignoring case; ToDictionary throws when two component names differ only in
        // case.
        names = componentNames.ToDictionary(pair => pair.Key.Name, pair => pair.Value, StringComparer.OrdinalIgnoreCase);
        // Nothing is prepared when the set name and every component name stay exactly equal; the
        // ordinal comparison makes a change of case alone count as a rename.
        if (newSetName == originalName && names.All(pair => pair.Key == pair.Value)) return;
        if (!Directory.Exists(TFCalculator.CustomFluidsDirectory)) return;
        foreach (var path in Directory.EnumerateFiles(TFCalculator.CustomFluidsDirectory))
        {
            var extension = Path.GetExtension(path);
            if (extension.Equals(".json", StringComparison.OrdinalIgnoreCase)) PrepareJson(path, newSetName);
            else if (extension.Equals(".txt", StringComparison.OrdinalIgnoreCase)) PrepareTsv(path, newSetName);
        }
    }

    private void PrepareJson(string path, string newSetName)
    {
        // Anything other than a JSON object with a components array is left alone; property names
        // match ignoring case.
        if (JsonNode.Parse(File.ReadAllText(path)) is not JsonObject root || root[PropertyName(root, "components")] is not JsonArray collection) return;
        var aliases = new Dictionary<string, string>(); var changed = false;
        foreach (JsonNode node in collection.ToArray())
        {
            var setKey = PropertyName(node, "componentSet"); var nameKey = PropertyName(node, "name");
            if ((string)node[setKey] != originalName || !names.TryGetValue((string)node[nameKey], out string newName)) continue;
            var oldName = (string)node[nameKey]; var oldAlias = (string)node[PropertyName(node, "alias")]; var defaultAlias = string.IsNullOrWhiteSpace(oldAlias);
            // A blank alias stands for the name the edited set finds for the old name; such
            // references follow the new name, while an explicit alias stays unchanged.
            if (defaultAlias) oldAlias = componentSet.FromName(oldName).Name;
            if (newName == null) { aliases[oldAlias] = null; collection.Remove(node); }
            else { aliases[oldAlias] = defaultAlias ? newName : oldAlias; node[nameKey] = newName; node[setKey] = newSetName; }
            changed |= newName != oldName || newSetName != originalName || aliases[oldAlias] != oldAlias;
        }
        if (!changed) return;
        // Pair entries are mapped through aliases on both sides: with A renamed to B and C
        // removed, pair (A, D) becomes (B, D) and pair (C, D) is dropped.
        foreach (var section in new[] { "cubicBipVleOverrides", "cubicBipSfeOverrides", "cpaBipOverrides", "qccBipKOverrides", "qccBipLOverrides", "ecsViscFOverrides", "ecsViscHOverrides", "ecsTcndFOverrides", "ecsTcndHOverrides", "helmholtzBinaryOverrides" })
            if (root[PropertyName(root, section)] is JsonArray pairs)
                foreach (JsonNode node in pairs.ToArray())
                {
                    var component1Key = PropertyName(node, "component1"); var component2Key = PropertyName(node, "component2");
                    string component1 = (string)node[component1Key], component2 = (string)node[component2Key];
                    if (aliases.TryGetValue(component1, out string renamed)) component1 = renamed;
                    if (aliases.TryGetValue(component2, out string renamed2)) component2 = renamed2;
                    if (component1 == null || component2 == null) pairs.Remove(node);
                    else { node[component1Key] = component1; node[component2Key] = component2; }
                }
        if (root[PropertyName(root, "idealHeatCapacityOverrides")] is JsonObject overrides)
        {
            // All old alias keys are removed before any renamed key is added, so swapping A and B
            // does not overwrite an entry before it moves.
            var old = overrides.ToArray();
            foreach (string name in aliases.Keys) overrides.Remove(name);
            foreach (var item in old) { if (aliases.TryGetValue(item.Key, out var renamed) && renamed != null) overrides[renamed] = item.Value; }
        }
        savedMixtures[path] = root.ToJsonString(JsonHelpers.DefaultOptions) + Environment.NewLine;
    }

    /// <summary>
    /// Returns the key as spelled in the object when one matches ignoring case, so writes reuse
    /// that spelling; otherwise the requested name. A non-object node makes the cast throw.
    /// </summary>
    private static string PropertyName(JsonNode node, string name) => ((JsonObject)node).Select(pair => pair.Key).FirstOrDefault(key => string.Equals(key, name, StringComparison.OrdinalIgnoreCase)) ?? name;

    private void PrepareTsv(string path, string newSetName)
    {
        var lines = File.ReadAllLines(path).ToList(); var changed = false;
        // Walking backwards keeps unvisited indices valid when a row is removed; stopping above
        // index 0 leaves the first line untouched.
        for (int i = lines.Count - 1; i > 0; i--)
        {
            var values = lines[i].Split('\t');
            if (values.Length == 4 && values[3] == originalName && names.TryGetValue(values[0], out string newName))
            {
                changed |= values[0] != newName || values[3] != newSetName;
                if (newName == null) lines.RemoveAt(i);
                else
                {
                    values[0] = newName; values[3] = newSetName; lines[i] = string.Join("\t", values);
                }
            }
        }
        if (changed) savedMixtures[path] = string.Join(Environment.NewLine, lines) + Environment.NewLine;
    }
    /// <summary>Writes the prepared file changes and updates the component sets and mixtures of all registered calculators.</summary>
    public void Apply(TFCalculator owner, IDictionary<Component, Component> replacements)
    {
        foreach (var pair in savedMixtures)
        {
            // Writing to a uniquely named temporary file and swapping it in with File.Replace
            // leaves the existing file intact if the write fails; the finally removes any
            // leftover.
            var temporaryPath = pair.Key + "." + Guid.NewGuid().ToString("N") + ".tmp";
            try { File.WriteAllText(temporaryPath, pair.Value); File.Replace(temporaryPath, pair.Key, null, true); }
            finally { if (File.Exists(temporaryPath)) File.Delete(temporaryPath); }
        }
        List<TFCalculator> targets;
        // Live calculators are copied under the lock and updated outside it.
        lock (calculators) targets = calculators.Select(reference => { reference.TryGetTarget(out var calculator); return calculator; }).Where(calculator => calculator != null).ToList();
        foreach (var target in targets)
        {
            // Copied per calculator because mappings for its own component instances are added
            // below.
            var perWindow = new Dictionary<Component, Component>(replacements);
            var windowSet = target.ComponentSets.FromName(originalName);
            // A calculator sharing the edited instance only needs the set renamed; on desktop
            // hosts, a different instance under the old name is replaced by the edited set.
            if (ReferenceEquals(windowSet, componentSet)) target.ComponentSets.Rename(componentSet, componentSet.Name);
            else if (owner.Host == TFCalculator.HostApplication.Desktop && target.Host == TFCalculator.HostApplication.Desktop && windowSet is CustomComponentSet customSet && !ReferenceEquals(customSet, componentSet))
            {
                // Each of its components maps to the edited set's component with the new name, or
                // to null when removed.
                foreach (var component in customSet.Items)
                    if (names.TryGetValue(component.Name, out string renamed)) perWindow[component] = renamed == null ? null : componentSet.FromName(renamed);
                target.ComponentSets.Remove(customSet); target.ComponentSets.Add(componentSet);
            }
            var changed = target.UserMixture.ReplaceCustomComponents(perWindow);
            if (target.TuningCalculator.Component1 != null && perWindow.TryGetValue(target.TuningCalculator.Component1, out var updated1)) target.TuningCalculator.Component1 = updated1;
            if (target.TuningCalculator.Component2 != null && perWindow.TryGetValue(target.TuningCalculator.Component2, out var updated2)) target.TuningCalculator.Component2 = updated2;
            // The selected set switches only when it was the set found by the old name, under the
            // same sharing or desktop condition.
            if (windowSet != null && ReferenceEquals(target.ComponentSet, windowSet) && (ReferenceEquals(windowSet, componentSet) || (owner.Host == TFCalculator.HostApplication.Desktop && target.Host == TFCalculator.HostApplication.Desktop))) target.ComponentSet = componentSet;
            if (!changed) continue;
            target.UpdateSelectedComponentsFromUserMixture(); target.RefreshUserMixtureState();
            if (target.UserMixture.Count == 0) target.UserMixture.PopulateComponentTables();
        }
        // The owner is refreshed even when unregistered or unchanged.
        owner.RefreshUserMixtureState();
    }
}

/// <summary>Editable ideal-gas overrides for one custom fluid.</summary>
public sealed class IdealHeatCapacityOverride
{ public int? Model { get; set; } public double[] Polynomial { get; set; } public double[] Reference { get; set; } public double[] Gerg { get; set; } }
/// <summary>One named scalar ideal-gas parameter.</summary>
public sealed class IdealHeatCapacityValue { public string Parameter { get; set; } public double Value { get; set; } }
/// <summary>One Planck-Einstein or log-sine term; Planck-Einstein terms have a temperature exponent.</summary>
public sealed class IdealReferenceTerm : INotifyPropertyChanged { private int index; public int Index { get => index; set { if (index == value) return; index = value; DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Index)))); } } public IdealReferenceTermType Type { get; set; } public double Coefficient { get; set; } public double Exponent { get; set; } public event PropertyChangedEventHandler PropertyChanged; }
/// <summary>Live view of one GERG term in a list of ideal-gas parameters.</summary>
public sealed class IdealGergTerm
{ private readonly ObservableCollection<IdealHeatCapacityValue> parameters; public int Index { get; } public bool HasExponent => Index > 2; public double Coefficient { get => parameters[Index + 2].Value; set => parameters[Index + 2].Value = value; } public double? Exponent { get => HasExponent ? parameters[Index + 9].Value : (double?)null; set { if (HasExponent && value.HasValue) parameters[Index + 9].Value = value.Value; } } public IdealGergTerm(int index, ObservableCollection<IdealHeatCapacityValue> values) { Index = index; parameters = values; } }
