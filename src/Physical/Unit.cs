/*
 * Builds a catalogue of physical units as static singleton instances of an abstract Unit class,
 * grouped by quantity into per-type lists and shorter "Custom" selection lists. Each unit
 * registers itself at construction in two static dictionaries, one keyed by a sequential Id and
 * one by long name, so it can be found again with FromId and FromName. Every conversion passes
 * through the standard unit of its type: Convert maps the input to standard with ToStandard, then
 * out with FromStandard. ConvertIntensiveUnit adds a molar mass to cross between molar and
 * per-mass quantities. ConvertComposition turns fraction arrays between mole and mass basis using
 * molecular weights.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ThermoFAST.Physical
{
    /// <summary>
    /// Unit has only one constructor, so every concrete subclass must pass a type, short name and
    /// long name to it and is registered there. Subclasses supply the arithmetic through
    /// FromStandard and ToStandard.
    /// </summary>
    public abstract class Unit
    {
        /// <summary>
        /// Holds the Id of the most recently constructed unit. It starts at zero and the
        /// constructor increments it before using it, so the first unit gets Id 1.
        /// </summary>
        private static int Count = 0;
        /// <summary>
        /// Maps each Id to its unit for FromId. Static initializers run in textual order, so this
        /// dictionary and NameLookup must stay declared above every unit field; otherwise the first
        /// constructor would call Add on a null dictionary.
        /// </summary>
        private static readonly Dictionary<int, Unit> IdLookup = new Dictionary<int, Unit>();
        /// <summary>
        /// Maps each long name to its unit for FromName. Keys use the default string comparer, so
        /// lookups are exact and case-sensitive.
        /// </summary>
        private static readonly Dictionary<string, Unit> NameLookup = new Dictionary<string, Unit>();

        /// <summary>
        /// Dimensionless is the first unit declared, so it receives Id 1. Ids follow declaration
        /// order through the whole class, and inserting or moving a field shifts the Id of every
        /// unit declared after it.
        /// </summary>
        public static readonly Unit DimensionlessOne = new StandardUnit(UnitType.Dimensionless, "", "");
        /// <summary>
        /// Each per-type list holds the same singleton instances as the fields, so an entry taken
        /// from a list compares equal by reference to the field.
        /// </summary>
        public static readonly List<Unit> DimensionlessUnits = new List<Unit> { DimensionlessOne };

        /// <summary>
        /// Pascals is the standard unit for pressure. Going by the factors that follow, a
        /// multiplicative factor is the number of that unit in one standard unit.
        /// </summary>
        public static readonly Unit Pascals = new StandardUnit(UnitType.Pressure, "Pa", "pascals");
        /// <summary>
        /// For example, 1 Pa is 1e-3 kPa, and 250000 Pa reads as 250 kPa.
        /// </summary>
        public static readonly Unit Kilopascals = new MultiplicativeUnit(UnitType.Pressure, "kPa", "kilopascals", 1e-3);
        public static readonly Unit Megapascals = new MultiplicativeUnit(UnitType.Pressure, "MPa", "megapascals", 1e-6);
        public static readonly Unit Millipascals = new MultiplicativeUnit(UnitType.Pressure, "mPa", "millipascals", 1e+3);
        public static readonly Unit Micropascals = new MultiplicativeUnit(UnitType.Pressure, "uPa", "micropascals", 1e+6);
        public static readonly Unit Nanopascals = new MultiplicativeUnit(UnitType.Pressure, "nPa", "nanopascals", 1e+9);
        public static readonly Unit Bars = new MultiplicativeUnit(UnitType.Pressure, "bar", "bars", 1e-5);
        /// <summary>
        /// One atmosphere is 101325 Pa, so one pascal is 1/101325 atm, about 9.869e-6 atm.
        /// </summary>
        public static readonly Unit Atmospheres = new MultiplicativeUnit(UnitType.Pressure, "atm", "atmospheres", 1 / 101325.0);
        /// <summary>
        /// One psi is about 6894.757 Pa, and this factor is its reciprocal. The reciprocal-psi
        /// compressibility unit further down uses 6894.757 directly.
        /// </summary>
        public static readonly Unit PoundsPerSquareInch = new MultiplicativeUnit(UnitType.Pressure, "psia", "pounds per square inch", 1.450377377302092e-4);
        public static readonly Unit MillimetresOfMercury = new MultiplicativeUnit(UnitType.Pressure, "mmHg", "millimetres of mercury", 7.500616827041697e-3);
        public static readonly Unit CentimetresOfMercury = new MultiplicativeUnit(UnitType.Pressure, "cmHg", "centimetres of mercury", 7.500616827041698e-4);
        /// <summary>
        /// Gauge units are affine: the last argument is the standard value at which the unit reads
        /// zero, here 101325 Pa. The numbers fit the form value = factor × (standard − offset), so
        /// 201325 Pa reads as 1e-3 × 100000 = 100 kPag.
        /// </summary>
        public static readonly Unit KilopascalsGauge = new AffineUnit(UnitType.Pressure, "kPag", "kilopascals gauge", 1e-3, 101325);
        /// <summary>
        /// Uses the same 101325 Pa zero point as kPag, so 0 barg equals 1.01325 bar absolute.
        /// </summary>
        public static readonly Unit BarsGauge = new AffineUnit(UnitType.Pressure, "barg", "bars gauge", 1e-5, 101325);
        public static readonly Unit AtmospheresGauge = new AffineUnit(UnitType.Pressure, "atmg", "atmospheres gauge", 1 / 101325.0, 101325);
        public static readonly Unit PoundsPerSquareInchGauge = new AffineUnit(UnitType.Pressure, "psig", "pounds per square inch gauge", 1.450377377302092e-4, 101325);
        /// <summary>
        /// Lists every pressure unit instance, absolute units first and gauge units last.
        /// </summary>
        public static readonly List<Unit> PressureUnits = new List<Unit>
        {
            Pascals,
            Kilopascals,
            Megapascals,
            Millipascals,
            Micropascals,
            Nanopascals,
            Bars,
            Atmospheres,
            PoundsPerSquareInch,
            MillimetresOfMercury,
            CentimetresOfMercury,
            KilopascalsGauge,
            BarsGauge,
            AtmospheresGauge,
            PoundsPerSquareInchGauge
        };

        /// <summary>
        /// Kelvin is the standard unit for temperature, and every temperature conversion passes
        /// through it.
        /// </summary>
        public static readonly Unit Kelvin = new StandardUnit(UnitType.Temperature, "K", "kelvin");
        /// <summary>
        /// Here the factor is 1 and the zero point is 273.15 K, so 300 K reads as 300 − 273.15 =
        /// 26.85 °C.
        /// </summary>
        public static readonly Unit DegreesCelsius = new AffineUnit(UnitType.Temperature, "°C", "degrees Celsius", 1, 273.15);
        /// <summary>
        /// The offset is 0 °F expressed in kelvin. As a check, 373.15 K gives 9/5 × (373.15 −
        /// 255.3722…) = 9/5 × 117.7778 = 212 °F.
        /// </summary>
        public static readonly Unit DegreesFahrenheit = new AffineUnit(UnitType.Temperature, "°F", "degrees Fahrenheit", 9.0 / 5.0, 255.37222222222223);
        /// <summary>
        /// Rankine shares absolute zero with kelvin, so it needs no offset: 100 K is 180 °R.
        /// </summary>
        public static readonly Unit DegreesRankine = new MultiplicativeUnit(UnitType.Temperature, "°R", "degrees Rankine", 9.0 / 5.0);
        public static readonly List<Unit> TemperatureUnits = new List<Unit>
        {
            Kelvin,
            DegreesCelsius,
            DegreesFahrenheit,
            DegreesRankine
        };

        /// <summary>
        /// Kilograms is the standard unit for mass.
        /// </summary>
        public static readonly Unit Kilograms = new StandardUnit(UnitType.Mass, "kg", "kilograms");
        public static readonly Unit Grams = new MultiplicativeUnit(UnitType.Mass, "g", "grams", 1e3);
        public static readonly Unit MetricTons = new MultiplicativeUnit(UnitType.Mass, "t", "metric tons", 1e-3);
        public static readonly Unit Pounds = new MultiplicativeUnit(UnitType.Mass, "lb", "pounds", 2.2046226218487757);
        public static readonly Unit Ounces = new MultiplicativeUnit(UnitType.Mass, "oz", "ounces", 35.27396194958041);
        /// <summary>
        /// One slug is 32.174049 lb and one pound is 0.45359237 kg, so this factor is the number of
        /// slugs in one kilogram, about 0.0685.
        /// </summary>
        public static readonly Unit Slugs = new MultiplicativeUnit(UnitType.Mass, "slugs", "slugs", 1.0 / (32.174049 * 0.45359237));
        public static readonly Unit LongTons = new MultiplicativeUnit(UnitType.Mass, "lg tn", "long tons", 9.842065276110606e-4);
        public static readonly List<Unit> MassUnits = new List<Unit>
        {
            Kilograms,
            Grams,
            MetricTons,
            Pounds,
            Ounces,
            Slugs,
            LongTons
        };

        /// <summary>
        /// Moles is the standard unit for amount of substance.
        /// </summary>
        public static readonly Unit Moles = new StandardUnit(UnitType.Moles, "mol", "moles");
        public static readonly Unit Millimoles = new MultiplicativeUnit(UnitType.Moles, "mmol", "millimoles", 1e3);
        public static readonly Unit Kilomoles = new MultiplicativeUnit(UnitType.Moles, "kmol", "kilomoles", 1e-3);
        /// <summary>
        /// A pound-mole is 453.59237 mol, the mass ratio of a pound to a gram, so one mole is
        /// 1/453.59237 lbmol.
        /// </summary>
        public static readonly Unit PoundMoles = new MultiplicativeUnit(UnitType.Moles, "lbmol", "pound-moles", 1.0 / 453.59237);
        public static readonly List<Unit> MolesUnits = new List<Unit>
        {
            Moles,
            Millimoles,
            Kilomoles,
            PoundMoles
        };

        /// <summary>
        /// Metres is the standard unit for length.
        /// </summary>
        public static readonly Unit Metres = new StandardUnit(UnitType.Length, "m", "metres");
        public static readonly Unit Kilometres = new MultiplicativeUnit(UnitType.Length, "km", "kilometres", 0.001);
        public static readonly Unit Centimetres = new MultiplicativeUnit(UnitType.Length, "cm", "centimetres", 100);
        public static readonly Unit Millimetres = new MultiplicativeUnit(UnitType.Length, "mm", "millimetres", 1000);
        public static readonly Unit Micrometres = new MultiplicativeUnit(UnitType.Length, "um", "micrometres", 1e+6);
        public static readonly Unit Nanometres = new MultiplicativeUnit(UnitType.Length, "nm", "nanometres", 1e+9);
        public static readonly Unit Angstroms = new MultiplicativeUnit(UnitType.Length, "Å", "angstroms", 1e+10);
        public static readonly Unit Inches = new MultiplicativeUnit(UnitType.Length, "in", "inches", 39.37007874015748);
        public static readonly Unit Feet = new MultiplicativeUnit(UnitType.Length, "ft", "feet", 3.2808398950131235);
        /// <summary>
        /// A yard is 3 × 12 × 2.54 = 91.44 cm, so one metre is 100 / 91.44 ≈ 1.0936 yd.
        /// </summary>
        public static readonly Unit Yards = new MultiplicativeUnit(UnitType.Length, "yd", "yards", 100 / (2.54 * 12 * 3));
        public static readonly Unit Miles = new MultiplicativeUnit(UnitType.Length, "mi", "miles", 1 / 1609.344);
        public static readonly List<Unit> LengthUnits = new List<Unit>
        {
            Metres,
            Kilometres,
            Centimetres,
            Millimetres,
            Micrometres,
            Nanometres,
            Angstroms,
            Inches,
            Feet,
            Yards,
            Miles
        };

        /// <summary>
        /// Seconds is the standard unit for time.
        /// </summary>
        public static readonly Unit Seconds = new StandardUnit(UnitType.Time, "s", "seconds");
        public static readonly Unit Minutes = new MultiplicativeUnit(UnitType.Time, "min", "minutes", 1.0 / 60.0);
        public static readonly Unit Hours = new MultiplicativeUnit(UnitType.Time, "hr", "hours", 1.0 / 3600.0);
        /// <summary>
        /// The product 24 * 3600 is computed in integer arithmetic as 86400, and dividing 1.0 by it
        /// gives a double, so no precision is lost.
        /// </summary>
        public static readonly Unit Days = new MultiplicativeUnit(UnitType.Time, "days", "days", 1.0 / (24 * 3600));
        /// <summary>
        /// A year here is exactly 365 days, 31,536,000 s, with no leap-day allowance. The per-year
        /// flow rates below use the same length of year.
        /// </summary>
        public static readonly Unit Years = new MultiplicativeUnit(UnitType.Time, "yr", "years", 1.0 / (365.0 * 24 * 3600));
        public static readonly List<Unit> TimeUnits = new List<Unit>
        {
            Seconds,
            Minutes,
            Hours,
            Days,
            Years
        };

        /// <summary>
        /// Each area factor is the square of the matching length factor, for example 100² = 1e4 cm²
        /// per m².
        /// </summary>
        public static readonly Unit SquareMetres = new StandardUnit(UnitType.Area, "m²", "square metres");
        public static readonly Unit SquareCentimetres = new MultiplicativeUnit(UnitType.Area, "cm²", "square centimetres", 1e+4);
        public static readonly Unit SquareMillimetres = new MultiplicativeUnit(UnitType.Area, "mm²", "square millimetres", 1e+6);
        public static readonly Unit SquareInches = new MultiplicativeUnit(UnitType.Area, "in²", "square inches", 1550.0031000062);
        public static readonly Unit SquareFeet = new MultiplicativeUnit(UnitType.Area, "ft²", "square feet", 10.763910416709722);
        public static readonly Unit SquareYards = new MultiplicativeUnit(UnitType.Area, "yd²", "square yards", 1.1959900463010802);
        public static readonly List<Unit> AreaUnits = new List<Unit>
        {
            SquareMetres,
            SquareCentimetres,
            SquareMillimetres,
            SquareInches,
            SquareFeet,
            SquareYards
        };

        /// <summary>
        /// Each volume factor is the cube of the length factor, for example 100³ = 1e6 cm³ per m³.
        /// </summary>
        public static readonly Unit CubicMetres = new StandardUnit(UnitType.Volume, "m³", "cubic metres");
        public static readonly Unit CubicCentimetres = new MultiplicativeUnit(UnitType.Volume, "cm³", "cubic centimetres", 1e+6);
        /// <summary>
        /// 1 m³ is 1000 L. Millilitres and cubic centimetres share the factor 1e6 because a
        /// millilitre is a cubic centimetre.
        /// </summary>
        public static readonly Unit Litres = new MultiplicativeUnit(UnitType.Volume, "L", "litres", 1e3);
        public static readonly Unit Millilitres = new MultiplicativeUnit(UnitType.Volume, "mL", "millilitres", 1e+6);
        public static readonly Unit Microlitres = new MultiplicativeUnit(UnitType.Volume, "uL", "microlitres", 1e+9);
        public static readonly Unit Nanolitres = new MultiplicativeUnit(UnitType.Volume, "nL", "nanolitres", 1e+12);
        public static readonly Unit CubicInches = new MultiplicativeUnit(UnitType.Volume, "in³", "cubic inches", 61023.74409473228);
        public static readonly Unit CubicFeet = new MultiplicativeUnit(UnitType.Volume, "ft³", "cubic feet", 35.31466672148859);
        public static readonly Unit CubicYards = new MultiplicativeUnit(UnitType.Volume, "yd³", "cubic yards", 1.3079506193143922);
        public static readonly Unit BarrelsOfOil = new MultiplicativeUnit(UnitType.Volume, "bbl", "barrels of oil", 6.289810770432105);
        public static readonly Unit USLiquidGallons = new MultiplicativeUnit(UnitType.Volume, "gal", "US liquid gallons", 264.1720523581484);
        public static readonly Unit UKFluidGallons = new MultiplicativeUnit(UnitType.Volume, "UK gal", "UK fluid gallons", 219.96924829908778);
        public static readonly List<Unit> VolumeUnits = new List<Unit>
        {
            CubicMetres,
            CubicCentimetres,
            Litres,
            Millilitres,
            Microlitres,
            Nanolitres,
            CubicInches,
            CubicFeet,
            CubicYards,
            BarrelsOfOil,
            USLiquidGallons,
            UKFluidGallons
        };

        /// <summary>
        /// Grams per mole is the standard molar-mass unit rather than the SI kg/mol. This is why
        /// ConvertIntensiveUnit scales its molarMass argument by 1e-3 before using it.
        /// </summary>
        public static readonly Unit GramsPerMole = new StandardUnit(UnitType.MolarMass, "g mol⁻¹", "grams per mole");
        public static readonly Unit KilogramsPerMole = new MultiplicativeUnit(UnitType.MolarMass, "kg mol⁻¹", "kilograms per mole", 1e-3);
        public static readonly List<Unit> MolarMassUnits = new List<Unit>
        {
            GramsPerMole,
            KilogramsPerMole
        };

        /// <summary>
        /// Cubic metres per mole is the only molar-volume unit, and the m³/mol that
        /// ConvertIntensiveUnit produces or consumes for MolarVolume is read in it.
        /// </summary>
        public static readonly Unit CubicMetresPerMole = new StandardUnit(UnitType.MolarVolume, "m³ mol⁻¹", "cubic metres per mole");
        public static readonly List<Unit> MolarVolumeUnits = new List<Unit>
        {
            CubicMetresPerMole
        };

        public static readonly Unit CubicMetresPerKilogram = new StandardUnit(UnitType.SpecificVolume, "m³ kg⁻¹", "cubic metres per kilogram");
        public static readonly List<Unit> SpecificVolumeUnits = new List<Unit>
        {
            CubicMetresPerKilogram
        };

        /// <summary>
        /// A mass fraction has the same value in any mass unit, so both kg/kg and lb/lb are
        /// standard units and convert one-to-one.
        /// </summary>
        public static readonly Unit KilogramsPerKilogram = new StandardUnit(UnitType.MassComposition, "kg kg⁻¹", "kilograms per kilogram");
        public static readonly Unit PoundsPerPound = new StandardUnit(UnitType.MassComposition, "lb lb⁻¹", "pounds per pound");
        /// <summary>
        /// A factor of 100 turns a fraction into a percentage: a fraction of 0.25 reads as 25 wt%.
        /// </summary>
        public static readonly Unit WeightPercent = new MultiplicativeUnit(UnitType.MassComposition, "wt%", "weight percent", 100);
        public static readonly List<Unit> MassCompositionUnits = new List<Unit>
        {
            KilogramsPerKilogram,
            PoundsPerPound,
            WeightPercent
        };

        /// <summary>
        /// As with mass fractions, mol/mol and lbmol/lbmol give the same number and are both
        /// standard.
        /// </summary>
        public static readonly Unit MolesPerMole = new StandardUnit(UnitType.MolarComposition, "mol mol⁻¹", "moles per mole");
        public static readonly Unit PoundMolesPerPoundMole = new StandardUnit(UnitType.MolarComposition, "lbmol lbmol⁻¹", "pound-moles per pound-mole");
        /// <summary>
        /// A mole fraction of 0.4 reads as 40 mol%.
        /// </summary>
        public static readonly Unit MolePercent = new MultiplicativeUnit(UnitType.MolarComposition, "mol%", "mole percent", 100);
        public static readonly List<Unit> MolarCompositionUnits = new List<Unit>
        {
            MolesPerMole,
            PoundMolesPerPoundMole,
            MolePercent
        };

        public static readonly Unit MolesPerKilogram = new StandardUnit(UnitType.Molality, "mol kg⁻¹", "moles per kilogram");
        public static readonly List<Unit> MolalityUnits = new List<Unit>
        {
            MolesPerKilogram
        };

        /// <summary>
        /// Aqueous molality is its own UnitType, distinct from Molality, so Convert throws if asked
        /// to convert between mol/kg and mol/kg H₂O.
        /// </summary>
        public static readonly Unit MolesPerKilogramWater = new StandardUnit(UnitType.AqueousMolality, "mol / kg H₂O", "moles per kilogram water");
        public static readonly List<Unit> AqueousMolalityUnits = new List<Unit>
        {
            MolesPerKilogramWater
        };

        /// <summary>
        /// kg/m³ is the standard for mass density.
        /// </summary>
        public static readonly Unit KilogramsPerCubicMetre = new StandardUnit(UnitType.MassDensity, "kg m⁻³", "kilograms per cubic metre");
        /// <summary>
        /// One gram per litre equals one kilogram per cubic metre, so this unit is also standard
        /// rather than multiplicative.
        /// </summary>
        public static readonly Unit GramsPerLitre = new StandardUnit(UnitType.MassDensity, "g L⁻¹", "grams per litre");
        public static readonly Unit KilogramsPerLitre = new MultiplicativeUnit(UnitType.MassDensity, "kg L⁻¹", "kilograms per litre", 1e-3);
        public static readonly Unit GramsPerCubicMetre = new MultiplicativeUnit(UnitType.MassDensity, "g m⁻³", "grams per cubic metre", 1e+3);
        /// <summary>
        /// One g/cm³ is 1000 kg/m³, so a density of 998 kg/m³ reads as 0.998 g/cm³.
        /// </summary>
        public static readonly Unit GramsPerCubicCentimetre = new MultiplicativeUnit(UnitType.MassDensity, "g cm⁻³", "grams per cubic centimetre", 1e-3);
        public static readonly Unit PoundsPerCubicFoot = new MultiplicativeUnit(UnitType.MassDensity, "lb ft⁻³", "pounds per cubic foot", 0.06242796057614461);
        public static readonly List<Unit> MassDensityUnits = new List<Unit>
        {
            KilogramsPerCubicMetre,
            GramsPerLitre,
            KilogramsPerLitre,
            GramsPerCubicCentimetre,
            PoundsPerCubicFoot
        };

        /// <summary>
        /// mol/m³ is the standard for molar density, and ConvertIntensiveUnit multiplies or divides
        /// it by kg/mol to reach or leave kg/m³.
        /// </summary>
        public static readonly Unit MolesPerCubicMetre = new StandardUnit(UnitType.MolarDensity, "mol m⁻³", "moles per cubic metre");
        public static readonly Unit MolesPerCubicCentimetre = new MultiplicativeUnit(UnitType.MolarDensity, "mol cm⁻³", "moles per cubic centimetre", 1e-6);
        public static readonly Unit MolesPerLitre = new MultiplicativeUnit(UnitType.MolarDensity, "mol L⁻¹", "moles per litre", 1e-3);
        public static readonly Unit KilomolesPerCubicMetre = new MultiplicativeUnit(UnitType.MolarDensity, "kmol m⁻³", "kilomoles per cubic metre", 1e-3);
        public static readonly Unit PoundMolesPerCubicFoot = new MultiplicativeUnit(UnitType.MolarDensity, "lbmol ft⁻³", "pound-moles per cubic foot", 6.242796057614462e-5);
        /// <summary>
        /// The factor is the volume of one cubic foot in cubic metres, because moles per cubic foot
        /// is mol/m³ times m³/ft³.
        /// </summary>
        public static readonly Unit MolesPerCubicFoot = new MultiplicativeUnit(UnitType.MolarDensity, "mol ft⁻³", "moles per cubic foot", 0.028316846592);
        public static readonly List<Unit> MolarDensityUnits = new List<Unit>
        {
            MolesPerCubicMetre,
            MolesPerCubicCentimetre,
            MolesPerLitre,
            KilomolesPerCubicMetre,
            PoundMolesPerCubicFoot,
            MolesPerCubicFoot
        };

        /// <summary>
        /// m/s is the standard for velocity.
        /// </summary>
        public static readonly Unit MetresPerSecond = new StandardUnit(UnitType.Velocity, "m s⁻¹", "metres per second");
        public static readonly Unit CentimetresPerSecond = new MultiplicativeUnit(UnitType.Velocity, "cm s⁻¹", "centimetres per second", 100);
        public static readonly Unit MillimetresPerSecond = new MultiplicativeUnit(UnitType.Velocity, "mm s⁻¹", "millimetres per second", 1000);
        /// <summary>
        /// One m/s is 3600 m per hour, or 3.6 km/h.
        /// </summary>
        public static readonly Unit KilometresPerHour = new MultiplicativeUnit(UnitType.Velocity, "km h⁻¹", "kilometres per hour", 3.6);
        public static readonly Unit FeetPerSecond = new MultiplicativeUnit(UnitType.Velocity, "ft s⁻¹", "feet per second", 3.2808398950131235);
        public static readonly Unit FeetPerMinute = new MultiplicativeUnit(UnitType.Velocity, "ft min⁻¹", "feet per minute", 6000.0 / (2.54 * 12));
        public static readonly Unit MilesPerHour = new MultiplicativeUnit(UnitType.Velocity, "mi h⁻¹", "miles per hour", 3600 / 1609.344);
        public static readonly List<Unit> VelocityUnits = new List<Unit>
        {
            MetresPerSecond,
            CentimetresPerSecond,
            MillimetresPerSecond,
            KilometresPerHour,
            FeetPerSecond,
            FeetPerMinute,
            MilesPerHour
        };

        /// <summary>
        /// kg/s is the standard for mass flow rate.
        /// </summary>
        public static readonly Unit KilogramsPerSecond = new StandardUnit(UnitType.MassFlowRate, "kg s⁻¹", "kilograms per second");
        public static readonly Unit GramsPerSecond = new MultiplicativeUnit(UnitType.MassFlowRate, "g s⁻¹", "grams per second", 1e+3);
        public static readonly Unit KilogramsPerHour = new MultiplicativeUnit(UnitType.MassFlowRate, "kg h⁻¹", "kilograms per hour", 3600);
        public static readonly Unit MetricTonsPerDay = new MultiplicativeUnit(UnitType.MassFlowRate, "t day⁻¹", "metric tons per day", 86.4);
        /// <summary>
        /// 1 kg/s over a 365-day year is 31,536,000 kg, or 31536 t, matching the length of year
        /// used by Years.
        /// </summary>
        public static readonly Unit MetricTonsPerYear = new MultiplicativeUnit(UnitType.MassFlowRate, "t yr⁻¹", "metric tons per year", 31536);
        public static readonly Unit OuncesPerSecond = new MultiplicativeUnit(UnitType.MassFlowRate, "oz s⁻¹", "ounces per second", 35.27396194958041);
        public static readonly Unit PoundsPerSecond = new MultiplicativeUnit(UnitType.MassFlowRate, "lb s⁻¹", "pounds per second", 2.2046226218487757);
        public static readonly Unit PoundsPerHour = new MultiplicativeUnit(UnitType.MassFlowRate, "lb h⁻¹", "pounds per hour", 7936.6414386555925);
        public static readonly Unit PoundsPerDay = new MultiplicativeUnit(UnitType.MassFlowRate, "lb day⁻¹", "pounds per day", 190479.39452773423);
        public static readonly Unit LongTonsPerDay = new MultiplicativeUnit(UnitType.MassFlowRate, "lg tn day⁻¹", "long tons per day", 85.03544398559563);
        public static readonly Unit LongTonsPerYear = new MultiplicativeUnit(UnitType.MassFlowRate, "lg tn yr⁻¹", "long tons per year", 31037.937054742408);
        public static readonly List<Unit> MassFlowRateUnits = new List<Unit>
        {
            KilogramsPerSecond,
            GramsPerSecond,
            KilogramsPerHour,
            MetricTonsPerDay,
            MetricTonsPerYear,
            OuncesPerSecond,
            PoundsPerSecond,
            PoundsPerHour,
            PoundsPerDay,
            LongTonsPerDay,
            LongTonsPerYear
        };

        /// <summary>
        /// mol/s is the standard for molar flow rate.
        /// </summary>
        public static readonly Unit MolesPerSecond = new StandardUnit(UnitType.MolarFlowRate, "mol s⁻¹", "moles per second");
        public static readonly Unit KilomolesPerSecond = new MultiplicativeUnit(UnitType.MolarFlowRate, "kmol s⁻¹", "kilomoles per second", 1e-3);
        /// <summary>
        /// 36e-1 is 3.6: 1 mol/s is 3600 mol/h, or 3.6 kmol/h.
        /// </summary>
        public static readonly Unit KilomolesPerHour = new MultiplicativeUnit(UnitType.MolarFlowRate, "kmol h⁻¹", "kilomoles per hour", 36e-1);
        public static readonly Unit KilomolesPerDay = new MultiplicativeUnit(UnitType.MolarFlowRate, "kmol day⁻¹", "kilomoles per day", 86.4);
        public static readonly Unit PoundMolesPerSecond = new MultiplicativeUnit(UnitType.MolarFlowRate, "lbmol s⁻¹", "pound-moles per second", 1.0 / 453.59237);
        public static readonly Unit PoundMolesPerHour = new MultiplicativeUnit(UnitType.MolarFlowRate, "lbmol h⁻¹", "pound-moles per hour", 3600 / 453.59237);
        /// <summary>
        /// 3600 * 24 is evaluated in integers as 86400 and then divided as a double, giving about
        /// 190.48 lbmol per day for each mol/s.
        /// </summary>
        public static readonly Unit PoundMolesPerDay = new MultiplicativeUnit(UnitType.MolarFlowRate, "lbmol day⁻¹", "pound-moles per day", 3600 * 24 / 453.59237);
        public static readonly List<Unit> MolarFlowRateUnits = new List<Unit>
        {
            MolesPerSecond,
            KilomolesPerSecond,
            KilomolesPerHour,
            KilomolesPerDay,
            PoundMolesPerSecond,
            PoundMolesPerHour,
            PoundMolesPerDay
        };

        /// <summary>
        /// W m⁻² K⁻¹ is the standard for heat transfer coefficient.
        /// </summary>
        public static readonly Unit WattsPerSquareMetrePerKelvin = new StandardUnit(UnitType.HeatTransferCoefficient, "W m⁻² K⁻¹", "watts per square metre per kelvin");
        /// <summary>
        /// A coefficient is per degree of difference, and a one-degree Celsius difference equals
        /// one kelvin, so this unit is standard too.
        /// </summary>
        public static readonly Unit WattsPerSquareMetrePerDegreeCelsius = new StandardUnit(UnitType.HeatTransferCoefficient, "W m⁻² °C⁻¹", "watts per square metre per degree Celsius");
        public static readonly Unit BritishThermalUnitsPerHourPerSquareFootPerDegreeRankine = new MultiplicativeUnit(UnitType.HeatTransferCoefficient, "BTU h⁻¹ ft⁻² °R⁻¹", "British thermal units per hour per square foot per degree Rankine", 0.17611018368230585);
        /// <summary>
        /// A Fahrenheit degree difference equals a Rankine degree, so both BTU variants share one
        /// factor.
        /// </summary>
        public static readonly Unit BritishThermalUnitsPerHourPerSquareFootPerDegreeFahrenheit = new MultiplicativeUnit(UnitType.HeatTransferCoefficient, "BTU h⁻¹ ft⁻² °F⁻¹", "British thermal units per hour per square foot per degree Fahrenheit", 0.17611018368230585);
        public static readonly List<Unit> HeatTransferCoefficientUnits = new List<Unit>
        {
            WattsPerSquareMetrePerKelvin,
            WattsPerSquareMetrePerDegreeCelsius,
            BritishThermalUnitsPerHourPerSquareFootPerDegreeRankine,
            BritishThermalUnitsPerHourPerSquareFootPerDegreeFahrenheit
        };

        public static readonly Unit WattsPerMetrePerKelvin = new StandardUnit(UnitType.ThermalConductivity, "W m⁻¹ K⁻¹", "watts per metre per kelvin");
        /// <summary>
        /// As with heat transfer coefficients, a per-°C conductivity equals the per-K value, and
        /// the °R and °F variants below share a factor for the same reason.
        /// </summary>
        public static readonly Unit WattsPerMetrePerDegreeCelsius = new StandardUnit(UnitType.ThermalConductivity, "W m⁻¹ °C⁻¹", "watts per metre per degree Celsius");
        public static readonly Unit BritishThermalUnitInchesPerHourPerSquareFootPerDegreeRankine = new MultiplicativeUnit(UnitType.ThermalConductivity, "BTU in h⁻¹ ft⁻² °R⁻¹", "British thermal unit inches per hour per square foot per degree Rankine", 6.933471798515978);
        public static readonly Unit BritishThermalUnitInchesPerHourPerSquareFootPerDegreeFahrenheit = new MultiplicativeUnit(UnitType.ThermalConductivity, "BTU in h⁻¹ ft⁻² °F⁻¹", "British thermal unit inches per hour per square foot per degree Fahrenheit", 6.933471798515978);
        public static readonly List<Unit> ThermalConductivityUnits = new List<Unit>
        {
            WattsPerMetrePerKelvin,
            WattsPerMetrePerDegreeCelsius,
            BritishThermalUnitInchesPerHourPerSquareFootPerDegreeRankine,
            BritishThermalUnitInchesPerHourPerSquareFootPerDegreeFahrenheit
        };

        /// <summary>
        /// Pa s is the standard for dynamic viscosity.
        /// </summary>
        public static readonly Unit PascalSeconds = new StandardUnit(UnitType.Viscosity, "Pa s", "pascal seconds");
        /// <summary>
        /// One Pa s equals one kg m⁻¹ s⁻¹ dimensionally, so both are standard units.
        /// </summary>
        public static readonly Unit KilogramsPerMetrePerSecond = new StandardUnit(UnitType.Viscosity, "kg m⁻¹ s⁻¹", "kilograms per metre per second");
        public static readonly Unit MillipascalSeconds = new MultiplicativeUnit(UnitType.Viscosity, "mPa s", "millipascal seconds", 1e+3);
        public static readonly Unit MicropascalSeconds = new MultiplicativeUnit(UnitType.Viscosity, "uPa s", "micropascal seconds", 1e+6);
        public static readonly Unit NanopascalSeconds = new MultiplicativeUnit(UnitType.Viscosity, "nPa s", "nanopascal seconds", 1e+9);
        /// <summary>
        /// One Pa s is 10 poise, so 1 cP equals 1 mPa s, which is why both carry the factor 1000.
        /// </summary>
        public static readonly Unit Poise = new MultiplicativeUnit(UnitType.Viscosity, "P", "poise", 10);
        public static readonly Unit Centipoise = new MultiplicativeUnit(UnitType.Viscosity, "cP", "centipoise", 1000);
        public static readonly Unit PoundsPerFootPerHour = new MultiplicativeUnit(UnitType.Viscosity, "lb ft⁻¹ h⁻¹", "pounds per foot per hour", 2419.088310502225);
        public static readonly Unit PoundsPerFootPerSecond = new MultiplicativeUnit(UnitType.Viscosity, "lb ft⁻¹ s⁻¹", "pounds per foot per second", 0.6719689751395068);
        public static readonly List<Unit> ViscosityUnits = new List<Unit>
        {
            PascalSeconds,
            KilogramsPerMetrePerSecond,
            MillipascalSeconds,
            MicropascalSeconds,
            NanopascalSeconds,
            Poise,
            Centipoise,
            PoundsPerFootPerHour,
            PoundsPerFootPerSecond
        };

        /// <summary>
        /// Joules is the standard for heat. ToIntensive maps this unit and Kilojoules to their
        /// per-mole or per-kilogram forms.
        /// </summary>
        public static readonly Unit Joules = new StandardUnit(UnitType.Heat, "J", "joules");
        public static readonly Unit Kilojoules = new MultiplicativeUnit(UnitType.Heat, "kJ", "kilojoules", 1e-3);
        public static readonly Unit BritishThermalUnits = new MultiplicativeUnit(UnitType.Heat, "BTU", "British thermal units", 9.478171203133172e-4);
        public static readonly Unit Calories = new MultiplicativeUnit(UnitType.Heat, "cal", "calories", 0.2390057361376673);
        public static readonly List<Unit> HeatUnits = new List<Unit>
        {
            Joules,
            Kilojoules,
            BritishThermalUnits,
            Calories
        };

        public static readonly Unit Watts = new StandardUnit(UnitType.HeatFlowRate, "W", "watts");
        public static readonly Unit Kilowatts = new MultiplicativeUnit(UnitType.HeatFlowRate, "kW", "kilowatts", 1e-3);
        public static readonly Unit BritishThermalUnitsPerHour = new MultiplicativeUnit(UnitType.HeatFlowRate, "BTU h⁻¹", "British thermal units per hour", 3.4121416331279417);
        public static readonly List<Unit> HeatFlowRateUnits = new List<Unit>
        {
            Watts,
            Kilowatts,
            BritishThermalUnitsPerHour
        };

        /// <summary>
        /// This is the only heat-capacity unit, and ToIntensive maps it to J mol⁻¹ K⁻¹ or J kg⁻¹
        /// K⁻¹.
        /// </summary>
        public static readonly Unit JoulesPerKelvin = new StandardUnit(UnitType.HeatCapacity, "J K⁻¹", "joules per kelvin");
        public static readonly List<Unit> HeatCapacityUnits = new List<Unit>
        {
            JoulesPerKelvin
        };

        /// <summary>
        /// J mol⁻¹ K⁻¹ is the standard molar heat capacity, and ConvertIntensiveUnit divides it by
        /// kg/mol to get J kg⁻¹ K⁻¹.
        /// </summary>
        public static readonly Unit JoulesPerMolePerKelvin = new StandardUnit(UnitType.MolarHeatCapacity, "J mol⁻¹ K⁻¹", "joules per mole per kelvin");
        public static readonly Unit KilojoulesPerMolePerKelvin = new MultiplicativeUnit(UnitType.MolarHeatCapacity, "kJ mol⁻¹ K⁻¹", "kilojoules per mole per kelvin", 1e-3);
        public static readonly Unit CaloriesPerMolePerDegreeFahrenheit = new MultiplicativeUnit(UnitType.MolarHeatCapacity, "cal mol⁻¹ °F⁻¹", "calories per mole per degree Fahrenheit", 0.13278096452092628);
        public static readonly Unit BritishThermalUnitsPerMolePerDegreeFahrenheit = new MultiplicativeUnit(UnitType.MolarHeatCapacity, "BTU mol⁻¹ °F⁻¹", "British thermal units per mole per degree Fahrenheit", 5.265650668407317e-4);
        /// <summary>
        /// This factor is about 453.59237 times the per-mole BTU factor above, because a pound-mole
        /// holds that many moles.
        /// </summary>
        public static readonly Unit BritishThermalUnitsPerPoundMolePerDegreeFahrenheit = new MultiplicativeUnit(UnitType.MolarHeatCapacity, "BTU lbmol⁻¹ °F⁻¹", "British thermal units per pound-mole per degree Fahrenheit", 0.23884589662749595);
        public static readonly List<Unit> MolarHeatCapacityUnits = new List<Unit>
        {
            JoulesPerMolePerKelvin,
            KilojoulesPerMolePerKelvin,
            CaloriesPerMolePerDegreeFahrenheit,
            BritishThermalUnitsPerMolePerDegreeFahrenheit,
            BritishThermalUnitsPerPoundMolePerDegreeFahrenheit
        };

        /// <summary>
        /// J kg⁻¹ K⁻¹ is the standard specific heat capacity.
        /// </summary>
        public static readonly Unit JoulesPerKilogramPerKelvin = new StandardUnit(UnitType.SpecificHeatCapacity, "J kg⁻¹ K⁻¹", "joules per kilogram per kelvin");
        public static readonly Unit KilojoulesPerKilogramPerKelvin = new MultiplicativeUnit(UnitType.SpecificHeatCapacity, "kJ kg⁻¹ K⁻¹", "kilojoules per kilogram per kelvin", 1e-3);
        public static readonly Unit BritishThermalUnitsPerPoundPerDegreeFahrenheit = new MultiplicativeUnit(UnitType.SpecificHeatCapacity, "BTU lb⁻¹ °F⁻¹", "British thermal units per pound per degree Fahrenheit", 2.3884589662749594e-4);
        public static readonly Unit BritishThermalUnitsPerKilogramPerDegreeFahrenheit = new MultiplicativeUnit(UnitType.SpecificHeatCapacity, "BTU kg⁻¹ °F⁻¹", "British thermal units per kilogram per degree Fahrenheit", 5.265650668407317e-4);
        /// <summary>
        /// This list holds SpecificHeatCapacity units, the per-mass counterpart of the molar heat
        /// capacities above.
        /// </summary>
        public static readonly List<Unit> MassHeatCapacityUnits = new List<Unit>
        {
            JoulesPerKilogramPerKelvin,
            KilojoulesPerKilogramPerKelvin,
            BritishThermalUnitsPerPoundPerDegreeFahrenheit,
            BritishThermalUnitsPerKilogramPerDegreeFahrenheit
        };

        /// <summary>
        /// J/mol is the standard molar energy.
        /// </summary>
        public static readonly Unit JoulesPerMole = new StandardUnit(UnitType.MolarEnergy, "J mol⁻¹", "joules per mole");
        public static readonly Unit KilojoulesPerMole = new MultiplicativeUnit(UnitType.MolarEnergy, "kJ mol⁻¹", "kilojoules per mole", 1e-3);
        public static readonly Unit MegajoulesPerMole = new MultiplicativeUnit(UnitType.MolarEnergy, "MJ mol⁻¹", "megajoules per mole", 1e-6);
        public static readonly Unit BritishThermalUnitsPerMole = new MultiplicativeUnit(UnitType.MolarEnergy, "BTU mol⁻¹", "British thermal units per mole", 9.478171203133172e-4);
        public static readonly Unit BritishThermalUnitsPerPoundMole = new MultiplicativeUnit(UnitType.MolarEnergy, "BTU lbmol⁻¹", "British thermal units per pound-mole", 0.4299226139294927);
        public static readonly List<Unit> MolarEnergyUnits = new List<Unit>
        {
            JoulesPerMole,
            KilojoulesPerMole,
            BritishThermalUnitsPerMole,
            BritishThermalUnitsPerPoundMole
        };

        /// <summary>
        /// J/kg is the standard specific energy, and ConvertIntensiveUnit pairs it with J/mol
        /// through the molar mass.
        /// </summary>
        public static readonly Unit JoulesPerKilogram = new StandardUnit(UnitType.SpecificEnergy, "J kg⁻¹", "joules per kilogram");
        public static readonly Unit KilojoulesPerKilogram = new MultiplicativeUnit(UnitType.SpecificEnergy, "kJ kg⁻¹", "kilojoules per kilogram", 1e-3);
        /// <summary>
        /// A joule per gram is a kilojoule per kilogram, so both carry the factor 1e-3.
        /// </summary>
        public static readonly Unit JoulesPerGram = new MultiplicativeUnit(UnitType.SpecificEnergy, "J g⁻¹", "joules per gram", 1e-3);
        public static readonly Unit BritishThermalUnitsPerKilogram = new MultiplicativeUnit(UnitType.SpecificEnergy, "BTU kg⁻¹", "British thermal units per kilogram", 9.478171203133172e-4);
        public static readonly Unit BritishThermalUnitsPerPound = new MultiplicativeUnit(UnitType.SpecificEnergy, "BTU lb⁻¹", "British thermal units per pound", 4.299226139294927e-4);
        public static readonly List<Unit> SpecificEnergyUnits = new List<Unit>
        {
            JoulesPerKilogram,
            KilojoulesPerKilogram,
            JoulesPerGram,
            BritishThermalUnitsPerKilogram,
            BritishThermalUnitsPerPound
        };

        /// <summary>
        /// Aqueous specific energy is its own UnitType, so Convert does not mix it with plain J/kg.
        /// </summary>
        public static readonly Unit JoulesPerKilogramWater = new StandardUnit(UnitType.AqueousSpecificEnergy, "J / kg H₂O", "joules per kilogram water");
        public static readonly Unit KilojoulesPerKilogramWater = new MultiplicativeUnit(UnitType.AqueousSpecificEnergy, "kJ / kg H₂O", "kilojoules per kilogram water", 1e-3);
        public static readonly List<Unit> AqueousSpecificEnergyUnits = new List<Unit>
        {
            JoulesPerKilogramWater,
            KilojoulesPerKilogramWater
        };

        /// <summary>
        /// J/m³ is the standard for energy density.
        /// </summary>
        public static readonly Unit JoulesPerCubicMetre = new StandardUnit(UnitType.EnergyDensity, "J m⁻³", "joules per cubic metre");
        public static readonly Unit KilojoulesPerCubicMetre = new MultiplicativeUnit(UnitType.EnergyDensity, "kJ m⁻³", "kilojoules per cubic metre", 1e-3);
        public static readonly Unit MegajoulesPerCubicMetre = new MultiplicativeUnit(UnitType.EnergyDensity, "MJ m⁻³", "megajoules per cubic metre", 1e-6);
        public static readonly List<Unit> EnergyDensityUnits = new List<Unit>
        {
            JoulesPerCubicMetre,
            KilojoulesPerCubicMetre,
            MegajoulesPerCubicMetre
        };

        /// <summary>
        /// Kelvin per pascal is the standard, and a per-pressure factor is the reciprocal of the
        /// pressure factor: 1 K/Pa is 1000 K/kPa.
        /// </summary>
        public static readonly Unit KelvinPerPascal = new StandardUnit(UnitType.JouleThomsonCoefficient, "K Pa⁻¹", "kelvin per pascal");
        public static readonly Unit KelvinPerKilopascal = new MultiplicativeUnit(UnitType.JouleThomsonCoefficient, "K kPa⁻¹", "kelvin per kilopascal", 1e+3);
        public static readonly Unit KelvinPerMegapascal = new MultiplicativeUnit(UnitType.JouleThomsonCoefficient, "K MPa⁻¹", "kelvin per megapascal", 1e+6);
        public static readonly Unit KelvinPerBar = new MultiplicativeUnit(UnitType.JouleThomsonCoefficient, "K bar⁻¹", "kelvin per bar", 1e+5);
        public static readonly List<Unit> JouleThomsonCoefficientUnits = new List<Unit>
        {
            KelvinPerPascal,
            KelvinPerKilopascal,
            KelvinPerMegapascal,
            KelvinPerBar
        };

        /// <summary>
        /// Compressibility is per pressure, so every factor here is the reciprocal of the matching
        /// pressure factor: kPa has 1e-3 and kPa⁻¹ has 1e3.
        /// </summary>
        public static readonly Unit ReciprocalPascals = new StandardUnit(UnitType.Compressibility, "Pa⁻¹", "reciprocal pascals");
        public static readonly Unit ReciprocalKilopascals = new MultiplicativeUnit(UnitType.Compressibility, "kPa⁻¹", "reciprocal kilopascals", 1e+3);
        public static readonly Unit ReciprocalMegapascals = new MultiplicativeUnit(UnitType.Compressibility, "MPa⁻¹", "reciprocal megapascals", 1e+6);
        public static readonly Unit ReciprocalMillipascals = new MultiplicativeUnit(UnitType.Compressibility, "mPa⁻¹", "reciprocal millipascals", 1e-3);
        public static readonly Unit ReciprocalMicropascals = new MultiplicativeUnit(UnitType.Compressibility, "uPa⁻¹", "reciprocal micropascals", 1e-6);
        public static readonly Unit ReciprocalNanopascals = new MultiplicativeUnit(UnitType.Compressibility, "nPa⁻¹", "reciprocal nanopascals", 1e-9);
        public static readonly Unit ReciprocalBars = new MultiplicativeUnit(UnitType.Compressibility, "bar⁻¹", "reciprocal bars", 1e+5);
        /// <summary>
        /// 1 Pa⁻¹ is 101325 atm⁻¹, because one atmosphere holds 101325 pascals.
        /// </summary>
        public static readonly Unit ReciprocalAtmospheres = new MultiplicativeUnit(UnitType.Compressibility, "atm⁻¹", "reciprocal atmospheres", 101325);
        public static readonly Unit ReciprocalPoundsPerSquareInch = new MultiplicativeUnit(UnitType.Compressibility, "psia⁻¹", "reciprocal pounds per square inch", 6894.757293168362);
        public static readonly Unit ReciprocalMillimetresOfMercury = new MultiplicativeUnit(UnitType.Compressibility, "mmHg⁻¹", "reciprocal millimetres of mercury", 133.32236842105263);
        public static readonly Unit ReciprocalCentimetresOfMercury = new MultiplicativeUnit(UnitType.Compressibility, "cmHg⁻¹", "reciprocal centimetres of mercury", 1333.2236842105262);
        public static readonly List<Unit> CompressibilityUnits = new List<Unit>
        {
            ReciprocalPascals,
            ReciprocalKilopascals,
            ReciprocalMegapascals,
            ReciprocalMillipascals,
            ReciprocalMicropascals,
            ReciprocalNanopascals,
            ReciprocalBars,
            ReciprocalAtmospheres,
            ReciprocalPoundsPerSquareInch,
            ReciprocalMillimetresOfMercury,
            ReciprocalCentimetresOfMercury
        };

        /// <summary>
        /// Thermal expansion is per degree of difference, so every unit here is multiplicative with
        /// no offset, unlike absolute temperatures.
        /// </summary>
        public static readonly Unit ReciprocalKelvinDifference = new StandardUnit(UnitType.CoefficientOfThermalExpansion, "K⁻¹", "reciprocal kelvin difference");
        public static readonly Unit ReciprocalDegreesCelsiusDifference = new MultiplicativeUnit(UnitType.CoefficientOfThermalExpansion, "°C⁻¹", "reciprocal degrees Celsius difference", 1);
        /// <summary>
        /// A Fahrenheit degree is 5/9 of a kelvin, so 1 K⁻¹ is 5/9 °F⁻¹. Rankine degrees have the
        /// same size, so they share this factor.
        /// </summary>
        public static readonly Unit ReciprocalDegreesFahrenheitDifference = new MultiplicativeUnit(UnitType.CoefficientOfThermalExpansion, "°F⁻¹", "reciprocal degrees Fahrenheit difference", 5.0 / 9.0);
        public static readonly Unit ReciprocalDegreesRankineDifference = new MultiplicativeUnit(UnitType.CoefficientOfThermalExpansion, "°R⁻¹", "reciprocal degrees Rankine difference", 5.0 / 9.0);
        public static readonly List<Unit> CoefficientOfThermalExpansionUnits = new List<Unit>
        {
            ReciprocalKelvinDifference,
            ReciprocalDegreesCelsiusDifference,
            ReciprocalDegreesFahrenheitDifference,
            ReciprocalDegreesRankineDifference
        };

        /// <summary>
        /// Diffusivity factors are squared length factors: 100² = 1e4 cm² s⁻¹ per m² s⁻¹.
        /// </summary>
        public static readonly Unit SquareMetresPerSecond = new StandardUnit(UnitType.Diffusivity, "m² s⁻¹", "square metres per second");
        public static readonly Unit SquareCentimetresPerSecond = new MultiplicativeUnit(UnitType.Diffusivity, "cm² s⁻¹", "square centimetres per second", 10000);
        public static readonly Unit SquareMillimetresPerSecond = new MultiplicativeUnit(UnitType.Diffusivity, "mm² s⁻¹", "square millimetres per second", 1000000);

        /// <summary>
        /// The Custom lists are ordered subsets that reuse the same singleton instances as the full
        /// per-type lists.
        /// </summary>
        public static readonly List<Unit> CustomPressureUnits = new List<Unit>
        {
            Megapascals,
            Kilopascals,
            KilopascalsGauge,
            Bars,
            Atmospheres,
            PoundsPerSquareInchGauge,
            PoundsPerSquareInch
        };

        /// <summary>
        /// Rankine is absent here, although it is part of TemperatureUnits.
        /// </summary>
        public static readonly List<Unit> CustomTemperatureUnits = new List<Unit>
        {
            Kelvin,
            DegreesCelsius,
            DegreesFahrenheit
        };

        /// <summary>
        /// This list mixes MolarDensity and MassDensity units, so moving a value between entries
        /// needs ConvertIntensiveUnit with a molar mass; Convert would throw on the type mismatch.
        /// </summary>
        public static readonly List<Unit> CustomDensityUnits = new List<Unit>
        {
            MolesPerLitre,
            KilomolesPerCubicMetre,
            KilogramsPerCubicMetre,
            PoundMolesPerCubicFoot,
            PoundsPerCubicFoot
        };

        /// <summary>
        /// This list mixes molar and mass composition units, and switching between them needs
        /// ConvertComposition with molecular weights rather than Convert.
        /// </summary>
        public static readonly List<Unit> CustomCompositionUnits = new List<Unit>
        {
            MolesPerMole,
            PoundMolesPerPoundMole,
            KilogramsPerKilogram,
            PoundsPerPound
        };

        /// <summary>
        /// This list mixes molar and specific heat capacity units, so ConvertIntensiveUnit is
        /// needed to cross between bases.
        /// </summary>
        public static readonly List<Unit> CustomHeatCapacityUnits = new List<Unit>
        {
            JoulesPerMolePerKelvin,
            KilojoulesPerKilogramPerKelvin,
            BritishThermalUnitsPerMolePerDegreeFahrenheit,
            BritishThermalUnitsPerPoundPerDegreeFahrenheit
        };

        /// <summary>
        /// This list mixes MolarEnergy and SpecificEnergy units, which are paired in
        /// ConvertIntensiveUnit through the molar mass.
        /// </summary>
        public static readonly List<Unit> CustomEnthalpyUnits = new List<Unit>
        {
            JoulesPerMole,
            KilojoulesPerKilogram,
            BritishThermalUnitsPerMole,
            BritishThermalUnitsPerPound
        };

        /// <summary>
        /// These two units belong to different UnitTypes, mass and molar composition, so Convert
        /// cannot go from one to the other.
        /// </summary>
        public static readonly List<Unit> CustomPercentCompositionUnits = new List<Unit>
        {
            WeightPercent,
            MolePercent
        };

        public static readonly List<Unit> CustomDiffusivityUnits = new List<Unit>
        {
            SquareMetresPerSecond,
            SquareCentimetresPerSecond,
            SquareMillimetresPerSecond
        };

        /// <summary>
        /// Turns a value in this unit's type's standard unit into this unit. Convert and
        /// ConvertIntensiveUnit always call it last.
        /// </summary>
        public abstract double FromStandard(double value);

        /// <summary>
        /// Turns a value in this unit into the standard unit of its type. Convert and
        /// ConvertIntensiveUnit always call it first.
        /// </summary>
        public abstract double ToStandard(double value);

        /// <summary>
        /// Reports whether the unit is tied to a molar or a mass basis. It returns null for every
        /// type that has no basis, such as pressure, and also for density, volume and flow types.
        /// </summary>
        public UnitBasis Basis
        {
            get
            {
                // The molar types are composition, energy and heat capacity per mole, and the mass
                // types are their per-kilogram counterparts.
                if (Type == UnitType.MolarComposition || Type == UnitType.MolarEnergy || Type == UnitType.MolarHeatCapacity)
                    return UnitBasis.Molar;
                else if (Type == UnitType.MassComposition || Type == UnitType.SpecificEnergy || Type == UnitType.SpecificHeatCapacity)
                    return UnitBasis.Mass;
                else
                    return null;
            }
        }

        /// <summary>
        /// Convert and ConvertIntensiveUnit compare this value to decide whether two units can be
        /// converted.
        /// </summary>
        public UnitType Type { get; set; }
        public string ShortName { get; set; }
        public string LongName { get; set; }
        /// <summary>
        /// The lookups are keyed only once, in the constructor, so assigning Id or LongName later
        /// leaves the old keys in place and FromId or FromName still find the unit by its original
        /// value.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Registers every unit constructed here or elsewhere. A second unit with the same long
        /// name makes Dictionary.Add throw; for the static fields that happens during type
        /// initialization and makes the class unusable.
        /// </summary>
        public Unit(UnitType type, string shortName, string longName)
        {
            Type = type;
            ShortName = shortName;
            LongName = longName;
            // The increment comes before the assignment, so Ids start at 1 and zero is never
            // assigned.
            Count++;
            Id = Count;
            IdLookup.Add(Id, this);
            // Registration is by long name only. A short name such as "kPa" is not a key, so
            // FromName("kPa") returns null.
            NameLookup.Add(LongName, this);
        }

        /// <summary>
        /// Returns null rather than throwing when no unit has the given Id, including zero and
        /// negative values.
        /// </summary>
        public static Unit FromId(int id)
        {
            if (IdLookup.ContainsKey(id))
                return IdLookup[id];
            else
                return null;
        }

        /// <summary>
        /// Looks up by exact, case-sensitive long name and returns null when nothing matches; a
        /// null name makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public static Unit FromName(string name)
        {
            if (NameLookup.ContainsKey(name))
                return NameLookup[name];
            else
                return null;
        }

        /// <summary>
        /// Display text is the short symbol, for example "kPa".
        /// </summary>
        public override string ToString()
        {
            return ShortName;
        }

        /// <summary>
        /// Converts between any two units of the same UnitType by going through their shared
        /// standard unit, so only one pair of methods per unit is needed instead of one per unit
        /// pair.
        /// </summary>
        public static double Convert(double input, Unit unitIn, Unit unitOut)
        {
            // Mixing types, such as mol/L to kg/m³, throws here; those pairs go through
            // ConvertIntensiveUnit instead.
            if (unitIn.Type != unitOut.Type)
                throw new Exception("ConvertUnit: cannot convert between different unit types");

            // For example, 25 °C goes to 298.15 K through ToStandard, then FromStandard on
            // Fahrenheit gives 77 °F.
            return unitOut.FromStandard(unitIn.ToStandard(input));
        }

        /// <summary>
        /// Converts between units of the same type, or across a molar/mass pair of density, volume,
        /// flow rate, heat capacity or energy. molarMass is expected in g/mol, the standard unit of
        /// MolarMass.
        /// </summary>
        public static double ConvertIntensiveUnit(double input, double molarMass, Unit unitIn, Unit unitOut)
        {
            // Converts g/mol to kg/mol so that it combines with the SI standard units: 18 g/mol
            // becomes 0.018 kg/mol.
            var molarMassKgPerMol = 1e-3 * molarMass;

            // With matching types the molar mass is not used and the call reduces to Convert.
            if (unitIn.Type == unitOut.Type)
            {
                return Convert(input, unitIn, unitOut);
            }
            else if (unitIn.Type == UnitType.MolarDensity && unitOut.Type == UnitType.MassDensity)
            {
                // Amount per volume becomes mass per volume by multiplying: 1000 mol/m³ of a
                // 18.015 g/mol species gives 18.015 kg/m³.
                return unitOut.FromStandard(unitIn.ToStandard(input) * molarMassKgPerMol);
            }
            else if (unitIn.Type == UnitType.MassDensity && unitOut.Type == UnitType.MolarDensity)
            {
                // Dividing by molarMassKgPerMol is the inverse of the molar-to-mass step; a
                // molarMass of zero gives an infinite or NaN result rather than an exception.
                return unitOut.FromStandard(unitIn.ToStandard(input) / molarMassKgPerMol);
            }
            else if (unitIn.Type == UnitType.MolarVolume && unitOut.Type == UnitType.SpecificVolume)
            {
                // Volume per mole becomes volume per kilogram by dividing by kg/mol: 0.0224 m³/mol
                // at 28 g/mol gives 0.8 m³/kg.
                return unitOut.FromStandard(unitIn.ToStandard(input) / molarMassKgPerMol);
            }
            else if (unitIn.Type == UnitType.SpecificVolume && unitOut.Type == UnitType.MolarVolume)
            {
                // The reverse of the step above: m³/kg times kg/mol gives m³/mol.
                return unitOut.FromStandard(unitIn.ToStandard(input) * molarMassKgPerMol);
            }
            else if (unitIn.Type == UnitType.MolarFlowRate && unitOut.Type == UnitType.MassFlowRate)
            {
                // Multiplying by kg/mol turns a molar flow into a mass flow: 10 kmol/h at 44 g/mol
                // is 2.7778 mol/s × 0.044 = 0.12222 kg/s, or 440 kg/h.
                return unitOut.FromStandard(unitIn.ToStandard(input) * molarMassKgPerMol);
            }
            else if (unitIn.Type == UnitType.MassFlowRate && unitOut.Type == UnitType.MolarFlowRate)
            {
                // Dividing by kg/mol gives mol/s, and a zero molar mass gives an infinite or NaN
                // result here as well.
                return unitOut.FromStandard(unitIn.ToStandard(input) / molarMassKgPerMol);
            }
            else if (unitIn.Type == UnitType.MolarHeatCapacity && unitOut.Type == UnitType.SpecificHeatCapacity)
            {
                // Per-mole quantities become per-kilogram ones by dividing: 75 J mol⁻¹ K⁻¹ at 18
                // g/mol gives about 4167 J kg⁻¹ K⁻¹.
                return unitOut.FromStandard(unitIn.ToStandard(input) / molarMassKgPerMol);
            }
            else if (unitIn.Type == UnitType.SpecificHeatCapacity && unitOut.Type == UnitType.MolarHeatCapacity)
            {
                // The reverse of the step above: J kg⁻¹ K⁻¹ times kg/mol gives J mol⁻¹ K⁻¹.
                return unitOut.FromStandard(unitIn.ToStandard(input) * molarMassKgPerMol);
            }
            else if (unitIn.Type == UnitType.MolarEnergy && unitOut.Type == UnitType.SpecificEnergy)
            {
                // 40 kJ/mol at 18 g/mol is 40000 / 0.018 ≈ 2.222e6 J/kg, or about 2222 kJ/kg.
                return unitOut.FromStandard(unitIn.ToStandard(input) / molarMassKgPerMol);
            }
            else if (unitIn.Type == UnitType.SpecificEnergy && unitOut.Type == UnitType.MolarEnergy)
            {
                // J/kg times kg/mol gives J/mol, the inverse of the step above.
                return unitOut.FromStandard(unitIn.ToStandard(input) * molarMassKgPerMol);
            }
            else
            {
                // Any other pairing throws, even one between two valid intensive types, such as
                // molar density to specific volume.
                throw new Exception("ConvertIntensiveUnit: cannot convert between different intensive unit types");
            }
        }

        /// <summary>
        /// Maps an extensive energy, heat capacity or volume unit to its per-mole or per-kilogram
        /// form. For example, Kilojoules with a molar basis gives KilojoulesPerMole, and with a
        /// mass basis gives KilojoulesPerKilogram.
        /// </summary>
        public static Unit ToIntensive(Unit unit, UnitBasis basis)
        {
            // Any basis whose Id differs from the molar one selects the per-kilogram form. A null
            // basis throws NullReferenceException on the Id read.
            bool molar = basis.Id == UnitBasis.Molar.Id;
            // Unit declares no equality operator, so these checks compare references. They work
            // because each unit exists only as its single static instance.
            if (unit == Joules)
                return molar ? JoulesPerMole : JoulesPerKilogram;
            else if (unit == Kilojoules)
                return molar ? KilojoulesPerMole : KilojoulesPerKilogram;
            else if (unit == JoulesPerKelvin)
                return molar ? JoulesPerMolePerKelvin : JoulesPerKilogramPerKelvin;
            else if (unit == CubicMetres)
                return molar ? CubicMetresPerMole : CubicMetresPerKilogram;
            else
                return unit;
        }

        /// <summary>
        /// Converts a composition between mole and mass fractions using one molecular weight per
        /// component. zIn is only read, never changed, and the result is always a new array.
        /// </summary>
        public static double[] ConvertComposition(double[] zIn, double[] MW, UnitType CompositionTypeIn, UnitType CompositionTypeOut)
        {
            // A null zIn or MW throws NullReferenceException at Length, before this check runs.
            if (zIn.Length != MW.Length)
                throw new Exception("ConvertComposition: input arrays have unequal length");

            // Only MassComposition and MolarComposition are accepted on either side. UnitType is
            // passed rather than Unit, so percent and fraction inputs are not told apart.
            if ((CompositionTypeIn != UnitType.MassComposition && CompositionTypeIn != UnitType.MolarComposition) ||
                (CompositionTypeOut != UnitType.MassComposition && CompositionTypeOut != UnitType.MolarComposition))
                throw new Exception("ConvertComposition: invalid density unit types");

            // N is the last index, so an empty input gives N = −1, every loop is skipped, and an
            // empty array is returned.
            var N = zIn.Length - 1;
            var zOut = new double[N + 1];

            for (int i = 0; i <= N; i++)
                zOut[i] = zIn[i];

            // When the bases match, the copy is returned without normalizing, so percentages stay
            // percentages.
            if (CompositionTypeIn == CompositionTypeOut)
            {
                return zOut;
            }
            else
            {

                // Mole fraction times molecular weight gives a relative mass: {0.5, 0.5} with MW
                // {2, 18} becomes {1, 9}.
                if (CompositionTypeIn == UnitType.MolarComposition)
                {
                    for (int i = 0; i <= N; i++)
                        zOut[i] *= MW[i];
                }
                else
                {
                    // Mass fraction divided by molecular weight gives relative moles: {0.1, 0.9}
                    // with MW {2, 18} becomes {0.05, 0.05}. A zero molecular weight yields
                    // Infinity or NaN.
                    for (int i = 0; i <= N; i++)
                        zOut[i] /= MW[i];
                }

                // Normalizing by the sum cancels both the unit of MW and the scale of the input,
                // so percent or fraction inputs give the same result.
                var sum = zOut.Sum();

                // When the sum is zero, as for an all-zero composition, or negative, the values
                // are returned unnormalized instead of being divided by zero.
                if (sum > 0)
                {
                    for (int i = 0; i <= N; i++)
                        zOut[i] /= sum;
                }

                // After normalizing, the earlier examples become {0.1, 0.9} and {0.5, 0.5},
                // fractions that sum to 1.
                return zOut;
            }
        }
    }
}
