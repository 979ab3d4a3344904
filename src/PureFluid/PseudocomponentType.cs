/*
 * Defines a fixed set of named pseudocomponent construction types, each with an integer id, which
 * can be looked up by id or by name. The private constructor registers each instance in two static
 * dictionaries as the static fields create the eight instances during type initialization. Items
 * lists them in display order, and ItemNames is derived from Items once.
 */
using System.Collections.Generic;
using System.Linq;

namespace ThermoFAST.PureFluid {
    /// <summary>Used to identify the algorithm used to construct the pseudocomponent</summary>
    public class PseudocomponentType {
        /// <summary>
        /// These dictionaries must stay declared above the instance fields, because static
        /// initializers run in textual order and the constructor adds to them. A duplicate id or
        /// name throws during type initialization.
        /// </summary>
        private static readonly Dictionary<int, PseudocomponentType> IdLookup = new Dictionary<int, PseudocomponentType>();
        private static readonly Dictionary<string, PseudocomponentType> NameLookup = new Dictionary<string, PseudocomponentType>();
        /// <summary>
        /// The lookups keep the key given at construction, so assigning Name or Id later does not
        /// re-register the instance.
        /// </summary>
        public string Name { get; set; }
        public int Id { get; set; }
        private PseudocomponentType(int _id, string _name) {
            Name = _name;
            Id = _id;
            IdLookup.Add(Id, this);
            NameLookup.Add(Name, this);
        }

        public static readonly PseudocomponentType Normal = new PseudocomponentType(0, "Normal");
        public static readonly PseudocomponentType Alkanes = new PseudocomponentType(1, "Alkanes");
        public static readonly PseudocomponentType nParaffin = new PseudocomponentType(2, "n-paraffin");
        public static readonly PseudocomponentType PinaAPI = new PseudocomponentType(3, "PINA-API");
        public static readonly PseudocomponentType PinaEqual = new PseudocomponentType(4, "PINA-Equal");
        public static readonly PseudocomponentType LeanGasAttalla = new PseudocomponentType(5, "Lean Gas (Attalla)");
        public static readonly PseudocomponentType RichGasAttalla = new PseudocomponentType(6, "Rich Gas (Attalla)");
        public static readonly PseudocomponentType AverageGasAttalla = new PseudocomponentType(7, "Average Gas (Attalla)");


        /// <summary>
        /// The display order differs from id order, with nParaffin (2) listed before Alkanes (1).
        /// Because ItemNames is built once from this list, later changes to this public list are
        /// not reflected in ItemNames.
        /// </summary>
        public static List<PseudocomponentType> Items = new List<PseudocomponentType>() {
            Normal, nParaffin, Alkanes, PinaAPI, PinaEqual, LeanGasAttalla, RichGasAttalla, AverageGasAttalla
        };
        public static List<string> ItemNames { get; } = Items.Select(ps => ps.Name).ToList();


        /// <summary>
        /// Returns null for an unknown id instead of throwing.
        /// </summary>
        public static PseudocomponentType FromId(int id) {
            if(IdLookup.ContainsKey(id)) {
                return IdLookup[id];
            }
            return null;
        }

        /// <summary>
        /// Matching is case-sensitive under the default string comparer, and an unknown name
        /// returns null. A null name throws from ContainsKey.
        /// </summary>
        public static PseudocomponentType FromName(string name) {
            if(NameLookup.ContainsKey(name)) {
                return NameLookup[name];
            }
            return null;
        }

        public override string ToString() => Name;
    }
}
