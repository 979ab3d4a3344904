/*
 * Defines a fixed set of three options that choose which binary interaction parameters a cubic
 * calculation uses, with each option built once as a static instance. Each private constructor
 * call registers its instance in two static dictionaries. FromId and FromName use those
 * dictionaries to map a stored integer or short name back to the shared instance, and ToString
 * shows the short name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ThermoFAST.Dll;

namespace ThermoFAST.Models
{
    public class CubicBipType : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        public string ShortName { get; }
        public string LongName { get; }
        public string Description { get; }
        public int Id { get; }

        /// <summary>
        /// The constructor registers each instance, so every one becomes findable, whether or not
        /// Items lists it; a repeated id or short name makes Dictionary.Add throw during type
        /// initialization.
        /// </summary>
        private CubicBipType(int id, string shortName, string longName, string description)
        {
            ShortName = shortName;
            LongName = longName;
            Id = id;
            Description = description;

            IdLookup.Add(Id, this);
            NameLookup.Add(ShortName, this);
        }

        #region Lookups
        /// <summary>
        /// These initializers must stay above the instances below: static initializers run in
        /// textual order, and otherwise the constructor would add to a null dictionary.
        /// </summary>
        private static readonly Dictionary<int, CubicBipType> IdLookup = new Dictionary<int, CubicBipType>();
        private static readonly Dictionary<string, CubicBipType> NameLookup = new Dictionary<string, CubicBipType>();
        #endregion

        #region Defined_Models
        public static readonly CubicBipType Automatic = new CubicBipType(0, "Automatic", "Use SFE BIPs initially; re-run with VLE BIPs if no solids present", "SFE BIPs are used in an initial pass; if no solid phases present a second pass is done using VLE BIPs with solid formation disabled.");
        public static readonly CubicBipType Vle = new CubicBipType(1, "VLE", "Always use VLE BIPs", "VLE BIPs are used for all phase equilibria, regardless of whether any solid phases are present.");
        public static readonly CubicBipType Sfe = new CubicBipType(2, "SFE", "Always use SFE BIPs", "SFE BIPs are used for all phase equilibria, regardless of whether any solid phases are present.");

        /// <summary>
        /// All models available.
        /// </summary>
        public static IReadOnlyList<CubicBipType> Items { get; } = new List<CubicBipType>()
        {
            Automatic,
            Vle,
            Sfe
        }; 

        #endregion

        /// <summary>
        /// Returns the matching instance, or null for an unknown id; for example 2 gives Sfe and 3
        /// gives null.
        /// </summary>
        public static CubicBipType? FromId(int id)
        {
            if (IdLookup.ContainsKey(id))
                return IdLookup[id];

            return null;
        }

        /// <summary>
        /// Blank or null input returns null before the lookup, so ContainsKey never receives null;
        /// matching uses the default case-sensitive comparison, so "vle" gives null while "VLE"
        /// gives Vle.
        /// </summary>
        public static CubicBipType? FromName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return null;

            if (NameLookup.ContainsKey(name))
                return NameLookup[name];

            return null;
        }

        public override string ToString() => ShortName;

        protected void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() =>
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            });
        }
    }
}
