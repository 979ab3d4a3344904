/*
 * Defines the quantities a tuning run can fit to, as static instances with an id, name, acronym
 * and description. SfeTuningVariables holds the two that apply to solid-fluid equilibrium data.
 * VleTuningVariables holds the six liquid and vapour fraction variants for vapour-liquid
 * equilibrium data. ToString returns the plain name.
 */
using System.Collections.Generic;

namespace ThermoFAST.Tuning
{
    public class TuningVariable
    {
        public string Name { get; set; }
        public string Acronym { get; set; }
        public int Id { get; set; }
        public string Description { get; set; }
        public string DescriptionInParens
        {
            get
            {
                // Wraps the description in parentheses, e.g. "(Tune to component 1 vapour fraction
                // at given pressure and temperature)".
                return "(" + this.Description + ")";
            }
        }

        private TuningVariable(int id, string name, string acronym, string description)
        {
            this.Name = name;
            this.Acronym = acronym;
            this.Id = id;
            this.Description = description;
        }

        /// <summary>
        /// Ids run 0, 1 and then 3 through 8, so an Id is not a position in either list.
        /// </summary>
        public static readonly TuningVariable SolidFormationTemperature = new TuningVariable(0, "Solid Formation Temperature", "SFT", "Tune to solid formation temperature at given pressure and composition");
        public static readonly TuningVariable Solubility = new TuningVariable(1, "Solubility (Component 2 in Component 1)", "SLB", "Tune to solubility of component 2 in component 1 at given pressure and temperature");
        public static readonly TuningVariable LiquidFractionComponent1 = new TuningVariable(3, "Liquid Fraction, Component 1", "LF1", "Tune to component 1 liquid fraction at given pressure and temperature");
        public static readonly TuningVariable LiquidFractionComponent2 = new TuningVariable(4, "Liquid Fraction, Component 2", "LF2", "Tune to component 2 liquid fraction at given pressure and temperature");
        public static readonly TuningVariable VapourFractionComponent1 = new TuningVariable(5, "Vapour Fraction, Component 1", "VF1", "Tune to component 1 vapour fraction at given pressure and temperature");
        public static readonly TuningVariable VapourFractionComponent2 = new TuningVariable(6, "Vapour Fraction, Component 2", "VF2", "Tune to component 2 vapour fraction at given pressure and temperature");
        public static readonly TuningVariable LiquidAndVapourFractionsComponent1 = new TuningVariable(7, "Liquid and Vapour Fractions, Component 1", "LVF1", "Tune to component 1 liquid and vapour fractions at given pressure and temperature");
        public static readonly TuningVariable LiquidAndVapourFractionsComponent2 = new TuningVariable(8, "Liquid and Vapour Fractions, Component 2", "LVF2", "Tune to component 2 liquid and vapour fractions at given pressure and temperature");

        /// <summary>
        /// Both lists must stay below the fields they reference, because static initialisers run in
        /// textual order.
        /// </summary>
        public static List<TuningVariable> SfeTuningVariables { get; } = new List<TuningVariable>()
        {
            SolidFormationTemperature,
            Solubility
        };

        public static List<TuningVariable> VleTuningVariables { get; } = new List<TuningVariable>()
        {
            LiquidFractionComponent1,
            LiquidFractionComponent2,
            VapourFractionComponent1,
            VapourFractionComponent2,
            LiquidAndVapourFractionsComponent1,
            LiquidAndVapourFractionsComponent2
        };

        public override string ToString()
        {
            // Returns the name without the acronym, unlike DataType and ObjectiveFunctionType.
            return this.Name;
        }
    }
}
