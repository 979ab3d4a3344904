/*
 * Keeps one Bip row for each unordered pair in the calculator's user mixture, plus an Overrides
 * dictionary of edited vectors that outlives the rows. Rows are rebuilt from the prepared engine
 * feed. Each new row starts at its defaults and then takes any override stored for its pair.
 * CaptureOverrides copies edits from the current rows into Overrides first, so the edits survive
 * the rebuild. Serialization writes only overridden pairs, and loading rebuilds the rows, applies
 * the entries and writes the rows to the engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using ThermoFAST.Enum;
using ThermoFAST.Mixture;
using ThermoFAST.PureFluid;

namespace ThermoFAST.Bip
{
    /// <summary>
    /// Represents a library of interaction parameters/state fractions for a SRK/PR EOS.
    /// </summary>
    public class BipTable
    {
        /// <summary>
        /// Supplies the user mixture that rows are built from, and prepares the engine feed before
        /// rows are read.
        /// </summary>
        private readonly TFCalculator calculator;

        /// <summary>
        /// Gets the type of binary interaction parameters stored in the table.
        /// </summary>
        public BipType BipType { get; }

        /// <summary>
        /// The list of bip entries.
        /// </summary>
        public ObservableCollection<Bip> Items { get; } = new NativeObservableCollection<Bip>();

        /// <summary>
        /// Keys are fluid component pairs in either order. CaptureOverrides leaves entries for
        /// pairs absent from Items alone, so those entries can apply again if the pair returns to
        /// the mixture.
        /// </summary>
        public Dictionary<(PureFluid.Component, PureFluid.Component), BipCoefficients> Overrides { get; } =
            new Dictionary<(PureFluid.Component, PureFluid.Component), BipCoefficients>();

        public BipTable(TFCalculator calculator, BipType bipType)
        {
            this.calculator = calculator;
            BipType = bipType;
        }

        public void Add(Bip bip)
        {
            Items.Add(bip);
        }

        /// <summary>
        /// Adds a bip for the specified component pair.
        /// </summary>
        public void Add(MixtureComponent mixtureComponent1, MixtureComponent mixtureComponent2)
        {
            Items.Add(new Bip(BipType, mixtureComponent1, mixtureComponent2));
        }

        /// <summary>
        /// Removes all bip entries from the collection.
        /// </summary>
        public void Clear()
        {
            Items.Clear();
            Overrides.Clear();
        }

        /// <summary>
        /// Gets the bip entry for a specified component pair.
        /// </summary>
        /// <returns>A <see cref="Bip"/> or <c>null</c> if the entry was not found.</returns>
        public Bip Get(PureFluid.Component component1, PureFluid.Component component2)
        {
            foreach (var bip in Items)
            {
                if ((bip.MixtureComponent1.FluidComponent == component1 && bip.MixtureComponent2.FluidComponent == component2) ||
                    (bip.MixtureComponent1.FluidComponent == component2 && bip.MixtureComponent2.FluidComponent == component1))
                {
                    return bip;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets SRK/PR EOS binary interaction parameters/state fractions to zero.
        /// </summary>
        public void SetZero()
        {
            foreach (var bip in Items)
            {
                bip.SetZero();
            }
            // A zeroed row counts as overridden only when its defaults are nonzero, so pairs whose
            // defaults are already all zero leave Overrides.
            UpdateOverridesLookup();
        }

        public void UpdateOverridesLookup()
        {
            // Unlike CaptureOverrides, this rebuilds from scratch, so overrides for pairs not
            // currently in Items are dropped.
            Overrides.Clear();
            foreach (var bip in Items)
                if (bip.IsOverridden)
                    Overrides[(bip.MixtureComponent1.FluidComponent, bip.MixtureComponent2.FluidComponent)] = new BipCoefficients(bip.Values);
        }

        internal void RefreshForFeed(bool updateRows)
        {
            // Overrides are captured even when the rows are not rebuilt, so edits made in the
            // current rows always reach Overrides.
            CaptureOverrides();
            if (updateRows)
                RefreshFromPreparedFeed();
        }

        internal void CaptureOverrides()
        {
            CaptureOverrides(Overrides);
        }

        private void CaptureOverrides(Dictionary<(PureFluid.Component, PureFluid.Component), BipCoefficients> overrides)
        {
            foreach (var bip in Items)
            {
                var first = bip.MixtureComponent1.FluidComponent;
                var second = bip.MixtureComponent2.FluidComponent;
                // Both orders are removed first, so a pair never sits under two keys and a row
                // edited back to its defaults loses its stale override.
                overrides.Remove((first, second));
                overrides.Remove((second, first));
                // The copy keeps later edits to the row from altering the stored override.
                if (bip.IsOverridden)
                    overrides[(first, second)] = new BipCoefficients(bip.Values);
            }
        }

        public void Refresh()
        {
            using (DllOperation.Enter())
            {
                if (!calculator.TrySetDllUserFeed(false, false))
                {
                    // When the feed cannot be prepared, the rows are emptied rather than left
                    // describing an outdated mixture; Overrides is kept.
                    Items.Clear();
                    return;
                }
                RefreshFromPreparedFeed();
            }
        }

        private void RefreshFromPreparedFeed()
        {
            // The new rows are fully built before Items is cleared, so an exception while reading
            // defaults leaves the old rows in place.
            var refreshed = ReadFromPreparedFeed().ToList();
            Items.Clear();
            foreach (var bip in refreshed)
                Items.Add(bip);

            // Re-capturing after the rebuild drops any override that now equals its row's
            // defaults.
            CaptureOverrides();
        }

        private IEnumerable<Bip> ReadFromPreparedFeed()
        {
            var nComps = calculator.UserMixture.Count;
            // Pairs run with i < j, giving n(n-1)/2 rows. For 4 components that is 6 rows, in the
            // order (0,1), (0,2), (0,3), (1,2), (1,3), (2,3). Fewer than two components give none.
            for (int i = 0; i < nComps - 1; i++)
            {
                var component1 = calculator.UserMixture.Items[i];
                for (int j = i + 1; j < nComps; j++)
                {
                    var component2 = calculator.UserMixture.Items[j];
                    var bip = new Bip(BipType, component1, component2);
                    var overrideKey = (component1.FluidComponent, component2.FluidComponent);
                    if (Overrides.ContainsKey(overrideKey))
                    {
                        bip.Set(Overrides[overrideKey]);
                    }
                    else
                    {
                        overrideKey = (component2.FluidComponent, component1.FluidComponent);
                        if (Overrides.ContainsKey(overrideKey))
                            bip.Set(Overrides[overrideKey]);
                    }
                    // The iterator is lazy, so each enumeration creates fresh Bip objects and
                    // reads their defaults again.
                    yield return bip;
                }
            }
        }

        internal void SetDllFromPreparedFeed()
        {
            // Freshly built rows are written rather than Items, after edits are captured from
            // Items. A fresh row has never written to the engine, so Bip.SetDll skips a built-in
            // pair still at its defaults.
            CaptureOverrides();
            foreach (var bip in ReadFromPreparedFeed())
                bip.SetDll(BipType);
        }

        public void Reset()
        {
            // Rows return to their defaults and Overrides is emptied, but nothing is written to
            // the engine here.
            Overrides.Clear();
            foreach (var bip in Items) { bip.Reset(); }
        }

        /// <summary>
        /// Gets the binary interaction parameter C0 as a square matrix.
        /// </summary>
        public double[,] ToMatrix()
        {
            // Refresh rebuilds the rows first. If the feed cannot be prepared, Items is empty and
            // the result is an all-zero n by n matrix. Only C0 is used, mirrored across a diagonal
            // that stays zero.
            Refresh();
            var n = calculator.UserMixture.Count;
            var matrix = new double[n, n];
            foreach (var bip in Items)
            {
                var i = bip.MixtureComponent1.Index;
                var j = bip.MixtureComponent2.Index;
                matrix[i, j] = matrix[j, i] = bip.C0;
            }
            return matrix;
        }

        public void SetDll()
        {
            foreach (var bip in Items)
                bip.SetDll(BipType);
        }

        internal List<Serialization.BipDto> ToDto(IList<MixtureComponent> components)
        {
            // Working on a copy leaves Overrides unchanged by serializing, while still picking up
            // unsaved edits from the rows.
            var overrides = new Dictionary<(PureFluid.Component, PureFluid.Component), BipCoefficients>(Overrides);
            CaptureOverrides(overrides);
            var result = new List<Serialization.BipDto>();
            for (var i = 0; i < components.Count - 1; i++)
            {
                for (var j = i + 1; j < components.Count; j++)
                {
                    // Entries follow the order of components and use their aliases, whatever key
                    // order the override was stored under. Pairs without an override are omitted.
                    if (overrides.TryGetValue((components[i].FluidComponent, components[j].FluidComponent), out var bip)
                        || overrides.TryGetValue((components[j].FluidComponent, components[i].FluidComponent), out bip))
                        result.Add(bip.ToDto(components[i].Alias, components[j].Alias));
                }
            }
            // The result is null rather than an empty list when nothing is overridden.
            return result.Count == 0 ? null : result;
        }

        internal bool TryApplyDto(List<Serialization.BipDto> dto)
        {
            using (DllOperation.Enter())
                return TryApplyDtoCore(dto);
        }

        private bool TryApplyDtoCore(List<Serialization.BipDto> dto)
        {
            // Every check runs before any state changes, including resolving names to index pairs,
            // where pairs[i] belongs to dto[i].
            if (dto == null || dto.Any(bip => bip == null || !BipCoefficients.LimitsValid(bip.Tmin, bip.Tmax))
                || !Mixture.Mixture.TryResolveBinaryPairs(dto.Select(bip => (bip.Component1, bip.Component2)), calculator.UserMixture.Items, out var pairs))
                return false;

            if (!calculator.TrySetDllUserFeed(false, false))
                return false;
            // Cleared before the rows are rebuilt so they start from defaults. The loaded entries
            // then become the only overrides.
            Overrides.Clear();
            RefreshFromPreparedFeed();
            // Rows are looked up by the component indices each row stores, and a resolved pair
            // that is not a key here throws.
            var rows = new Dictionary<(int, int), Bip>();
            foreach (var bip in Items)
                rows[(bip.MixtureComponent1.Index, bip.MixtureComponent2.Index)] = bip;
            for (var i = 0; i < dto.Count; i++)
                rows[pairs[i]].ApplyDto(dto[i]);
            UpdateOverridesLookup();
            SetDll();
            return true;
        }

        /// <summary>
        /// Sets all binary interaction parameters from string.
        /// </summary>
        /// <param name="bipData">Binary interaction parameters as a comma-separated string.</param>
        /// <param name="errorMessage">Error message.</param>
        public bool TryUpdateFromString(string bipData, out string errorMessage)
        {
            errorMessage = "Feature not implemented yet";
            return false;
        }

        public override string ToString()
        {
            return $"{Items.Count} item(s)";
        }
    }
}
