/*
 * Runs phase-boundary solvers for a mixture through `Dll.Wrapper` and turns the raw arrays they
 * return into observable tables and text for display. `Run` checks the inputs, converts limits
 * from user units to kelvin and megapascals, and calls one of four solvers chosen by `Type`. It
 * fills private arrays and sets `OutputValid`. `UpdateOutputData` then clears every table and,
 * only while `OutputValid` holds, rebuilds rows from those arrays, so it must follow a successful
 * `Run`. Each row is built in K, MPa and mol/m³ and then converted to the user's unit set.
 * `UpdateUnits` later converts stored values in place, and most input setters clear `OutputValid`
 * so stale results are not rebuilt.
 */
using System;
using System.Windows.Controls;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using ThermoFAST.Physical;
using ThermoFAST.Message;

namespace ThermoFAST.PhaseEnvelope;

/// <summary>
/// Solver progress data.
/// </summary>
public sealed class Progress
{
    /// <summary>
    /// Chooses the text built by `Message`: values 1 to 8 each have their own format, and any other
    /// value gives the generic "in progress" text.
    /// </summary>
    public int Event { get; }
    public int Current { get; }
    public int Total { get; }
    public int Boundary { get; }
    public int Boundaries { get; }
    public string Label { get; }
    public int Evaluations { get; }

    public Progress(int eventId, int current, int total,
        int boundary, int boundaries, string label, int evaluations)
    {
        Event = eventId;
        Current = current;
        Total = total;
        Boundary = boundary;
        Boundaries = boundaries;
        Label = label;
        Evaluations = evaluations;
    }

    public string Message
    {
        get
        {
            // The meaning of `Current` depends on the event: a point or edge count for 1 and 2, a
            // pass number for 4 and 6, and the returned boundary count for 8. For example, event 4
            // with Label "X", Boundary 2, Boundaries 5 and Current 3 gives "Refining X boundary [2
            // of 5] (pass 3)".
            switch (Event)
            {
                case 1: return string.Format("Initial sampling: {0} of {1} points", Current, Total);
                case 2: return string.Format("Sampling boundary crossings: {0} of {1} edges", Current, Total);
                case 3: return string.Format("Sampling complete: {0} boundaries found", Boundaries);
                case 4: return string.Format("Refining {0} boundary [{1} of {2}] (pass {3})",
                    Label, Boundary, Boundaries, Current);
                case 5: return string.Format("New boundary found: {0} [{1} of {2}]", Label, Boundary, Boundaries);
                case 6: return string.Format("Searching boundary junctions (pass {0})", Current);
                case 7: return string.Format("Boundary connectivity updated: {0} boundaries", Boundaries);
                case 8: return string.Format("Calculation complete: {0} boundaries returned", Current);
                default: return "Calculation in progress";
            }
        }
    }
}

/// <summary>
/// This class holds data for a point on the phase envelope plot (one row in the phase envelope output table).
/// </summary>
public class PhaseEnvelopeData : INotifyPropertyChanged
{
    // The actual temperature, pressure and density are surfaced as properties (with notifications),
    // so that the corresponding cells in the data grid are updated correctly.

    // Original magnitudes
    private double vapourMolarDensity;

    /// <summary>
    /// Both density bases are kept so that switching between mass and molar display needs no
    /// recalculation.
    /// </summary>
    private double vapourMassDensity;

    private double liquidMolarDensity;

    private double liquidMassDensity;

    // Units with which the original magnitudes were calculated
    private Unit molarDensityUnit;

    /// <summary>
    /// Mass and molar units are tracked separately because `UpdateUnits` converts only the pair
    /// that matches the new density unit. The other pair keeps its old magnitudes together with its
    /// old unit, so a later switch back converts from the right starting unit.
    /// </summary>
    private Unit massDensityUnit;

    // Volume-based density unit selected before the quantity is stored.
    private Unit densityUnit;

    /// <summary>
    /// Temperature and pressure are always held in these units; `UpdateUnits` compares against them
    /// to decide whether to convert.
    /// </summary>
    private Unit pressureUnit;

    private Unit temperatureUnit;

    /// <summary>
    /// Backing fields for the displayed values; the two density fields mirror whichever basis
    /// `densityUnit` selects.
    /// </summary>
    private double _temperature;
    private double _pressure;
    private double _vapourDensity;
    private double _liquidDensity;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Assigned only when rows are filled for a solid-fluid envelope; the constructor leaves it
    /// unset.
    /// </summary>
    public string SolidComponent { get; set; }

    public double Temperature
    {
        get => _temperature;
        set { _temperature = value; OnPropertyChanged("Temperature"); }
    }

    public double Pressure
    {
        get => _pressure;
        set { _pressure = value; OnPropertyChanged("Pressure"); }
    }

    public double VapourDensity
    {  // vapour density is a function of current density type
        get => _vapourDensity;
        set { _vapourDensity = value; OnPropertyChanged("VapourDensity"); }
    }

    public double LiquidDensity
    {  // liquid density is a function of current density type
        get => _liquidDensity;
        set { _liquidDensity = value; OnPropertyChanged("LiquidDensity"); }
    }

    public PhaseEnvelopeData(
    double temperature, double pressure,
    double vapourMolarDensity, double vapourMassDensity,
    double liquidMolarDensity, double liquidMassDensity,
    Unit temperatureUnit, Unit pressureUnit, Unit densityUnit,
    Unit molarDensityUnit, Unit massDensityUnit)
    {
        // Assigned through the properties, so change notifications are raised even during
        // construction.
        Temperature = temperature;
        Pressure = pressure;
        this.vapourMolarDensity = vapourMolarDensity;
        this.vapourMassDensity = vapourMassDensity;
        this.liquidMolarDensity = liquidMolarDensity;
        this.liquidMassDensity = liquidMassDensity;
        this.temperatureUnit = temperatureUnit;
        this.pressureUnit = pressureUnit;
        this.densityUnit = densityUnit;
        this.molarDensityUnit = molarDensityUnit;
        this.massDensityUnit = massDensityUnit;
        // Display magnitude follows the requested volume-basis density unit.
        if (densityUnit.Type == UnitType.MassDensity)
        {
            // A mass-density unit selects the mass pair; any other unit type falls to the molar
            // pair.
            LiquidDensity = liquidMassDensity;
            VapourDensity = vapourMassDensity;
        }
        else
        {
            LiquidDensity = liquidMolarDensity;
            VapourDensity = vapourMolarDensity;
        }
    }

    // Applies selected units to store in the phase envelope output table
    public void UpdateUnits(UnitSet unitSet)
    {
        // Units are compared by reference, so a different `Unit` instance is treated as a change
        // and goes through `Unit.Convert`.
        if (!ReferenceEquals(temperatureUnit, unitSet.TemperatureUnit))
        {
            Temperature = Unit.Convert(Temperature,
                temperatureUnit, unitSet.TemperatureUnit);
            // The unit is updated only after the conversion, which keeps the stored value
            // expressed in `temperatureUnit`. Swapping the two lines would convert from the new
            // unit, and a repeated call with the same set does nothing.
            temperatureUnit = unitSet.TemperatureUnit;
        }

        if (!ReferenceEquals(pressureUnit, unitSet.PressureUnit))
        {
            Pressure = Unit.Convert(Pressure,
                pressureUnit, unitSet.PressureUnit);
            pressureUnit = unitSet.PressureUnit;
        }

        // Whichever branch runs, `densityUnit` is updated so that a second call with the same set
        // is a no-op.
        if (!ReferenceEquals(densityUnit, unitSet.DensityUnit))
        {
            // Only the mass pair is converted here; the molar pair and `molarDensityUnit` stay as
            // they were.
            if (unitSet.DensityUnit.Type == UnitType.MassDensity)
            {
                liquidMassDensity = Unit.Convert(liquidMassDensity,
                    massDensityUnit, unitSet.DensityUnit);
                vapourMassDensity = Unit.Convert(vapourMassDensity,
                    massDensityUnit, unitSet.DensityUnit);
                massDensityUnit = unitSet.DensityUnit;
                densityUnit = unitSet.DensityUnit;
                LiquidDensity = liquidMassDensity;
                VapourDensity = vapourMassDensity;
            }
            else
            {
                // Every non-mass density unit is handled as molar.
                liquidMolarDensity = Unit.Convert(liquidMolarDensity,
                    molarDensityUnit, unitSet.DensityUnit);
                vapourMolarDensity = Unit.Convert(vapourMolarDensity,
                    molarDensityUnit, unitSet.DensityUnit);
                molarDensityUnit = unitSet.DensityUnit;
                densityUnit = unitSet.DensityUnit;
                LiquidDensity = liquidMolarDensity;
                VapourDensity = vapourMolarDensity;
            }
        }
    }

    protected void OnPropertyChanged(string name)
    {
        // The event is raised inside `DllOperation.Notify`, and the null-conditional call skips it
        // when nothing is subscribed.
        DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
    }
}

/// <summary>
/// Holds list of phase envelope data (for example, a true phase envelope could have three lists: one for the bubble point curve,
/// one for the dew point curve, and one for the critical point) for output in the data table on the phase envelope plot window.
/// </summary>
public class PhaseEnvelopeDataTable
{
    /// <summary>
    /// Used only by `ToString`, for the column headers and to check whether the current envelope
    /// type is solid-fluid.
    /// </summary>
    private readonly TFCalculator calculator;
    /// <summary>
    /// True makes this table report liquid density, matching how `PopulateCurve` stores bubble or
    /// melting rows; false reports vapour density.
    /// </summary>
    private readonly bool bubbleCurve;

    // Instantiate new phase envelope data table.
    public PhaseEnvelopeDataTable(TFCalculator calculator)
        : this(calculator, true)
    {
    }

    /// <summary>
    /// Typed as `ObservableCollection` but built as a `NativeObservableCollection`; callers add
    /// rows directly through `Items`.
    /// </summary>
    public ObservableCollection<PhaseEnvelopeData> Items { get; } = new NativeObservableCollection<PhaseEnvelopeData>();

    /// <summary>
    /// The public constructor routes here with true, so only code inside the assembly can build a
    /// vapour-density table.
    /// </summary>
    internal PhaseEnvelopeDataTable(TFCalculator calculator, bool bubbleCurve)
    {
        this.calculator = calculator;
        this.bubbleCurve = bubbleCurve;
    }

    // Applies selected units to store in the phase envelope output table
    public void UpdateUnits(UnitSet unitSet)
    {
        // Each row converts itself from its own recorded units, so rows stored in different units
        // still end up in `unitSet`.
        foreach (PhaseEnvelopeData item in Items)
        {
            item.UpdateUnits(unitSet);
        }
    }

    // Clear data table
    public void Clear()
    {
        Items.Clear();
    }

    // String for clipboard
    public override string ToString()
    {
        // Produces a tab-separated header line followed by one line per row. The third column is
        // the liquid density header for a bubble table and the vapour density header otherwise.
        var active = bubbleCurve ? calculator.UserUnits.LiquidDensityHeader : calculator.UserUnits.VapourDensityHeader;
        string output = calculator.UserUnits.TemperatureHeader + "\t" + calculator.UserUnits.PressureHeader + "\t" + active;
        // Solid-fluid mode is read from the owning calculator when this method is called, not when
        // the rows were added.
        bool solid = calculator.PhaseEnvelopeCalculator.IsSolidFluid;
        if (solid) output += "\tSolid Component";
        foreach (var item in Items)
        {
            // Values pass through `Validation.FormatDouble` with an empty second argument; the
            // density printed matches the header chosen above.
            output += "\n" + Validation.FormatDouble(item.Temperature, string.Empty) + "\t" +
                Validation.FormatDouble(item.Pressure, string.Empty) + "\t" +
                Validation.FormatDouble(bubbleCurve ? item.LiquidDensity : item.VapourDensity, string.Empty);
            if (solid) output += "\t" + item.SolidComponent;
        }   
        return output;
    }
}

/// <summary>
/// One point on a full multiphase boundary.
/// </summary>
public class PhaseBoundaryPoint : PhaseEnvelopeData
{
    /// <summary>
    /// One-based boundary number, taken from the loop counter plus one in `UpdateOutputData`.
    /// </summary>
    public int BoundaryIndex { get; }

    public string BoundaryType { get; }

    /// <summary>
    /// `NaN` unless the point comes from a composition diagram.
    /// </summary>
    public double OverallMoleFraction { get; }

    /// <summary>
    /// Used when no mole fraction applies, as on a full temperature-pressure map.
    /// </summary>
    public PhaseBoundaryPoint(int index, string type, double temperature, double pressure)
        : this(index, type, temperature, pressure, double.NaN)
    {
    }

    /// <summary>
    /// Densities are all `NaN`, and the point is recorded in K, MPa and mol/m³. Callers must
    /// therefore pass temperature and pressure in those units and then call `UpdateUnits` to reach
    /// user units.
    /// </summary>
    public PhaseBoundaryPoint(int index, string type, double temperature, double pressure,
        double overallMoleFraction)
        : base(temperature, pressure, double.NaN, double.NaN, double.NaN, double.NaN,
             Unit.Kelvin, Unit.Megapascals, Unit.MolesPerCubicMetre,
             Unit.MolesPerCubicMetre, Unit.KilogramsPerCubicMetre)
    {
        BoundaryIndex = index;
        BoundaryType = type;
        OverallMoleFraction = overallMoleFraction;
    }
}

/// <summary>
/// A numbered boundary curve in a multiphase map.
/// </summary>
public class PhaseBoundary
{
    /// <summary>
    /// Matches the `BoundaryIndex` of every point added to `Points`.
    /// </summary>
    public int Index { get; }

    public string Type { get; }

    /// <summary>
    /// Holds the same point objects that `Calculator.BoundaryPoints` lists, so converting either
    /// collection converts both.
    /// </summary>
    public List<PhaseBoundaryPoint> Points { get; } = new List<PhaseBoundaryPoint>();

    public PhaseBoundary(int index, string type)
    {
        Index = index;
        Type = type;
    }
}

/// <summary>
/// This class calculates the true or pseudo phase envelope of a mixture, and outputs the data to the phase envelope plot window.
/// </summary>
public class Calculator : INotifyPropertyChanged
{
    /// <summary>
    /// Supplies the mixture, user units, message queue and host type to every solver call.
    /// </summary>
    private readonly TFCalculator calculator;

    // Structures to solve the phase boundary curves with DLL call
    private double[,] bubbleCurve;

    private double[,] dewCurve;

    /// <summary>
    /// Read as temperature in K, pressure in MPa and density in mol/m³, at indices 0, 1 and 2.
    /// </summary>
    private double[] criticalPoint;

    /// <summary>
    /// Number of valid columns in each curve array; reading stops there.
    /// </summary>
    private int nBubble, nDew;

    // molar mass and units cached for unit conversions
    private double molarMass;

    // Solid-phase indices, parallel to the calculated envelope arrays.
    private int[] meltingSolid, sublimationSolid;

    /// <summary>
    /// Point cap passed to the two simple solvers, and the default for `MaximumPoints`.
    /// </summary>
    private const int MaxPoints = 2000;

    // DLL internally solves 0.1K to 10,000K and 0.1MPa to 10,000MPa
    private const double MinTemperature = 0.1, MaxTemperature = 10000.0, MinPressure = 0.1, MaxPressure = 10000.0;

    /// <summary>
    /// Held in `pressureUnit` and `temperatureUnit`, not SI units; `Run` converts them before any
    /// solver call.
    /// </summary>
    private double _minimumPressure, _maximumPressure, _minimumTemperature, _maximumTemperature;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Filled only by the vapour-liquid path, and empty after any other run.
    /// </summary>
    public QuantityTable CriticalPointData { get; }

    /// <summary>
    /// Also exposed as `MeltingCurveData`, because solid-fluid runs reuse this table.
    /// </summary>
    public PhaseEnvelopeDataTable BubblePointCurveData { get; }

    public PhaseEnvelopeDataTable DewPointCurveData { get; }

    // Units with which the original magnitudes were calculated
    private Unit pressureUnit, temperatureUnit;

    /// <summary>
    /// True when the last calculation was cancelled.
    /// </summary>
    public bool WasCancelled { get; private set; }

    /// <summary>
    /// Envelope type.
    /// </summary>
    /// <remarks>
    /// Only VapourLiquid and SolidFluid use the simple envelope solvers.
    /// All other values use the boundary-tracing solver.
    /// </remarks>
    public EnvelopeType Type
    {
        get => _type;
        set
        {
            // Setting the same type changes nothing. A real change clears `OutputValid` and
            // notifies each derived flag, since they are computed from `_type` and have no setters
            // of their own.
            if (_type == value) return;
            _type = value;
            OutputValid = false;
            OnPropertyChanged("Type");
            OnPropertyChanged("IsSolidFluid");
            OnPropertyChanged("IsVapourLiquid");
            OnPropertyChanged("IsFullMultiphase");
            OnPropertyChanged("IsSimpleEnvelope");
            OnPropertyChanged("IsBoundaryMap");
            OnPropertyChanged("IsComposition");
            OnPropertyChanged("IsTComposition");
            OnPropertyChanged("IsPComposition");
            OnPropertyChanged("HasTemperatureLimits");
            OnPropertyChanged("HasPressureAxis");
            OnPropertyChanged("HasPressureLimits");
            OnPropertyChanged("FirstCurveTitle");
            OnPropertyChanged("SecondCurveTitle");
        }
    }

    /// <summary>
    /// Derived view flags. For example, `TComposition` gives `HasTemperatureLimits` true,
    /// `HasPressureAxis` false and `HasPressureLimits` false, so it uses a fixed pressure and a
    /// temperature range.
    /// </summary>
    public bool IsSolidFluid => Type == EnvelopeType.SolidFluid;
    public bool IsVapourLiquid => Type == EnvelopeType.VapourLiquid;
    public bool IsFullMultiphase => Type == EnvelopeType.FullMultiphase;
    public bool IsTComposition => Type == EnvelopeType.TComposition;
    public bool IsPComposition => Type == EnvelopeType.PComposition;
    public bool IsComposition => IsTComposition || IsPComposition;
    public bool IsBoundaryMap => IsFullMultiphase || IsComposition;
    public bool IsSimpleEnvelope => IsVapourLiquid || IsSolidFluid;
    public bool HasPressureLimits => IsSolidFluid || IsFullMultiphase || IsPComposition;
    public bool HasTemperatureLimits => IsFullMultiphase || IsTComposition;
    public bool HasPressureAxis => !IsTComposition;
    /// <summary>
    /// Composition diagrams are allowed only when this is true.
    /// </summary>
    public bool IsBinaryMixture => calculator.UserMixture.Count == 2;

    /// <summary>
    /// A new calculator starts in full multiphase mode.
    /// </summary>
    private EnvelopeType _type = EnvelopeType.FullMultiphase;

    // Full-map session state.
    public ObservableCollection<PhaseBoundary> Boundaries { get; } = new NativeObservableCollection<PhaseBoundary>();

    public ObservableCollection<PhaseBoundaryPoint> BoundaryPoints { get; } = new NativeObservableCollection<PhaseBoundaryPoint>();

    /// <summary>
    /// Raw boundary output laid out as [boundary, axis, point]. Axis 0 is temperature on a full map
    /// and the mole fraction on composition maps. Axis 1 is pressure on full and P-composition maps
    /// and temperature on T-composition maps.
    /// </summary>
    private double[,,] boundaryCoordinates;
    private string[] boundaryTypes;
    /// <summary>
    /// Valid point count per boundary. `nBoundaries` bounds the first index of the arrays.
    /// </summary>
    private int[] boundaryCounts;
    private int nBoundaries;

    public double MinimumPressure
    {
        get => _minimumPressure;
        set
        {
            // `Equals` returns early on an unchanged value, and also when `NaN` is set twice, so
            // no invalidation or notification follows. The same pattern applies to the other limit
            // setters.
            if (_minimumPressure.Equals(value)) return;
            _minimumPressure = value;
            OutputValid = false;
            OnPropertyChanged("MinimumPressure");
        }
    }

    public double MaximumPressure
    {
        get => _maximumPressure;
        set
        {
            if (_maximumPressure.Equals(value)) return;
            _maximumPressure = value;
            OutputValid = false;
            OnPropertyChanged("MaximumPressure");
        }
    }

    public double MinimumTemperature
    {
        get => _minimumTemperature;
        set
        {
            if (_minimumTemperature.Equals(value)) return;
            _minimumTemperature = value;
            OutputValid = false;
            OnPropertyChanged("MinimumTemperature");
        }
    }

    public double MaximumTemperature
    {
        get => _maximumTemperature;
        set
        {
            if (_maximumTemperature.Equals(value)) return;
            _maximumTemperature = value;
            OutputValid = false;
            OnPropertyChanged("MaximumTemperature");
        }
    }
    private double _fixedPressure;
    private double _fixedTemperature;
    /// <summary>
    /// Fixed pressure in MPa or fixed temperature in K, frozen at run time. `UpdateOutputData`
    /// therefore places points by the value that was actually solved, even if `FixedPressure` has
    /// since changed.
    /// </summary>
    private double calculatedFixedValue;
    private int _maximumPoints = MaxPoints;
    /// <summary>
    /// Used as the sampling count for both axes of the boundary solvers and their validation.
    /// </summary>
    private int _samplingPoints = 10;
    /// <summary>
    /// Only 0 or 1, selecting which of the two mixture components reports its mole fraction.
    /// </summary>
    private int _compositionComponentIndex;
    /// <summary>
    /// Placeholders until a composition run copies the mixture aliases and DLL indices.
    /// </summary>
    private string[] compositionComponentNames = { "component 1", "component 2" };
    private int[] compositionComponentDllIndices = { 1, 2 };
    public double FixedPressure
    {
        get => _fixedPressure;
        set
        {
            if (_fixedPressure.Equals(value)) return;
            _fixedPressure = value;
            OutputValid = false;
            OnPropertyChanged(nameof(FixedPressure));
        }
    }

    public double FixedTemperature
    {
        get => _fixedTemperature;
        set
        {
            if (_fixedTemperature.Equals(value)) return;
            _fixedTemperature = value;
            OutputValid = false;
            OnPropertyChanged(nameof(FixedTemperature));
        }
    }

    /// <summary>
    /// Passed only to the boundary solvers; the simple solvers always use the `MaxPoints` constant.
    /// </summary>
    public int MaximumPoints
    {
        get => _maximumPoints;
        set
        {
            if (_maximumPoints == value) return;
            _maximumPoints = value;
            OutputValid = false;
            OnPropertyChanged("MaximumPoints");
        }
    }

    public int SamplingPoints
    {
        get => _samplingPoints;
        set
        {
            if (_samplingPoints == value) return;
            _samplingPoints = value;
            OutputValid = false;
            OnPropertyChanged("SamplingPoints");
        }
    }

    public int CompositionComponentIndex
    {
        get => _compositionComponentIndex;
        set
        {
            // Values outside 0 to 1 are ignored without a message.
            if (value < 0 || value > 1 || _compositionComponentIndex == value) return;
            _compositionComponentIndex = value;
            // Unlike the other setters, this does not clear `OutputValid`, because only the
            // reported fraction changes. Existing composition results are rebuilt from the stored
            // arrays instead of being solved again.
            if (IsComposition && OutputValid) UpdateOutputData();
            OnPropertyChanged("CompositionComponentIndex");
            OnPropertyChanged("CompositionComponentName");
            OnPropertyChanged("CompositionAxisTitle");
            OnPropertyChanged("CompositionDescription");
        }
    }

    public string CompositionComponentName => compositionComponentNames[CompositionComponentIndex];

    /// <summary>
    /// For example, index 1 with alias "B" gives "B Overall Mole Fraction (z2)".
    /// </summary>
    public string CompositionAxisTitle =>
        CompositionComponentName + " Overall Mole Fraction (z" + (CompositionComponentIndex + 1) + ")";

    /// <summary>
    /// Reads the live mixture alias, while `CompositionComponentName` uses the names stored at the
    /// last composition run.
    /// </summary>
    public string CompositionDescription => IsBinaryMixture
        ? "Overall mole fraction of " + calculator.UserMixture.Items[CompositionComponentIndex].Alias +
          " varies from 0 to 1."
        : "Composition diagrams require exactly two mixture components.";

    public string FirstCurveTitle => IsSolidFluid ? "Melting Curve" : "Bubble Point Curve";

    public string SecondCurveTitle => IsSolidFluid ? "Sublimation Curve" : "Dew Point Curve";
    /// <summary>
    /// Solid-fluid results reuse the bubble and dew tables, so these names point at the same
    /// objects.
    /// </summary>
    public PhaseEnvelopeDataTable MeltingCurveData => BubblePointCurveData;
    public PhaseEnvelopeDataTable SublimationCurveData => DewPointCurveData;

    /// <summary>
    /// Maps a DLL component index to its alias; rebuilt at the start of every solid-fluid run.
    /// </summary>
    private readonly Dictionary<int, string> solidNames = new();

    /// <summary>
    /// Initialises the phase envelope calculator with default limits in the current user units.
    /// </summary>
    /// <param name="calculator">This is the active thermophysical property calculator.</param>
    public Calculator(TFCalculator calculator)
    {
        this.calculator = calculator;  // initialisation
        CriticalPointData = new QuantityTable();
        // The bubble table reports liquid density and the dew table, built with false, reports
        // vapour density.
        BubblePointCurveData = new PhaseEnvelopeDataTable(this.calculator);
        DewPointCurveData = new PhaseEnvelopeDataTable(this.calculator, false);

        // Initialise all display values in the current user units.
        pressureUnit = calculator.UserUnits.PressureUnit;
        // Defaults are 1e-6 to 10 MPa, 50 to 350 K, a fixed 1 MPa and a fixed 200 K. They are
        // converted into user units so the fields match `pressureUnit` and `temperatureUnit` from
        // the start.
        _minimumPressure = Unit.Convert(1.0e-6, Unit.Megapascals, pressureUnit);
        _maximumPressure = Unit.Convert(10.0, Unit.Megapascals, pressureUnit);

        temperatureUnit = calculator.UserUnits.TemperatureUnit;
        _minimumTemperature = Unit.Convert(50.0, Unit.Kelvin, temperatureUnit);
        _maximumTemperature = Unit.Convert(350.0, Unit.Kelvin, temperatureUnit);
        _fixedPressure = Unit.Convert(1.0, Unit.Megapascals, pressureUnit);
        _fixedTemperature = Unit.Convert(200.0, Unit.Kelvin, temperatureUnit);

        // Any mixture edit clears `OutputValid` and refreshes the binary-mixture flag and text.
        calculator.UserMixture.Items.CollectionChanged += (_, _) =>
        {
            OutputValid = false;
            OnPropertyChanged("IsBinaryMixture");
            OnPropertyChanged("CompositionDescription");
        };
    }

    /// <summary>
    /// Runs without cancellation and without progress reporting.
    /// </summary>
    public void Run()
    {
        Run(System.Threading.CancellationToken.None, null);
    }

    /// <summary>
    /// Runs the selected boundary solver.
    /// </summary>
    public void Run(System.Threading.CancellationToken cancellationToken,
        System.Action<Progress> reportProgress)
    {
        // Each early return leaves `OutputValid` false, so a later `UpdateOutputData` shows empty
        // tables.
        OutputValid = false;
        WasCancelled = false;
        if (cancellationToken.IsCancellationRequested) { WasCancelled = true; return; }
        // Boundary-map settings are checked first, with the sampling count passed for both axes;
        // `ValidateBoundaryMap` receives the message queue.
        if (IsBoundaryMap && !CurveLimits.ValidateBoundaryMap(
            MaximumPoints, CurveLimits.MaximumBoundaries, SamplingPoints, SamplingPoints,
            calculator.Messages))
        {
            return;
        }
        if (IsComposition && !IsBinaryMixture)
        {
            calculator.Messages.Enqueue(
                new DllWarning("Composition diagrams require exactly two mixture components."));
            return;
        }
        // The negated comparison also rejects a `NaN` total weight.
        if (!(calculator.UserMixture.TotalWeight > 0))
        {
            calculator.Messages.Enqueue(new InvalidMixture());
            return;
        }
        try
        {
            // The operation scope stays open for the whole solver call and is disposed on every
            // exit, including exceptions.
            using var operation = DllOperation.Enter(cancellationToken);
            // The feed is sent to the DLL before any solve; if that fails, the method returns
            // without a message of its own.
            if (!calculator.TrySetDllUserFeed(false)) return;
            molarMass = calculator.UserMixture.MolarMass;
            if (IsBoundaryMap)
            {
                // The solvers expect K and MPa, so the user-unit limits are converted here.
                double minT = Unit.Convert(MinimumTemperature, temperatureUnit, Unit.Kelvin);
                double maxT = Unit.Convert(MaximumTemperature, temperatureUnit, Unit.Kelvin);
                double minP = Unit.Convert(MinimumPressure, pressureUnit, Unit.Megapascals);
                double maxP = Unit.Convert(MaximumPressure, pressureUnit, Unit.Megapascals);
                bool wasCancelled; int evaluations;
                if (IsComposition)
                {
                    // Names and DLL indices are captured at run time. The mole-fraction mapping in
                    // `UpdateOutputData` depends on these values, not on the live mixture.
                    compositionComponentNames = new[] {
                    calculator.UserMixture.Items[0].Alias,
                    calculator.UserMixture.Items[1].Alias };
                    compositionComponentDllIndices = new[] {
                    calculator.UserMixture.Items[0].DllIndex,
                    calculator.UserMixture.Items[1].DllIndex };
                    OnPropertyChanged("CompositionComponentName");
                    OnPropertyChanged("CompositionAxisTitle");
                    // A T-composition diagram holds pressure fixed, and a P-composition diagram
                    // holds temperature fixed.
                    calculatedFixedValue = IsTComposition
                        ? Unit.Convert(FixedPressure, pressureUnit, Unit.Megapascals)
                        : Unit.Convert(FixedTemperature, temperatureUnit, Unit.Kelvin);
                    // The range and one of the numeric arguments are chosen by diagram type: the
                    // temperature range for T-composition and the pressure range for
                    // P-composition. The last argument is true only for the web host.
                    OutputValid = Dll.Wrapper.PhaseEnvelopeComposition(Type, calculatedFixedValue,
                        IsTComposition ? minT : minP, IsTComposition ? maxT : maxP,
                        SamplingPoints, SamplingPoints, 1.0e-5, IsTComposition ? 0.01 : 1.0e-4,
                        MaximumPoints, CurveLimits.MaximumBoundaries, out boundaryCoordinates, out boundaryTypes,
                        out boundaryCounts, out nBoundaries, out evaluations, calculator.Messages,
                        cancellationToken, reportProgress, out wasCancelled, calculator.Host == TFCalculator.HostApplication.Web);
                }
                else
                {
                    OutputValid = Dll.Wrapper.PhaseEnvelopeFull(minT, maxT, minP, maxP,
                        SamplingPoints, SamplingPoints, 0.01, 1.0e-4, MaximumPoints, CurveLimits.MaximumBoundaries,
                        out boundaryCoordinates, out boundaryTypes, out boundaryCounts,
                        out nBoundaries, out evaluations, calculator.Messages, cancellationToken,
                        reportProgress, out wasCancelled, calculator.Host == TFCalculator.HostApplication.Web);
                }
                // Set from the solver's own flag, which covers cancellation that the solver
                // handles without throwing.
                WasCancelled = wasCancelled;
            }
            else if (IsSolidFluid)
            {
                // Only the pressure limits apply to solid-fluid runs; temperature limits are not
                // passed.
                double minP = Unit.Convert(MinimumPressure, pressureUnit, Unit.Megapascals);
                double maxP = Unit.Convert(MaximumPressure, pressureUnit, Unit.Megapascals);
                solidNames.Clear();
                foreach (var component in calculator.UserMixture.Items)
                    solidNames[component.DllIndex] = component.Alias;
                OutputValid = Dll.Wrapper.PhaseEnvelopeSfe(minP, maxP, MaxPoints, out bubbleCurve, out dewCurve,
                    out meltingSolid, out sublimationSolid, out nBubble, out nDew, calculator.Messages);
            }
            else
            {
                // Vapour-liquid runs ignore every user limit and use the solver's full range
                // constants.
                OutputValid = Dll.Wrapper.PhaseEnvelopeVle(MinTemperature, MaxTemperature, MinPressure,
                    MaxPressure, MaxPoints, out bubbleCurve, out dewCurve, out criticalPoint,
                    out nBubble, out nDew, calculator.Messages);
            }
        }
        catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
        {
            // Only a cancellation requested on this token counts as cancelled; any other exception
            // is reported as a `DllError`.
            WasCancelled = true;
        }
        catch { calculator.Messages.Enqueue(new DllError()); }
    }

    /// <summary>
    /// Converts the bubble and dew curve data output from the DLL into observable collections of phase envelope data for the output tables.
    /// </summary>
    public void UpdateOutputData()
    {
        // Every output is cleared first, so an invalid result leaves all tables empty.
        CriticalPointData.Clear();
        BubblePointCurveData.Clear();
        DewPointCurveData.Clear();
        Boundaries.Clear();
        BoundaryPoints.Clear();

        if (!OutputValid) return;

        if (IsBoundaryMap)
        {
            for (int b = 0; b < nBoundaries; b++)
            {
                // Boundaries are numbered from 1 in solver order.
                var boundary = new PhaseBoundary(b + 1, boundaryTypes[b]);
                for (int i = 0; i < boundaryCounts[b]; i++)
                {
                    double x0 = boundaryCoordinates[b, 0, i];
                    double x1 = boundaryCoordinates[b, 1, i];
                    // Worked example for a T-composition run at a fixed 0.1 MPa with x0 = 0.3 and
                    // x1 = 250: temperature is 250 K and pressure is 0.1 MPa. The fraction is 0.3
                    // if the selected component has DLL index 1, and 0.7 otherwise.
                    var point = new PhaseBoundaryPoint(b + 1, boundaryTypes[b],
                        IsTComposition ? x1 : IsPComposition ? calculatedFixedValue : x0,
                        IsTComposition ? calculatedFixedValue : x1,
                        IsComposition
                            ? compositionComponentDllIndices[CompositionComponentIndex] == 1
                                ? x0
                                : 1.0 - x0
                            : double.NaN);

                    // Converts the K and MPa values just stored into the current user units.
                    point.UpdateUnits(calculator.UserUnits);
                    boundary.Points.Add(point);
                    // The same object goes into both collections, so a later unit change through
                    // `BoundaryPoints` also updates `boundary.Points`.
                    BoundaryPoints.Add(point);
                }
                Boundaries.Add(boundary);
            }
            // Boundary maps fill no curve or critical-point tables.
            return;
        }

        if (IsSolidFluid)
        {
            // Solid-fluid runs have no critical point, so `CriticalPointData` stays empty.
            PopulateCurve(MeltingCurveData, bubbleCurve, nBubble, true);
            PopulateCurve(SublimationCurveData, dewCurve, nDew, false);
            return;
        }

        // Add the critical point properties and their units into a table for display
        CriticalPointData.Items.Add(new Quantity(
            criticalPoint[0], Unit.Kelvin, "Critical Temperature")
        ); // temperature is in Kelvin
        CriticalPointData.Items.Add(new Quantity(
            criticalPoint[1], Unit.Megapascals, "Critical Pressure")
        ); // pressure is in Mpa
        // Holds both bases so the displayed density can follow the user's mass or molar choice.
        CriticalPointData.Items.Add(new MassOrMolarQuantity(
            criticalPoint[2], Unit.MolesPerCubicMetre, // density is in mol/m3
            criticalPoint[2] * molarMass / 1000,
            Unit.KilogramsPerCubicMetre, Unit.MolesPerCubicMetre,
            "Critical Density"
        ));

        // Apply current user unit system then display in the table
        CriticalPointData.UpdateUnits(calculator.UserUnits);

        // Fill the data tables for the bubble and dew point curves
        PopulateCurve(BubblePointCurveData, bubbleCurve, nBubble, true);
        // The dew table receives the vapour density, matching the `false` flag given to its
        // constructor.
        PopulateCurve(DewPointCurveData, dewCurve, nDew, false);
    }

    /// <summary>
    /// Bubble or melting rows store density in the liquid fields and leave the vapour fields `NaN`;
    /// dew or sublimation rows do the opposite.
    /// </summary>
    private void PopulateCurve(PhaseEnvelopeDataTable table, double[,] curve, int count, bool bubble)
    {
        for (int i = 0; i < count; i++)
        {
            double density = curve[2, i];
            // Example: 1000 mol/m³ with a molar mass of 16 gives 1000 × 16 / 1000 = 16, which is
            // stored as the mass density.
            double massDensity = density * molarMass / 1000;
            var point = new PhaseEnvelopeData(
                curve[0, i], curve[1, i], bubble ? double.NaN : density, bubble ? double.NaN : massDensity,
                bubble ? density : double.NaN, bubble ? massDensity : double.NaN,
                Unit.Kelvin, Unit.Megapascals, Unit.MolesPerCubicMetre, Unit.MolesPerCubicMetre, Unit.KilogramsPerCubicMetre
            );
            if (IsSolidFluid)
            {
                // The solid index array is parallel to the curve columns. An index missing from
                // `solidNames` gives an empty string.
                int index = (bubble ? meltingSolid : sublimationSolid)[i];
                point.SolidComponent = solidNames.TryGetValue(index, out string name) ? name : string.Empty;
            }
            table.Items.Add(point);
        }
        // Rows are built in K, MPa and mol/m³, then converted in one pass.
        table.UpdateUnits(calculator.UserUnits);
    }

    /// <summary>
    /// `Clear` is just another name for `ClearOutputs`.
    /// </summary>
    public void Clear() => ClearOutputs();

    /// <summary>
    /// Clears the displayed tables and marks the output invalid but leaves the raw arrays in place;
    /// `UpdateOutputData` will not use them until a new run sets `OutputValid`.
    /// </summary>
    public void ClearOutputs()
    {
        OutputValid = false;
        CriticalPointData.Clear();
        BubblePointCurveData.Clear();
        DewPointCurveData.Clear();
        Boundaries.Clear();
        BoundaryPoints.Clear();
    }

    /// <summary>
    /// Relies on the table order set in `UpdateOutputData`: temperature, then pressure, then
    /// density. Returns `NaN` while the table is empty, which is the case after any run that is not
    /// vapour-liquid.
    /// </summary>
    public double CriticalTemperature
    {
        get
        {
            if (CriticalPointData.Items.Count > 0)
                return CriticalPointData.Items[0].Value;
            return double.NaN; // Return NaN if not set
        }
    }

    /// <summary>
    /// Index 1 is the critical pressure.
    /// </summary>
    public double CriticalPressure
    {
        get
        {
            if (CriticalPointData.Items.Count > 0)
                return CriticalPointData.Items[1].Value;
            return double.NaN; // Return NaN if not set
        }
    }

    /// <summary>
    /// Index 2 is the density entry, shown on the basis selected by the user units.
    /// </summary>
    public double CriticalDensity
    {
        get
        {
            if (CriticalPointData.Items.Count > 0)
                return CriticalPointData.Items[2].Value;
            return double.NaN; // Return NaN if not set
        }
    }

    /// <summary>
    /// String of complete boundary tables.
    /// </summary>
    public string BoundaryDataToString()
    {
        // Builds the text from `BoundaryPoints`, so values appear in the current user units and
        // include every boundary in order.
        System.Text.StringBuilder output = new System.Text.StringBuilder(
            "Curve\tBoundary Type\t" + calculator.UserUnits.TemperatureHeader +
            "\t" + calculator.UserUnits.PressureHeader);
        // The mole-fraction column appears only for composition diagrams, headed by the selected
        // component's title.
        if (IsComposition) output.Append("\t" + CompositionAxisTitle);

        foreach (var point in BoundaryPoints)
        {
            output.Append(string.Format("\n{0}\t{1}\t", point.BoundaryIndex, point.BoundaryType) +
                Validation.FormatDouble(point.Temperature, string.Empty) + "\t" +
                Validation.FormatDouble(point.Pressure, string.Empty));
            if (IsComposition)
                output.Append("\t" + Validation.FormatDouble(point.OverallMoleFraction, string.Empty));
        }
        return output.ToString();
    }

    // Determines if the true phase envelope points are valid
    private bool _outputValid;

    /// <summary>
    /// Unlike the input setters, this notifies on every assignment, even when the value does not
    /// change.
    /// </summary>
    public bool OutputValid
    {
        get => _outputValid;
        set
        {
            _outputValid = value;
            OnPropertyChanged("OutputValid");
        }
    }

    // Accepts and passes a UnitSet object to the convert() method on the Unit class.
    public void UpdateUnits(UnitSet unitSet)
    {
        // Update min. and max. pressure values using new set of units
        _minimumPressure = Unit.Convert(_minimumPressure,
                                  pressureUnit, unitSet.PressureUnit);
        // Backing fields are written directly, so a unit change converts the limits without
        // clearing `OutputValid`.
        _maximumPressure = Unit.Convert(_maximumPressure,
                                  pressureUnit, unitSet.PressureUnit);
        // Converted before `pressureUnit` is reassigned below. Reversing the order would convert
        // from the new unit and give a wrong value.
        _fixedPressure = Unit.Convert(_fixedPressure, pressureUnit, unitSet.PressureUnit);
        OnPropertyChanged(nameof(FixedPressure));

        // ... then update the pressureUnit field itself
        pressureUnit = unitSet.PressureUnit;

        // Notify of property change on min. and max. pressure values as using new set of units
        OnPropertyChanged("MinimumPressure");
        // Notified after the field and unit are both updated, so listeners read values that are
        // consistent with the new unit.
        OnPropertyChanged("MaximumPressure");

        // Perform the same steps for the temperature values
        _minimumTemperature = Unit.Convert(_minimumTemperature, temperatureUnit, unitSet.TemperatureUnit);
        // All three temperature values are converted from the old unit before it is replaced.
        _maximumTemperature = Unit.Convert(_maximumTemperature, temperatureUnit, unitSet.TemperatureUnit);
        _fixedTemperature = Unit.Convert(_fixedTemperature, temperatureUnit, unitSet.TemperatureUnit);
        OnPropertyChanged(nameof(FixedTemperature));
        // Only after this assignment do the temperature fields count as being in the new unit.
        temperatureUnit = unitSet.TemperatureUnit;
        OnPropertyChanged("MinimumTemperature");
        OnPropertyChanged("MaximumTemperature");

        // Now update additional data tables
        CriticalPointData.UpdateUnits(unitSet);
        // Each table row converts from its own recorded units, so these calls are correct whatever
        // the calculator's previous unit.
        BubblePointCurveData.UpdateUnits(unitSet);
        DewPointCurveData.UpdateUnits(unitSet);
        // Converting `BoundaryPoints` also converts the points held by each `PhaseBoundary`, since
        // both hold the same objects.
        foreach (var point in BoundaryPoints) point.UpdateUnits(unitSet);
    }

    /// <summary>
    /// Raised through `DllOperation.Notify`, as in `PhaseEnvelopeData`, and skipped when no handler
    /// is attached.
    /// </summary>
    protected void OnPropertyChanged(string name)
    {
        DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
    }
}
