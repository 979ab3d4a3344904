/*
 * Stores the cubic-model binary interaction parameters, a VLE value and an SFE value, for each
 * pair of mixture components. The parameters can be held in three forms. CubicBipLookup rebuilds a
 * pair table from the DLL feed BIPs. For pairs of custom components that share a component set, it
 * uses that set's own values instead. CubicBipSet holds the editable rows, expands them into a
 * symmetric array, and copies them to and from tab-separated clipboard text. The DLL array, the
 * lookup rows and the set rows all rely on the same pair order of calculator.UserMixture: (0,1),
 * (0,2), …, (1,2), ….
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;

namespace ThermoFAST.Mixture
{
    /// <summary>
    /// One pair of components with its two parameters. Component1 and Component2 stay in the order
    /// given, and equality depends on that order.
    /// </summary>
    public class CubicBip : INotifyPropertyChanged
    {
        private double _vle;
        private double _sfe;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Both are nullable, but Equals and the pair-key building in CubicBipSet call members on
        /// them, so every row needs both components set.
        /// </summary>
        public PureFluid.Component? Component1 { get; set; }
        public PureFluid.Component? Component2 { get; set; }

        public double Vle
        {
            get { return _vle; }
            // The setter raises PropertyChanged on every assignment, even when the value is
            // unchanged, so a bound grid refreshes after SetAll or a paste.
            set
            {
                _vle = value;
                OnPropertyChanged(nameof(Vle));
            }
        }
        public double Sfe
        {
            get { return _sfe; }
            set
            {
                _sfe = value;
                OnPropertyChanged(nameof(Sfe));
            }
        }

        /// <summary>
        /// Assigns through the properties, so change events are raised, but no handler can be
        /// attached yet during construction.
        /// </summary>
        public CubicBip(PureFluid.Component comp1, PureFluid.Component comp2, double vle, double sfe)
        {
            this.Component1 = comp1;
            this.Component2 = comp2;
            this.Vle = vle;
            this.Sfe = sfe;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is CubicBip))
            {
                return false;
            }
            CubicBip other = (CubicBip)obj;
            // (A, B) and (B, A) with equal values are not equal. The doubles are compared with ==,
            // so two rows that both hold NaN never compare equal.
            return Component1.Equals(other.Component1) && Component2.Equals(other.Component2) && Vle == other.Vle && Sfe == other.Sfe;
        }

        public override int GetHashCode()
        {
            // Built from the same four values that Equals compares, so equal rows hash alike.
            // Because Vle and Sfe are settable, the hash changes whenever either one is edited.
            return (Component1, Component2, Vle, Sfe).GetHashCode();
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// Editable rows shown to the user. ToDllArray assumes the rows follow the pair order of
    /// calculator.UserMixture.
    /// </summary>
    public class CubicBipSet
    {
        private readonly TFCalculator calculator;
        public ObservableCollection<CubicBip> Items { get; } = new ObservableCollection<CubicBip>();

        public CubicBipSet(TFCalculator calculator)
        {
            this.calculator = calculator;
        }

        /// <summary>
        /// Packs the rows into a zero-filled [4, size, size] array. Each pair is written to both
        /// (j, i) and (i, j), so the matrix is symmetric. Only plane 0 (VLE) and plane 1 (SFE) are
        /// written; planes 2 and 3 and the diagonal stay zero. Example with three components:
        /// Items[0] goes to (0,1) and (1,0), Items[1] to (0,2) and (2,0), Items[2] to (1,2) and
        /// (2,1). Items needs at least n(n-1)/2 rows, and n must not exceed size.
        /// </summary>
        public double[,,] ToDllArray(int size = 50)
        {
            double[,,] array = new double[4, size, size];

            int n = calculator.UserMixture.Count;
            int index = 0;

            for (int j = 0; j < n - 1; j++)
            {
                for (int i = j + 1; i < n; i++)
                {
                    array[0, j, i] = array[0, i, j] = Items[index].Vle;
                    array[1, j, i] = array[1, i, j] = Items[index].Sfe;
                    index++;
                }
            }

            return array;
        }

        public void Clear()
        {
            Items.Clear();
        }

        public void Add(CubicBip bip)
        {
            Items.Add(bip);
        }

        public override string ToString()
        {
            // The header has the four tab-separated columns that TryUpdateFromString expects, so
            // copied text can be pasted back.
            string repr = "Component 1\tComponent 2\tBIP (VLE)\tBIP (SFE)";

            foreach (CubicBip bip in Items)
            {
                // Each row begins with a newline, so the text has no trailing line break.
                repr += $"\n{bip.Component1}\t{bip.Component2}\t{Validation.FormatDouble(bip.Vle)}\t{Validation.FormatDouble(bip.Sfe)}";
            }

            return repr;
        }

        /// <summary>
        /// Applies pasted tab-separated text to the existing rows in one all-or-nothing pass. Each
        /// data row is checked and parsed into parsedValues, then every existing pair must be
        /// present, and only after that are values written. On the first error it returns false
        /// with a message and no row changed. A row may name its pair in either order and in any
        /// letter case.
        /// </summary>
        public bool TryUpdateFromString(string data, out string? errorMessage)
        {
            errorMessage = null;

            if (string.IsNullOrWhiteSpace(data))
            {
                errorMessage = "Clipboard is empty.";
                return false;
            }

            // Blank lines are dropped, so a trailing newline or empty lines between rows are not
            // counted as rows.
            string[] lines = data.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length < 2)
            {
                errorMessage = "Clipboard data does not contain any binary interaction parameters.";
                return false;
            }

            // lines[0] is treated as the header. Only its column count is checked, not its text.
            if (lines[0].Split('\t').Length != 4)
            {
                errorMessage = "Clipboard data has an unexpected number of columns.";
                return false;
            }

            // Maps each mixture name, ignoring case, to its fluid component. ToDictionary throws
            // if two mixture names differ only in case.
            var componentLookup = calculator.UserMixture.Items.ToDictionary(component => component.Name, component => component.FluidComponent, StringComparer.OrdinalIgnoreCase);
            // Keys the existing rows by an order-free pair key, so a pasted "B / A" row finds the
            // row stored as A, B.
            var existingRows = Items.ToDictionary(bip => CreatePairKey(bip.Component1.Name, bip.Component2.Name), bip => bip, StringComparer.OrdinalIgnoreCase);
            var parsedValues = new Dictionary<string, (double Vle, double Sfe)>(StringComparer.OrdinalIgnoreCase);

            // Starts at 1 to skip the header.
            for (int i = 1; i < lines.Length; i++)
            {
                string[] columns = lines[i].Split('\t');
                if (columns.Length != 4)
                {
                    errorMessage = "Clipboard data has an unexpected number of columns.";
                    return false;
                }

                string component1Name = columns[0].Trim();
                string component2Name = columns[1].Trim();

                if (string.IsNullOrEmpty(component1Name) || string.IsNullOrEmpty(component2Name))
                {
                    errorMessage = "Clipboard data is missing component names.";
                    return false;
                }

                if (!componentLookup.TryGetValue(component1Name, out var component1))
                {
                    errorMessage = $"Component \"{component1Name}\" is not part of the current mixture.";
                    return false;
                }

                if (!componentLookup.TryGetValue(component2Name, out var component2))
                {
                    errorMessage = $"Component \"{component2Name}\" is not part of the current mixture.";
                    return false;
                }

                // Rejects a row that names one component twice, including two spellings that
                // differ only in case, because both resolve to the same entry.
                if (component1 == component2)
                {
                    errorMessage = "Clipboard data must specify two different components for each binary interaction parameter row.";
                    return false;
                }

                // Built from the stored names rather than the pasted text, so extra spaces in the
                // paste do not change the key.
                string key = CreatePairKey(component1.Name, component2.Name);

                if (!existingRows.ContainsKey(key))
                {
                    errorMessage = $"Component pair \"{component1Name}\" / \"{component2Name}\" is not present in the current mixture.";
                    return false;
                }

                // A pair given twice, in the same or reversed order, is rejected instead of
                // letting the later row win.
                if (parsedValues.ContainsKey(key))
                {
                    errorMessage = $"Component pair \"{component1Name}\" / \"{component2Name}\" appears multiple times in the clipboard data.";
                    return false;
                }

                // A blank or "-" cell is accepted and becomes NaN.
                if (!TryParseClipboardDouble(columns[2], out double vle, component1Name, component2Name, "BIP (VLE)", out errorMessage))
                {
                    return false;
                }

                if (!TryParseClipboardDouble(columns[3], out double sfe, component1Name, component2Name, "BIP (SFE)", out errorMessage))
                {
                    return false;
                }

                parsedValues[key] = (vle, sfe);
            }

            // Every existing pair must appear in the paste. All pairs are checked before any
            // value is written.
            foreach (var kvp in existingRows)
            {
                if (!parsedValues.ContainsKey(kvp.Key))
                {
                    errorMessage = $"Clipboard data is missing binary interaction parameters for component pair \"{kvp.Value.Component1.Name}\" / \"{kvp.Value.Component2.Name}\".";
                    return false;
                }
            }

            // Writes through the setters, so each row raises one PropertyChanged per value.
            foreach (var kvp in existingRows)
            {
                var pair = parsedValues[kvp.Key];
                kvp.Value.Vle = pair.Vle;
                kvp.Value.Sfe = pair.Sfe;
            }

            return true;
        }

        /// <summary>
        /// Blank or "-" gives NaN and succeeds. Any other text must parse with NumberStyles.Float
        /// under the invariant culture, so "0.012" and "1e-3" pass but "0,012" fails. The error
        /// message names the column and the pair as pasted.
        /// </summary>
        private static bool TryParseClipboardDouble(string text, out double value, string component1, string component2, string columnName, out string? errorMessage)
        {
            var trimmed = text.Trim();

            if (string.IsNullOrEmpty(trimmed) || trimmed == "-")
            {
                value = double.NaN;
                errorMessage = null;
                return true;
            }

            if (double.TryParse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                errorMessage = null;
                return true;
            }

            errorMessage = $"Value \"{trimmed}\" for column \"{columnName}\" and component pair \"{component1}\" / \"{component2}\" could not be parsed.";
            return false;
        }

        /// <summary>
        /// Returns the same key for both orders by trimming the names and placing them in ordinal,
        /// case-insensitive order. Example: ("Methane", "Ethane") compares greater than zero, so
        /// the names swap and the key is "Ethane|Methane". ("Ethane", "Methane") gives the same
        /// key.
        /// </summary>
        private static string CreatePairKey(string component1, string component2)
        {
            var first = component1.Trim();
            var second = component2.Trim();

            if (string.Compare(first, second, StringComparison.OrdinalIgnoreCase) > 0)
            {
                var temp = first;
                first = second;
                second = temp;
            }

            return $"{first}|{second}";
        }

        /// <summary>
        /// Puts one value into both VLE and SFE of every row, and each assignment raises its change
        /// event.
        /// </summary>
        public void SetAll(double value)
        {
            foreach (CubicBip bip in Items)
            {
                bip.Vle = bip.Sfe = value;
            }
        }
    }

    /// <summary>
    /// Pair table filled from the DLL. Queries accept either component order, so callers need not
    /// know which way a pair was stored.
    /// </summary>
    public class CubicBipLookup
    {
        private readonly TFCalculator calculator;
        /// <summary>
        /// Keyed by the ordered tuple (Component1, Component2), so (A, B) and (B, A) are separate
        /// keys.
        /// </summary>
        private readonly Dictionary<(PureFluid.Component, PureFluid.Component), CubicBip> bipLookup = new();
        /// <summary>
        /// Every component named in an added row, which feeds the Components list.
        /// </summary>
        private readonly HashSet<PureFluid.Component> componentLookup = new();
        /// <summary>
        /// Returns a new list on each access. Its order follows the hash set, not the mixture.
        /// </summary>
        public List<PureFluid.Component> Components => componentLookup.ToList();

        public CubicBipLookup(TFCalculator calculator)
        {
            this.calculator = calculator;
        }

        public void Clear()
        {
            bipLookup.Clear();
            componentLookup.Clear();
        }

        /// <summary>
        /// Drops every pair that involves the component, then the component itself.
        /// </summary>
        public void Remove(PureFluid.Component component)
        {
            // Loops over a copied key list, because removing from a Dictionary while enumerating
            // it throws.
            foreach (var key in bipLookup.Keys.ToList())
            {
                var (comp1, comp2) = key;
                if (comp1 == component || comp2 == component)
                {
                    bipLookup.Remove(key);
                }
            }

            componentLookup.Remove(component);
        }

        /// <summary>
        /// Replaces a row with the same ordered pair. A row stored with the pair reversed is kept
        /// as a separate entry.
        /// </summary>
        public void Add(CubicBip row)
        {
            bipLookup[(row.Component1, row.Component2)] = row;
            componentLookup.Add(row.Component1);
            componentLookup.Add(row.Component2);
        }

        /// <summary>
        /// Returns a snapshot, so later changes to the table do not affect the list the caller
        /// holds.
        /// </summary>
        public IEnumerable<CubicBip> GetAll()
        {
            return bipLookup.Values.ToList();
        }

        public bool ContainsBip(PureFluid.Component comp1, PureFluid.Component comp2)
        {
            return (bipLookup.ContainsKey((comp1, comp2)) ||
                bipLookup.ContainsKey((comp2, comp1)));
        }

        /// <summary>
        /// Tries the given order first, then the reverse. Returns null when neither order is
        /// stored.
        /// </summary>
        public CubicBip GetBip(PureFluid.Component comp1, PureFluid.Component comp2)
        {
            if (bipLookup.ContainsKey((comp1, comp2)))
            {
                return bipLookup[(comp1, comp2)];
            }
            if (bipLookup.ContainsKey((comp2, comp1)))
            {
                return bipLookup[(comp2, comp1)];
            }

            return null;
        }

        // Loads all BIPs from the DLL, overridden by custom component BIPs where available.
        public void LoadFromDll()
        {
            // Because the lookup is cleared first, a failed DLL call leaves it empty rather than
            // holding the previous pairs.
            Clear();

            int n = calculator.UserMixture.Count;
            // This method reads the returned array as [parameter, row, column]: plane 0 as VLE,
            // plane 1 as SFE, and only cells where row > column.
            if (!Dll.Wrapper.GetFeedBips(n, out _, out double[,,] dllBips, calculator.Messages))
            {
                return;
            }

            // Loads the DLL BIPs, and checks for valid custom component BIPs.
            for (int j = 0; j < n; j++)
            {
                // Only custom components can carry override values, so any other component at
                // position j is skipped.
                if (calculator.UserMixture.Items[j].FluidComponent is not PureFluid.CustomComponent comp1)
                {
                    continue;
                }

                for (int i = j + 1; i < n; i++)
                {
                    if (calculator.UserMixture.Items[i].FluidComponent is not PureFluid.CustomComponent comp2)
                    {
                        continue;
                    }

                    // Only look-up combination of BIPs when component set is identical.
                    if (comp1.ComponentSet != comp2.ComponentSet)
                    {
                        continue;
                    }

                    // The cast relies on a custom component's ComponentSet being a
                    // CustomComponentSet. That set's lookup answers in either pair order.
                    var lookup = ((PureFluid.CustomComponentSet)comp1.ComponentSet).CubicBipLookup;
                    if (lookup.ContainsBip(comp1, comp2))
                    {
                        CubicBip bip = lookup.GetBip(comp1, comp2);
                        // Writes into cell (i, j) with i > j, the same cell the loop below reads,
                        // so the override replaces the DLL value for this pair.
                        dllBips[0, i, j] = bip.Vle;
                        dllBips[1, i, j] = bip.Sfe;
                    }
                }
            }

            // Creates all the necessary BIPs.
            for (int i = 0; i < n - 1; i++)
            {
                // Creates one row per pair in the order (0,1), (0,2), …, (1,2), …, which matches
                // the row order ToDllArray expects. Example with three components: rows (0,1),
                // (0,2) and (1,2) read dllBips at (1,0), (2,0) and (2,1).
                for (int j = i + 1; j < n; j++)
                {
                    Add(new CubicBip(calculator.UserMixture.Items[i].FluidComponent, calculator.UserMixture.Items[j].FluidComponent, dllBips[0, j, i], dllBips[1, j, i]));
                }
            }
        }

        /// <summary>
        /// Uses the same header as CubicBipSet, but rows show the component Name with default
        /// double formatting, in the dictionary's enumeration order.
        /// </summary>
        public override string ToString()
        {
            string repr = "Component 1\tComponent 2\tBIP (VLE)\tBIP (SFE)";

            foreach (CubicBip bip in bipLookup.Values)
            {
                repr += $"\n{bip.Component1.Name}\t{bip.Component2.Name}\t{bip.Vle}\t{bip.Sfe}";
            }

            return repr;
        }
    }
}
