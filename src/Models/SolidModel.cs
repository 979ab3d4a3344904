/*
 * Defines the three selectable solid-phase models as static instances with fixed ids 1 to 3, a
 * name and a description. Each constructor call registers the instance in id and name
 * dictionaries, so FromId and FromName can resolve stored values back to the shared instance, and
 * ToString returns the name.
 */
using System.Collections.Generic;

namespace ThermoFAST.Models
{
    public class SolidModel
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public int Id { get; set; }

        /// <summary>
        /// Adding to the dictionaries here makes a duplicate id or name throw during type
        /// initialization, and the lookups below must stay declared before the instances so they
        /// exist when this runs.
        /// </summary>
        private SolidModel(int _id, string _name, string _description)
        {
            Name = _name;
            Description = _description;
            Id = _id;

            IdLookup.Add(Id, this);
            NameLookup.Add(Name, this);
        }

        #region Lookups
        private static readonly Dictionary<int, SolidModel> IdLookup = new Dictionary<int, SolidModel>();
        private static readonly Dictionary<string, SolidModel> NameLookup = new Dictionary<string, SolidModel>();
        #endregion

        #region Defined_Models
        public static readonly SolidModel Classical = new SolidModel(1, "Classical (Pure Solid Correlation)", "With this model setting, all components use a classical pure solid correlation model.");
        public static readonly SolidModel Helmholtz = new SolidModel(2, "Helmholtz EOS where Recommended / Classical Otherwise", "With this model setting, a Helmholtz Equation of State (Trusler 2011) is used for those components for which it is available (currently, Carbon Dioxide, Benzene and Hydrogen Sulfide); for other components the Classical model is used instead.");
        public static readonly SolidModel Poynting = new SolidModel(3, "Poynting Factor Model where Recommended / Classical Otherwise", "With this model setting, the Poynting Factor model (May et al. 2024) is used for those components for which it is available (currently, Carbon Dioxide, Benzene and Hydrogen Sulfide); for other components the Classical model is used instead.");

        /// <summary>
        /// All solid models available.
        /// </summary>
        public static IReadOnlyList<SolidModel> Items { get; } = new List<SolidModel>()
        {
            Classical, 
            Helmholtz,
            Poynting
        }; 

        #endregion

        /// <summary>
        /// For example 3 returns Poynting and 0 returns null.
        /// </summary>
        public static SolidModel? FromId(int id)
        {
            if (IdLookup.ContainsKey(id))
                return IdLookup[id];

            return null;
        }

        /// <summary>
        /// Null or whitespace returns null before ContainsKey is reached; otherwise matching is
        /// exact and case-sensitive, so "classical" gives null.
        /// </summary>
        public static SolidModel? FromName(string name)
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
