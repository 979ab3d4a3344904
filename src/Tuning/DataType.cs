/*
 * Defines the two kinds of tuning data, solid-fluid equilibrium and vapour-liquid equilibrium, as
 * static instances that each carry an id, name, acronym and description. Items lists them in
 * declaration order, and ToString gives the combined name-and-acronym label. The constructor is
 * private, so these two instances are the only ones the code creates.
 */
using System.Collections.Generic;

namespace ThermoFAST.Tuning
{
    public class DataType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Acronym { get; set; }
        /// <summary>
        /// Builds the label from the name and acronym, e.g. "Vapour-Liquid Equilibrium (VLE)".
        /// ToString returns it, so list controls show this text.
        /// </summary>
        public string NameWithAcronym
        {
            get { return this.Name + " (" + this.Acronym + ")"; }
        }
        public string Description { get; set; }

        private DataType(int id, string name, string acronym, string description)
        {
            this.Id = id;
            this.Name = name;
            this.Acronym = acronym;
            this.Description = description;
        }

        public static readonly DataType SolidFluidEquilibrium = new DataType(0, "Solid-Fluid Equilibrium", "SFE", "This tuning procedure aims to find the value of the binary interaction parameter which best approximates measured solid-fluid equilibrium data for binary fluid mixtures containing the selected components.");
        public static readonly DataType VapourLiquidEquilibrium = new DataType(1, "Vapour-Liquid Equilibrium", "VLE", "This tuning procedure aims to find the value of the binary interaction parameter which best approximates measured compositions of fluid and/or vapour phases of binary fluid mixtures containing the selected components at given pressure and temperatures.");

        /// <summary>
        /// Must stay below the two fields it references. Static initialisers run in textual order,
        /// so moving this list above them would fill it with nulls.
        /// </summary>
        public static List<DataType> Items { get; } = new List<DataType>()
        {
            SolidFluidEquilibrium,
            VapourLiquidEquilibrium
        };

        public override string ToString()
        {
            return this.NameWithAcronym;
        }
    }
}
