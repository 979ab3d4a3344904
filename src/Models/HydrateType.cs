/*
 * Defines the hydrate structure options as static instances with ids -1, 1, 2 and 3: no hydrate
 * formation, sI only, sII only, or the more stable of sI and sII. Each instance registers in id
 * and name dictionaries so that FromId and FromName can map stored values back to it.
 */
using System.Collections.Generic;

namespace ThermoFAST.Models
{
    public class HydrateType
    {
        public string Name { get; set; }
        public int Id { get; set; }

        /// <summary>
        /// Registration keys come from the values given here; the public setters on Name and Id do
        /// not update the dictionaries, so lookups keep using the original keys.
        /// </summary>
        private HydrateType(int _id, string _name)
        {
            Name = _name;
            Id = _id;

            IdLookup.Add(Id, this);
            NameLookup.Add(Name, this);
        }

        #region Lookups
        private static readonly Dictionary<int, HydrateType> IdLookup = new Dictionary<int, HydrateType>();
        private static readonly Dictionary<string, HydrateType> NameLookup = new Dictionary<string, HydrateType>();
        #endregion

        #region Defined_Models
        public static readonly HydrateType None = new HydrateType(-1, "No Hydrate Formation");
        public static readonly HydrateType SIOnly = new HydrateType(1, "sI Only");
        public static readonly HydrateType SIIOnly = new HydrateType(2, "sII Only");
        public static readonly HydrateType Both = new HydrateType(3, "Most Stable of sI / sII");

        /// <summary>
        /// All hydrate types available.
        /// </summary>
        public static IReadOnlyList<HydrateType> Items { get; } = new List<HydrateType>()
        {
            None,
            SIOnly,
            SIIOnly, 
            Both
        }; 

        #endregion

        /// <summary>
        /// The id -1 maps to None, so a negative id is valid here; 0 returns null.
        /// </summary>
        public static HydrateType? FromId(int id)
        {
            if (IdLookup.ContainsKey(id))
                return IdLookup[id];

            return null;
        }

        /// <summary>
        /// Blank input returns null; otherwise an exact, case-sensitive match of the full name is
        /// required.
        /// </summary>
        public static HydrateType? FromName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return null;

            if (NameLookup.ContainsKey(name))
                return NameLookup[name];

            return null;
        }

        public override string ToString() => Name;
  
    }
}
