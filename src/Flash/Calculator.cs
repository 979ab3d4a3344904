/*
 * Holds the inputs and results of one flash or bubble/dew calculation and exposes them to a bound
 * user interface through PropertyChanged. Inputs are kept in the user's units; Run converts the
 * needed pair to MPa, K and molar units, hands it to either the legacy VB library or the native
 * wrapper, and converts the results back. After a native flash, PopulateOverallProperties fills
 * whichever overall quantities were not inputs, and five tables are filled from the wrapper.
 * OutputValid marks whether the shown results belong to the current inputs; changing the
 * calculation type or quality clears it. UpdateUnits rescales stored values whenever the user's
 * unit set changes, using the unit fields that record which units the values are currently in.
 */
using System.ComponentModel;
using ThermoFAST.Physical;
using ThermoFAST.Mixture;
using ThermoFAST.Models;
using ThermoFAST.Dll;
using System;
using ThermoFAST.Message;

namespace ThermoFAST.Flash
{
    public class Calculator : INotifyPropertyChanged
    {
        /// <summary>
        /// Shared context supplying the mixture, unit set, model choices and message queue used by
        /// every method.
        /// </summary>
        private readonly TFCalculator calculator;

        /// <summary>
        /// These unit fields record the units in which the stored values are currently expressed,
        /// so UpdateUnits knows what to convert from.
        /// </summary>
        private Unit qualityUnit;

        private bool _outputValid;
        private Unit pressureUnit;
        private Unit temperatureUnit;
        private Unit enthalpyUnit;
        private Unit entropyUnit;
        private Unit densityUnit;
        
        public event PropertyChangedEventHandler PropertyChanged;

        // Calculator outputs.
        public PhaseAmountsTable PhaseAmountsOutput { get; }
        /// <summary>
        /// Each table receives the same shared calculator and is filled after a successful run and
        /// emptied by ClearOutputs.
        /// </summary>
        public PhaseCompositionTable PhaseCompositionOutput { get; }
        public FugacityTable FugacityOutput { get; }
        public PhasePropertiesTable PhasePropertiesOutput { get; }
        public HydratePropertiesTable HydratePropertiesOutput { get; }
        
        /// <summary>
        /// Set from the phase count returned by the native flash and used as the loop bound in
        /// PopulateOverallProperties.
        /// </summary>
        public int PhaseCount { get; set; }

        private double _pressure = double.NaN;
        public double Pressure
        {
            get
            {
                return _pressure;
            }
            set
            {
                _pressure = value;
                OnPropertyChanged("Pressure");
            }
        }
        private double _temperature = double.NaN;
        public double Temperature
        {
            get
            {
                return _temperature;
            }
            set
            {
                _temperature = value;
                OnPropertyChanged("Temperature");
            }
        }
        private double _enthalpy = double.NaN;
        public double Enthalpy
        {
            get
            {
                return _enthalpy;
            }
            set
            {
                _enthalpy = value;
                OnPropertyChanged("Enthalpy");
            }
        }
        private double _internalEnergy = double.NaN;
        public double InternalEnergy
        {
            get
            {
                return _internalEnergy;
            }
            set
            {
                _internalEnergy = value;
                OnPropertyChanged("InternalEnergy");
            }
        }
        private double _quality = double.NaN;
        public double Quality
        {
            get
            {
                return _quality;
            }
            set
            {
                // Double.Equals treats NaN as equal to NaN, so clearing an already blank quality
                // does not invalidate output; unlike most other inputs, a real change here sets
                // OutputValid to false.
                if (!_quality.Equals(value))
                {
                    OutputValid = false;
                }
                _quality = value;
                OnPropertyChanged("Quality");
            }
        }
        /// <summary>
        /// Both quality bases from the last native run are cached so UpdateUnits can switch between
        /// molar and mass quality without rerunning.
        /// </summary>
        private double molarQuality = double.NaN;
        private double massQuality = double.NaN;
        private double _entropy = double.NaN;
        public double Entropy
        {
            get
            {
                return _entropy;
            }
            set
            {
                _entropy = value;
                OnPropertyChanged("Entropy");
            }
        }
        private double _density = double.NaN;
        public double Density
        {
            get
            {
                return _density;
            }
            set
            {
                _density = value;
                OnPropertyChanged("Density");
            }
        }
        /// <summary>
        /// Flash by pressure and temperature is the starting type.
        /// </summary>
        private CalculationType _calculationType = CalculationType.FlashPT;
        public CalculationType CalculationType
        {
            get
            {
                return _calculationType;
            }
            set
            {
                // Only a real change invalidates the output and notifies, so reassigning the same
                // type is silent.
                if (value != _calculationType)
                {
                    OutputValid = false;
                    _calculationType = value;
                    OnPropertyChanged("CalculationType");
                }
            }
        }
        public bool OutputValid {
            get {
                return _outputValid;
            }
            set {
                _outputValid = value;
                OnPropertyChanged("OutputValid");
            }
        }

        /// <summary>
        /// Determines if the current input is valid for a flash calculation.
        /// This check does not guarantee convergence.
        /// </summary>
        public bool IsValid {
            // Checks run in order and stop at the first failure; a read of this property can
            // enqueue a message, so reading it twice may report the same problem twice.
            get {
                if (!calculator.UserMixture.IsValid)
                {
                    return false;
                }
                // Pressure is an input for the PQ, PT, PH and PS flashes and for the bubble and
                // dew temperature searches.
                if ((CalculationType == CalculationType.FlashPQ || CalculationType == CalculationType.FlashPT ||
                     CalculationType == CalculationType.FlashPH || CalculationType == CalculationType.FlashPS ||
                     CalculationType == CalculationType.BubbleT || CalculationType == CalculationType.DewT)
                    && !calculator.ValidatePhysicalQuantity(Pressure, calculator.UserUnits.PressureUnit))
                {
                    return false;
                }
                // Temperature is an input for the TQ, PT and TD flashes and for the bubble and dew
                // pressure searches.
                if ((CalculationType == CalculationType.FlashTQ || CalculationType == CalculationType.FlashPT ||
                     CalculationType == CalculationType.FlashTD || CalculationType == CalculationType.BubbleP ||
                     CalculationType == CalculationType.DewP)
                    && !calculator.ValidatePhysicalQuantity(Temperature, calculator.UserUnits.TemperatureUnit))
                {
                    return false;
                }
                if (CalculationType == CalculationType.FlashPQ || CalculationType == CalculationType.FlashTQ)
                {
                    // The bounds are inclusive: 0 and 1 pass, 1.01 or NaN fails, whichever
                    // composition basis is selected.
                    if (double.IsNaN(Quality) || double.IsInfinity(Quality) || Quality < 0 || Quality > 1)
                    {
                        calculator.Messages.Enqueue(new InvalidPhysicalQuantity("Vapour quality must be a finite fraction between zero and one."));
                        return false;
                    }
                }
                if (CalculationType == CalculationType.FlashPH && !calculator.ValidatePhysicalQuantity(Enthalpy, calculator.UserUnits.EnthalpyUnit))
                {
                    return false;
                }
                if (CalculationType == CalculationType.FlashPS)
                {
                    // Entropy is only required to be finite; any sign is accepted.
                    if (double.IsNaN(Entropy) || double.IsInfinity(Entropy))
                    {
                        calculator.Messages.Enqueue(new InvalidPhysicalQuantity("Please enter a finite value for Entropy"));
                        return false;
                    }
                }
                if (CalculationType == CalculationType.FlashUD)
                {
                    if (double.IsNaN(InternalEnergy) || double.IsInfinity(InternalEnergy))
                    {
                        calculator.Messages.Enqueue(new InvalidPhysicalQuantity("Please enter a finite value for Internal Energy"));
                        return false;
                    }
                }
                if (CalculationType == CalculationType.FlashUD)
                {
                    // For the UD flash a density of zero or below is refused here, before the
                    // unit-based check further down.
                    if (double.IsNaN(Density) || double.IsInfinity(Density) || Density <= 0)
                    {
                        calculator.Messages.Enqueue(new InvalidPhysicalQuantity("Please enter a finite, positive value for Density"));
                        return false;
                    }
                }
                if ((CalculationType == CalculationType.FlashTD || CalculationType == CalculationType.FlashUD) && !calculator.ValidatePhysicalQuantity(Density, calculator.UserUnits.DensityUnit))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Set during a native run from the per-phase flags and reset by ClearOutputs.
        /// </summary>
        public bool HaveFluidPhase { get; set; }
        public bool HaveSolidPhase { get; set; }
        public bool HaveHydratePhase { get; set; }

        /// <summary>
        /// Calculator constructor.
        /// </summary>
        public Calculator(TFCalculator calculator)
        {
            // The unit fields start as the user's current units, matching the empty inputs.
            this.calculator = calculator;
            this.pressureUnit = calculator.UserUnits.PressureUnit;
            this.temperatureUnit = calculator.UserUnits.TemperatureUnit;
            this.enthalpyUnit = calculator.UserUnits.EnthalpyUnit;
            // Entropy follows the heat-capacity unit, the same unit used when entropy is converted
            // in RunDllCore and PopulateOverallProperties.
            this.entropyUnit = calculator.UserUnits.HeatCapacityUnit;
            this.densityUnit = calculator.UserUnits.DensityUnit;
            this.qualityUnit = calculator.UserUnits.CompositionUnit;

            // Initialize child objects.
            PhaseAmountsOutput = new PhaseAmountsTable(calculator);
            PhaseCompositionOutput = new PhaseCompositionTable(calculator);
            FugacityOutput = new FugacityTable(calculator);
            PhasePropertiesOutput = new PhasePropertiesTable(calculator);
            HydratePropertiesOutput = new HydratePropertiesTable(calculator);
        }

        /// <summary>
        /// Run a flash calculation.
        /// </summary>
        public void Run()
        {
            // The model settings choose between the legacy VB path and the native wrapper path on
            // every run.
            if (calculator.UserModels.UseLegacyVB)
            {
                RunVB();
            }
            else
            {
                RunDll();
            }
        }

        private void RunVB()
        {
            // Outputs are cleared first, so every early return below leaves empty tables and
            // OutputValid false.
            ClearOutputs();
            // Check if the mixture is not salt-free
            Mixture.Mixture mixture = calculator.UserMixture;
            bool isSaltFree = true;
            // A single component that can form a solid marks the mixture as not salt-free, which
            // is passed to each VB call.
            foreach (MixtureComponent component in mixture.Items)
            {
                if (component.CanFormSolid)
                {
                    isSaltFree = false;
                }
            }
            if (CalculationType == CalculationType.FlashPQ || CalculationType == CalculationType.FlashTQ)
            {
                // The VB path supports only the PT flash and the bubble and dew searches; the
                // other types post a message and stop.
                calculator.Messages.Enqueue(new InvalidFeatureVB("Quality Flash"));
                OutputValid = false;
                return;
            }
            else if (CalculationType == CalculationType.FlashPH)
            {
                calculator.Messages.Enqueue(new InvalidFeatureVB("PH Flash"));
                OutputValid = false;
                return;
            }
            else if (CalculationType == CalculationType.FlashPS)
            {
                calculator.Messages.Enqueue(new InvalidFeatureVB("PS Flash"));
                OutputValid = false;
                return;
            }
            else if (CalculationType == CalculationType.FlashUD)
            {
                calculator.Messages.Enqueue(new InvalidFeatureVB("UD Flash"));
                OutputValid = false;
                return;
            }
            else if (CalculationType == CalculationType.FlashTD)
            {
                calculator.Messages.Enqueue(new InvalidFeatureVB("TD Flash"));
                OutputValid = false;
                return;
            }
            else if (CalculationType == CalculationType.FlashPT)
            {
                // VB flash results will be stored in an array
                double[,,] results = ThermoFAST_Library_VB.UserAPI.PTFlash(mixture.ComponentNames.ToArray(), mixture.MolarFractions, Unit.Convert(Pressure, calculator.UserUnits.PressureUnit, Unit.Megapascals), Unit.Convert(Temperature, calculator.UserUnits.TemperatureUnit, Unit.Kelvin), ThermoFAST_Library_VB.EquationsOfState.EOS_PengRobinson.Id, isSaltFree);
                // Only the phase amount and composition tables are filled on this path; the other
                // tables stay cleared.
                OutputValid = true;
                
                // Populate output tables
                PhaseAmountsOutput.PopulateFromVB(results);
                PhaseCompositionOutput.PopulateFromVB(results);
                return;
            }
            else if (CalculationType == CalculationType.BubbleT)
            {
                // The result is stored in kelvin and converted on the next line, so listeners
                // briefly see the kelvin value because both assignments raise PropertyChanged.
                Temperature = ThermoFAST_Library_VB.UserAPI.BubblePointT(mixture.ComponentNames.ToArray(), mixture.MolarFractions, Unit.Convert(Pressure, calculator.UserUnits.PressureUnit, Unit.Megapascals), ThermoFAST_Library_VB.EquationsOfState.EOS_PengRobinson.Id, isSaltFree);
                Temperature = Unit.Convert(Temperature, Unit.Kelvin, calculator.UserUnits.TemperatureUnit);
                OutputValid = true;
                return;
            }
            else if (CalculationType == CalculationType.DewT)
            {
                Temperature = ThermoFAST_Library_VB.UserAPI.DewPointT(mixture.ComponentNames.ToArray(), mixture.MolarFractions, Unit.Convert(Pressure, calculator.UserUnits.PressureUnit, Unit.Megapascals), ThermoFAST_Library_VB.EquationsOfState.EOS_PengRobinson.Id, isSaltFree);
                Temperature = Unit.Convert(Temperature, Unit.Kelvin, calculator.UserUnits.TemperatureUnit);
                OutputValid = true;
                return;
            }
            else if (CalculationType == CalculationType.BubbleP)
            {
                // Pressure comes back in MPa and is converted on the next line, with the same two
                // notifications.
                Pressure = ThermoFAST_Library_VB.UserAPI.BubblePointP(mixture.ComponentNames.ToArray(), mixture.MolarFractions, Unit.Convert(Temperature, calculator.UserUnits.TemperatureUnit, Unit.Kelvin), ThermoFAST_Library_VB.EquationsOfState.EOS_PengRobinson.Id, isSaltFree);
                Pressure = Unit.Convert(Pressure, Unit.Megapascals, calculator.UserUnits.PressureUnit);
                OutputValid = true;
                return;
            }
            else
            {
                // Every type not matched above, which here is the dew pressure search, ends in
                // this branch.
                Pressure = ThermoFAST_Library_VB.UserAPI.DewPointP(mixture.ComponentNames.ToArray(), mixture.MolarFractions, Unit.Convert(Temperature, calculator.UserUnits.TemperatureUnit, Unit.Kelvin), ThermoFAST_Library_VB.EquationsOfState.EOS_PengRobinson.Id, isSaltFree);
                Pressure = Unit.Convert(Pressure, Unit.Megapascals, calculator.UserUnits.PressureUnit);
                OutputValid = true;
                return;
            }
        }

        public void RunDll()
        {
            // The DllOperation.Enter scope is disposed when RunDllCore returns or throws.
            using (DllOperation.Enter())
            {
                RunDllCore();
            }
        }

        private void RunDllCore()
        {
            ClearOutputs();
            // If the feed cannot be passed to the library the run stops with outputs cleared and
            // inputs untouched.
            if (!calculator.TrySetDllUserFeed())
            {
                return;
            }
            double input1;
            double input2;
            // Each type maps to two inputs in library units: MPa, K, J/mol, J/(mol K) or mol/m3;
            // intensive values go through the mixture molar mass, so a mass-based enthalpy is
            // turned into a molar one.
            if (CalculationType == CalculationType.FlashPT)
            {
                input1 = Unit.Convert(Pressure, calculator.UserUnits.PressureUnit, Unit.Megapascals);
                input2 = Unit.Convert(Temperature, calculator.UserUnits.TemperatureUnit, Unit.Kelvin);
            }
            else if (CalculationType == CalculationType.FlashPQ || CalculationType == CalculationType.FlashTQ)
            {
                // PQ passes pressure and TQ temperature, each paired with the quality fraction as
                // entered.
                input1 = CalculationType == CalculationType.FlashPQ ? Unit.Convert(Pressure, calculator.UserUnits.PressureUnit, Unit.Megapascals) : Unit.Convert(Temperature, calculator.UserUnits.TemperatureUnit, Unit.Kelvin);
                input2 = Quality;
            }
            else if (CalculationType == CalculationType.FlashPH)
            {
                input1 = Unit.Convert(Pressure, calculator.UserUnits.PressureUnit, Unit.Megapascals);
                input2 = Unit.ConvertIntensiveUnit(Enthalpy, calculator.UserMixture.MolarMass, calculator.UserUnits.EnthalpyUnit, Unit.JoulesPerMole);
            }
            else if (CalculationType == CalculationType.FlashPS)
            {
                input1 = Unit.Convert(Pressure, calculator.UserUnits.PressureUnit, Unit.Megapascals);
                input2 = Unit.ConvertIntensiveUnit(Entropy, calculator.UserMixture.MolarMass, calculator.UserUnits.HeatCapacityUnit, Unit.JoulesPerMolePerKelvin);
            }
            else if (CalculationType == CalculationType.FlashUD)
            {
                input1 = Unit.ConvertIntensiveUnit(InternalEnergy, calculator.UserMixture.MolarMass, calculator.UserUnits.EnthalpyUnit, Unit.JoulesPerMole);
                input2 = Unit.ConvertIntensiveUnit(Density, calculator.UserMixture.MolarMass, calculator.UserUnits.DensityUnit, Unit.MolesPerCubicMetre);
            }
            else if (CalculationType == CalculationType.FlashTD)
            {
                input1 = Unit.Convert(Temperature, calculator.UserUnits.TemperatureUnit, Unit.Kelvin);
                input2 = Unit.ConvertIntensiveUnit(Density, calculator.UserMixture.MolarMass, calculator.UserUnits.DensityUnit, Unit.MolesPerCubicMetre);
            }
            else if (CalculationType == CalculationType.BubbleT || CalculationType == CalculationType.DewT)
            {
                // Bubble and dew searches have a single specification, so the second input is NaN.
                input1 = Unit.Convert(Pressure, calculator.UserUnits.PressureUnit, Unit.Megapascals);
                input2 = double.NaN;
            }
            else
            {
                // The remaining types are the bubble and dew pressure searches, which take
                // temperature alone.
                input1 = Unit.Convert(Temperature, calculator.UserUnits.TemperatureUnit, Unit.Kelvin);
                input2 = double.NaN;
            }
            int result;
            // Quality flashes also pass the basis of the quality: 1 when the composition unit is
            // molar, 2 otherwise; a false return from either call marks the output invalid.
            if (!(CalculationType == CalculationType.FlashPQ || CalculationType == CalculationType.FlashTQ ?
                      Wrapper.FlashQuality(CalculationType.Id, input1, input2, calculator.UserUnits.CompositionUnit.Type == UnitType.MolarComposition ? 1 : 2, out result, calculator.Messages) :
                      Wrapper.Flash(CalculationType.Id, input1, input2, out result, calculator.Messages)))
            {
                OutputValid = false;
                return;
            }
            // Check the results for validity
            if (result > 0)
            {
                // Phase indices run from 1 to the count; index 0 stands for the whole system in
                // the property calls below.
                PhaseCount = result;
                for (int i = 1; i < result + 1; i++)
                {
                    // Each phase is counted under only the first matching flag, tested as fluid,
                    // then solid, then hydrate.
                    if (Wrapper.GetPhaseFlag((int)Phase.Fluid, i))
                    {
                        HaveFluidPhase = true;
                    }
                    else if (Wrapper.GetPhaseFlag((int)Phase.Solid, i))
                    {
                        HaveSolidPhase = true;
                    }
                    else if (Wrapper.GetPhaseFlag((int)Phase.Hydrate, i))
                    {
                        HaveHydratePhase = true;
                    }
                }
                // Populate flash outputs
                PopulateOverallProperties();
                PhaseAmountsOutput.Populate();
                PhaseCompositionOutput.Populate();
                FugacityOutput.Populate();
                PhasePropertiesOutput.Populate();
                HydratePropertiesOutput.Populate();
                // OutputValid is set only after PopulateOverallProperties, because that method may
                // assign Quality, whose setter clears OutputValid on a change.
                OutputValid = true;
            }
            else
            {
                // A non-positive phase count is treated as failure, and PhaseCount keeps its
                // earlier value.
                OutputValid = false;
            }
        }

        /// <summary>
        /// Compute various properties for the whole system.
        /// </summary>
        private void PopulateOverallProperties()
        {
            // Refreshes only quantities that were not inputs: temperature for PQ, PH, PS and UD
            // flashes and bubble and dew temperature; pressure below for TQ, UD and TD flashes and
            // bubble and dew pressure.
            if (CalculationType == CalculationType.FlashPQ || CalculationType == CalculationType.FlashPH ||
                CalculationType == CalculationType.FlashPS || CalculationType == CalculationType.FlashUD ||
                CalculationType == CalculationType.BubbleT || CalculationType == CalculationType.DewT)
            {
                Temperature = Unit.Convert(Wrapper.GetPhaseProperty((int)PhaseProperty.Temperature, 0, calculator.UserUnits.Basis.Id), Unit.Kelvin, calculator.UserUnits.TemperatureUnit);
            }
            if (CalculationType == CalculationType.FlashTQ || CalculationType == CalculationType.FlashUD ||
                CalculationType == CalculationType.FlashTD || CalculationType == CalculationType.BubbleP ||
                CalculationType == CalculationType.DewP)
            {
                Pressure = Unit.Convert(Wrapper.GetPhaseProperty((int)PhaseProperty.Pressure, 0, calculator.UserUnits.Basis.Id), Unit.Megapascals, calculator.UserUnits.PressureUnit);
            }
            // Amounts are summed over all phases, and vapour-flagged phases separately.
            double totalMole = 0;
            double totalMass = 0;
            double vapourMole = 0;
            double vapourMass = 0;
            for (int i = 1; i <= PhaseCount; i++)
            {
                double phaseMole = Wrapper.GetPhaseProperty((int)PhaseProperty.PhaseMole, i, 0);
                double phaseMass = Wrapper.GetPhaseProperty((int)PhaseProperty.PhaseMass, i, 0);
                totalMole += phaseMole;
                totalMass += phaseMass;
                if (Wrapper.GetPhaseFlag((int)Phase.Vapour, i))
                {
                    vapourMole += phaseMole;
                    vapourMass += phaseMass;
                }

            }
            // With 0.4 mol vapour of 1.0 mol total and 10 g of 40 g, molarQuality is 0.4 and
            // massQuality 0.25; totals of zero give NaN from 0/0.
            molarQuality = vapourMole / totalMole;
            massQuality = vapourMass / totalMass;
            // For the quality flashes the user's quality input is left as entered.
            if (CalculationType != CalculationType.FlashPQ && CalculationType != CalculationType.FlashTQ)
            {
                Quality = calculator.UserUnits.CompositionUnit.Type == UnitType.MolarComposition ? molarQuality : massQuality;
            }
            if (CalculationType != CalculationType.FlashPH)
            {
                // Enthalpy is read on the basis of the user's enthalpy unit, so a mass unit gets J
                // per mass unit before the final conversion.
                UnitBasis basis = calculator.UserUnits.EnthalpyUnit.Basis;
                Enthalpy = Unit.Convert(Wrapper.GetPhaseProperty((int)PhaseProperty.Enthalpy, 0, basis.Id), Unit.ToIntensive(Unit.Joules, basis), calculator.UserUnits.EnthalpyUnit);
            }
            if (CalculationType != CalculationType.FlashUD)
            {
                // Internal energy and entropy are read per mole and converted through the mixture
                // molar mass, which also covers mass-based units.
                InternalEnergy = Unit.ConvertIntensiveUnit(Wrapper.GetPhaseProperty((int)PhaseProperty.InternalEnergy, 0, UnitBasis.Molar.Id), calculator.UserMixture.MolarMass, Unit.JoulesPerMole, calculator.UserUnits.EnthalpyUnit);
            }
            if (CalculationType != CalculationType.FlashPS)
            {
                Entropy = Unit.ConvertIntensiveUnit(Wrapper.GetPhaseProperty((int)PhaseProperty.Entropy, 0, UnitBasis.Molar.Id), calculator.UserMixture.MolarMass, Unit.JoulesPerMolePerKelvin, calculator.UserUnits.HeatCapacityUnit);
            }
            if (CalculationType != CalculationType.FlashTD && CalculationType != CalculationType.FlashUD)
            {
                // The density property fetched, mass or molar, follows the type of the user's
                // density unit.
                if (calculator.UserUnits.DensityUnit.Type == UnitType.MassDensity)
                {
                    Density = Unit.Convert(Wrapper.GetPhaseProperty((int)PhaseProperty.PhaseMassDensity, 0, calculator.UserUnits.Basis.Id), Unit.KilogramsPerCubicMetre, calculator.UserUnits.DensityUnit);
                }
                else
                {
                    Density = Unit.Convert(Wrapper.GetPhaseProperty((int)PhaseProperty.PhaseMolarDensity, 0, calculator.UserUnits.Basis.Id), Unit.MolesPerCubicMetre, calculator.UserUnits.DensityUnit);
                }
            }
        }

        /// <summary>
        /// Clear inputs and outputs.
        /// </summary>
        public void Clear()
        {
            ClearInputs();
            ClearOutputs();
        }

        /// <summary>
        /// Clear all the input variables.
        /// </summary>
        public void ClearInputs()
        {
            // Each assignment notifies listeners; setting Quality to NaN also invalidates output
            // if a quality was set.
            Pressure = double.NaN;
            Temperature = double.NaN;
            Enthalpy = double.NaN;
            Entropy = double.NaN;
            InternalEnergy = double.NaN;
            Density = double.NaN;
            Quality = double.NaN;
        }

        /// <summary>
        /// Clear all the output tables.
        /// </summary>
        public void ClearOutputs()
        {
            // Phase flags and tables are reset, while PhaseCount and the overall values from the
            // last run are left as they were.
            OutputValid = false;
            HaveFluidPhase = false;
            HaveSolidPhase = false;
            HaveHydratePhase = false;
            PhaseAmountsOutput.Clear();
            PhaseCompositionOutput.Clear();
            FugacityOutput.Clear();
            PhasePropertiesOutput.Clear();
            HydratePropertiesOutput.Clear();
        }

        /// <summary>
        /// Update the flash outputs when the user wants to change its physical units.
        /// </summary>
        public void UpdateUnits(UnitSet newUnits)
        {
            // Quality is a fraction in either basis, so only a change between molar and mass types
            // changes its value.
            if (qualityUnit != newUnits.CompositionUnit)
            {
                if (qualityUnit.Type != newUnits.CompositionUnit.Type)
                {
                    // Written to the field, not the property, so the setter does not clear
                    // OutputValid; without valid output no cached value exists and quality becomes
                    // NaN.
                    this._quality = OutputValid ? (newUnits.CompositionUnit.Type == UnitType.MolarComposition ? molarQuality : massQuality) : double.NaN;
                    OnPropertyChanged("Quality");
                }
                qualityUnit = newUnits.CompositionUnit;
            }
            if (pressureUnit != newUnits.PressureUnit)
            {
                // Converted from the unit the value is currently in, recorded in pressureUnit,
                // which is updated only afterwards.
                Pressure = Unit.Convert(Pressure, pressureUnit, newUnits.PressureUnit);
                pressureUnit = newUnits.PressureUnit;
            }
            if (temperatureUnit != newUnits.TemperatureUnit)
            {
                Temperature = Unit.Convert(Temperature, temperatureUnit, newUnits.TemperatureUnit);
                temperatureUnit = newUnits.TemperatureUnit;
            }
            if (enthalpyUnit != newUnits.EnthalpyUnit)
            {
                // Enthalpy and internal energy share one unit; the molar mass lets a switch
                // between molar and mass bases rescale them.
                double molarMass = calculator.UserMixture.MolarMass;
                Enthalpy = Unit.ConvertIntensiveUnit(Enthalpy, molarMass, enthalpyUnit, newUnits.EnthalpyUnit);
                InternalEnergy = Unit.ConvertIntensiveUnit(InternalEnergy, molarMass, enthalpyUnit, newUnits.EnthalpyUnit);
                enthalpyUnit = newUnits.EnthalpyUnit;
            }
            if (entropyUnit != newUnits.HeatCapacityUnit)
            {
                double molarMass = calculator.UserMixture.MolarMass;
                Entropy = Unit.ConvertIntensiveUnit(Entropy, molarMass, entropyUnit, newUnits.HeatCapacityUnit);
                entropyUnit = newUnits.HeatCapacityUnit;
            }
            if (densityUnit != newUnits.DensityUnit)
            {
                double molarMass = calculator.UserMixture.MolarMass;
                Density = Unit.ConvertIntensiveUnit(Density, molarMass, densityUnit, newUnits.DensityUnit);
                densityUnit = newUnits.DensityUnit;
            }
            // The listed tables rescale their own contents to the new units.
            PhaseAmountsOutput.UpdateUnits(newUnits);
            PhaseCompositionOutput.UpdateUnits(newUnits);
            FugacityOutput.UpdateUnits(newUnits);
            PhasePropertiesOutput.UpdateUnits(newUnits);
        }

        protected void OnPropertyChanged(string name)
        {
            // Every property notification of this class is raised through DllOperation.Notify
            // rather than invoked directly.
            DllOperation.Notify(() =>
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }
}
