/*
 * Defines a fixed set of equation-of-state choices, each a shared instance with an integer Id and
 * a display Name.
 */
using System.Collections.Generic;

namespace ThermoFAST.Models
{
    public class EosType
    {
        public string Name { get; set; }
        public int Id { get; set; }

        /// <summary>
        /// The constructor is private, so the four static fields are the only instances, and they
        /// can be compared by reference.
        /// </summary>
        private EosType(int id, string name)
        {
            Name = name;
            Id = id;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// The Ids 0 to 3 match each instance's position in Items.
        /// </summary>
        public static readonly EosType None = new(0, "None");
        public static readonly EosType Cubic = new(1, "Cubic");
        public static readonly EosType Helmholtz = new(2, "Helmholtz");
        public static readonly EosType CPA = new(3, "CPA");

        // List of all available EOS types
        public static IReadOnlyList<EosType> Items { get; } = new List<EosType>
        {
            None,
            Cubic,
            Helmholtz,
            CPA
        };
    }
}
