using System.Collections.Generic;

namespace ThermoFAST.Pseudocomponents
{
    /// <summary>
    /// Represents the type of solid formation used for pseudocomponents.
    /// </summary>
    public class SolidFormationType
    {
        /// <summary>
        /// Gets a SolidFormationType object based on its id.
        /// </summary>
        /// <param name="id">The id of the solid formation type.</param>
        /// <returns>The solid formation type with the given id; otherwise null if the id does not exist.</returns>
        public static SolidFormationType FromId(int id)
        {
            if (IdLookup.ContainsKey(id))
            {
                return IdLookup[id];
            }
            return null;
        }


        /// <summary>
        /// Gets a SolidFormationType object given its name.
        /// </summary>
        /// <param name="name">The name of the SolidFormationType to supply.</param>
        /// <returns>The SolidFormationType with the given name; otherwise null if the name does not exist.</returns>
        public static SolidFormationType FromName(string name)
        {
            if (NameLookup.ContainsKey(name))
            {
                return NameLookup[name];
            }
            return null;
        }

        /// <summary>
        /// The name of the solid formation type.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The id of the solid formation type.
        /// </summary>
        public int Id { get; set; }

        #region Constructor
        /// <summary>
        /// Constructor for creating a new SolidFormationType.
        /// </summary>
        /// <param name="_id">The identification number of the SolidFormationType.</param>
        /// <param name="_name">The name of the SolidFormationType.</param>
        private SolidFormationType(int _id, string _name)
        {
            Name = _name;
            Id = _id;
            // Each instance registers itself, so a repeated id or name throws while the static
            // fields initialise.
            IdLookup.Add(Id, this);
            NameLookup.Add(Name, this);
        }
        #endregion Constructor

        /// <summary>
        /// The lookups are declared before the items so they exist when the item constructors run;
        /// static fields initialise in textual order.
        /// </summary>
        private static readonly Dictionary<int, SolidFormationType> IdLookup = new Dictionary<int, SolidFormationType>();

        private static readonly Dictionary<string, SolidFormationType> NameLookup = 
            new Dictionary<string, SolidFormationType>();


        #region Items

        /// <summary>
        /// Ids are not sequential and are kept as given, since FromId resolves by these values.
        /// </summary>
        public static readonly SolidFormationType Won = new SolidFormationType(11, "Won (1986)");
        public static readonly SolidFormationType WonModified = new SolidFormationType(10, "Won (1986) modified");
        public static readonly SolidFormationType Alkanes = new SolidFormationType(14, "Alkanes");
        public static readonly SolidFormationType PinaAPI = new SolidFormationType(13, "PINA-API");
        #endregion Items

        /// <summary>
        /// Gets a list of SolidFormationType in the order items are added.</summary>
        public static List<SolidFormationType> Items { get; } = new List<SolidFormationType>() 
        { 
            Won, WonModified, Alkanes, PinaAPI
        };

        /// <summary>
        /// Gets the names of the supported solid formation types.
        /// </summary>
        public static List<string> ItemNames = Items.ConvertAll(delegate (SolidFormationType ps)
        {
            return ps.Name;
        });

        /// <summary>
        /// The string representation of a SolidFormationType is its name.
        /// </summary>
        /// <returns>Returns a string that represents this SolidFormationType.</returns>
        public override string ToString()
        {
            return Name;
        }
    }
}
