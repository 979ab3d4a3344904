/*
 * Lists the four objective functions a tuning run can minimise, as static instances with a name
 * and acronym. Items collects them in declaration order. Description is built from the name rather
 * than stored, so every instance's text follows the same sentence.
 */
using System.Collections.Generic;

namespace ThermoFAST.Tuning
{
    public class ObjectiveFunctionType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Acronym { get; set; }
        public string NameWithAcronym
        {
            get
            {
                return this.Name + " (" + this.Acronym + ")";
            }
        }
        public string Description
        {
            get
            {
                // Lower-cases the name inside a fixed sentence, e.g. "...the average value of the
                // sum of squared deviations between the measurement data...".
                return "The tuning procedure attempts to minimise the average value of the " + this.Name.ToLower() + " between the measurement data and the corresponding calculated value.";
            }
        }

        private ObjectiveFunctionType(int id, string name, string acronym)
        {
            this.Name = name;
            this.Acronym = acronym;
            this.Id = id;
        }

        public static readonly ObjectiveFunctionType SumOfSquaredDeviations = new ObjectiveFunctionType(0, "Sum of Squared Deviations", "SSD");
        public static readonly ObjectiveFunctionType SumOfFractionalSquaredDeviations = new ObjectiveFunctionType(1, "Sum of Fractional Squared Deviations", "SFSD");
        public static readonly ObjectiveFunctionType SumOfAbsoluteDeviations = new ObjectiveFunctionType(0, "Sum of Absolute Deviations", "SAD");
        public static readonly ObjectiveFunctionType SumOfFractionalAbsoluteDeviations = new ObjectiveFunctionType(1, "Sum of Fractional Absolute Deviations", "SFAD");

        /// <summary>
        /// Declaration order here sets display order. The list must follow the fields it
        /// references, because static initialisers run in textual order.
        /// </summary>
        public static List<ObjectiveFunctionType> Items { get; } = new List<ObjectiveFunctionType>()
        {
            SumOfSquaredDeviations,
            SumOfFractionalSquaredDeviations,
            SumOfAbsoluteDeviations,
            SumOfFractionalAbsoluteDeviations
        };

        public override string ToString() { return this.NameWithAcronym; }
    }
}
