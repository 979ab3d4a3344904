/*
 * Fixed molar and mass unit bases, each registered by its constructor in static id and name tables
 * so stored ids or names map back to the shared instance.
 */
using System.Collections.Generic;

namespace ThermoFAST.Physical
{
    public class UnitBasis
    {
        public string Name { get; set; }
        public int Id { get; set; }
        private UnitBasis(int id, string name)
        {
            Name = name;
            Id = id;
            IdLookup.Add(Id, this); NameLookup.Add(Name, this);
        }
        /// <summary>
        /// Static fields initialize in textual order; these tables must stay above Molar and Mass,
        /// or the constructor's Add calls hit null.
        /// </summary>
        private static readonly Dictionary<int, UnitBasis> IdLookup = new Dictionary<int, UnitBasis>();
        private static readonly Dictionary<string, UnitBasis> NameLookup = new Dictionary<string, UnitBasis>();
        public static UnitBasis FromId(int id)
        {
            // Unknown ids return null, e.g. FromId(3).
            if (IdLookup.ContainsKey(id)) { return IdLookup[id]; } else { return null; }
        }
        public static UnitBasis FromName(string name)
        {
            if (NameLookup.ContainsKey(name)) { return NameLookup[name]; } else { return null; }
        }
        public static readonly UnitBasis Molar = new UnitBasis(1, "Molar");
        public static readonly UnitBasis Mass = new UnitBasis(2, "Mass");
        /// <summary>
        /// Placed after Molar and Mass so the list holds both instances, not nulls.
        /// </summary>
        public static List<UnitBasis> Items { get; } = new List<UnitBasis>
        {
            Molar,
            Mass,
        };
        public override string ToString() => Name;
    }
}
