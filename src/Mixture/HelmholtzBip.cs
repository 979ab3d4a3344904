/*
 * Stores four Helmholtz-model interaction parameters, beta_v, gamma_v, beta_t and gamma_t, for
 * each pair of mixture components. HelmholtzBipLookup rebuilds its pair table from the DLL feed
 * BIPs. It takes all four values from the lower triangle of the returned array and applies no
 * per-set overrides. HelmholtzBipSet holds the editable rows and expands them into a symmetric
 * four-plane array. It also copies them to and from six-column tab-separated clipboard text,
 * validating the paste in full before writing anything. The pair order (0,1), (0,2), …, (1,2), …
 * of calculator.UserMixture links the DLL array, the lookup rows and the set rows.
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
    /// One ordered pair of components with four parameters. Equality compares both components in
    /// order and all four values.
    /// </summary>
    public class HelmholtzBip : INotifyPropertyChanged
    {
        private double _betav;
        private double _gammav;
        private double _betat;
        private double _gammat;

        public event PropertyChangedEventHandler PropertyChanged;

        public PureFluid.Component? Component1 { get; set; }
        public PureFluid.Component? Component2 { get; set; }

        public double BetaV
        {
            get { return _betav; }
            // Raises PropertyChanged on each assignment, including one that leaves the value
            // unchanged; the other three setters behave the same way.
            set
            {
                _betav = value;
                OnPropertyChanged(nameof(BetaV));
            }
        }
        public double GammaV
        {
            get { return _gammav; }
            set
            {
                _gammav = value;
                OnPropertyChanged(nameof(GammaV));
            }
        }
        public double BetaT
        {
            get { return _betat; }
            set
            {
                _betat = value;
                OnPropertyChanged(nameof(BetaT));
            }
        }
        public double GammaT
        {
            get { return _gammat; }
            set
            {
                _gammat = value;
                OnPropertyChanged(nameof(GammaT));
            }
        }

        /// <summary>
        /// Assigns through the properties, so four change events are raised, but no handler can be
        /// attached yet during construction.
        /// </summary>
        public HelmholtzBip(PureFluid.Component comp1, PureFluid.Component comp2, double betav, double gammav, double betat, double gammat)
        {
            this.Component1 = comp1;
            this.Component2 = comp2;
            this.BetaV = betav;
            this.GammaV = gammav;
            this.BetaT = betat;
            this.GammaT = gammat;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is HelmholtzBip))
            {
                return false;
            }
            HelmholtzBip other = (HelmholtzBip)obj;
            // Order-sensitive, so (A, B) and (B, A) differ. The values are compared with ==, so a
            // row holding NaN in any parameter never equals another row.
            return Component1.Equals(other.Component1) && Component2.Equals(other.Component2) && BetaV == other.BetaV && GammaV == other.GammaV && BetaT == other.BetaT && GammaT == other.GammaT;
        }

        public override int GetHashCode()
        {
            // Hashes the same six values that Equals compares. Because the four parameters are
            // settable, editing any of them changes the hash.
            return (Component1, Component2, BetaV, GammaV, BetaT, GammaT).GetHashCode();
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// Editable rows for the Helmholtz parameters. They must follow the mixture's pair order for
    /// ToDllArray to place values in the right cells.
    /// </summary>
    public class HelmholtzBipSet
    {
        private readonly TFCalculator calculator;
        public ObservableCollection<HelmholtzBip> Items { get; } = new ObservableCollection<HelmholtzBip>();

        public HelmholtzBipSet(TFCalculator calculator)
        {
            this.calculator = calculator;
        }

        /// <summary>
        /// Fills all four planes of a zero-filled [4, size, size] array. Each pair goes to both (j,
        /// i) and (i, j), and the diagonal stays zero. Example with three components: Items[1] is
        /// the pair (0,2), so its BetaV lands in [0,0,2] and [0,2,0], and its GammaT in [3,0,2] and
        /// [3,2,0]. Items needs at least n(n-1)/2 rows, and n must not exceed size.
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
                    array[0, j, i] = array[0, i, j] = Items[index].BetaV;
                    array[1, j, i] = array[1, i, j] = Items[index].GammaV;
                    array[2, j, i] = array[2, i, j] = Items[index].BetaT;
                    array[3, j, i] = array[3, i, j] = Items[index].GammaT;
                    index++;
                }
            }

            return array;
        }

        public void Clear()
        {
            Items.Clear();
        }

        public void Add(HelmholtzBip bip)
        {
            Items.Add(bip);
        }

        public override string ToString()
        {
            // The six header columns match what TryUpdateFromString checks, so copied text can be
            // pasted back.
            string repr = "Component 1\tComponent 2\tbeta_v\tgamma_v\tbeta_t\tgamma_t";

            foreach (HelmholtzBip bip in Items)
            {
                repr += $"\n{bip.Component1}\t{bip.Component2}\t{Validation.FormatDouble(bip.BetaV)}\t{Validation.FormatDouble(bip.GammaV)}\t{Validation.FormatDouble(bip.BetaT)}\t{Validation.FormatDouble(bip.GammaT)}";
            }

            return repr;
        }

        /// <summary>
        /// Validates every pasted row and requires every existing pair before any parameter is
        /// written. A false return therefore means no row changed, and errorMessage says why. Pairs
        /// may be given in either order and in any letter case.
        /// </summary>
        public bool TryUpdateFromString(string data, out string? errorMessage)
        {
            errorMessage = null;

            if (string.IsNullOrWhiteSpace(data))
            {
                errorMessage = "Clipboard is empty.";
                return false;
            }

            // Splitting on all three line-ending styles and dropping empty entries lets pasted
            // text come from different sources and ignores blank lines.
            string[] lines = data.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length < 2)
            {
                errorMessage = "Clipboard data does not contain any binary interaction parameters.";
                return false;
            }

            // Only the header's column count is checked; the header text itself is ignored.
            if (lines[0].Split('\t').Length != 6)
            {
                errorMessage = "Clipboard data has an unexpected number of columns.";
                return false;
            }

            // ToDictionary throws if two mixture component names differ only in case.
            var componentLookup = calculator.UserMixture.Items.ToDictionary(component => component.Name, component => component.FluidComponent, StringComparer.OrdinalIgnoreCase);

            var existingRows = Items.ToDictionary(bip => CreatePairKey(bip.Component1!.Name, bip.Component2!.Name), bip => bip, StringComparer.OrdinalIgnoreCase);
            var parsedValues = new Dictionary<string, (double BetaV, double GammaV, double BetaT, double GammaT)>(StringComparer.OrdinalIgnoreCase);

            // Index 0 is the header, so data starts at 1.
            for (int i = 1; i < lines.Length; i++)
            {
                string[] columns = lines[i].Split('\t');
                if (columns.Length != 6)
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

                // Both names can resolve to one component, for example the same name written in
                // two letter cases.
                if (component1 == component2)
                {
                    errorMessage = "Clipboard data must specify two different components for each binary interaction parameter row.";
                    return false;
                }

                // The key is built from the stored names, so it matches the keys in existingRows
                // regardless of the pasted spacing or case.
                string key = CreatePairKey(component1.Name, component2.Name);

                if (!existingRows.ContainsKey(key))
                {
                    errorMessage = $"Component pair \"{component1Name}\" / \"{component2Name}\" is not present in the current mixture.";
                    return false;
                }

                // Rejects a repeated pair, whether it is repeated in the same or reversed order.
                if (parsedValues.ContainsKey(key))
                {
                    errorMessage = $"Component pair \"{component1Name}\" / \"{component2Name}\" appears multiple times in the clipboard data.";
                    return false;
                }

                // Each of the four cells accepts blank or "-" as NaN. The first cell that fails to
                // parse stops the whole paste.
                if (!TryParseClipboardDouble(columns[2], out double betaV, component1Name, component2Name, "beta_v", out errorMessage))
                {
                    return false;
                }

                if (!TryParseClipboardDouble(columns[3], out double gammaV, component1Name, component2Name, "gamma_v", out errorMessage))
                {
                    return false;
                }

                if (!TryParseClipboardDouble(columns[4], out double betaT, component1Name, component2Name, "beta_t", out errorMessage))
                {
                    return false;
                }

                if (!TryParseClipboardDouble(columns[5], out double gammaT, component1Name, component2Name, "gamma_t", out errorMessage))
                {
                    return false;
                }

                parsedValues[key] = (betaV, gammaV, betaT, gammaT);
            }

            // Every existing pair must appear in the paste. All pairs are checked before any
            // value is written.
            foreach (var kvp in existingRows)
            {
                if (!parsedValues.ContainsKey(kvp.Key))
                {
                    errorMessage = $"Clipboard data is missing binary interaction parameters for component pair \"{kvp.Value.Component1!.Name}\" / \"{kvp.Value.Component2!.Name}\".";
                    return false;
                }
            }

            // Runs only after every check has passed. Each setter raises its own change event.
            foreach (var kvp in existingRows)
            {
                var values = parsedValues[kvp.Key];
                kvp.Value.BetaV = values.BetaV;
                kvp.Value.GammaV = values.GammaV;
                kvp.Value.BetaT = values.BetaT;
                kvp.Value.GammaT = values.GammaT;
            }

            return true;
        }

        /// <summary>
        /// Blank or "-" gives NaN and succeeds. Any other text must parse with NumberStyles.Float
        /// under the invariant culture, so "1e-3" passes but a comma decimal such as "0,5" fails.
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
        /// Trims both names and puts them in ordinal, case-insensitive order, so both orders of a
        /// pair give the same key. Example: ("Nitrogen", "Argon") swaps to "Argon|Nitrogen".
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
        /// Sets all four parameters of every row to one value.
        /// </summary>
        public void SetAll(double value)
        {
            foreach (HelmholtzBip bip in Items)
            {
                bip.BetaV = bip.GammaV = bip.BetaT = bip.GammaT = value;
            }
        }
    }

    /// <summary>
    /// Pair table filled from the DLL. ContainsBip and GetBip accept either component order.
    /// </summary>
    public class HelmholtzBipLookup
    {
        private readonly TFCalculator calculator;
        /// <summary>
        /// Keyed by the ordered tuple (Component1, Component2), so a reversed pair is a different
        /// key.
        /// </summary>
        private readonly Dictionary<(PureFluid.Component, PureFluid.Component), HelmholtzBip> bipLookup = new();
        private readonly HashSet<PureFluid.Component> componentLookup = new();
        public List<PureFluid.Component> Components => componentLookup.ToList();

        public HelmholtzBipLookup(TFCalculator calculator)
        {
            this.calculator = calculator;
        }

        /// <summary>
        /// Only the pair table is emptied; componentLookup keeps its entries.
        /// </summary>
        public void Clear()
        {
            bipLookup.Clear();
        }

        /// <summary>
        /// Drops every pair that involves the component, then removes the component from
        /// componentLookup.
        /// </summary>
        public void Remove(PureFluid.Component component)
        {
            // Loops over a copied key list, because a Dictionary cannot be modified while it is
            // being enumerated.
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
        /// Stores the row under its ordered pair and replaces any row with the same ordered pair.
        /// componentLookup is not changed here.
        /// </summary>
        public void Add(HelmholtzBip row)
        {
            bipLookup[new(row.Component1, row.Component2)] = row;
        }

        public IEnumerable<HelmholtzBip> GetAll()
        {
            return bipLookup.Values.ToList();
        }

        public bool ContainsBip(PureFluid.Component comp1, PureFluid.Component comp2)
        {
            return (bipLookup.ContainsKey((comp1, comp2)) ||
                bipLookup.ContainsKey((comp2, comp1)));
        }

        /// <summary>
        /// Tries the given order first, then the reverse. Returns null when the pair is absent.
        /// </summary>
        public HelmholtzBip GetBip(PureFluid.Component comp1, PureFluid.Component comp2)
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

        /// <summary>
        /// Rebuilds the table from the DLL feed BIPs. Because the table is cleared first, a failed
        /// call leaves it empty.
        /// </summary>
        public void LoadFromDll()
        {
            Clear();

            int n = calculator.UserMixture.Count;
            if (!Dll.Wrapper.GetFeedBips(n, out _, out double[,,] dllBips, calculator.Messages))
            {
                return;
            }

            // Produces rows in the order (0,1), (0,2), …, (1,2), …, the same order ToDllArray
            // expects of HelmholtzBipSet.Items.
            for (int j = 0; j < n - 1; j++)
            {
                for (int i = j + 1; i < n; i++)
                {
                    // Reads the lower-triangle cell (i, j) with i > j from planes 0 to 3 as BetaV,
                    // GammaV, BetaT and GammaT. Example with three components: the pair (0,2)
                    // reads dllBips[k, 2, 0].
                    Add(new HelmholtzBip(calculator.UserMixture.Items[j].FluidComponent, calculator.UserMixture.Items[i].FluidComponent, dllBips[0, i, j], dllBips[1, i, j], dllBips[2, i, j], dllBips[3, i, j]));
                }
            }
        }

        /// <summary>
        /// Rows follow the dictionary's enumeration order and use default double formatting.
        /// </summary>
        public override string ToString()
        {
            string repr = "Component 1\tComponent 2\tbeta_v\tgamma_v\tbeta_t\tgamma_t";

            foreach (HelmholtzBip bip in bipLookup.Values)
            {
                repr += $"\n{bip.Component1}\t{bip.Component2}\t{bip.BetaV}\t{bip.GammaV}\t{bip.BetaT}\t{bip.GammaT}";
            }

            return repr;
        }
    }
}
