/*
 * Defines the two selectable hydrate models as static instances with an id, name and description.
 * Each instance registers itself in id and name dictionaries in its private constructor, so FromId
 * and FromName can resolve stored values back to the shared instance, and ToString shows the name.
 */
using System.Collections.Generic;

namespace ThermoFAST.Models
{
    public class HydrateModel
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public int Id { get; set; }

        /// <summary>
        /// A duplicate id or name makes Dictionary.Add throw while the type initializes, and the
        /// lookups below must stay declared before the instances so they exist when this runs.
        /// </summary>
        private HydrateModel(int _id, string _name, string _description)
        {
            Name = _name;
            Description = _description;
            Id = _id;

            IdLookup.Add(Id, this);
            NameLookup.Add(Name, this);
        }

        #region Lookups
        private static readonly Dictionary<int, HydrateModel> IdLookup = new Dictionary<int, HydrateModel>();
        private static readonly Dictionary<string, HydrateModel> NameLookup = new Dictionary<string, HydrateModel>();
        #endregion

        #region Defined_Models
        public static readonly HydrateModel Kontogeorgis = new HydrateModel(1, "Kontogeorgis (2010) vdw-P", "The model of Kontogeorgis et al.");
        public static readonly HydrateModel Zhu = new HydrateModel(5, "Cage Specific (Zhu et al. 2023)", "The model of Zhu et al. (2023) as published in  Phys. Chem. Chem. Phys., vol. 25, no. 25, pp. 16807–16823, 2023, doi: 10.1039/D3CP01465G.");

        /// <summary>
        /// All hydrate models available.
        /// </summary>
        public static IReadOnlyList<HydrateModel> Items { get; } = new List<HydrateModel>()
        {
            Kontogeorgis,
            Zhu
        }; 

        #endregion

        /// <summary>
        /// Ids are 1 and 5, so for example 5 returns Zhu and 2 returns null.
        /// </summary>
        public static HydrateModel? FromId(int id)
        {
            if (IdLookup.ContainsKey(id))
                return IdLookup[id];

            return null;
        }

        /// <summary>
        /// Blank input returns null first; otherwise matching is exact and case-sensitive on the
        /// full display name.
        /// </summary>
        public static HydrateModel? FromName(string name)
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
