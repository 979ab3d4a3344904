/*
 * Defines two fixed sets of registered instances offered as choices: the kinds of electrolyte
 * calculation and the quantities that can be plotted. Each class creates its instances in static
 * fields through a private constructor. That constructor numbers them from 1 and records them in a
 * dictionary, so FromId can map a number back to the same instance. Static lists group the
 * instances for selection, and GraphVariable also splits them into independent and dependent sets
 * for binary and ternary cases.
 */
using System.Collections.Generic;
using ThermoFAST.Physical;

namespace ThermoFAST.IonTrio
{
    /// <summary>
    /// Type of Electrolyte Property calculation
    /// </summary>
    public class CalculationType
    {
        public string Name { get; }

        public bool IsTernary { get; }

        public int Id { get; }

        /// <summary>
        /// Count and IdLookup must be declared above the singletons. Static initializers run in
        /// text order, so the constructors need the dictionary to exist already.
        /// </summary>
        static int Count = 0;

        static readonly Dictionary<int, CalculationType> IdLookup = new Dictionary<int, CalculationType>();

        /// <summary>
        /// Ids follow construction order, which is the text order of the static fields below:
        /// BinarySingleElectrolyte gets 1 and Ternary1Cation2Anions gets 5. Reordering or inserting
        /// fields renumbers every later id.
        /// </summary>
        private CalculationType(string name, bool isTernary)
        {
            Name = name;
            IsTernary = isTernary;
            Count++;
            Id = Count;
            IdLookup.Add(Id, this);
        }

        // Singleton objects
        public static readonly CalculationType BinarySingleElectrolyte =
            new CalculationType("Binary - Single Electrolyte", false);
        public static readonly CalculationType BinaryCationAnion =
            new CalculationType("Binary - Single Strong Electrolyte Solution (SSES) - Cation / Anion", false);
        public static readonly CalculationType Ternary2Electrolytes =
            new CalculationType("Ternary - Three Ion Mixture: Two Electrolytes With Common Ion", true);
        public static readonly CalculationType Ternary2Cations1Anion =
            new CalculationType("Ternary - 2 Cations / 1 Anion", true);
        public static readonly CalculationType Ternary1Cation2Anions =
            new CalculationType("Ternary - 1 Cation / 2 Anions", true);

        /// <summary>
        /// Declared after the singletons, so it holds the created instances rather than nulls.
        /// IsTernary tells which group each entry belongs to.
        /// </summary>
        public static List<CalculationType> Items { get; } = new List<CalculationType>
        {
            BinarySingleElectrolyte,
            BinaryCationAnion,
            Ternary2Electrolytes,
            Ternary2Cations1Anion,
            Ternary1Cation2Anions
        };

        /// <summary>
        /// Returns null for any id never assigned, such as 0 or 6.
        /// </summary>
        public static CalculationType FromId(int id)
        {
            if (IdLookup.ContainsKey(id))
            {
                return IdLookup[id];
            }
            else
            {
                return null;
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class GraphVariable
    {
        public PropertyId PropertyId { get; }

        public string Name { get; set; }

        public Unit Unit { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Appends the unit text in brackets, for example Ionic Strength followed by its unit text
        /// in brackets. When the unit's text is empty, only the name is returned.
        /// </summary>
        public string NameWithUnit
        {
            get
            {
                var unitText = Unit.ToString();
                if (unitText.Length > 0)
                {
                    return Name + " [" + unitText + "]";
                }
                else
                {
                    return Name;
                }
            }
        }

        static int Count = 0;

        static readonly Dictionary<int, GraphVariable> IdLookup = new Dictionary<int, GraphVariable>();

        /// <summary>
        /// Numbered the same way as CalculationType: IonicStrength is 1, Molality1 is 2, and so on
        /// up to ExcessGibbsEnergy at 12. The dictionary keeps the id assigned here, so later
        /// changes to the settable Id property do not move an entry.
        /// </summary>
        private GraphVariable(PropertyId propertyId, string name, Unit unit)
        {
            PropertyId = propertyId;
            Name = name;
            Unit = unit;
            Count++;
            Id = Count;
            IdLookup.Add(Id, this);
        }

        // Singleton objects
        public static readonly GraphVariable IonicStrength =
            new GraphVariable(PropertyId.IonicStrength, "Ionic Strength", Unit.MolesPerKilogramWater);

        public static readonly GraphVariable Molality1 =
            new GraphVariable(PropertyId.Molality1, "Molality 1", Unit.MolesPerKilogramWater);

        public static readonly GraphVariable Molality2 =
            new GraphVariable(PropertyId.Molality2, "Molality 2", Unit.MolesPerKilogramWater);

        public static readonly GraphVariable Molality3 =
            new GraphVariable(PropertyId.Molality3, "Molality 3", Unit.MolesPerKilogramWater);

        public static readonly GraphVariable LnSiac1 =
            new GraphVariable(PropertyId.LnSiac1, "ln(SIAC 1)", Unit.DimensionlessOne);

        public static readonly GraphVariable LnSiac2 =
            new GraphVariable(PropertyId.LnSiac2, "ln(SIAC 2)", Unit.DimensionlessOne);

        public static readonly GraphVariable LnSiac3 =
            new GraphVariable(PropertyId.LnSiac3, "ln(SIAC 3)", Unit.DimensionlessOne);

        public static readonly GraphVariable LnGamma1 =
            new GraphVariable(PropertyId.LnGamma1, "ln(Gamma 1)", Unit.DimensionlessOne);

        public static readonly GraphVariable LnGamma2 =
            new GraphVariable(PropertyId.LnGamma2, "ln(Gamma 2)", Unit.DimensionlessOne);

        public static readonly GraphVariable OsmoticCoefficient =
            new GraphVariable(PropertyId.OsmoticCoefficient, "Osmotic Coefficient", Unit.DimensionlessOne);

        public static readonly GraphVariable WaterActivity =
            new GraphVariable(PropertyId.WaterActivity, "Water Activity", Unit.DimensionlessOne);

        public static readonly GraphVariable ExcessGibbsEnergy =
            new GraphVariable(PropertyId.ExcessGibbsEnergy, "Excess Gibbs Energy", Unit.JoulesPerKilogramWater);

        public static List<GraphVariable> Items { get; } = new List<GraphVariable>
        {
            IonicStrength, Molality1, Molality2, Molality3, LnSiac1, LnSiac2, LnSiac3, LnGamma1, LnGamma2,
            OsmoticCoefficient, WaterActivity, ExcessGibbsEnergy
        };

        /// <summary>
        /// The binary sets leave out Molality3, LnSiac3 and LnGamma2, and the ternary sets include
        /// all of them.
        /// </summary>
        public static List<GraphVariable> BinaryIndependentVariables { get; } = new List<GraphVariable>
        {
            IonicStrength, Molality1, Molality2
        };

        public static List<GraphVariable> TernaryIndependentVariables { get; } = new List<GraphVariable>
        {
            IonicStrength, Molality1, Molality2, Molality3
        };

        public static List<GraphVariable> BinaryDependentVariables { get; } = new List<GraphVariable>
        {
            LnSiac1, LnSiac2, LnGamma1, OsmoticCoefficient, WaterActivity, ExcessGibbsEnergy
        };

        public static List<GraphVariable> TernaryDependentVariables { get; } = new List<GraphVariable>
        {
            LnSiac1, LnSiac2, LnSiac3, LnGamma1, LnGamma2, OsmoticCoefficient, WaterActivity, ExcessGibbsEnergy
        };

        /// <summary>
        /// Returns null for any id outside 1 to 12.
        /// </summary>
        public static GraphVariable FromId(int id)
        {
            if (IdLookup.ContainsKey(id))
            {
                return IdLookup[id];
            }
            else
            {
                return null;
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
