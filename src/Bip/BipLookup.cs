/*
 * Stores coefficient vectors keyed by ordered component pairs, but treats each pair as unordered:
 * Add reuses a key already present in reversed order, and Get tries both orders. Entries are
 * written out by component name and reloaded by name lookup in a component set. The contents are
 * replaced only when every entry is valid.
 */
using System.Collections.Generic;
using System.Linq;
using ThermoFAST.Enum;
using ThermoFAST.PureFluid;

namespace ThermoFAST.Bip
{
    /// <summary>
    /// Represents a library of binary interaction parameters/state fractions.
    /// </summary>
    public class BipLookup
    {
        /// <summary>
        /// Gets the type of binary interaction parameters stored in the table.
        /// </summary>
        public BipType BipType { get; }

        public Dictionary<(Component, Component), BipCoefficients> Items { get; } =
            new Dictionary<(Component, Component), BipCoefficients>();

        public BipLookup(BipType bipType)
        {
            BipType = bipType;
        }

        public void Add(Component comp1, Component comp2, BipCoefficients coefficients)
        {
            // Example: after Add(A, B, x), a call to Add(B, A, y) overwrites the (A, B) slot with
            // y instead of adding a second (B, A) entry.
            var pair = Items.ContainsKey((comp2, comp1)) ? (comp2, comp1) : (comp1, comp2);
            Items[pair] = coefficients;
        }

        public BipCoefficients Get(Component comp1, Component comp2)
        {
            if (Items.ContainsKey((comp1, comp2))) return Items[(comp1, comp2)];
            if (Items.ContainsKey((comp2, comp1))) return Items[(comp2, comp1)];
            // An unknown pair yields a new all-zero vector that is not stored, so edits to it
            // never reach Items.
            return new BipCoefficients(0, 0, 0, 0);
        }

        public void Clear()
        {
            Items.Clear();
        }

        internal List<Serialization.BipDto> ToDto() =>
            Items.Select(x => x.Value.ToDto(x.Key.Item1.Name, x.Key.Item2.Name)).ToList();

        internal bool TryApplyDto(IComponentSet<Component> componentSet, List<Serialization.BipDto> dto)
        {
            if (dto == null || dto.Any(bip => bip == null || !BipCoefficients.LimitsValid(bip.Tmin, bip.Tmax))) return false;
            // Entries are staged here, so a blank name, an unresolved name or a self-pair found
            // partway through returns false with Items unchanged.
            var loaded = new Dictionary<(Component, Component), BipCoefficients>();
            foreach (var bip in dto)
            {
                if (string.IsNullOrWhiteSpace(bip.Component1) || string.IsNullOrWhiteSpace(bip.Component2)) return false;
                var first = componentSet.FromName(bip.Component1);
                var second = componentSet.FromName(bip.Component2);
                if (first == null || second == null || first == second) return false;
                loaded[(first, second)] = BipCoefficients.FromDto(bip);
            }
            Clear();
            foreach (var item in loaded) Items[item.Key] = item.Value;
            return true;
        }

        public override string ToString()
        {
            return $"{Items.Count} item(s)";
        }
    }
}
