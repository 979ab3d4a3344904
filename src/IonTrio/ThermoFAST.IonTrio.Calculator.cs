using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ThermoFAST.Common;
using ThermoFAST.Dll;
using ThermoFAST.Electrolyte;
using ThermoFAST.Ion;
using ThermoFAST.Message;
using ThermoFAST.Physical;

namespace ThermoFAST.IonTrio;

/// <summary>
/// Calculator for the Ion Trio GUI group: generates ideal dilute-ion activity coefficient
/// data (Ion pairs and Trio mixtures) as a point curve along a swept independent variable.
/// </summary>
public class Calculator : INotifyPropertyChanged
{
    private readonly TFCalculator calculator;

    private bool _outputValid;

    public ObservableCollection<Electrolyte.Electrolyte> AllElectrolytes { get; } = new NativeObservableCollection<Electrolyte.Electrolyte>();

    public ObservableCollection<Electrolyte.Electrolyte> AllowedElectrolyte2 { get; }
        = new NativeObservableCollection<Electrolyte.Electrolyte>();

    public ObservableCollection<Ion.Ion> AllIons { get; } = new NativeObservableCollection<Ion.Ion>();
    public ObservableCollection<Ion.Ion> Cations { get; } = new NativeObservableCollection<Ion.Ion>();
    public ObservableCollection<Ion.Ion> Anions { get; } = new NativeObservableCollection<Ion.Ion>();
    public ObservableCollection<Ion.Ion> AllowedCation2 { get; } = new NativeObservableCollection<Ion.Ion>();
    public ObservableCollection<Ion.Ion> AllowedAnion2 { get; } = new NativeObservableCollection<Ion.Ion>();
    public ObservableCollection<GraphVariable> AllowedDependentVariables { get; }
        = new NativeObservableCollection<GraphVariable>();

    public ObservableCollection<GraphVariable> AllowedIndependentVariables { get; }
        = new NativeObservableCollection<GraphVariable>();

    /// <summary>
    /// New ideal dilute ion activity coefficient calculator.
    /// </summary>
    public Calculator(TFCalculator calculator)
    {
        this.calculator = calculator;

        IonTrioCurveDataTable = new IonTrioCurveDataTable(this.calculator);
        IonTrioPropertyTable = new IonTrioPropertyTable(this.calculator);

        // Populate the chemical component choices available to the GUI.
        foreach (var id in ComponentSetData.TF_ELECTROLYTE_SET_MEMBERS__ALL)
        {
            // Component ids start at 1 while Items is indexed from 0.
            AllElectrolytes.Add(Electrolyte.Electrolyte.Items[id - 1]);
        }

        foreach (var id in ComponentSetData.TF_ION_SET_MEMBERS__ALL)
        {
            AllIons.Add(Ion.Ion.Items[id - 1]);
        }

        foreach (var id in ComponentSetData.TF_ION_SET_MEMBERS__CATIONS)
        {
            Cations.Add(Ion.Ion.Items[id - 1]);
        }

        foreach (var id in ComponentSetData.TF_ION_SET_MEMBERS__ANIONS)
        {
            Anions.Add(Ion.Ion.Items[id - 1]);
        }

        // Default independent and dependent variables for the selected calculation type.
        IndependentVariable = GraphVariable.BinaryIndependentVariables[0];
        // These defaults come from the binary lists, matching the initial BinaryCationAnion type.
        // The two update calls then fill the allowed lists and component choices.
        DependentVariable = GraphVariable.BinaryDependentVariables[0];
        UpdateAllowedGraphVariables();
        UpdateAllowedComponents();
    }

    private int _pointCount = 100;           // Number of points to generate, default 100
    private double _ionicStrength = 1;       // Ionic strength (m) of a single point calculation, default 1
    private double _ionicStrengthMin;        // Minimum ionic strength of a point curve
    private double _ionicStrengthMax = 1;    // Maximum ionic strength of a point curve, default 1
    private double _cation1Fraction = 0.5;   // Cation composition fraction, default 0.5
    private double _anion1Fraction = 0.5;    // Anion composition fraction, default 0.5
    private double _electrolyte1Fraction = 0.5;         // Electrolyte composition fraction, default 0.5
    private Electrolyte.Electrolyte _electrolyte1;      // First electrolyte
    private Electrolyte.Electrolyte _electrolyte2;      // Second electrolyte (Ion trios)
    private Ion.Ion _cation1;                // Cation component 1
    private Ion.Ion _cation2;                // Cation component 2
    private Ion.Ion _anion1;                 // Anion component 1
    private Ion.Ion _anion2;                 // Anion component 2
    private string _ion1Symbol;
    private string _ion2Symbol;
    private string _ion3Symbol;
    private string _electrolyte1Symbol;
    private string _electrolyte2Symbol;
    private GraphVariable _independentVariable;
    private GraphVariable _dependentVariable;
    private CalculationType _calculationType = CalculationType.BinaryCationAnion;
    private Composition _composition;

    // Calculated output points, stored per point as ionic strength, molality of the first, second and
    // third ion, ln SIAC of the first, second and third ion, ln gamma of electrolyte 1 and 2, osmotic
    // coefficient, water activity and excess Gibbs energy.
    private int nPoints;                     // Number of points in the output (<= 2000)
    private double[,] points;                // Output points (first dimension = point index - 1)
    private bool curveOutput;                // Output type selected: true = Curve, false = Single

    /// <summary>
    /// Fires when a property of the calculator changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Type of calculation (Ion components and electrolytes).
    /// </summary>
    public CalculationType CalculationType
    {
        get => _calculationType;
        set
        {
            // The lists are rebuilt before the change is announced, so bindings see allowed lists
            // that match the new type. NotifyConcentrationsChanged then refreshes the labels and
            // molalities that depend on the type.
            _calculationType = value;
            UpdateAllowedGraphVariables();
            UpdateAllowedComponents();
            OnPropertyChanged(nameof(CalculationType));
            NotifyConcentrationsChanged();
        }
    }

    /// <summary>
    /// Ion trio properties output table.
    /// </summary>
    public IonTrioPropertyTable IonTrioPropertyTable { get; }

    /// <summary>
    /// Ion trio curve data output table.
    /// </summary>
    public IonTrioCurveDataTable IonTrioCurveDataTable { get; }

    /// <summary>
    /// Mixture composition of the calculator inputs.
    /// </summary>
    public Composition Composition => _composition ??= new Composition(this);

    /// <summary>
    /// Denotes the symbols in the output are valid.
    /// </summary>
    public bool OutputValid
    {
        get => _outputValid;
        set
        {
            _outputValid = value;
            OnPropertyChanged(nameof(OutputValid));
        }
    }

    /// <summary>
    /// Number of points of the calculated point curve.
    /// </summary>
    public int PointCount
    {
        get => _pointCount;
        set
        {
            _pointCount = value;
            OnPropertyChanged(nameof(PointCount));
        }
    }

    /// <summary>
    /// Ionic strength of a single point calculation.
    /// </summary>
    public double IonicStrength
    {
        get => _ionicStrength;
        set
        {
            // NaN, infinite and negative values are dropped without any message.
            if (!IsConcentration(value))
            {
                return;
            }

            _ionicStrength = value;
            OnPropertyChanged(nameof(IonicStrength));
            NotifyConcentrationsChanged();
        }
    }

    /// <summary>
    /// Whether the second molarity entry is present for the selected calculation type. Single-electrolyte
    /// calculations have only one molarity entry.
    /// </summary>
    public bool HasMolality2 => CalculationType != CalculationType.BinarySingleElectrolyte;

    /// <summary>
    /// Whether the third molarity entry is present for the selected calculation type. Only ternary
    /// calculations entered as three ions have a third entry.
    /// </summary>
    public bool HasMolality3 => CalculationType == CalculationType.Ternary2Cations1Anion ||
                                CalculationType == CalculationType.Ternary1Cation2Anions;

    /// <summary>
    /// Label of the first molarity entry for the selected calculation type.
    /// </summary>
    public string Molality1Label
    {
        get
        {
            if (CalculationType == CalculationType.BinarySingleElectrolyte)
            {
                return "Molality:";
            }

            if (CalculationType == CalculationType.Ternary2Electrolytes)
            {
                return "Molality Electrolyte 1:";
            }

            if (CalculationType == CalculationType.Ternary1Cation2Anions)
            {
                return "Molality Anion 1:";
            }

            return "Molality Cation 1:";
        }
    }

    /// <summary>
    /// Label of the second molarity entry for the selected calculation type.
    /// </summary>
    public string Molality2Label
    {
        get
        {
            if (CalculationType == CalculationType.Ternary2Electrolytes)
            {
                return "Molality Electrolyte 2:";
            }

            if (CalculationType == CalculationType.Ternary2Cations1Anion)
            {
                return "Molality Cation 2:";
            }

            if (CalculationType == CalculationType.Ternary1Cation2Anions)
            {
                return "Molality Anion 2:";
            }

            return "Molality Anion 1:";
        }
    }

    /// <summary>
    /// Label of the third molarity entry for the selected calculation type.
    /// </summary>
    public string Molality3Label
    {
        get
        {
            if (CalculationType == CalculationType.Ternary2Cations1Anion)
            {
                return "Molality Anion:";
            }

            return "Molality Cation:";
        }
    }

    /// <summary>
    /// Selected first molarity using the IAC input convention.
    /// </summary>
    public double Molality1
    {
        get => GetInputMolalities()[0];
        set => SetInputMolality(0, value);
    }

    /// <summary>
    /// Selected second molarity using the IAC input convention. Zero for single-electrolyte calculations.
    /// </summary>
    public double Molality2
    {
        get => GetInputMolalities()[1];
        set => SetInputMolality(1, value);
    }

    /// <summary>
    /// Selected third molarity using the IAC input convention. Used only by ternary IAC calculations.
    /// </summary>
    public double Molality3
    {
        get => GetInputMolalities()[2];
        set => SetInputMolality(2, value);
    }

    /// <summary>
    /// Share of ionic strength assigned to entry 1. Ternary1Cation2Anions and all binary types fall
    /// through to Anion1Fraction, and only ternary molalities read it.
    /// </summary>
    private double InputFraction
    {
        get
        {
            if (CalculationType == CalculationType.Ternary2Electrolytes)
            {
                return Electrolyte1Fraction;
            }

            if (CalculationType == CalculationType.Ternary2Cations1Anion)
            {
                return Cation1Fraction;
            }

            return Anion1Fraction;
        }
    }

    /// <summary>
    /// Ionic strength contributed per mole of electrolyte, 0.5*(n+ z+² + n- z-²). Example: one
    /// cation of charge 2 with two anions of charge 1 gives 0.5*(1*4 + 2*1) = 3. A null electrolyte
    /// gives 0, which makes GetInputFactors return false.
    /// </summary>
    private static double ElectrolyteFactor(Electrolyte.Electrolyte electrolyte)
    {
        if (electrolyte is null)
        {
            return 0.0;
        }

        var z1 = Ion.Ion.FromSymbol(electrolyte.CationSymbol).Charge;
        var z2 = Ion.Ion.FromSymbol(electrolyte.AnionSymbol).Charge;

        return 0.5 * (electrolyte.CationCount * z1 * z1 + electrolyte.AnionCount * z2 * z2);
    }

    /// <summary>
    /// Returns f1 and f2, the ionic strength per unit molality of entries 1 and 2, and the absolute
    /// charges q1, q2 and qc used for ion entries. It returns false, with everything left at 0,
    /// when the first component is missing. Callers then show zero molalities and ignore edits.
    /// </summary>
    private bool GetInputFactors(out double f1, out double f2, out double q1, out double q2, out double qc)
    {
        f1 = f2 = q1 = q2 = qc = 0.0;

        if (CalculationType == CalculationType.BinarySingleElectrolyte ||
            CalculationType == CalculationType.Ternary2Electrolytes)
        {
            f1 = ElectrolyteFactor(Electrolyte1);
            f2 = CalculationType.IsTernary ? ElectrolyteFactor(Electrolyte2) : f1;
        }
        else
        {
            // In Ternary1Cation2Anions the anions are the two same-sign ions and the cation is the
            // shared counter-ion. Swapping the roles lets one set of formulas serve both trio
            // types.
            var cation1 = CalculationType == CalculationType.Ternary1Cation2Anions ? Anion1 : Cation1;
            var cation2 = CalculationType == CalculationType.Ternary1Cation2Anions ? Anion2 : Cation2;
            var anion = CalculationType == CalculationType.Ternary1Cation2Anions ? Cation1 : Anion1;

            if (cation1 is null || anion is null)
            {
                return false;
            }

            q1 = Math.Abs(cation1.Charge);
            qc = Math.Abs(anion.Charge);
            // q2 stays 0 until a second ion is chosen. That makes f2 zero, and GetInputMolalities
            // then gives all of the ionic strength to the first entry.
            q2 = HasMolality3 ? (cation2 is null ? 0 : Math.Abs(cation2.Charge)) : qc;
            // f1 is the ionic strength per mole of the first ion, counting the counter-ion needed
            // to balance its charge: 0.5*(m*q1² + (q1*m/qc)*qc²) = 0.5*m*q1*(q1+qc). Example: q1 =
            // 2 and qc = 1 give f1 = 3.
            f1 = 0.5 * q1 * (q1 + qc);
            // In binary types the second entry is the counter-ion itself, so q1 and qc swap roles.
            // With q1 = 2 and qc = 1 this gives 1.5, so 1 mol/kg of the cation (I = 3) pairs with
            // 2 mol/kg of the anion. In trio types the f1 formula is applied to the second
            // same-sign ion, and the result is zero while no second ion is chosen.
            f2 = HasMolality3 ? 0.5 * q2 * (q2 + qc) : 0.5 * qc * (q1 + qc);
        }

        return f1 > 0.0;
    }

    /// <summary>
    /// Molalities are derived from ionic strength and composition fraction rather than stored. A
    /// negative strength means the current IonicStrength is used. Slots not used by the calculation
    /// type stay 0.
    /// </summary>
    private double[] GetInputMolalities(double strength = -1.0)
    {
        var molalities = new double[3];

        if (!GetInputFactors(out var f1, out var f2, out var q1, out var q2, out var qc))
        {
            return molalities;
        }

        var i = strength < 0.0 ? IonicStrength : strength;

        if (!CalculationType.IsTernary)
        {
            molalities[0] = i / f1;

            if (HasMolality2)
            {
                molalities[1] = i / f2;
            }
        }
        else
        {
            // The fraction is the share of ionic strength carried by entry 1. Example: I = 1,
            // fraction 0.5, f1 = 3 and f2 = 1 give m1 = 0.1667 and m2 = 0.5.
            var fraction = f2 > 0.0 ? InputFraction : 1.0;
            molalities[0] = fraction * i / f1;
            molalities[1] = f2 > 0.0 ? (1.0 - fraction) * i / f2 : 0.0;

            if (HasMolality3)
            {
                // The third molality belongs to the shared counter-ion and follows from
                // electroneutrality: qc*m3 = q1*m1 + q2*m2. Example: q1 = 2, q2 = 1, qc = 1, m1 =
                // 0.25 and m2 = 0.5 give m3 = (0.5 + 0.5)/1 = 1.
                molalities[2] = (q1 * molalities[0] + q2 * molalities[1]) / qc;
            }
        }

        return molalities;
    }

    private static bool IsConcentration(double value)
    {
        return !double.IsNaN(value) && !double.IsInfinity(value) && value >= 0.0;
    }

    /// <summary>
    /// Turns an edited molality back into IonicStrength, and for trio types also into the
    /// composition fraction, since those are the stored inputs. A negative, NaN or infinite value,
    /// or a missing first component, makes the edit do nothing.
    /// </summary>
    private void SetInputMolality(int index, double value)
    {
        if (!IsConcentration(value) || !GetInputFactors(out var f1, out var f2, out var q1, out var q2, out var qc))
        {
            return;
        }

        // Entry 2 carries no ionic strength here, so no input can produce the entered value and
        // the edit is ignored.
        if (index == 1 && f2 == 0.0)
        {
            return;
        }

        // In binary types one entry fixes the other through electroneutrality, so the edit sets
        // the ionic strength directly. Example: f1 = 3 and a cation molality of 1 give I = 3.
        if (!CalculationType.IsTernary)
        {
            IonicStrength = value * (index == 0 ? f1 : f2);
            return;
        }

        if (index == 2)
        {
            // Every molality scales linearly with ionic strength, so dividing by the third
            // molality at unit strength turns the entered value straight into an ionic strength.
            // Example: m3 = 0.5 at I = 1, so entering 2 gives I = 4. The IonicStrength setter
            // drops a non-finite quotient.
            IonicStrength = value / GetInputMolalities(1.0)[2];
            return;
        }

        // The other entry keeps its molality, and ionic strength and fraction are recomputed
        // around the edit. Example: f1 = 3, f2 = 1 and m2 = 0.5 with m1 set to 1 give I = 3.5 and
        // fraction = 3/3.5 ≈ 0.857.
        var molalities = GetInputMolalities();
        molalities[index] = value;

        var i = molalities[0] * f1 + molalities[1] * f2;

        // Drops the edit if the sum overflows to infinity.
        if (!IsConcentration(i))
        {
            return;
        }

        // When both molalities are zero the fraction is left unchanged rather than dividing 0 by
        // 0.
        if (i > 0.0)
        {
            var fraction = molalities[0] * f1 / i;

            // The fraction field is written before IonicStrength is set, because that setter
            // raises the molality notifications and they must read the new fraction. The value
            // always lies in [0, 1] because both terms are non-negative.
            if (CalculationType == CalculationType.Ternary2Electrolytes)
            {
                _electrolyte1Fraction = fraction;
            }
            else if (CalculationType == CalculationType.Ternary2Cations1Anion)
            {
                _cation1Fraction = fraction;
            }
            else
            {
                _anion1Fraction = fraction;
            }
        }

        IonicStrength = i;

        // All three fractions are announced because which field changed depends on the calculation
        // type.
        OnPropertyChanged(nameof(Electrolyte1Fraction));
        OnPropertyChanged(nameof(Cation1Fraction));
        OnPropertyChanged(nameof(Anion1Fraction));
    }

    /// <summary>
    /// Molalities, labels and entry flags are computed from the inputs rather than stored, so every
    /// input change must announce all of them.
    /// </summary>
    private void NotifyConcentrationsChanged()
    {
        OutputValid = false;        // Calculation inputs changed, so any calculated results are no longer valid

        OnPropertyChanged(nameof(Molality1));
        OnPropertyChanged(nameof(Molality2));
        OnPropertyChanged(nameof(Molality3));
        OnPropertyChanged(nameof(Molality1Label));
        OnPropertyChanged(nameof(Molality2Label));
        OnPropertyChanged(nameof(Molality3Label));
        OnPropertyChanged(nameof(HasMolality2));
        OnPropertyChanged(nameof(HasMolality3));
    }

    /// <summary>
    /// Minimum ionic strength of a point curve.
    /// </summary>
    public double IonicStrengthMin
    {
        get => _ionicStrengthMin;
        set
        {
            _ionicStrengthMin = value;
            OnPropertyChanged(nameof(IonicStrengthMin));
        }
    }

    /// <summary>
    /// Maximum ionic strength of a point curve.
    /// </summary>
    public double IonicStrengthMax
    {
        get => _ionicStrengthMax;
        set
        {
            _ionicStrengthMax = value;
            OnPropertyChanged(nameof(IonicStrengthMax));
        }
    }

    /// <summary>
    /// Cation composition fraction.
    /// </summary>
    public double Cation1Fraction
    {
        get => _cation1Fraction;
        set
        {
            // Values outside [0, 1] are dropped without any message.
            if (!IsConcentration(value) || value > 1.0)
            {
                return;
            }

            _cation1Fraction = value;
            OnPropertyChanged(nameof(Cation1Fraction));
            NotifyConcentrationsChanged();
        }
    }

    /// <summary>
    /// Anion composition fraction.
    /// </summary>
    public double Anion1Fraction
    {
        get => _anion1Fraction;
        set
        {
            if (!IsConcentration(value) || value > 1.0)
            {
                return;
            }

            _anion1Fraction = value;
            OnPropertyChanged(nameof(Anion1Fraction));
            NotifyConcentrationsChanged();
        }
    }

    /// <summary>
    /// Electrolyte composition fraction.
    /// </summary>
    public double Electrolyte1Fraction
    {
        get => _electrolyte1Fraction;
        set
        {
            if (!IsConcentration(value) || value > 1.0)
            {
                return;
            }

            _electrolyte1Fraction = value;
            OnPropertyChanged(nameof(Electrolyte1Fraction));
            NotifyConcentrationsChanged();
        }
    }

    /// <summary>
    /// First electrolyte.
    /// </summary>
    public Electrolyte.Electrolyte Electrolyte1
    {
        get => _electrolyte1;
        set
        {
            _electrolyte1 = value;
            OnPropertyChanged(nameof(Electrolyte1));
            NotifyConcentrationsChanged();
        }
    }

    /// <summary>
    /// Second electrolyte (Ion trios).
    /// </summary>
    public Electrolyte.Electrolyte Electrolyte2
    {
        get => _electrolyte2;
        set
        {
            _electrolyte2 = value;
            OnPropertyChanged(nameof(Electrolyte2));
            NotifyConcentrationsChanged();
        }
    }

    /// <summary>
    /// Cation component 1.
    /// </summary>
    public Ion.Ion Cation1
    {
        get => _cation1;
        set
        {
            _cation1 = value;
            OnPropertyChanged(nameof(Cation1));
            NotifyConcentrationsChanged();
        }
    }

    /// <summary>
    /// Cation component 2.
    /// </summary>
    public Ion.Ion Cation2
    {
        get => _cation2;
        set
        {
            _cation2 = value;
            OnPropertyChanged(nameof(Cation2));
            NotifyConcentrationsChanged();
        }
    }

    /// <summary>
    /// Anion component 1.
    /// </summary>
    public Ion.Ion Anion1
    {
        get => _anion1;
        set
        {
            _anion1 = value;
            OnPropertyChanged(nameof(Anion1));
            NotifyConcentrationsChanged();
        }
    }

    /// <summary>
    /// Anion component 2.
    /// </summary>
    public Ion.Ion Anion2
    {
        get => _anion2;
        set
        {
            _anion2 = value;
            OnPropertyChanged(nameof(Anion2));
            NotifyConcentrationsChanged();
        }
    }

    /// <summary>
    /// Ion symbol of the first ion component (output).
    /// </summary>
    public string Ion1Symbol
    {
        get => _ion1Symbol;
        set
        {
            _ion1Symbol = value;
            OnPropertyChanged(nameof(Ion1Symbol));
        }
    }

    /// <summary>
    /// Ion symbol of the second ion component (output).
    /// </summary>
    public string Ion2Symbol
    {
        get => _ion2Symbol;
        set
        {
            _ion2Symbol = value;
            OnPropertyChanged(nameof(Ion2Symbol));
        }
    }

    /// <summary>
    /// Ion symbol of the third ion component (output).
    /// </summary>
    public string Ion3Symbol
    {
        get => _ion3Symbol;
        set
        {
            _ion3Symbol = value;
            OnPropertyChanged(nameof(Ion3Symbol));
        }
    }

    /// <summary>
    /// Electrolyte symbol of the first electrolyte (output).
    /// </summary>
    public string Electrolyte1Symbol
    {
        get => _electrolyte1Symbol;
        set
        {
            _electrolyte1Symbol = value;
            OnPropertyChanged(nameof(Electrolyte1Symbol));
        }
    }

    /// <summary>
    /// Electrolyte symbol of the second electrolyte (output).
    /// </summary>
    public string Electrolyte2Symbol
    {
        get => _electrolyte2Symbol;
        set
        {
            _electrolyte2Symbol = value;
            OnPropertyChanged(nameof(Electrolyte2Symbol));
        }
    }

    /// <summary>
    /// Independent variable of the point curve.
    /// </summary>
    public GraphVariable IndependentVariable
    {
        get => _independentVariable;
        set
        {
            _independentVariable = value;
            OnPropertyChanged(nameof(IndependentVariable));
        }
    }

    /// <summary>
    /// Dependent variable of the point curve.
    /// </summary>
    public GraphVariable DependentVariable
    {
        get => _dependentVariable;
        set
        {
            _dependentVariable = value;
            OnPropertyChanged(nameof(DependentVariable));
        }
    }

    /// <summary>
    /// Update the output data tables (on a successful calculation, the results and symbols).
    /// </summary>
    public void UpdateOutputData()
    {
        // Invalid output leaves both tables unchanged.
        if (!OutputValid)
        {
            return;
        }

        // Symbols are updated first because the row labels below are built from them.
        UpdateOutputSymbols();

        if (curveOutput)
        {
            IonTrioCurveDataTable.Items.Clear();

            for (var i = 0; i < nPoints; i++)
            {
                var strength = points[i, (int)PropertyId.IonicStrength];
                var molality1 = points[i, (int)PropertyId.Molality1];
                var molality2 = points[i, (int)PropertyId.Molality2];
                var molality3 = points[i, (int)PropertyId.Molality3];
                var lnSiac1 = points[i, (int)PropertyId.LnSiac1];
                var lnSiac2 = points[i, (int)PropertyId.LnSiac2];
                var lnSiac3 = points[i, (int)PropertyId.LnSiac3];
                var lnGamma1 = points[i, (int)PropertyId.LnGamma1];
                var lnGamma2 = points[i, (int)PropertyId.LnGamma2];
                var osmoticCoefficient = points[i, (int)PropertyId.OsmoticCoefficient];
                var waterActivity = points[i, (int)PropertyId.WaterActivity];
                var excessGibbs = points[i, (int)PropertyId.ExcessGibbsEnergy];

                IonTrioCurveDataTable.Items.Add(new IonTrioCurveData(strength, molality1, molality2, molality3,
                    lnSiac1, lnSiac2, lnSiac3, lnGamma1, lnGamma2, osmoticCoefficient, waterActivity, excessGibbs));
            }
        }
        else
        {
            IonTrioPropertyTable.Items.Clear();

            IonTrioPropertyTable.Items.Add(new IonTrioPropertyRow(PropertyId.IonicStrength, "Ionic Strength",
                points[0, (int)PropertyId.IonicStrength], Unit.MolesPerKilogramWater));
            IonTrioPropertyTable.Items.Add(new IonTrioPropertyRow(PropertyId.Molality1, $"Molality ({Ion1Symbol})",
                points[0, (int)PropertyId.Molality1], Unit.MolesPerKilogramWater));
            IonTrioPropertyTable.Items.Add(new IonTrioPropertyRow(PropertyId.Molality2, $"Molality ({Ion2Symbol})",
                points[0, (int)PropertyId.Molality2], Unit.MolesPerKilogramWater));

            // Rows for the third molality, third ln SIAC and second ln gamma appear only for
            // ternary types. Binary results leave those columns at 0.
            if (CalculationType.IsTernary)
            {
                IonTrioPropertyTable.Items.Add(new IonTrioPropertyRow(PropertyId.Molality3,
                    $"Molality ({Ion3Symbol})", points[0, (int)PropertyId.Molality3], Unit.MolesPerKilogramWater));
            }

            IonTrioPropertyTable.Items.Add(new IonTrioPropertyRow(PropertyId.LnSiac1, $"Nat. Log. SIAC ({Ion1Symbol})",
                points[0, (int)PropertyId.LnSiac1], Unit.DimensionlessOne));
            IonTrioPropertyTable.Items.Add(new IonTrioPropertyRow(PropertyId.LnSiac2, $"Nat. Log. SIAC ({Ion2Symbol})",
                points[0, (int)PropertyId.LnSiac2], Unit.DimensionlessOne));

            if (CalculationType.IsTernary)
            {
                IonTrioPropertyTable.Items.Add(new IonTrioPropertyRow(PropertyId.LnSiac3,
                    $"Nat. Log. SIAC ({Ion3Symbol})", points[0, (int)PropertyId.LnSiac3], Unit.DimensionlessOne));
            }

            IonTrioPropertyTable.Items.Add(new IonTrioPropertyRow(PropertyId.LnGamma1,
                $"Nat. Log. Gamma ({Electrolyte1Symbol})", points[0, (int)PropertyId.LnGamma1], Unit.DimensionlessOne));

            if (CalculationType.IsTernary)
            {
                IonTrioPropertyTable.Items.Add(new IonTrioPropertyRow(PropertyId.LnGamma2,
                    $"Nat. Log. Gamma ({Electrolyte2Symbol})", points[0, (int)PropertyId.LnGamma2], Unit.DimensionlessOne));
            }

            IonTrioPropertyTable.Items.Add(new IonTrioPropertyRow(PropertyId.OsmoticCoefficient, "Osmotic Coefficient",
                points[0, (int)PropertyId.OsmoticCoefficient], Unit.DimensionlessOne));
            IonTrioPropertyTable.Items.Add(new IonTrioPropertyRow(PropertyId.WaterActivity, "Water Activity",
                points[0, (int)PropertyId.WaterActivity], Unit.DimensionlessOne));
            IonTrioPropertyTable.Items.Add(new IonTrioPropertyRow(PropertyId.ExcessGibbsEnergy, "Excess Gibbs Energy",
                points[0, (int)PropertyId.ExcessGibbsEnergy], Unit.JoulesPerKilogramWater));
        }
    }

    /// <summary>
    /// Updates the output symbols for the ions and electrolytes present in the output.
    /// </summary>
    private void UpdateOutputSymbols()
    {
        if (CalculationType == CalculationType.BinarySingleElectrolyte)
        {
            Electrolyte1Symbol = Electrolyte1.UnicodeSymbol;

            Ion1Symbol = Ion.Ion.FromSymbol(Electrolyte1.CationSymbol).UnicodeSymbol;
            Ion2Symbol = Ion.Ion.FromSymbol(Electrolyte1.AnionSymbol).UnicodeSymbol;

            return;
        }

        if (CalculationType == CalculationType.BinaryCationAnion)
        {
            Ion1Symbol = Cation1.UnicodeSymbol;
            Ion2Symbol = Anion1.UnicodeSymbol;

            foreach (var electrolyte in AllElectrolytes)
            {
                // Finds the electrolyte formed by the selected pair. With no match,
                // Electrolyte1Symbol is not assigned here.
                if (electrolyte.CationSymbol == Cation1.Symbol && electrolyte.AnionSymbol == Anion1.Symbol)
                {
                    Electrolyte1Symbol = electrolyte.UnicodeSymbol;
                    return;
                }
            }

            return;
        }

        if (CalculationType == CalculationType.Ternary2Electrolytes)
        {
            Electrolyte1Symbol = Electrolyte1.UnicodeSymbol;
            Electrolyte2Symbol = Electrolyte2.UnicodeSymbol;

            // The common ion of both electrolytes is output first.
            if (Electrolyte1.CationSymbol == Electrolyte2.CationSymbol)
            {
                Ion1Symbol = Ion.Ion.FromSymbol(Electrolyte1.CationSymbol).UnicodeSymbol;
                Ion2Symbol = Ion.Ion.FromSymbol(Electrolyte1.AnionSymbol).UnicodeSymbol;
                Ion3Symbol = Ion.Ion.FromSymbol(Electrolyte2.AnionSymbol).UnicodeSymbol;
            }
            else
            {
                // The cations differ, so the anion is the common ion. UpdateAllowedComponents only
                // offers second electrolytes that share a cation or an anion with Electrolyte1.
                Ion1Symbol = Ion.Ion.FromSymbol(Electrolyte1.AnionSymbol).UnicodeSymbol;
                Ion2Symbol = Ion.Ion.FromSymbol(Electrolyte1.CationSymbol).UnicodeSymbol;
                Ion3Symbol = Ion.Ion.FromSymbol(Electrolyte2.CationSymbol).UnicodeSymbol;
            }

            return;
        }

        // 3 ion cases.
        if (CalculationType == CalculationType.Ternary1Cation2Anions)
        {
            Ion1Symbol = Cation1.UnicodeSymbol;
            Ion2Symbol = Anion1.UnicodeSymbol;
            Ion3Symbol = Anion2.UnicodeSymbol;

            foreach (var electrolyte in AllElectrolytes)
            {
                if (electrolyte.CationSymbol == Cation1.Symbol && electrolyte.AnionSymbol == Anion1.Symbol)
                {
                    Electrolyte1Symbol = electrolyte.UnicodeSymbol;
                    break;
                }
            }

            foreach (var electrolyte in AllElectrolytes)
            {
                if (electrolyte.CationSymbol == Cation1.Symbol && electrolyte.AnionSymbol == Anion2.Symbol)
                {
                    Electrolyte2Symbol = electrolyte.UnicodeSymbol;
                    break;
                }
            }
        }
        else if (CalculationType == CalculationType.Ternary2Cations1Anion)
        {
            // The anion comes first to match the order of ions passed to tf_ion_trio_curve_c for
            // this type.
            Ion1Symbol = Anion1.UnicodeSymbol;
            Ion2Symbol = Cation1.UnicodeSymbol;
            Ion3Symbol = Cation2.UnicodeSymbol;

            foreach (var electrolyte in AllElectrolytes)
            {
                if (electrolyte.CationSymbol == Cation1.Symbol && electrolyte.AnionSymbol == Anion1.Symbol)
                {
                    Electrolyte1Symbol = electrolyte.UnicodeSymbol;
                    break;
                }
            }

            foreach (var electrolyte in AllElectrolytes)
            {
                if (electrolyte.CationSymbol == Cation2.Symbol && electrolyte.AnionSymbol == Anion1.Symbol)
                {
                    Electrolyte2Symbol = electrolyte.UnicodeSymbol;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Updates the curve data table to the selected unit set.
    /// </summary>
    /// <param name="unitSet">The unit set that the displayed values are expressed in</param>
    public void UpdateUnits(UnitSet unitSet)
    {
        IonTrioCurveDataTable.UpdateUnits(unitSet);
    }

    /// <summary>
    /// Clears the calculator.
    /// </summary>
    public void Clear()
    {
        ClearOutputs();
    }

    /// <summary>
    /// Updates the allowed independent and dependent graph variables for the selected calculation type.
    /// </summary>
    public void UpdateAllowedGraphVariables()
    {
        AllowedIndependentVariables.Clear();
        AllowedDependentVariables.Clear();

        if (CalculationType.IsTernary)
        {
            foreach (var v in GraphVariable.TernaryIndependentVariables)
            {
                AllowedIndependentVariables.Add(v);
            }

            foreach (var v in GraphVariable.TernaryDependentVariables)
            {
                AllowedDependentVariables.Add(v);
            }
        }
        else
        {
            foreach (var v in GraphVariable.BinaryIndependentVariables)
            {
                AllowedIndependentVariables.Add(v);
            }

            foreach (var v in GraphVariable.BinaryDependentVariables)
            {
                AllowedDependentVariables.Add(v);
            }
        }

        // A variable left over from the other list is replaced by the first allowed one, so these
        // lists must never be empty.
        if (!AllowedIndependentVariables.Contains(IndependentVariable))
        {
            IndependentVariable = AllowedIndependentVariables[0];
        }

        if (!AllowedDependentVariables.Contains(DependentVariable))
        {
            DependentVariable = AllowedDependentVariables[0];
        }
    }

    /// <summary>
    /// Keeps each second-component list free of the first selection. A previous second selection
    /// that is no longer offered is reset to null, which also invalidates the output.
    /// </summary>
    public void UpdateAllowedComponents()
    {
        if (CalculationType == CalculationType.Ternary1Cation2Anions)
        {
            var selectedAnion2 = Anion2;

            AllowedAnion2.Clear();

            foreach (var anion in Anions)
            {
                if (anion != Anion1)
                {
                    AllowedAnion2.Add(anion);
                }
            }

            Anion2 = AllowedAnion2.Contains(selectedAnion2) ? selectedAnion2 : null;

            return;
        }

        if (CalculationType == CalculationType.Ternary2Cations1Anion)
        {
            var selectedCation2 = Cation2;

            AllowedCation2.Clear();

            foreach (var cation in Cations)
            {
                if (cation != Cation1)
                {
                    AllowedCation2.Add(cation);
                }
            }

            Cation2 = AllowedCation2.Contains(selectedCation2) ? selectedCation2 : null;

            return;
        }

        if (CalculationType == CalculationType.Ternary2Electrolytes)
        {
            var selectedElectrolyte2 = Electrolyte2;

            AllowedElectrolyte2.Clear();

            foreach (var electrolyte in AllElectrolytes)
            {
                if (electrolyte == Electrolyte1)
                {
                    continue;
                }

                // A second electrolyte must share the cation or the anion of the first, so the
                // pair holds three ions. With no first electrolyte, every electrolyte is offered.
                if (Electrolyte1 == null ||
                    electrolyte.CationSymbol == Electrolyte1.CationSymbol ||
                    electrolyte.AnionSymbol == Electrolyte1.AnionSymbol)
                {
                    AllowedElectrolyte2.Add(electrolyte);
                }
            }

            Electrolyte2 = AllowedElectrolyte2.Contains(selectedElectrolyte2) ? selectedElectrolyte2 : null;
        }
    }

    /// <summary>
    /// Computes a curve of points between Ionic Strength min and Ionic Strength max, using the
    /// Number of points.
    /// </summary>
    public void Run()
    {
        // Set before RunCalculation, which reads it for the point-count check. UpdateOutputData
        // later uses it to choose which table to fill.
        curveOutput = true;
        RunCalculation(PointCount, IonicStrengthMin, IonicStrengthMax);
    }

    /// <summary>
    /// Computes a single point at the Ionic Strength.
    /// </summary>
    public void RunSingle()
    {
        curveOutput = false;
        // Equal minimum and maximum with one point puts the single result in points[0, *].
        RunCalculation(1, IonicStrength, IonicStrength);
    }

    /// <summary>
    /// Runs one Ion Trio calculation for the selected calculation type and the given sweep range with
    /// the given number of points. Shared by Run (the curve) and RunSingle (a single point).
    /// </summary>
    private void RunCalculation(int pointCount, double ionicStrengthMin, double ionicStrengthMax)
    {
        OutputValid = false;    // Reset to false on every call to calculate, to ensure that any previous calculated values are no longer valid
        // Results are cleared before validation so that a rejected point count leaves no old
        // results. curveOutput chooses the lower limit passed to the check (2 for a curve, 1 for a
        // single point), so Run and RunSingle must set it first.
        points = null;          // Clear any old values before the calculate is called

        // Validate the number of points
        if (!CurveLimits.ValidatePointCount(pointCount, calculator.Messages, curveOutput ? 2 : 1, "Number of points", CurveLimits.MaximumPoints))
        {
            return;
        }

        // A calculation with a missing component is not passed to the native routines.
        if (!ComponentsSelected())
        {
            return;
        }

        // The native calls and the copy into points run inside one DllOperation scope.
        using (DllOperation.Enter())
        {
            RunCalculationCore(pointCount, ionicStrengthMin, ionicStrengthMax);
        }
    }

    /// <summary>
    /// Whether every ion or electrolyte that the calculation type needs is chosen. The
    /// composition editor reports the same as <see cref="Composition.IsComplete"/>.
    /// </summary>
    internal bool ComponentsSelected()
    {
        if (CalculationType == CalculationType.BinaryCationAnion)
        {
            return Cation1 != null && Anion1 != null;
        }

        if (CalculationType == CalculationType.BinarySingleElectrolyte)
        {
            return Electrolyte1 != null;
        }

        if (CalculationType == CalculationType.Ternary1Cation2Anions)
        {
            return Cation1 != null && Anion1 != null && Anion2 != null;
        }

        if (CalculationType == CalculationType.Ternary2Cations1Anion)
        {
            return Cation1 != null && Cation2 != null && Anion1 != null;
        }

        if (CalculationType == CalculationType.Ternary2Electrolytes)
        {
            return Electrolyte1 != null && Electrolyte2 != null;
        }

        return true;
    }

    private void RunCalculationCore(int pointCount, double ionicStrengthMin, double ionicStrengthMax)
    {
        // ref arguments need local variables. nPoints comes back from the call and sizes points,
        // and the copy loop reads that many entries from the buffers allocated here. The returned
        // count must therefore not exceed pointCount.
        var nPoints = pointCount;
        var strengthMin = ionicStrengthMin;
        var strengthMax = ionicStrengthMax;

        // The output columns are passed as separate 1-dimensional output buffers.
        var strength = new double[nPoints];
        var molality1 = new double[nPoints];
        var molality2 = new double[nPoints];
        var molality3 = new double[nPoints];
        var lnSiac1 = new double[nPoints];
        var lnSiac2 = new double[nPoints];
        var lnSiac3 = new double[nPoints];
        var lnGamma1 = new double[nPoints];
        var lnGamma2 = new double[nPoints];
        var osmoticCoefficient = new double[nPoints];
        var waterActivity = new double[nPoints];
        var excessGibbs = new double[nPoints];

        var messageCode = 0;

        if (CalculationType == CalculationType.BinaryCationAnion)
        {
            var cation1 = Cation1.Id;
            var anion1 = Anion1.Id;

            Subroutine.tf_ion_pair_curve_c(ref cation1, ref anion1, ref strengthMin, ref strengthMax,
                ref nPoints, strength, molality1, molality2, lnSiac1, lnSiac2, lnGamma1, osmoticCoefficient,
                waterActivity, excessGibbs, ref messageCode);
        }
        else if (CalculationType == CalculationType.BinarySingleElectrolyte)
        {
            var electrolyte1 = Electrolyte1.Id;

            Subroutine.tf_ion_pair_electrolyte_curve_c(ref electrolyte1, ref strengthMin, ref strengthMax,
                ref nPoints, strength, molality1, molality2, lnSiac1, lnSiac2, lnGamma1, osmoticCoefficient,
                waterActivity, excessGibbs, ref messageCode);
        }
        else if (CalculationType == CalculationType.Ternary1Cation2Anions)
        {
            var cation1 = Cation1.Id;
            var anion1 = Anion1.Id;
            var anion2 = Anion2.Id;
            var fraction = Anion1Fraction;

            Subroutine.tf_ion_trio_curve_c(ref cation1, ref anion1, ref anion2, ref fraction, ref strengthMin,
                ref strengthMax, ref nPoints, strength, molality1, molality2, molality3, lnSiac1, lnSiac2,
                lnSiac3, lnGamma1, lnGamma2, osmoticCoefficient, waterActivity, excessGibbs, ref messageCode);
        }
        else if (CalculationType == CalculationType.Ternary2Cations1Anion)
        {
            var cation1 = Cation1.Id;
            var cation2 = Cation2.Id;
            var anion1 = Anion1.Id;
            var fraction = Cation1Fraction;

            // The shared ion goes first: the anion here, the cation in the other trio case.
            // UpdateOutputSymbols labels ion 1 as that common ion in the same order.
            Subroutine.tf_ion_trio_curve_c(ref anion1, ref cation1, ref cation2, ref fraction, ref strengthMin,
                ref strengthMax, ref nPoints, strength, molality1, molality2, molality3, lnSiac1, lnSiac2,
                lnSiac3, lnGamma1, lnGamma2, osmoticCoefficient, waterActivity, excessGibbs, ref messageCode);
        }
        else if (CalculationType == CalculationType.Ternary2Electrolytes)
        {
            var electrolyte1 = Electrolyte1.Id;
            var electrolyte2 = Electrolyte2.Id;
            var fraction = Electrolyte1Fraction;

            Subroutine.tf_ion_trio_two_electrolytes_curve_c(ref electrolyte1, ref electrolyte2, ref fraction,
                ref strengthMin, ref strengthMax, ref nPoints, strength, molality1, molality2, molality3,
                lnSiac1, lnSiac2, lnSiac3, lnGamma1, lnGamma2, osmoticCoefficient, waterActivity, excessGibbs,
                ref messageCode);
        }

        // On an error code, points stays null and OutputValid stays false, so UpdateOutputData
        // adds nothing.
        if (messageCode != 0)
        {
            OutputValid = false;
            calculator.Messages.Enqueue(new DllError(messageCode));
            return;
        }

        // Columns are copied into one [point, 12] array in the order UpdateOutputData reads them:
        // 0 ionic strength, 1–3 molalities, 4–6 ln SIAC, 7–8 ln gamma, 9 osmotic coefficient, 10
        // water activity, 11 excess Gibbs energy. The binary routines are not given the molality3,
        // lnSiac3 or lnGamma2 buffers, so those columns stay 0.
        OutputValid = true;
        this.nPoints = nPoints;
        points = new double[this.nPoints, 12];

        for (var i = 0; i < this.nPoints; i++)
        {
            points[i, (int)PropertyId.IonicStrength] = strength[i];
            points[i, (int)PropertyId.Molality1] = molality1[i];
            points[i, (int)PropertyId.Molality2] = molality2[i];
            points[i, (int)PropertyId.Molality3] = molality3[i];
            points[i, (int)PropertyId.LnSiac1] = lnSiac1[i];
            points[i, (int)PropertyId.LnSiac2] = lnSiac2[i];
            points[i, (int)PropertyId.LnSiac3] = lnSiac3[i];
            points[i, (int)PropertyId.LnGamma1] = lnGamma1[i];
            points[i, (int)PropertyId.LnGamma2] = lnGamma2[i];
            points[i, (int)PropertyId.OsmoticCoefficient] = osmoticCoefficient[i];
            points[i, (int)PropertyId.WaterActivity] = waterActivity[i];
            points[i, (int)PropertyId.ExcessGibbsEnergy] = excessGibbs[i];
        }
    }

    /// <summary>
    /// Clears the output results.
    /// </summary>
    public void ClearOutputs()
    {
        OutputValid = false;
        IonTrioCurveDataTable.Clear();
    }

    /// <summary>
    /// Notifies subscribers that a property value has changed. The event is marshalled to the UI
    /// (dispatcher) thread.
    /// </summary>
    protected void OnPropertyChanged(string name)
    {
        // Marshal the binding notification to the UI (dispatcher) thread.
        DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
    }
}
