/*
 * Finds the temperature at which hydrate melts at a given pressure, or the pressure at a given
 * temperature, through the native wrapper, and exposes the result to a bound user interface.
 * RunCore gets a bracket from the wrapper, reports its midpoint, flashes at one end of the bracket
 * to locate the first hydrate phase and fill the hydrate and phase tables, then flashes at the
 * other end before filling the composition table with the hydrate fractions. Inputs are stored in
 * the user's units with their units kept in PressureUnit and TemperatureUnit, and UpdateUnits
 * rescales them. HydratesPresent holds the hydrate phase name and drives HaveHydrates and
 * ResultSummary. A manually entered water activity is held until SetDllWaterActivity passes it to
 * the library.
 */
using System.Collections.Generic;
using System.ComponentModel;

using ThermoFAST.Dll;
using ThermoFAST.Flash;
using ThermoFAST.Physical;
using ThermoFAST.Message;
using ThermoFAST.Enum;

namespace ThermoFAST.Hydrate
{
    //  Defines the potential types of hydrate check calculation
    public class CalculationType
    {
        /// <summary>
        /// Count and IdLookup are declared before the instances, so their static initializers run
        /// first; moved below, the constructors would find IdLookup null.
        /// </summary>
        private static int Count = 0;
        private static readonly Dictionary<int, CalculationType> IdLookup = new Dictionary<int, CalculationType>();

        public string Name { get; set; }
        public int Id { get; set; }

        /// <summary>
        /// Ids are handed out in declaration order, so TMeltGivenP gets 1 and PMeltGivenT gets 2.
        /// </summary>
        private CalculationType(string _name)
        {
            Name = _name;
            Count += 1;
            Id = Count;
            IdLookup.Add(Id, this);
        }

        /// <summary>
        /// Unknown ids give null, not an exception.
        /// </summary>
        public static CalculationType FromId(int id) => IdLookup.ContainsKey(id) ? IdLookup[id] : null;

        public override string ToString() => Name;

        // Perform calculation of hydrate formation temperature for a given pressure
        public static readonly CalculationType TMeltGivenP =
            new CalculationType("Hydrate Melting Temperature at given Pressure");

        // Perform calculation of hydrate formation pressure for a given temperature
        public static readonly CalculationType PMeltGivenT =
            new CalculationType("Hydrate Melting Pressure at given Temperature");

        /// <summary>
        /// Lists the two types in id order.
        /// </summary>
        public static List<CalculationType> Items { get; } = new List<CalculationType>() {TMeltGivenP, PMeltGivenT};
    }

    public class PhaseCompositionRow : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string ComponentName { get; }
        public Unit Unit { get; set; }
        public double[] MolarFractions { get; }
        public double[] MassFractions { get; }

        private double[] _fractions;
        public double[] Fractions
        {
            get => _fractions;
            set { _fractions = value; OnPropertyChanged(nameof(Fractions)); }
        }

        /// <summary>
        /// The arrays get nPhases + 1 slots, indices 0 through nPhases.
        /// </summary>
        public PhaseCompositionRow(string componentName, int nPhases)
        {
            ComponentName = componentName;
            MolarFractions = new double[nPhases + 1];
            MassFractions = new double[nPhases + 1];
        }

        protected void OnPropertyChanged(string name)
            => DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
    }

    // The business logic of the hydrate check subroutine
    public class Calculator : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public PhaseCompositionTable PhaseCompositionOutput { get; }
        public HydratePropertiesTable HydratePropertiesOutput { get; }
        public PhasePropertiesTable PhasePropertiesOutput { get; }

        private double _pressure = double.NaN;
        public double Pressure
        {
            get => _pressure;
            set { _pressure = value; OnPropertyChanged("Pressure"); }
        }

        private Unit _pressureUnit;
        public Unit PressureUnit
        {
            get => _pressureUnit;
            set { _pressureUnit = value; OnPropertyChanged(nameof(PressureUnit)); }
        }

        private double _temperature = double.NaN;
        public double Temperature
        {
            get => _temperature;
            set { _temperature = value; OnPropertyChanged("Temperature"); }
        }

        private Unit _temperatureUnit;
        public Unit TemperatureUnit
        {
            get => _temperatureUnit;
            set { _temperatureUnit = value; OnPropertyChanged(nameof(TemperatureUnit)); }
        }

        private CalculationType _calculationType = CalculationType.TMeltGivenP;
        public CalculationType CalculationType
        {
            get => _calculationType;
            set
            {
                if (value != _calculationType)
                {
                    OutputValid = false;
                    _calculationType = value;
                    OnPropertyChanged("CalculationType");
                }
            }
        }

        private string _hydratesPresent = "";
        public string HydratesPresent
        {
            get => _hydratesPresent;
            set { _hydratesPresent = value; OnPropertyChanged(nameof(HydratesPresent)); }
        }

        private bool _outputValid;
        public bool OutputValid
        {
            get => _outputValid;
            set { _outputValid = value; OnPropertyChanged(nameof(OutputValid)); }
        }

        /// <summary>
        /// Stays 1.0 until set; any assignment, even of 1.0, marks the value as manual, and nothing
        /// in this class clears that mark.
        /// </summary>
        private double _waterActivity = 1.0;
        private bool haveManualWaterActivity;
        public double WaterActivity
        {
            get => _waterActivity;
            set { haveManualWaterActivity = true; _waterActivity = value; OnPropertyChanged(nameof(WaterActivity)); }
        }

        private readonly TFCalculator calculator;
        /// <summary>
        /// The unit properties start as the user's current units, matching the blank inputs.
        /// </summary>
        public Calculator(TFCalculator calculator)
        {
            this.calculator = calculator;
            PressureUnit = this.calculator.UserUnits.PressureUnit;
            TemperatureUnit = this.calculator.UserUnits.TemperatureUnit;
            PhaseCompositionOutput = new PhaseCompositionTable(this.calculator);
            HydratePropertiesOutput = new HydratePropertiesTable(this.calculator);
            PhasePropertiesOutput = new PhasePropertiesTable(this.calculator);
        }

        public bool IsValid
        {
            get
            {
                // The water check comes first, so a mixture without water, or with a water weight
                // of zero, is reported as such before any other problem.
                if (!calculator.UserMixture.ContainsWater
                    || calculator.UserMixture.Items[calculator.UserMixture.IndexWater].Weight == 0.0)
                {
                    calculator.Messages.Enqueue(new MixtureDoesNotContainWater());
                    return false;
                }

                if (!calculator.UserMixture.IsValid) return false;

                // Only the Cpa fluid model type is accepted for hydrate calculations.
                if (calculator.UserModels.FluidModel.Type != FluidModelType.Cpa)
                {
                    calculator.Messages.Enqueue(new CPARequiredForHydrates());
                    return false;
                }

                if (CalculationType == CalculationType.TMeltGivenP)
                {
                    if (!calculator.ValidatePhysicalQuantity(Pressure, calculator.UserUnits.PressureUnit)) return false;
                }

                if (CalculationType == CalculationType.PMeltGivenT)
                {
                    if (!calculator.ValidatePhysicalQuantity(Temperature, calculator.UserUnits.TemperatureUnit))
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// An empty HydratesPresent, as after ClearOutputs, means no hydrate was found.
        /// </summary>
        public bool HaveHydrates { get => HydratesPresent.Length > 0; }

        public string ResultSummary
        {
            get
            {
                if (HaveHydrates)
                {
                    // The calculated quantity is shown: the temperature for TMeltGivenP, otherwise
                    // the pressure, formatted with "-" passed as the third argument.
                    if (CalculationType == CalculationType.TMeltGivenP)
                        return HydratesPresent + " formed at " + Validation.FormatDoubleQuantity(Temperature, TemperatureUnit, "-");
                    else
                        return HydratesPresent + " formed at " + Validation.FormatDoubleQuantity(Pressure, PressureUnit, "-");
                }
                else
                    return "No hydrates formed";
            }
        }

        public string PressureLabel
        {
            // The label marks pressure as the input only for TMeltGivenP.
            get => (CalculationType == CalculationType.TMeltGivenP ? "Input " : "")
                    + "Pressure / " + calculator.UserUnits.PressureUnit;
        }

        public string TemperatureLabel
        {
            get => (CalculationType == CalculationType.PMeltGivenT ? "Input " : "")
                    + "Temperature / " + calculator.UserUnits.TemperatureUnit;
        }

        public string PhaseCompositionLabel
        {
            get => "Phase Composition / " + calculator.UserUnits.CompositionUnit;
        }

        public void Run() { using (DllOperation.Enter()) RunCore(); }
        private void RunCore()
        {
            // Outputs are cleared first so every early return leaves OutputValid false and empty
            // tables.
            ClearOutputs();

            if (!calculator.TrySetDllUserFeed()) return;

            double tMin, tMax, pMin, pMax;
            if (CalculationType == CalculationType.TMeltGivenP)
            {
                //  Required subroutine inputs
                double pressure = Unit.Convert(Pressure, calculator.UserUnits.PressureUnit, Unit.Megapascals);
                // With a given pressure the pressure bracket collapses to that single value, while
                // the wrapper supplies the temperature bracket.
                pMin = pressure;
                pMax = pressure;

                if (!Wrapper.FindHydrateFormationTemperature(pressure, out tMin, out tMax, out int nPhases, calculator.Messages))
                {
                    OutputValid = false;
                    Temperature = double.NaN;
                    return;
                }

                // The reported temperature is the bracket midpoint: tMin 280.0 K and tMax 280.2 K
                // give 280.1 K before conversion to the user's unit.
                Temperature = Unit.Convert(0.5 * (tMin + tMax), Unit.Kelvin, calculator.UserUnits.TemperatureUnit);
            }
            else if (CalculationType == CalculationType.PMeltGivenT)
            {
                //  Required subroutine inputs
                double temperature = Unit.Convert(Temperature, calculator.UserUnits.TemperatureUnit, Unit.Kelvin);
                // With a given temperature the temperature bracket collapses to that value, and
                // the wrapper supplies the pressure bracket.
                tMax = temperature;
                tMin = temperature;

                if (!Wrapper.FindHydrateFormationPressure(temperature, out pMin, out pMax, out int nPhases, calculator.Messages))
                {
                    OutputValid = false;
                    Pressure = double.NaN;
                    return;
                }

                // The midpoint of the pressure bracket, converted from MPa to the user's unit.
                Pressure = Unit.Convert(0.5 * (pMin + pMax), Unit.Megapascals, calculator.UserUnits.PressureUnit);
            }
            else { OutputValid = false; return; }

            // Perform a multiphase flash at p & t to obtain properties and compositions of hydrates & of stable fluid phase

            if (!Wrapper.Flash(Flash.CalculationType.FlashPT.Id, pMax, tMin, out int nPhasesFp, calculator.Messages))
            {
                OutputValid = false;
                return;
            }

            // Extract hydrate phase index and composition string from the flash subroutine
            int hydratePhaseIndex = 0;
            // Phase indices start at 1; an index of 0 after the loop means no phase carried the
            // hydrate flag.
            for (int i = 1; i <= nPhasesFp; i++)
            {
                // Only the first phase with the hydrate flag is used; any later ones are ignored.
                if (Wrapper.GetPhaseFlag((int)Phase.Hydrate, i))
                {
                    hydratePhaseIndex = i;
                    break;
                }
            }

            if (hydratePhaseIndex == 0)
            {
                OutputValid = false;
                return;
            }

            // The phase name string is stored, which makes HaveHydrates true and feeds
            // ResultSummary.
            HydratesPresent = Wrapper.GetPhaseString(Id.PhaseName, hydratePhaseIndex);
            HydratePropertiesOutput.Populate();
            PhasePropertiesOutput.Populate();

            // Extract corresponding vdWP mole and mass fractions
            int nComponents = calculator.UserMixture.Count;
            // Both fraction vectors are read before the second flash and only passed to the
            // composition table after it.
            double[] hydrateMoleFractions = Wrapper.GetPhaseVector(1,
                    nComponents, hydratePhaseIndex, calculator.UserUnits);
            double[] hydrateMassFractions = Wrapper.GetPhaseVector(2,
                    nComponents, hydratePhaseIndex, calculator.UserUnits);

            // Also perform a flash at pMin & tMax, enabling comparison between the structure of the
            // stable vdWP hydrate and the fluid phase the vdWP hydrate is in equilibrium with.

            if (!Wrapper.Flash(Flash.CalculationType.FlashPT.Id, pMin, tMax, out int nPhasesSp, calculator.Messages))
            {
                OutputValid = false;
                return;
            }
            // The composition table is filled only after the second flash succeeds.
            PhaseCompositionOutput.Populate(hydrateMoleFractions, hydrateMassFractions);

            OutputValid = true;
            // ResultSummary is computed from other properties, so it is notified explicitly once
            // results are in place.
            OnPropertyChanged("ResultSummary");
        }

        public void SetDllWaterActivity() { using (DllOperation.Enter()) SetDllWaterActivityCore(); }
        private void SetDllWaterActivityCore()
        {
            // Without a manual value nothing is sent, so the library's own water activity is kept.
            if (haveManualWaterActivity)
            {
                double activity = WaterActivity;
                int errorCode = 0;
                // The value is copied into a local because the call takes it by reference; a
                // nonzero error code is queued as a message.
                Subroutine.tf_set_feed_water_activity_c(ref activity, ref errorCode);

                if (errorCode != 0) calculator.Messages.Enqueue(new DllError(errorCode));
            }
        }

        public void Clear() { ClearInputs(); ClearOutputs(); }

        /// <summary>
        /// Water activity is not part of the cleared inputs.
        /// </summary>
        public void ClearInputs() { Pressure = double.NaN; Temperature = double.NaN; }

        public void ClearOutputs()
        {
            OutputValid = false;
            HydratesPresent = "";
            PhaseCompositionOutput.Clear();
            HydratePropertiesOutput.Clear();
            PhasePropertiesOutput.Clear();
        }

        public void UpdateUnits(UnitSet newUnits)
        {
            if (PressureUnit != newUnits.PressureUnit)
            {
                // Values are converted from the units they are in now, before the unit properties
                // are updated.
                Pressure = Unit.Convert(Pressure, PressureUnit, newUnits.PressureUnit);
                PressureUnit = newUnits.PressureUnit;
            }

            if (TemperatureUnit != newUnits.TemperatureUnit)
            {
                Temperature = Unit.Convert(Temperature, TemperatureUnit, newUnits.TemperatureUnit);
                TemperatureUnit = newUnits.TemperatureUnit;
            }

            PhaseCompositionOutput.UpdateUnits(newUnits);
            PhasePropertiesOutput.UpdateUnits(newUnits);
            // The summary and composition label embed unit text, so they are notified after the
            // unit change.
            OnPropertyChanged(nameof(ResultSummary));
            OnPropertyChanged(nameof(PhaseCompositionLabel));
        }

        protected void OnPropertyChanged(string name)
            => DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
    }
}
