/*
 * Wraps the components built into the native library. Each BuiltinComponent resolves its numeric
 * Id from the library by name when it is built, and SetProperties fills its numeric properties
 * through a reader the caller supplies. BuiltinComponentSet stores components in the base set and
 * also in a dictionary keyed by Id, so FromId can find them; Add and Clear keep the two in step.
 * ComponentPropertiesText renders every component as tab-separated text under a header row.
 */
using System.Collections.Generic;
using ThermoFAST.Dll;
using ThermoFAST.Message;
using ThermoFAST.Physical;

namespace ThermoFAST.PureFluid
{
    /// <summary>
    /// Class defining a single built-in component available in the component library.
    /// </summary>
    public partial class BuiltinComponent : Component
    {
        /// <summary>
        /// Looks the Id up by name; on failure a DllError is queued and Id stays 0. The hydrate-former flag is true only
        /// when the name appears in ComponentSet.HydrateFormers.
        /// </summary>
        public BuiltinComponent(TFCalculator calculator, IComponentSet<BuiltinComponent> componentSet, string name) : base(componentSet, name, Dll.ComponentSet.HydrateFormers.Contains(name))
        {
            // id and error are passed by ref so the native call can write its result into them;
            // compType selects the pure-fluid kind of lookup.
            int id = 0, error = 0, compType = (int)Enum.ComponentType.PureFluid;
            // The name goes to the library as a fixed-length ASCII byte array of TF_LEN_NAME
            // bytes, and the call runs inside the scope returned by DllOperation.Enter(), which is
            // disposed straight after it.
            using (DllOperation.Enter())
                Subroutine.tf_get_builtin_comp_id_c(ref compType, Utility.StringToAsciiByteArray(name, Constant.TF_LEN_NAME), ref id, ref error);
            // The constructor does not throw here, so the object still exists after a failed
            // lookup and the failure shows only through the queued message.
            if (error != 0) 
            { 
                calculator.Messages.Enqueue(new DllError(error)); 
                return; 
            }
            // Reached only when error is 0, so a non-zero Id always comes from a successful
            // lookup.
            Id = id;
        }

        /// <summary>
        /// Sets each numeric property to read(property), so the list of properties is written once.
        /// </summary>
        public void SetProperties(System.Func<ComponentProperty, double> read)
        {
            // The reader is called once per property; some target names differ from their source,
            // such as CriticalDensity taking the molar critical density and DeltaCpOfFusion and
            // DeltaVOfFusion taking CpOfFusion and VolumeOfFusion.
            CriticalTemperature = read(ComponentProperty.CriticalTemperature);
            CriticalPressure = read(ComponentProperty.CriticalPressure);
            CriticalDensity = read(ComponentProperty.CriticalMolarDensity);
            AcentricFactor = read(ComponentProperty.AcentricFactor);
            MolarMass = read(ComponentProperty.MolarMass);
            TriplePointTemperature = read(ComponentProperty.TriplePointTemperature);
            TriplePointPressure = read(ComponentProperty.TriplePointPressure);
            BoilingPoint = read(ComponentProperty.BoilingPoint);
            MeltingPoint = read(ComponentProperty.MeltingPoint);
            EnthalpyOfFusion = read(ComponentProperty.EnthalpyOfFusion);
            DeltaCpOfFusion = read(ComponentProperty.CpOfFusion);
            DeltaVOfFusion = read(ComponentProperty.VolumeOfFusion);
            // Up to four subcritical transitions are stored as numbered temperature and enthalpy
            // pairs.
            TemperatureSS1 = read(ComponentProperty.SubcriticalTransitionTemperature1);
            EnthalpySS1 = read(ComponentProperty.SubcriticalTransitionEnthalpy1);
            TemperatureSS2 = read(ComponentProperty.SubcriticalTransitionTemperature2);
            EnthalpySS2 = read(ComponentProperty.SubcriticalTransitionEnthalpy2);
            TemperatureSS3 = read(ComponentProperty.SubcriticalTransitionTemperature3);
            EnthalpySS3 = read(ComponentProperty.SubcriticalTransitionEnthalpy3);
            TemperatureSS4 = read(ComponentProperty.SubcriticalTransitionTemperature4);
            EnthalpySS4 = read(ComponentProperty.SubcriticalTransitionEnthalpy4);
            LennardJonesEpsilonOnKb = read(ComponentProperty.LennardJonesEpsilonOverKb);
            LennardJonesSigma = read(ComponentProperty.LennardJonesSigma);
        }
    }
    /// <summary>
    /// Component set for built-in components that can also be looked up by their native Id.
    /// </summary>
    public class BuiltinComponentSet : ComponentSet<BuiltinComponent>
    {
        /// <summary>
        /// The header columns and the per-component values must stay in the same order, so a new
        /// column has to be added in both places.
        /// </summary>
        public string ComponentPropertiesText
        {
            get
            {
                // Header labels carry the units, but the values below are written with default
                // formatting and no conversion.
                string text = "Component";
                text += $"\tMolar Mass / {Unit.KilogramsPerMole}";
                text += $"\tCritical Temperature / {Unit.Kelvin}";
                text += $"\tCritical Pressure / {Unit.Megapascals}";
                text += $"\tCritical Density / {Unit.MolesPerCubicMetre}";
                text += $"\tAcentric Factor";
                text += $"\tBoiling Point / {Unit.Kelvin}";
                text += $"\tTriple Point Temperature / {Unit.Kelvin}";
                text += $"\tTriple Point Pressure / {Unit.Megapascals}";
                text += $"\tMelting Point / {Unit.Kelvin}";
                text += $"\tEnthalpy of Fusion / {Unit.JoulesPerMole}";
                text += $"\tCp of Fusion / {Unit.JoulesPerMolePerKelvin}";
                text += $"\tVolume of Fusion / {Unit.CubicMetresPerMole}";
                text += $"\tLennard Jones Epsilon/Boltzmann Constant / {Unit.Kelvin}";
                text += $"\tLennard Jones Sigma / {Unit.Nanometres}";
                
                // Each row starts with a newline, so there is no trailing newline, and with no
                // items the result is the header alone.
                foreach (var component in Items)
                {
                    text += "\n" + component.Name;
                    text += $"\t{component.MolarMass}";
                    text += $"\t{component.CriticalTemperature}";
                    text += $"\t{component.CriticalPressure}";
                    text += $"\t{component.CriticalDensity}";
                    text += $"\t{component.AcentricFactor}";
                    text += $"\t{component.BoilingPoint}";
                    text += $"\t{component.TriplePointTemperature}";
                    text += $"\t{component.TriplePointPressure}";
                    text += $"\t{component.MeltingPoint}";
                    text += $"\t{component.EnthalpyOfFusion}";
                    text += $"\t{component.DeltaCpOfFusion}";
                    text += $"\t{component.DeltaVOfFusion}";
                    text += $"\t{component.LennardJonesEpsilonOnKb}";
                    text += $"\t{component.LennardJonesSigma}";
                }

                return text;
            }
        }

        /// <summary>
        /// Maps each native Id to the last component added with that Id.
        /// </summary>
        private readonly Dictionary<int, BuiltinComponent> idLookup = new Dictionary<int, BuiltinComponent>();

        public BuiltinComponentSet(string name)
        {
            Name = name;
        }

        /// <summary>
        /// An unknown Id gives null rather than an exception.
        /// </summary>
        public BuiltinComponent FromId(int id)
        {
            if(idLookup.ContainsKey(id))
            {
                return idLookup[id];
            }

            return null;
        }

        /// <summary>
        /// The Id indexer overwrites, so if two components share an Id, such as two with Id 0,
        /// FromId returns the later one while the base set keeps both.
        /// </summary>
        public override void Add(BuiltinComponent component)
        {
            base.Add(component);
            idLookup[component.Id] = component;
        }

        /// <summary>
        /// Both stores are emptied together so FromId cannot return a component no longer in the
        /// set.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            idLookup.Clear();
        }
    }
}
