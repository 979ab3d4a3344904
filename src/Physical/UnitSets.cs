/*
 * Defines how single units convert to and from their standard unit, and defines UnitSet, the group
 * of eight units a calculator shows results in. Changing any unit through its property works out
 * again which of the four standard sets, or custom, is selected, and then asks the owning
 * calculator to update its units. Selecting a standard set copies all of that set's units in one
 * batch. The skipUnitUpdates flag breaks the loop between these two paths and keeps a batch to a
 * single recalculation. Load and Save store a set as tab-separated lines of key and unit name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;

namespace ThermoFAST.Physical
{
    /// <summary>
    /// Identity conversion: values are already in the standard unit.
    /// </summary>
    class StandardUnit : Unit
    {
        internal StandardUnit(UnitType _unitType, string _shortName, string _longName) : base(_unitType, _shortName, _longName) { }

        public override double ToStandard(double value)
        {
            return value;
        }

        public override double FromStandard(double value)
        {
            return value;
        }
    }

    class MultiplicativeUnit : Unit
    {
        private double Multiplier { get; set; }

        internal MultiplicativeUnit(UnitType _type, string _shortName, string _longName, double _multiplier) : base(_type, _shortName, _longName)
        {
            Multiplier = _multiplier;
        }

        /// <summary>
        /// Values go out of standard by multiplying and come back by dividing; with a multiplier of
        /// 1000, a standard 2 becomes 2000, and 2000 returns to 2.
        /// </summary>
        public override double FromStandard(double value)
        {
            return value * Multiplier;
        }

        public override double ToStandard(double value)
        {
            return value / Multiplier;
        }
    }

    class AffineUnit : Unit
    {
        private double Multiplier { get; set; }
        private double Offset { get; set; }

        internal AffineUnit(UnitType _type, string _shortName, string _longName, double _multiplier, double _offset) : base(_type, _shortName, _longName)
        {
            Multiplier = _multiplier;
            Offset = _offset;
        }

        /// <summary>
        /// Removes the offset and then scales; ToStandard undoes the two steps in reverse order.
        /// With Multiplier 2 and Offset 10, standard 30 gives (30 - 10) * 2 = 40, and 40 / 2 + 10
        /// gives 30 back.
        /// </summary>
        public override double FromStandard(double value)
        {
            return (value - Offset) * Multiplier;
        }

        public override double ToStandard(double value)
        {
            return (value / Multiplier) + Offset;
        }
    }

    /// <summary>
    /// Equality depends on the eight units alone, not on label or Id; see Equals.
    /// </summary>
    public class UnitSet : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        // Other
        private static int Count = 0;
        /// <summary>
        /// Every instance built by the ten-argument constructor, or by the seven-argument one that
        /// chains to it, takes the next Id from Count and is registered here for FromId. It is
        /// declared before the standard sets because static initializers run in textual order, and
        /// those sets' constructors already add to it.
        /// </summary>
        private static readonly Dictionary<int, UnitSet> IdLookup = new Dictionary<int, UnitSet>();

        // Common unit sets
        public static readonly UnitSet SIFieldUnits = new UnitSet(null, Unit.Megapascals, Unit.Kelvin, Unit.KilomolesPerCubicMetre, Unit.MolesPerMole, Unit.JoulesPerMolePerKelvin, Unit.JoulesPerMole, "SI (K, MPa, mol, J)");
        public static readonly UnitSet SIAcademicUnits = new UnitSet(null, Unit.Bars, Unit.DegreesCelsius, Unit.KilogramsPerCubicMetre, Unit.KilogramsPerKilogram, Unit.KilojoulesPerKilogramPerKelvin, Unit.KilojoulesPerKilogram, "SI (\u00B0C, bar, kg, J)");
        public static readonly UnitSet USFieldMolarUnits = new UnitSet(null, Unit.PoundsPerSquareInch, Unit.DegreesFahrenheit, Unit.PoundsPerCubicFoot, Unit.PoundMolesPerPoundMole, Unit.BritishThermalUnitsPerPoundPerDegreeFahrenheit, Unit.BritishThermalUnitsPerPound, "Field (\u00B0F, psia, lbmol, BTU)");
        public static readonly UnitSet USFieldMassUnits = new UnitSet(null, Unit.PoundsPerSquareInch, Unit.DegreesFahrenheit, Unit.PoundsPerCubicFoot, Unit.PoundsPerPound, Unit.BritishThermalUnitsPerPoundPerDegreeFahrenheit, Unit.BritishThermalUnitsPerPound, "Field (\u00B0F, psia, lb, BTU)");

        /// <summary>
        /// The order here is the search order that Find uses in Load and Save.
        /// </summary>
        public static List<UnitSet> StandardUnitSets = new List<UnitSet> { SIFieldUnits, SIAcademicUnits, USFieldMolarUnits, USFieldMassUnits };

        private readonly TFCalculator calculator;

        /// <summary>
        /// This is true only while one selection flag clears the others, and it is what lets those
        /// setters accept false.
        /// </summary>
        private bool otherMenuSelected = false;
        /// <summary>
        /// While this is true, unit setters only store and notify, and selection flags do not copy
        /// standard units. SetUnits and UpdateUnitSetSelection raise it around their batches.
        /// </summary>
        private bool skipUnitUpdates = false;

        // Fields for properties
        private Unit _pressureUnit;
        private Unit _temperatureUnit;
        private Unit _densityUnit;
        private Unit _compositionUnit;
        private Unit _heatCapacityUnit;
        private Unit _enthalpyUnit;
        private Unit _percentCompositionUnit = Unit.WeightPercent;
        private Unit _diffusivityUnit = Unit.SquareMetresPerSecond;

        private bool _unitSetSIAcademicSelected;
        /// <summary>
        /// The ten-argument constructor does not work out the flags from the units, so a set built
        /// there shows SI field selected whatever units it holds.
        /// </summary>
        private bool _unitSetSIFieldSelected = true;
        private bool _unitSetUSFieldMolarSelected;
        private bool _unitSetUSFieldMassSelected;
        private bool _unitSetCustomSelected;

        // Observable properties
        public Unit PressureUnit
        {
            get => _pressureUnit;
            set
            {
                // The reference comparison skips both the recalculation and the notifications when
                // the same unit object is assigned again; every unit setter below follows the same
                // pattern.
                if (!ReferenceEquals(value, _pressureUnit))
                {
                    _pressureUnit = value;

                    // Outside a batch, a single unit change updates the selection flags and then
                    // recalculates. Inside SetUnits, both steps wait until every unit has been
                    // assigned.
                    if (!skipUnitUpdates)
                    {
                        UpdateUnitSetSelection();
                        calculator.UpdateUnits();
                    }

                    OnPropertyChanged();
                    // The headers embed the unit text, so they must refresh whenever it changes.
                    OnPropertyChanged(nameof(PressureHeader));
                    OnPropertyChanged(nameof(FugacityHeader));
                }
            }
        }

        public Unit TemperatureUnit
        {
            get => _temperatureUnit;
            set
            {
                if (!ReferenceEquals(value, _temperatureUnit))
                {
                    _temperatureUnit = value;

                    if (!skipUnitUpdates)
                    {
                        UpdateUnitSetSelection();
                        calculator.UpdateUnits();
                    }

                    OnPropertyChanged();
                    OnPropertyChanged(nameof(TemperatureHeader));
                }
            }
        }

        public Unit DensityUnit
        {
            get => _densityUnit;
            set
            {
                if (!ReferenceEquals(value, _densityUnit))
                {
                    _densityUnit = value;

                    if (!skipUnitUpdates)
                    {
                        UpdateUnitSetSelection();
                        calculator.UpdateUnits();
                    }

                    OnPropertyChanged();
                    OnPropertyChanged(nameof(DensityHeader));
                    // These two headers read the calculator's UserUnits rather than this set, so
                    // they follow this set's unit only when this set is that one.
                    OnPropertyChanged(nameof(VapourDensityHeader));
                    OnPropertyChanged(nameof(LiquidDensityHeader));
                }
            }
        }

        public Unit CompositionUnit
        {
            get => _compositionUnit;
            set
            {
                if (!ReferenceEquals(value, _compositionUnit))
                {
                    _compositionUnit = value;

                    if (!skipUnitUpdates)
                    {
                        UpdateUnitSetSelection();
                        calculator.UpdateUnits();
                    }

                    OnPropertyChanged();
                    OnPropertyChanged(nameof(FractionHeader));
                    OnPropertyChanged(nameof(VapourFractionHeader));
                    OnPropertyChanged(nameof(LiquidFractionHeader));
                    OnPropertyChanged(nameof(SolidFractionHeader));
                    OnPropertyChanged(nameof(Composition1Header));
                    OnPropertyChanged(nameof(Composition2Header));
                    OnPropertyChanged(nameof(LiquidComposition1Header));
                    OnPropertyChanged(nameof(LiquidComposition2Header));
                    OnPropertyChanged(nameof(VapourComposition1Header));
                    OnPropertyChanged(nameof(VapourComposition2Header));
                    OnPropertyChanged(nameof(PhaseCompositionsHeader));
                }
            }
        }

        public Unit HeatCapacityUnit
        {
            get => _heatCapacityUnit;
            set
            {
                if (!ReferenceEquals(value, _heatCapacityUnit))
                {
                    _heatCapacityUnit = value;

                    if (!skipUnitUpdates)
                    {
                        UpdateUnitSetSelection();
                        calculator.UpdateUnits();
                    }

                    OnPropertyChanged();
                }
            }
        }

        public Unit EnthalpyUnit
        {
            get => _enthalpyUnit;
            set
            {
                if (!ReferenceEquals(value, _enthalpyUnit))
                {
                    _enthalpyUnit = value;

                    if (!skipUnitUpdates)
                    {
                        UpdateUnitSetSelection();
                        calculator.UpdateUnits();
                    }

                    OnPropertyChanged();
                }
            }
        }

        public Unit PercentCompositionUnit
        {
            get => _percentCompositionUnit;
            set
            {
                if (!ReferenceEquals(value, _percentCompositionUnit))
                {
                    _percentCompositionUnit = value;

                    if (!skipUnitUpdates)
                    {
                        UpdateUnitSetSelection();
                        calculator.UpdateUnits();
                    }

                    OnPropertyChanged();
                }
            }
        }

        public Unit DiffusivityUnit
        {
            get => _diffusivityUnit;
            set
            {
                if (!ReferenceEquals(value, _diffusivityUnit))
                {
                    _diffusivityUnit = value;

                    if (!skipUnitUpdates)
                    {
                        UpdateUnitSetSelection();
                        calculator.UpdateUnits();
                    }

                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Acts as one member of a radio group. True is always accepted, but false is accepted only
        /// during the cascade below, so setting false from outside does nothing and raises no
        /// event.
        /// </summary>
        public bool UnitSetSIAcademicSelected
        {
            get => _unitSetSIAcademicSelected;
            set
            {
                if (value || otherMenuSelected)
                {
                    _unitSetSIAcademicSelected = value;

                    if (value)
                    {
                        // The flag lets the other four setters accept false, and their false
                        // branch does not cascade any further. Afterwards the standard set's Id is
                        // recorded and, outside a batch, its units are copied through SetUnits,
                        // which recalculates once.
                        otherMenuSelected = true;
                        UnitSetSIFieldSelected = UnitSetUSFieldMolarSelected = UnitSetUSFieldMassSelected = UnitSetCustomSelected = false;
                        otherMenuSelected = false;

                        MostRecentStandardId = SIAcademicUnits.Id;
                        if (!skipUnitUpdates)
                        {
                            SetUnits(SIAcademicUnits);
                        }
                    }

                    OnPropertyChanged();
                }
            }
        }

        public bool UnitSetSIFieldSelected
        {
            get => _unitSetSIFieldSelected;
            set
            {
                if (value || otherMenuSelected)
                {
                    _unitSetSIFieldSelected = value;

                    if (value)
                    {
                        otherMenuSelected = true;
                        UnitSetSIAcademicSelected = UnitSetUSFieldMolarSelected = UnitSetUSFieldMassSelected = UnitSetCustomSelected = false;
                        otherMenuSelected = false;

                        MostRecentStandardId = SIFieldUnits.Id;
                        if (!skipUnitUpdates)
                        {
                            SetUnits(SIFieldUnits);
                        }
                    }

                    OnPropertyChanged();
                }
            }
        }

        public bool UnitSetUSFieldMolarSelected
        {
            get => _unitSetUSFieldMolarSelected;
            set
            {
                if (value || otherMenuSelected)
                {
                    _unitSetUSFieldMolarSelected = value;

                    if (value)
                    {
                        otherMenuSelected = true;
                        UnitSetSIAcademicSelected = UnitSetSIFieldSelected = UnitSetUSFieldMassSelected = UnitSetCustomSelected = false;
                        otherMenuSelected = false;

                        MostRecentStandardId = USFieldMolarUnits.Id;
                        if (!skipUnitUpdates)
                        {
                            SetUnits(USFieldMolarUnits);
                        }
                    }

                    OnPropertyChanged();
                }
            }
        }

        public bool UnitSetUSFieldMassSelected
        {
            get => _unitSetUSFieldMassSelected;
            set
            {
                if (value || otherMenuSelected)
                {
                    _unitSetUSFieldMassSelected = value;

                    if (value)
                    {
                        // For example, choosing US field mass makes SetUnits assign that set's
                        // eight units with updates held. UpdateUnitSetSelection then finds this
                        // set equal to USFieldMassUnits and sets this flag again under the hold,
                        // so no second copy happens, and the calculator updates once.
                        otherMenuSelected = true;
                        UnitSetSIAcademicSelected = UnitSetSIFieldSelected = UnitSetUSFieldMolarSelected = UnitSetCustomSelected = false;
                        otherMenuSelected = false;

                        MostRecentStandardId = USFieldMassUnits.Id;
                        if (!skipUnitUpdates)
                        {
                            SetUnits(USFieldMassUnits);
                        }
                    }

                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Custom records no standard Id and copies no units; it only clears the other flags, so
        /// MostRecentStandardId keeps the last standard set that was chosen or matched.
        /// </summary>
        public bool UnitSetCustomSelected
        {
            get => _unitSetCustomSelected;
            set
            {
                if (value || otherMenuSelected)
                {
                    _unitSetCustomSelected = value;

                    if (value)
                    {
                        otherMenuSelected = true;
                        UnitSetSIAcademicSelected = UnitSetSIFieldSelected = UnitSetUSFieldMolarSelected = UnitSetUSFieldMassSelected = false;
                        otherMenuSelected = false;
                    }

                    OnPropertyChanged();
                }
            }
        }

        public string Label { get; set; }
        /// <summary>
        /// Numbered from 1 for sets built by the ten-argument constructor; sets made by the copy
        /// constructor keep 0.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Set whenever a standard flag turns true; Save and Load carry it through the file by that
        /// set's label.
        /// </summary>
        public int MostRecentStandardId { get; set; }

        /// <summary>
        /// The mass or molar basis follows the composition unit only.
        /// </summary>
        public UnitBasis Basis { get => CompositionUnit.Basis; }

        public string TemperatureHeader => $"Temperature / {TemperatureUnit}";
        public string PressureHeader => $"Pressure / {PressureUnit}";
        public string FugacityHeader => $"Fugacity / {PressureUnit}";

        public string FractionHeader => $"Fraction / {CompositionUnit}";
        /// <summary>
        /// This header and those below read the calculator's UserUnits rather than this set, so a
        /// set without a calculator cannot produce them.
        /// </summary>
        public string VapourFractionHeader => $"Vapour / {calculator.UserUnits.CompositionUnit}";
        public string LiquidFractionHeader => $"Liquid / {calculator.UserUnits.CompositionUnit}";
        public string SolidFractionHeader => $"Solid / {calculator.UserUnits.CompositionUnit}";

        public string Composition1Header => $"Component 1 Fraction / {calculator.UserUnits.CompositionUnit}";
        public string Composition2Header => $"Component 2 Fraction / {calculator.UserUnits.CompositionUnit}";

        public string LiquidComposition1Header => $"Component 1 Liquid Fraction / {calculator.UserUnits.CompositionUnit}";
        public string LiquidComposition2Header => $"Component 2 Liquid Fraction / {calculator.UserUnits.CompositionUnit}";

        public string VapourComposition1Header => $"Component 1 Vapour Fraction / {calculator.UserUnits.CompositionUnit}";
        public string VapourComposition2Header => $"Component 2 Vapour Fraction / {calculator.UserUnits.CompositionUnit}";

        public string OverallComposition1Header => $"Component 1 Overall Fraction / {calculator.UserUnits.CompositionUnit}";
        public string OverallComposition2Header => $"Component 2 Overall Fraction / {calculator.UserUnits.CompositionUnit}";

        public string PhaseCompositionsHeader => $"Phase Compositions / {calculator.UserUnits.CompositionUnit}";

        public string DensityHeader => $"Density / {DensityUnit}";
        public string VapourDensityHeader => $"Vapour Density / {calculator.UserUnits.DensityUnit}";
        public string LiquidDensityHeader => $"Liquid Density / {calculator.UserUnits.DensityUnit}";

        // Constructors
        public UnitSet(TFCalculator calculator, Unit pressureUnit, Unit temperatureUnit, Unit densityUnit, Unit compositionUnit, Unit heatCapacityUnit, Unit enthalpyUnit, string label)
            : this(calculator, pressureUnit, temperatureUnit, densityUnit, compositionUnit, heatCapacityUnit, enthalpyUnit, label, Unit.WeightPercent, Unit.SquareMetresPerSecond) { }

        /// <summary>
        /// Assigns the backing fields directly, so construction causes no notifications, selection
        /// changes or recalculation. The new set takes the next Id and is registered; Ids only
        /// increase, so none is reused.
        /// </summary>
        public UnitSet(TFCalculator calculator, Unit pressureUnit, Unit temperatureUnit, Unit densityUnit, Unit compositionUnit, Unit heatCapacityUnit, Unit enthalpyUnit, string label, Unit percentCompositionUnit, Unit diffusivityUnit)
        {
            this.calculator = calculator;
            this._pressureUnit = pressureUnit;
            this._temperatureUnit = temperatureUnit;
            this._densityUnit = densityUnit;
            this._compositionUnit = compositionUnit;
            this._heatCapacityUnit = heatCapacityUnit;
            this._enthalpyUnit = enthalpyUnit;
            this._percentCompositionUnit = percentCompositionUnit;
            this._diffusivityUnit = diffusivityUnit;
            this.Label = label;
            Count++;
            this.Id = Count;
            IdLookup.Add(this.Id, this);
        }

        // Functions
        public static UnitSet FromId(int id)
        {
            // An unknown Id, including 0, gives null.
            if (IdLookup.ContainsKey(id))
            {
                return IdLookup[id];
            }

            return null;
        }

        /// <summary>
        /// Reads lines of the form key, tab, unit name. A line that does not split into exactly two
        /// fields, an unknown key, or a name that Unit.FromName cannot resolve is skipped, and that
        /// unit keeps its value. Each accepted unit goes through its setter, so every change
        /// updates the selection and recalculates on its own rather than in one batch.
        /// </summary>
        public void Load(string fileName)
        {
            // Initialize
            UnitSet mostRecentStandardUnitSet = null;

            // Open the file for reading
            using (StreamReader sr = new StreamReader(fileName))
            {
                // Read through the lines of the file
                while (sr.Peek() >= 0)
                {
                    string s = sr.ReadLine();

                    // Check if we found a line we can read
                    string[] arr = s.Split('\t');
                    if (arr.Length == 2)
                    {
                        // Set the proper parameter value
                        string param = arr[0];
                        string value = arr[1];
                        switch (param)
                        {
                            case "Composition Unit":
                                Unit compositionUnit = Unit.FromName(value);
                                if (compositionUnit != null)
                                {
                                    CompositionUnit = compositionUnit;
                                }

                                break;

                            case "Temperature Unit":
                                Unit temperatureUnit = Unit.FromName(value);
                                if (temperatureUnit != null)
                                {
                                    TemperatureUnit = temperatureUnit;
                                }

                                break;

                            case "Pressure Unit":
                                Unit pressureUnit = Unit.FromName(value);
                                if (pressureUnit != null)
                                {
                                    PressureUnit = pressureUnit;
                                }

                                break;

                            case "Density Unit":
                                Unit densityUnit = Unit.FromName(value);
                                if (densityUnit != null)
                                {
                                    DensityUnit = densityUnit;
                                }

                                break;

                            case "Heat Capacity Unit":
                                Unit heatCapacityUnit = Unit.FromName(value);
                                if (heatCapacityUnit != null)
                                {
                                    HeatCapacityUnit = heatCapacityUnit;
                                }

                                break;

                            case "Enthalpy Unit":
                                Unit enthalpyUnit = Unit.FromName(value);
                                if (enthalpyUnit != null)
                                {
                                    EnthalpyUnit = enthalpyUnit;
                                }

                                break;

                            case "Percent Composition Unit":
                                Unit percentCompositionUnit = Unit.FromName(value);
                                // These two keys accept only units found in the matching custom
                                // list; anything else, including an unresolved name, is ignored.
                                if (Unit.CustomPercentCompositionUnits.Contains(percentCompositionUnit))
                                {
                                    PercentCompositionUnit = percentCompositionUnit;
                                }

                                break;
                            case "Diffusivity Unit":
                                Unit diffusivityUnit = Unit.FromName(value);
                                if (Unit.CustomDiffusivityUnits.Contains(diffusivityUnit))
                                {
                                    DiffusivityUnit = diffusivityUnit;
                                }

                                break;

                            case "Most Recent Standard Unit Set":
                                // Matched by label, so a label that no standard set has gives
                                // null. A later line with this key replaces an earlier one.
                                mostRecentStandardUnitSet = StandardUnitSets.Find(u => u.Label == value);
                                break;
                        }
                    }
                }
            }

            // If the unit set is custom, select the matching unit set
            if (UnitSetCustomSelected)
            {
                // First try to set the most recent standard unit set
                // This only happens if a user modified a standard unit set (this is why "Most Recent Standard Unit Set" is stored)
                UnitSet matchMRSUnitSet = mostRecentStandardUnitSet;

                // If no standard unit set was most recently modified, check if the custom unit set matches a standard unit set
                if (matchMRSUnitSet == null)
                {
                    // Falls back to a standard set with the same six main units. Because custom is
                    // selected, no standard set equals this one in all eight units, so a match
                    // here differs only in percent composition or diffusivity.
                    matchMRSUnitSet = StandardUnitSets.Find(u =>
                        PressureUnit == u.PressureUnit &&
                        TemperatureUnit == u.TemperatureUnit &&
                        DensityUnit == u.DensityUnit &&
                        CompositionUnit == u.CompositionUnit &&
                        HeatCapacityUnit == u.HeatCapacityUnit &&
                        EnthalpyUnit == u.EnthalpyUnit);
                }

                if (matchMRSUnitSet != null)
                {
                    MostRecentStandardId = matchMRSUnitSet.Id;
                }
            }
        }

        public void Save(string fileName)
        {
            // A set equal to SI field units, the selection new sets start with, is stored as no
            // file at all: any existing file is deleted and nothing is written.
            if(Equals(UnitSet.SIFieldUnits))
            {
                // Delete the unit set file if its set back to SIField
                if(File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                return;
            }

            string userUnits = "";

            // Save all of the unit sets
            userUnits += "Composition Unit\t" + CompositionUnit.LongName + "\n";
            // The keys match those Load recognises, and each unit is written by its LongName on a
            // line ending in "\n".
            userUnits += "Temperature Unit\t" + TemperatureUnit.LongName + "\n";
            userUnits += "Pressure Unit\t" + PressureUnit.LongName + "\n";
            userUnits += "Density Unit\t" + DensityUnit.LongName + "\n";
            userUnits += "Heat Capacity Unit\t" + HeatCapacityUnit.LongName + "\n";
            userUnits += "Enthalpy Unit\t" + EnthalpyUnit.LongName + "\n";
            userUnits += "Percent Composition Unit\t" + PercentCompositionUnit.LongName + "\n";
            userUnits += "Diffusivity Unit\t" + DiffusivityUnit.LongName + "\n";

            // Save the most recently modified standard unit set
            UnitSet mostRecentStandardUnitSet = StandardUnitSets.Find(u => u.Id == MostRecentStandardId);

            // A MostRecentStandardId that belongs to no standard set, such as 0, leaves this line
            // out.
            if (mostRecentStandardUnitSet != null)
            {
                userUnits += "Most Recent Standard Unit Set\t" + mostRecentStandardUnitSet.Label + "\n";
            }

            // Write the userUnits to the file
            File.WriteAllText(fileName, userUnits);
        }

        /// <summary>
        /// Sets the flag of the first standard set that is equal in all eight units, or custom if
        /// none is. The hold stops that flag's setter from copying the standard units back in, and
        /// a matching standard flag also updates MostRecentStandardId. The hold is cleared at the
        /// end in every case.
        /// </summary>
        private void UpdateUnitSetSelection()
        {
            skipUnitUpdates = true;

            if (Equals(UnitSet.SIAcademicUnits))
            {
                UnitSetSIAcademicSelected = true;
            }
            else if (Equals(UnitSet.SIFieldUnits))
            {
                UnitSetSIFieldSelected = true;
            }
            else if (Equals(UnitSet.USFieldMolarUnits))
            {
                UnitSetUSFieldMolarSelected = true;
            }
            else if (Equals(UnitSet.USFieldMassUnits))
            {
                UnitSetUSFieldMassSelected = true;
            }
            else
            {
                UnitSetCustomSelected = true;
            }

            skipUnitUpdates = false;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is UnitSet))
            {
                return false;
            }

            UnitSet unitSet = (UnitSet)obj;
            // Compares all eight units with ==. Label, Id, calculator and flags are ignored, so a
            // user's set can equal a standard set.
            return PressureUnit == unitSet.PressureUnit && TemperatureUnit == unitSet.TemperatureUnit && DensityUnit == unitSet.DensityUnit && CompositionUnit == unitSet.CompositionUnit &&
                HeatCapacityUnit == unitSet.HeatCapacityUnit && EnthalpyUnit == unitSet.EnthalpyUnit && PercentCompositionUnit == unitSet.PercentCompositionUnit && DiffusivityUnit == unitSet.DiffusivityUnit;
        }

        public override int GetHashCode()
        {
            // Hashes the same eight units that Equals compares, so equal sets have equal hashes.
            return (PressureUnit, TemperatureUnit, DensityUnit, CompositionUnit,
                HeatCapacityUnit, EnthalpyUnit, PercentCompositionUnit, (DiffusivityUnit)).GetHashCode();
        }

        public override string ToString()
        {
            return Label;
        }

        public bool Contains(Unit unit)
        {
            // True when the unit fills any of the eight slots.
            return PressureUnit == unit || TemperatureUnit == unit || DensityUnit == unit || CompositionUnit == unit ||
                HeatCapacityUnit == unit || EnthalpyUnit == unit || PercentCompositionUnit == unit || DiffusivityUnit == unit;
        }

        public void ChangeTo(Unit unit)
        {
            // The percent composition list is checked before any type, so a unit listed there
            // always goes to PercentCompositionUnit. A unit whose type matches no branch changes
            // nothing. Each assignment runs the normal setter, so selection and recalculation
            // follow.
            if (Unit.CustomPercentCompositionUnits.Contains(unit))
            {
                PercentCompositionUnit = unit;
            }
            else if (unit.Type == UnitType.Diffusivity)
            {
                DiffusivityUnit = unit;
            }
            else if (unit.Type == UnitType.Pressure)
            {
                PressureUnit = unit;
            }
            else if (unit.Type == UnitType.Temperature)
            {
                TemperatureUnit = unit;
            }
            else if (unit.Type == UnitType.MassDensity || unit.Type == UnitType.MolarDensity)
            {
                DensityUnit = unit;
            }
            else if (unit.Type == UnitType.MassComposition || unit.Type == UnitType.MolarComposition)
            {
                CompositionUnit = unit;
            }
            else if (unit.Type == UnitType.SpecificHeatCapacity || unit.Type == UnitType.MolarHeatCapacity)
            {
                HeatCapacityUnit = unit;
            }
            else if (unit.Type == UnitType.SpecificEnergy || unit.Type == UnitType.MolarEnergy)
            {
                EnthalpyUnit = unit;
            }
        }

        /// <summary>
        /// Pressure, temperature and diffusivity match by fixed type, but the other four match only
        /// when the requested type equals the type of the unit now in that slot. For example, with
        /// a mass density unit selected, asking for MolarDensity returns null, so
        /// Quantity.UpdateUnit(UnitSet) leaves a molar density quantity as it is.
        /// PercentCompositionUnit is never returned.
        /// </summary>
        public Unit UnitForType(UnitType type)
        {
            if (type == UnitType.Pressure)
            {
                return PressureUnit;
            }
            else if (type == UnitType.Temperature)
            {
                return TemperatureUnit;
            }
            else if (type == DensityUnit.Type)
            {
                return DensityUnit;
            }
            else if (type == CompositionUnit.Type)
            {
                return CompositionUnit;
            }
            else if (type == HeatCapacityUnit.Type)
            {
                return HeatCapacityUnit;
            }
            else if (type == EnthalpyUnit.Type)
            {
                return EnthalpyUnit;
            }
            else if (type == UnitType.Diffusivity)
            {
                return DiffusivityUnit;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Copies the eight units and MostRecentStandardId directly, then works out the flags from
        /// the units without calling the calculator. It assigns no Id and does not register the
        /// set, so Id stays 0 and FromId never finds it. If the units equal a standard set, that
        /// flag's setter overwrites the copied MostRecentStandardId with the standard set's Id.
        /// </summary>
        public UnitSet(TFCalculator calculator, string label, UnitSet units)
        {
            this.calculator = calculator;
            this.Label = label;
            this._pressureUnit = units.PressureUnit;
            this._temperatureUnit = units.TemperatureUnit;
            this._densityUnit = units.DensityUnit;
            this._compositionUnit = units.CompositionUnit;
            this._heatCapacityUnit = units.HeatCapacityUnit;
            this._enthalpyUnit = units.EnthalpyUnit;
            this._percentCompositionUnit = units.PercentCompositionUnit;
            this._diffusivityUnit = units.DiffusivityUnit;
            this.MostRecentStandardId = units.MostRecentStandardId;

            UpdateUnitSetSelection();
        }

        public void SetUnits(UnitSet src)
        {
            SetUnits(src.PressureUnit, src.TemperatureUnit, src.DensityUnit, src.CompositionUnit, src.HeatCapacityUnit, src.EnthalpyUnit, src.PercentCompositionUnit, src.DiffusivityUnit);
        }

        /// <summary>
        /// Assigns all eight units under the hold, so each setter only stores and notifies, and
        /// finally releases the hold even if a setter throws. The selection is then worked out once
        /// and the calculator updates once, which requires this set to have a calculator.
        /// </summary>
        public void SetUnits(Unit pressure, Unit temperature, Unit density, Unit composition, Unit heatCapacity, Unit enthalpy, Unit percentComposition, Unit diffusivity)
        {
            skipUnitUpdates = true;

            try
            {
                PressureUnit = pressure;
                TemperatureUnit = temperature;
                DensityUnit = density;
                CompositionUnit = composition;
                HeatCapacityUnit = heatCapacity;
                EnthalpyUnit = enthalpy;
                PercentCompositionUnit = percentComposition;
                DiffusivityUnit = diffusivity;
            }
            finally
            {
                skipUnitUpdates = false;
            }

            UpdateUnitSetSelection();

            calculator.UpdateUnits();
        }

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }
}
