/*
 * Tunes one binary interaction parameter, kij, between two selected components against measured
 * solid–fluid (SFE) or vapour–liquid (VLE) data by grid search. For each candidate kij, the code
 * reloads a two-component feed into the native DLL, covering the components, weights, models,
 * property overrides and the BIP. It then asks the DLL for a solid transition temperature, a
 * solubility or a PT flash, and folds the weighted deviation of each data row into one objective
 * value. The grid search evaluates that objective across evenly spaced kij values, records each
 * pair in GridSearchBipErrorTable and reports the lowest interior local minimum, and a background
 * worker may cancel between evaluations. Literature solubility rows, parsed from embedded
 * resources at construction, can be copied into the SFE data table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using static ThermoFAST_Library.Properties.Resources;
using ThermoFAST.PureFluid;
using ThermoFAST.Physical;
using ThermoFAST.Enum;
using BipType = ThermoFAST.Enum.BipType;
using ThermoFAST.Dll;
using ThermoFAST.Message;
using ThermoFAST.Mixture;
using ThermoFAST.ModelSources;
using ThermoFAST.ComponentAttributes;

namespace ThermoFAST.Tuning
{
    /// <summary>
    /// Holds the tuning settings and results as bindable properties, raising PropertyChanged for
    /// every dependent property a setter affects, and owns the SFE and VLE data tables read by the
    /// objective functions. It shares the TFCalculator's mixture, units, models and message queue,
    /// and every evaluation resets the DLL user feed through Wrapper.ResetUserFeed before loading
    /// its own pair.
    /// </summary>
    public class Calculator : INotifyPropertyChanged
    {
        /// <summary>
        /// Set only while RunGridSearch runs, so CheckGridCancellation can see the worker from deep
        /// inside the objective functions; null at all other times, which turns those checks into
        /// no-ops.
        /// </summary>
        private BackgroundWorker gridWorker;

        /// <summary>
        /// Returns true when the worker has a pending cancellation and marks args.Cancel so the
        /// BackgroundWorker reports the run as cancelled; a null worker or no pending request
        /// returns false and leaves args untouched. Being static, it does not consult gridWorker.
        /// </summary>
        internal static bool CheckCancellation(BackgroundWorker worker, DoWorkEventArgs args)
        {
            if (worker?.CancellationPending != true)
            {
                return false;
            }

            if (args != null)
            {
                args.Cancel = true;
            }
            return true;
        }

        /// <summary>
        /// Throws OperationCanceledException when the running grid search's worker asks to cancel.
        /// It is called between DLL evaluations inside the objective functions, unwinding the whole
        /// evaluation to the catch in RunGridSearch; outside a grid search gridWorker is null and
        /// this never throws.
        /// </summary>
        private void CheckGridCancellation()
        {
            if (gridWorker?.CancellationPending == true)
            {
                throw new OperationCanceledException();
            }
        }

        /// <summary>
        /// Shared application calculator: UserMixture supplies stored BIPs, overrides and molar
        /// masses, UserUnits drives unit conversion, UserModels loads the models and Messages
        /// collects every error queued here.
        /// </summary>
        private readonly TFCalculator calculator;

        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Setting either component also notifies the Current*Bip properties, because those look up
        /// the stored parameter for the pair Component1, Component2.
        /// </summary>
        public Component Component1
        {
            get
            {
                return _component1;
            }

            set
            {
                _component1 = value;
                OnPropertyChanged(nameof(Component1));
                OnPropertyChanged(nameof(CurrentSfeBip));
                OnPropertyChanged(nameof(CurrentVleBip));
                OnPropertyChanged(nameof(CurrentBip));
            }
        }
        /// <summary>
        /// Order matters: GetDllUserPositions breaks ties in favour of Component1, and
        /// SfeCalculatedSolubility asks the DLL for the solubility at Component2's slot.
        /// </summary>
        public Component Component2
        {
            get
            {
                return _component2;
            }

            set
            {
                _component2 = value;
                OnPropertyChanged(nameof(Component2));
                OnPropertyChanged(nameof(CurrentSfeBip));
                OnPropertyChanged(nameof(CurrentVleBip));
                OnPropertyChanged(nameof(CurrentBip));
            }
        }
        private Component _component1 = null;
        private Component _component2 = null;
        
        public bool VleShowBothComponents
        {
            get
            {
                return _vleShowBothComponents;
            }

            set
            {
                _vleShowBothComponents = value;
                OnPropertyChanged(nameof(VleShowBothComponents));
            }
        }
        private bool _vleShowBothComponents = false;

        /// <summary>
        /// Selects SFE or VLE for TuningVariable, BipType, CurrentBip and the objective function
        /// and data table used; the setter notifies CurrentBip because it switches between the SFE
        /// and VLE stored values.
        /// </summary>
        public DataType DataType
        {
            get
            {
                return _dataType;
            }
            set
            {
                _dataType = value;
                OnPropertyChanged(nameof(DataType));
                OnPropertyChanged(nameof(CurrentBip));
            }
        }

        public double Tolerance
        {
            get
            {
                return _tolerance;
            }
            set
            {
                _tolerance = value;
                OnPropertyChanged(nameof(Tolerance));
            }
        }

        public int MaxIterations
        {
            get
            {
                return _maxIterations;
            }
            set
            {
                _maxIterations = value;
                OnPropertyChanged(nameof(MaxIterations));
            }
        }

        public double CubicBIPEstimate
        {
            get
            {
                return _cubicBIPEstimate;
            }

            set
            {
                _cubicBIPEstimate = value;
                OnPropertyChanged(nameof(CubicBIPEstimate));
            }
        }
        private double _cubicBIPEstimate = 0.0;

        public ObjectiveFunctionType ObjectiveFunctionType
        {
            get
            {
                return _objectiveFunction;
            }

            set
            {
                _objectiveFunction = value;
                OnPropertyChanged(nameof(ObjectiveFunctionType));
            }
        }

        public TuningVariable SfeTuningVariable
        {
            get
            {
                return _sfeTuningVariable;
            }

            set
            {
                _sfeTuningVariable = value;
                OnPropertyChanged(nameof(SfeTuningVariable));
            }
        }

        public TuningVariable VleTuningVariable
        {
            get
            {
                return _vleTuningVariable;
            }

            set
            {
                _vleTuningVariable = value;
                OnPropertyChanged(nameof(VleTuningVariable));
            }
        }

        /// <summary>
        /// Read-only view of whichever variable applies to the current DataType; both objective
        /// functions read this rather than the SFE or VLE setting directly.
        /// </summary>
        public TuningVariable TuningVariable
        {
            get
            {
                return this.DataType == DataType.SolidFluidEquilibrium ? SfeTuningVariable : VleTuningVariable;
            }
        }

        public TuningAlgorithm TuningAlgorithm
        {
            get
            {
                return _tuningAlgorithm;
            }

            set
            {
                _tuningAlgorithm = value;
                OnPropertyChanged(nameof(TuningAlgorithm));
            }
        }

        /// <summary>
        /// Lower end of the kij grid; the first candidate equals this value exactly, and the last
        /// is min + (count - 1) * spacing, equal to GridSearchBipMax up to rounding.
        /// </summary>
        public double GridSearchBipMin
        {
            get
            {
                return _gridSearchBipMin;
            }

            set
            {
                _gridSearchBipMin = value;
                OnPropertyChanged(nameof(GridSearchBipMin));
            }
        }

        public double GridSearchBipMax
        {
            get
            {
                return _gridSearchBipMax;
            }

            set
            {
                _gridSearchBipMax = value;
                OnPropertyChanged(nameof(GridSearchBipMax));
            }
        }

        /// <summary>
        /// Number of kij values evaluated, endpoints included; the defaults give 21 points from -1
        /// to +1. Fewer than three points leave no interior point, so the search cannot report a
        /// minimum.
        /// </summary>
        public int GridSearchBipCount
        {
            get
            {
                return _gridSearchBipCount;
            }

            set
            {
                _gridSearchBipCount = value;
                OnPropertyChanged(nameof(GridSearchBipCount));
            }
        }

        /// <summary>
        /// Receives one (kij, objective) row per grid point; it is cleared at the start of each
        /// search, through ClearAsync on background runs.
        /// </summary>
        public BipErrorTable GridSearchBipErrorTable
        {
            get;
        } = new BipErrorTable();

        /// <summary>
        /// NaN until a grid search finds an interior minimum, and reset to NaN when a search finds
        /// none or Clear runs; setting it also refreshes the formatted text.
        /// </summary>
        public double OptimalBip
        {
            get
            {
                return _optimalBip;
            }

            private set
            {
                _optimalBip = value;
                OnPropertyChanged(nameof(OptimalBip));
                OnPropertyChanged(nameof(OptimalBipWithUncertainty));
            }
        }

        /// <summary>
        /// Set to the grid spacing, the distance to the two neighbouring grid points that bracket
        /// the chosen minimum.
        /// </summary>
        public double OptimalBipUncertainty
        {
            get
            {
                return _optimalBipUncertainty;
            }

            private set
            {
                _optimalBipUncertainty = value;
                OnPropertyChanged(nameof(OptimalBipUncertainty));
                OnPropertyChanged(nameof(OptimalBipWithUncertainty));
            }
        }

        public double ObjectiveFunctionMinimum
        {
            get
            {
                return _objectiveFunctionMinimum;
            }

            private set
            {
                _objectiveFunctionMinimum = value;
                OnPropertyChanged(nameof(ObjectiveFunctionMinimum));
                OnPropertyChanged(nameof(ObjectiveFunctionMinimumChange));
            }
        }

        /// <summary>
        /// Receives the old minimum at the end of each completed search, before the new one is
        /// stored, so ObjectiveFunctionMinimumChange compares consecutive runs.
        /// </summary>
        public double ObjectiveFunctionPreviousMinimum
        {
            get
            {
                return _objectiveFunctionPreviousMinimum;
            }

            private set
            {
                _objectiveFunctionPreviousMinimum = value;
                OnPropertyChanged(nameof(ObjectiveFunctionPreviousMinimum));
                OnPropertyChanged(nameof(ObjectiveFunctionMinimumChange));
            }
        }

        /// <summary>
        /// Chooses which BIP vector TryLoadDllUserFeed writes to the DLL: the SFE one for
        /// solid–fluid data, the VLE one otherwise.
        /// </summary>
        public BipType BipType
        {
            get
            {
                return this.DataType == DataType.SolidFluidEquilibrium ? BipType.CubicSfe : BipType.CubicVle;
            }
        }

        /// <summary>
        /// Current minus previous minimum; a negative value means the latest run found a lower
        /// objective. NaN whenever either is NaN, as after Clear or the first run.
        /// </summary>
        public double ObjectiveFunctionMinimumChange
        {
            get
            {
                return this.ObjectiveFunctionMinimum - this.ObjectiveFunctionPreviousMinimum;
            }
        }

        /// <summary>
        /// Distance between grid points. With the defaults (1 - (-1)) / (21 - 1) = 0.1, giving
        /// candidates -1.0, -0.9, ..., 1.0. A count of 1 divides by zero, which in double
        /// arithmetic yields infinity, or NaN when min equals max.
        /// </summary>
        public double GridSearchBipSpacing
        {
            get
            {
                return (this.GridSearchBipMax - this.GridSearchBipMin) / (this.GridSearchBipCount - 1);
            }
        }

        /// <summary>
        /// Text shown for the result: the optimum and its uncertainty joined by ' ± ', or '(not
        /// found)' while OptimalBip is NaN; how each number is printed is left to
        /// Validation.FormatDouble.
        /// </summary>
        public string OptimalBipWithUncertainty
        {
            get
            {
                if (!double.IsNaN(this.OptimalBip))
                {
                    return Validation.FormatDouble(this.OptimalBip, "-") + " ± " + 
                        Validation.FormatDouble(this.OptimalBipUncertainty, "-");
                }
                else
                {
                    return $"(not found)";
                }
            }
        }

        /// <summary>
        /// Builds explanatory text for the chosen objective: a lead sentence from the objective
        /// type's name and acronym, the weighting symbol, then one symbol line per compared
        /// quantity. For VLE the combined variables satisfy two of the independent ifs, so
        /// LiquidAndVapourFractionsComponent1, for example, adds both the x1i and y1i lines.
        /// </summary>
        public string ObjectiveFunctionEquationDescription
        {
            get
            {
                string description = "The objective function evaluates the " + 
                    this.ObjectiveFunctionType.Name.ToLower() + " (" + this.ObjectiveFunctionType.Acronym + 
                    ") over the N data points provided in Step 2.";

                description += $"\n\n    wi = weighting applied to measurement i";

                if (this.DataType == DataType.SolidFluidEquilibrium)
                {
                    if (this.SfeTuningVariable == TuningVariable.SolidFormationTemperature)
                    {
                        description += $"\n\n    Ti = solid formation temperature of measurement i";
                    }
                    else if (this.SfeTuningVariable == TuningVariable.Solubility)
                    {
                        description += $"\n\n    x2i = fluid fraction of component 2 in measurement i";
                    }
                }
                else
                {
                    if (this.VleTuningVariable == TuningVariable.LiquidFractionComponent1 ||
                        this.VleTuningVariable == TuningVariable.LiquidAndVapourFractionsComponent1)
                    {
                        description += $"\n\n    x1i = liquid phase fraction of component 1 in measurement i";
                    }
                    if (this.VleTuningVariable == TuningVariable.VapourFractionComponent1 ||
                        this.VleTuningVariable == TuningVariable.LiquidAndVapourFractionsComponent1)
                    {
                        description += $"\n\n    y1i = vapour phase fraction of component 1 in measurement i";
                    }
                    if (this.VleTuningVariable == TuningVariable.LiquidFractionComponent2 ||
                        this.VleTuningVariable == TuningVariable.LiquidAndVapourFractionsComponent2)
                    {
                        description += $"\n\n    x2i = liquid phase fraction of component 2 in measurement i";
                    }
                    if (this.VleTuningVariable == TuningVariable.VapourFractionComponent2 ||
                        this.VleTuningVariable == TuningVariable.LiquidAndVapourFractionsComponent2)
                    {
                        description += $"\n\n    y2i = vapour phase fraction of component 2 in measurement i";
                    }
                }

                description += $"\n\nThe subscript i denotes measurement i, while the hat (^) denotes calculated values.";

                return description;
            }
        }

        /// <summary>
        /// C0 term of the stored SFE parameter for the pair, or NaN when the mixture holds no entry
        /// for it.
        /// </summary>
        public double CurrentSfeBip => calculator.UserMixture.CubicBipSfe.Get(Component1, Component2)?.C0 ?? double.NaN;

        public double CurrentVleBip => calculator.UserMixture.CubicBipVle.Get(Component1, Component2)?.C0 ?? double.NaN;

        public double CurrentBip => this.DataType == DataType.SolidFluidEquilibrium ? CurrentSfeBip : CurrentVleBip;


        /// <summary>
        /// Defaults: SFE data tuned on solid formation temperature with the sum of squared
        /// deviations, searched by grid.
        /// </summary>
        private DataType _dataType = DataType.SolidFluidEquilibrium;
        private double _tolerance = 1E-6;
        private int _maxIterations = 10;

        private ObjectiveFunctionType _objectiveFunction = ObjectiveFunctionType.SumOfSquaredDeviations;
        private TuningVariable _sfeTuningVariable = TuningVariable.SolidFormationTemperature;
        private TuningVariable _vleTuningVariable = TuningVariable.LiquidFractionComponent1;
        private TuningAlgorithm _tuningAlgorithm = TuningAlgorithm.GridSearch;

        private double _gridSearchBipMin = -1.0;
        private double _gridSearchBipMax = +1.0;
        private int    _gridSearchBipCount = 21;

        /// <summary>
        /// NaN marks 'no result yet'; OptimalBipWithUncertainty and ObjectiveFunctionMinimumChange
        /// rely on that.
        /// </summary>
        private double _optimalBip = double.NaN;
        private double _optimalBipUncertainty = double.NaN;
        private double _objectiveFunctionMinimum = double.NaN;
        private double _objectiveFunctionPreviousMinimum = double.NaN;


        /// <summary>
        /// Assigns the first two built-in components as the default pair, so BuiltinComponent.Items
        /// must hold at least two, and creates both data tables on the shared calculator. Both
        /// embedded tables are parsed once here; the reference dictionary is built first because
        /// GetSolubilityData calls DataSourceReference for every row.
        /// </summary>
        public Calculator(TFCalculator calculator)
        {
            this.calculator = calculator;

            Component1 = BuiltinComponent.Items[0];
            Component2 = BuiltinComponent.Items[1];

            SfeDataTable = new SfeDataTable(calculator);
            VleDataTable = new VleDataTable(calculator);

            dataSourceReferences = GetDataSourceReferences();
            solubilityData = GetSolubilityData();
        }

        /// <summary>
        /// Resets the error table and every result to NaN; because the previous minimum is cleared
        /// too, the next run's change is NaN rather than a comparison with a discarded result.
        /// </summary>
        public void Clear()
        {
            this.GridSearchBipErrorTable.Clear();
            this.OptimalBip = double.NaN;
            this.OptimalBipUncertainty = double.NaN;
            this.ObjectiveFunctionMinimum = double.NaN;
            this.ObjectiveFunctionPreviousMinimum = double.NaN;
        }

        /// <summary>
        /// Passes the unit set to both data tables so their values follow the user's units.
        /// </summary>
        public void UpdateUnits(UnitSet unitSet)
        {
            SfeDataTable.UpdateUnits(unitSet);
            VleDataTable.UpdateUnits(unitSet);
        }

        /// <summary>
        /// Returns the molar masses of Component1 and Component2 in that order, for converting the
        /// feed from mass to mole fractions. The mixture's entry for a component is preferred,
        /// falling back to the component's own MolarMass when the mixture lacks it; a null
        /// component gives NaN.
        /// </summary>
        internal double[] GetSelectedMolarMasses()
        {
            return new[] { Component1, Component2 }
                .Select(component => component == null
                    ? double.NaN
                    : calculator.UserMixture.GetComponent(component)?.MolarMass ?? component.MolarMass)
                .ToArray();
        }

        /// <summary>
        /// Maps the two selected components to zero-based DLL feed slots. Each is ranked builtin 0,
        /// pseudocomponent 1, anything else 2, the order in which TryLoadDllUserFeed loads them;
        /// the lower rank takes slot 0 and a tie keeps Component1 first. Example: Component1 custom
        /// (2) and Component2 builtin (0) give (1, 0), so Component1 is DLL component 2.
        /// </summary>
        private (int Component1, int Component2) GetDllUserPositions()
        {
            int componentNumber1 = Component1 is BuiltinComponent ? 0 : (Component1 is Pseudocomponent ? 1 : 2);
            int componentNumber2 = Component2 is BuiltinComponent ? 0 : (Component2 is Pseudocomponent ? 1 : 2);
            return (componentNumber1 <= componentNumber2) ? (0, 1) : (1, 0);
        }

        /// <summary>
        /// Discards the success flag; callers that must know whether the feed loaded use
        /// TrySetDllUserFeed instead.
        /// </summary>
        public void SetDllUserFeed(double kij, double x1, double x2, bool solidsAllowed)
        {
            _ = TrySetDllUserFeed(kij, x1, x2, solidsAllowed);
        }

        /// <summary>
        /// Holds a DllOperation scope for the whole reset-and-load sequence; the scope is disposed
        /// on return, including when the core returns false.
        /// </summary>
        public bool TrySetDllUserFeed(double kij, double x1, double x2, bool solidsAllowed)
        {
            using IDisposable dllScope = DllOperation.Enter();
            return TrySetDllUserFeedCore(kij, x1, x2, solidsAllowed);
        }

        /// <summary>
        /// Resets the DLL user feed, then loads this pair with the given kij. If the reset
        /// succeeded but loading failed or threw, a second reset runs in finally so no partly
        /// loaded feed remains for the next call, and an exception from that clean-up is queued as
        /// a message rather than escaping. A failed first reset returns false without clean-up; an
        /// exception during loading becomes a LibraryError message and a false result.
        /// </summary>
        private bool TrySetDllUserFeedCore(double kij, double x1, double x2, bool solidsAllowed)
        {
            bool resetSucceeded = false;
            bool loadSucceeded = false;
            try
            {
                resetSucceeded = Wrapper.ResetUserFeed(calculator.Messages);
                if (!resetSucceeded)
                {
                    return false;
                }

                loadSucceeded = TryLoadDllUserFeed(kij, x1, x2, solidsAllowed);
                return loadSucceeded;
            }
            catch (Exception ex)
            {
                calculator.Messages.Enqueue(new LibraryError("Unable to load tuning feed: " + ex.Message));
                return false;
            }
            finally
            {
                if (resetSucceeded && !loadSucceeded)
                {
                    try
                    {
                        Wrapper.ResetUserFeed(calculator.Messages);
                    }
                    catch (Exception ex)
                    {
                        calculator.Messages.Enqueue(new LibraryError("Unable to clear failed tuning feed: " + ex.Message));
                    }
                }
            }
        }

        /// <summary>
        /// Turns a DLL error code into a bool: zero means success, any other code queues a DllError
        /// carrying it and returns false, so each feed step can stop at its first failure.
        /// </summary>
        private bool CheckDllFeedSetupStatus(int error)
        {
            if (error == 0)
            {
                return true;
            }

            calculator.Messages.Enqueue(new DllError(error));
            return false;
        }

        /// <summary>
        /// Sends each non-NaN optional property of every custom component to the DLL, addressed by
        /// its one-based feed number from GetDllUserPositions; builtins and pseudocomponents are
        /// skipped. The property index is copied to a local because the DLL takes it by reference.
        /// Returns false at the first DLL error.
        /// </summary>
        private bool TrySetDllOptionalCustomProperties()
        {
            var dllPositions = GetDllUserPositions();
            Component[] feedComponents = { Component1, Component2 };
            for (int componentIndex = 0; componentIndex < feedComponents.Length; componentIndex++)
            {
                if (!(feedComponents[componentIndex] is CustomComponent component))
                {
                    continue;
                }

                // Example: Component1 a pseudocomponent and Component2 custom give positions (0,
                // 1), so the custom component is DLL component 1 + 1 = 2.
                int componentNumber = (componentIndex == 0 ? dllPositions.Component1 : dllPositions.Component2) + 1;
                foreach (int propertyIndex in CustomComponent.OptionalPropertyIndices)
                {
                    double value = component.GetOptionalProperty(propertyIndex);
                    if (double.IsNaN(value))
                    {
                        continue;
                    }

                    int dllPropertyIndex = propertyIndex;
                    int error = 0;
                    Subroutine.tf_set_component_property_c(ref dllPropertyIndex, ref componentNumber, ref value, ref error);
                    if (!CheckDllFeedSetupStatus(error))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the full two-component DLL feed in a fixed order: builtins, pseudocomponents,
        /// custom components with their polynomial heat capacity vectors, optional custom
        /// properties, feed weights, models, optional custom properties again, property overrides,
        /// ideal heat capacity overrides and finally the BIP. The by-kind loading order is what
        /// GetDllUserPositions and customComponentNumber assume. Each step returns false at its
        /// first failure, leaving clean-up to TrySetDllUserFeedCore.
        /// </summary>
        private bool TryLoadDllUserFeed(double kij, double x1, double x2, bool solidsAllowed)
        {
            int error = 0;
            int numberOfFeedComponents = 2;
            int numberOfBuiltins = 0;
            int numberOfPseudos = 0;
            int numberOfCustomComponents = 0;
            int[] feedWeightIndices = { 0, 0 };
            double[] feedFractions = { x1, x2 };
            // When the user works in mass units, the feed fractions are converted to mole
            // fractions before being passed to the DLL.
            if (calculator.UserUnits.CompositionUnit.Type == UnitType.MassComposition)
            {
                // Molar masses come in Component1, Component2 order, matching the order of
                // feedFractions.
                feedFractions = Unit.ConvertComposition(
                    feedFractions,
                    GetSelectedMolarMasses(),
                    UnitType.MassComposition,
                    UnitType.MolarComposition);
            }

            // Parallel lists: each builtin id is paired with the same solids flag, so both
            // builtins share one setting.
            var builtins = new List<int>();
            var solidFormations = new List<bool>();

            // Each component falls into at most one branch, and its kind alone decides which DLL
            // call loads it.
            if (Component1 is BuiltinComponent builtin1)
            {
                numberOfBuiltins += 1;
                builtins.Add(builtin1.Id);
                solidFormations.Add(solidsAllowed);
            }
            else if (Component1 is Pseudocomponent)
            {
                numberOfPseudos += 1;
            }
            else if (Component1 is CustomComponent)
            {
                numberOfCustomComponents += 1;
            }

            if (Component2 is BuiltinComponent builtin2)
            {
                numberOfBuiltins += 1;
                builtins.Add(builtin2.Id);
                solidFormations.Add(solidsAllowed);
            }
            else if (Component2 is Pseudocomponent)
            {
                numberOfPseudos += 1;
            }
            else if (Component2 is CustomComponent)
            {
                numberOfCustomComponents += 1;
            }

            if (numberOfBuiltins > 0)
            {
                if (!Wrapper.SetFeedBuiltinComponents(
                    numberOfBuiltins,
                    builtins.ToArray(),
                    solidFormations.ToArray(),
                    calculator.Messages))
                {
                    return false;
                }
            }

            // The property matrix has one column per pseudocomponent. index advances only after
            // Component1 fills a column, so a lone pseudocomponent lands in column 0 whichever
            // slot it came from; the custom block below uses the same pattern.
            if (numberOfPseudos > 0)
            {
                double[,] pseudoProperties = new double[Constant.TF_N_PSEUDO_PROPS, numberOfPseudos];
                string[] pseudoNames = new string[numberOfPseudos];
                string[] pseudoSolidFormationNames = new string[numberOfPseudos];

                int index = 0;
                if (Component1 is Pseudocomponent pseudo1)
                {
                    var pseudo1PropertyArray = pseudo1.DllPropertyArray(x1);
                    for (int i = 0; i < Constant.TF_N_PSEUDO_PROPS; i++)
                    {
                        pseudoProperties[i, index] = pseudo1PropertyArray[i];
                    }
                    pseudoNames[index] = pseudo1.Name.ToLower();
                    // Pseudocomponents carry the solids flag in their lowercased name as a
                    // trailing '#', rather than in a separate flag array as builtins and custom
                    // components do.
                    if (solidsAllowed)
                    {
                        pseudoNames[index] += "#";
                    }
                    pseudoSolidFormationNames[index] = pseudo1.SolidFormationName;
                    index += 1;
                }
                if (Component2 is Pseudocomponent pseudo2)
                {
                    var pseudo2PropertyArray = pseudo2.DllPropertyArray(x2);
                    for (int i = 0; i < Constant.TF_N_PSEUDO_PROPS; i++)
                    {
                        pseudoProperties[i, index] = pseudo2PropertyArray[i];
                    }
                    pseudoNames[index] = pseudo2.Name.ToLower();
                    if (solidsAllowed)
                    {
                        pseudoNames[index] += "#";
                    }
                    pseudoSolidFormationNames[index] = pseudo2.SolidFormationName;
                }

                // Names are packed into fixed-width ASCII rows of TF_LEN_NAME bytes per component
                // for the native call.
                byte[,] pseudoAsciiNames = Utility.AsciiStringArrayTo2DByteArray(pseudoNames, Constant.TF_LEN_NAME, numberOfPseudos);
                byte[,] pseudoSolidFormationAsciiNames = Utility.AsciiStringArrayTo2DByteArray(pseudoSolidFormationNames, Constant.TF_LEN_NAME, numberOfPseudos);

                Subroutine.tf_set_feed_pseudo_comps_c(
                    ref numberOfPseudos,
                    pseudoProperties,
                    pseudoAsciiNames,
                    pseudoSolidFormationAsciiNames,
                    ref error);
                if (!CheckDllFeedSetupStatus(error))
                {
                    return false;
                }
            }

            if (numberOfCustomComponents > 0)
            {
                string[] customNames = new string[numberOfCustomComponents];
                double[,] customProperties = new double[Constant.TF_N_CUSTOM_PROPS, numberOfCustomComponents];

                int index = 0;
                if (Component1 is CustomComponent customComponent1)
                {
                    var property = customComponent1.DllPropertyArray();
                    for (int i = 0; i < Constant.TF_N_CUSTOM_PROPS; i++)
                    {
                        customProperties[i, index] = property[i];
                    }
                    customNames[index] = customComponent1.Name.ToLower();
                    index += 1;
                }
                if (Component2 is CustomComponent customComponent2)
                {
                    var property = customComponent2.DllPropertyArray();
                    for (int i = 0; i < Constant.TF_N_CUSTOM_PROPS; i++)
                    {
                        customProperties[i, index] = property[i];
                    }
                    customNames[index] = customComponent2.Name.ToLower();
                }

                // Custom names travel as one '|'-separated ASCII string with its byte length
                // passed alongside; two custom components named A and B become 'a|b', length 3.
                byte[] customNamesAscii = Encoding.ASCII.GetBytes(string.Join("|", customNames));
                int customNamesLength = customNamesAscii.Length;

                // One identical solids flag per custom component, 1 when solids are allowed and 0
                // otherwise.
                int[] customSolidFormationFlags = Enumerable.Repeat(solidsAllowed ? 1 : 0, numberOfCustomComponents).ToArray();

                Subroutine.tf_set_feed_custom_comps_c(
                    ref numberOfCustomComponents,
                    ref customNamesLength,
                    customNamesAscii,
                    customProperties,
                    customSolidFormationFlags,
                    ref error);
                if (!CheckDllFeedSetupStatus(error))
                {
                    return false;
                }

                // Custom components follow builtins and pseudocomponents in the DLL, so their
                // one-based numbers start after those; with one builtin and one custom component
                // the loop gives the custom one number 2. OfType keeps the
                // Component1-then-Component2 order.
                int customComponentNumber = numberOfBuiltins + numberOfPseudos;
                foreach (CustomComponent customComponent in new Component[] { Component1, Component2 }.OfType<CustomComponent>())
                {
                    customComponentNumber += 1;
                    double[] heatCapacityCoefficients = customComponent.PolynomialHeatCapacityCoefficients;
                    // Components without polynomial coefficients keep whatever the
                    // custom-component call loaded.
                    if (heatCapacityCoefficients != null)
                    {
                        int polynomialCpVectorIndex = 1;
                        int coefficientCount = heatCapacityCoefficients.Length;
                        Subroutine.tf_set_component_property_vector_c(
                            ref polynomialCpVectorIndex,
                            ref coefficientCount,
                            ref customComponentNumber,
                            heatCapacityCoefficients,
                            ref error);
                        if (!CheckDllFeedSetupStatus(error))
                        {
                            return false;
                        }
                    }
                }
            }

            // First pass of optional custom properties, before the weights and models are set.
            if (!TrySetDllOptionalCustomProperties())
            {
                return false;
            }

            // Slots decide where each converted fraction goes. Example: positions (1, 0) put
            // Component1's fraction in feedWeights[1] and Component2's in feedWeights[0].
            var dllPositions = GetDllUserPositions();

            double[] feedWeights = new double[numberOfFeedComponents];
            feedWeights[dllPositions.Component1] = feedFractions[0];
            feedWeights[dllPositions.Component2] = feedFractions[1];
            Subroutine.tf_set_feed_weights_c(ref numberOfFeedComponents, feedWeights, ref error);
            if (!CheckDllFeedSetupStatus(error))
            {
                return false;
            }

            // Models are loaded only after the feed components and weights are in place; a failure
            // here aborts the feed.
            if (!calculator.UserModels.TrySetDllModels(false))
            {
                return false;
            }

            // Optional custom properties are written again after the models, so these are the
            // values in place when the overrides and the BIP follow.
            if (!TrySetDllOptionalCustomProperties())
            {
                return false;
            }

            // Property overrides stored on the mixture under each component's alias are sent next,
            // after the optional properties; a component absent from the mixture or without
            // overrides is skipped. Numbers are one-based DLL slots.
            Component[] listOfFeedComponents = { Component1, Component2 };
            for (int componentIndex = 0; componentIndex < listOfFeedComponents.Length; componentIndex++)
            {
                MixtureComponent mixtureComponent = calculator.UserMixture.GetComponent(listOfFeedComponents[componentIndex]);
                if (mixtureComponent != null && calculator.UserMixture.ComponentPropertyOverrides.TryGetValue(
                    mixtureComponent.Alias,
                    out Dictionary<int, ComponentPropertyOverride> overrides))
                {
                    int componentNumber = (componentIndex == 0 ? dllPositions.Component1 : dllPositions.Component2) + 1;
                    foreach (var overriddenProperty in overrides)
                    {
                        int propertyIndex = overriddenProperty.Key;
                        double value = overriddenProperty.Value.OverrideValue;
                        Subroutine.tf_set_component_property_c(ref propertyIndex, ref componentNumber, ref value, ref error);
                        if (!CheckDllFeedSetupStatus(error))
                        {
                            return false;
                        }
                    }
                }
            }

            // Ideal heat capacity overrides use the same alias lookup and one-based numbering,
            // applied through IdealHeatCapacityComponent.Apply.
            for (int componentIndex = 0; componentIndex < listOfFeedComponents.Length; componentIndex++)
            {
                MixtureComponent mixtureComponent = calculator.UserMixture.GetComponent(listOfFeedComponents[componentIndex]);
                if (mixtureComponent != null && calculator.UserMixture.IdealHeatCapacityOverrides.TryGetValue(
                    mixtureComponent.Alias,
                    out IdealHeatCapacityOverride idealOverride))
                {
                    int componentNumber = (componentIndex == 0 ? dllPositions.Component1 : dllPositions.Component2) + 1;
                    IdealHeatCapacityComponent.Apply(componentNumber, idealOverride);
                }
            }

            // The BIP goes in last as a four-entry vector, kij followed by three zero
            // coefficients, for DLL components 1 and 2 under the vector index of BipType. The
            // final error check is the method's result.
            int binaryInteractionType = Utility.GetPropertyVectorIndex(this.BipType);
            double[] binaryInteractionParameter = { kij, 0.0, 0.0, 0.0 };
            int binaryInteractionCount = 4;
            int component1Number = 1;
            int component2Number = 2;
            Subroutine.tf_set_binary_property_vector_c(
                ref binaryInteractionType,
                ref binaryInteractionCount,
                ref component1Number,
                ref component2Number,
                binaryInteractionParameter,
                ref error);

            return CheckDllFeedSetupStatus(error);
        }

        /// <summary>
        /// Holds a DllOperation scope around the feed load and transition search done by the core.
        /// </summary>
        public double SfeCalculatedTemperature(double kij, double P, double x1, double x2, double Texp)
        {
            using IDisposable dllScope = DllOperation.Enter();
            return SfeCalculatedTemperatureCore(kij, P, x1, x2, Texp);
        }

        /// <summary>
        /// Finds the solid transition temperature nearest the measured one. Loads the feed with
        /// solids allowed and asks the DLL for every solid transition at P in MPa. Only transitions
        /// whose two sides differ count, and among those the temperature closest to Texp, both in
        /// user units, wins. Example: candidates 250 and 270 with Texp 262 give 270, since 8 &lt;
        /// 12. Returns NaN on any failure or when no transition qualifies.
        /// </summary>
        private double SfeCalculatedTemperatureCore(double kij, double P, double x1, double x2, double Texp)
        {
            if (!TrySetDllUserFeed(kij, x1, x2, solidsAllowed: true))
            {
                return double.NaN;
            }

            double pressureMPa = ThermoFAST.Physical.Unit.Convert(P, this.calculator.UserUnits.PressureUnit, ThermoFAST.Physical.Unit.Megapascals);
            int numberOfTransitions = 0;
            // Room for up to 16 alerts, matching the fixed buffer the DLL fills.
            int[] alerts = new int[Constant.TF_N_ALERTS];
            int error = 0;

            try
            {
                Subroutine.tf_find_solid_transitions_c(ref pressureMPa, ref numberOfTransitions, alerts, ref error);
            }
            catch
            {
                return double.NaN;
            }

            // A DLL error code returns NaN; unlike the solubility path, no message is queued here.
            if (error != 0)
            {
                return double.NaN;
            }

            double calculatedValue = double.NaN;
            double minimumDiff = double.PositiveInfinity;
            for (int i = 0; i < numberOfTransitions; i++)
            {
                // The DLL numbers transitions from 1.
                int transitionIndex = i + 1;
                double temperatureK = 0.0;
                double[] molarFractions = new double[3];         
                double[] massFractions = new double[3];     
                byte[] transName = new byte[64];      
                byte[] solidsFormed = new byte[256]; 

                Subroutine.tf_get_solid_transition_info_c(ref transitionIndex, ref temperatureK, molarFractions, massFractions, transName, solidsFormed, ref error);

                if (error != 0)
                {
                    return double.NaN;
                }

                // Only the first word on each side of ' to ' is compared, so transitions differing
                // only in later words count as the same phase and are skipped.
                string[] splitString = Utility.AsciiByteArrayToString(transName).Split(new string[] { " to " }, StringSplitOptions.None);
                string phase1 = splitString[0].Split()[0];
                string phase2 = splitString[1].Split()[0];
                if (phase1 != phase2)
                {
                    double temperatureInUserUnit = ThermoFAST.Physical.Unit.Convert(temperatureK, ThermoFAST.Physical.Unit.Kelvin, calculator.UserUnits.TemperatureUnit);
                    double absDiff = Math.Abs(temperatureInUserUnit - Texp);

                    if (absDiff < minimumDiff)
                    {
                        calculatedValue = temperatureInUserUnit;
                        minimumDiff = absDiff;
                    }
                }
            }
            return calculatedValue;
        }

        public double SfeCalculatedSolubility(double kij, double P, double T, double x1, double x2)
        {
            using IDisposable dllScope = DllOperation.Enter();
            return SfeCalculatedSolubilityCore(kij, P, T, x1, x2);
        }

        /// <summary>
        /// Calculates the solubility at Component2's DLL slot for P and T. The feed is loaded with
        /// solids allowed and the units converted to MPa and kelvin. The DLL's mole fraction is
        /// returned, or its mass fraction when the user's composition unit is a mass composition. A
        /// thrown call queues a DllError and returns NaN; a nonzero error code returns NaN without
        /// a message.
        /// </summary>
        private double SfeCalculatedSolubilityCore(double kij, double P, double T, double x1, double x2)
        {
            if (!TrySetDllUserFeed(kij, x1, x2, solidsAllowed: true))
            {
                return double.NaN;
            }

            // DLL component numbers are one-based, hence the + 1.
            int fluidComponent = GetDllUserPositions().Component2 + 1;
            double pressure = ThermoFAST.Physical.Unit.Convert(P, calculator.UserUnits.PressureUnit, ThermoFAST.Physical.Unit.Megapascals);
            double temperature = ThermoFAST.Physical.Unit.Convert(T, calculator.UserUnits.TemperatureUnit, ThermoFAST.Physical.Unit.Kelvin);
            double solubility = 0.0;
            double mass_fraction = 0.0;
            int[] alerts = new int[Constant.TF_N_ALERTS];
            int error = 0;

            try
            {
                Subroutine.tf_solubility_c(ref fluidComponent, ref pressure, ref temperature, ref solubility, ref mass_fraction, alerts, ref error);
            }
            catch
            {
                calculator.Messages.Enqueue(new DllError());
                return double.NaN;
            }

            if (error != 0)
            {
                return double.NaN;
            }

            if (this.calculator.UserUnits.CompositionUnit.Type != UnitType.MassComposition)
            {
                return solubility;
            }
            else
            {
                return mass_fraction;
            }
        }

        public (double x1, double x2, double y1, double y2) VleCalculatedCompositions(double kij, double p, double T, double z1, double z2)
        {
            using IDisposable dllScope = DllOperation.Enter();
            return VleCalculatedCompositionsCore(kij, p, T, z1, z2);
        }

        /// <summary>
        /// Loads z1, z2 as the feed with solids excluded, converts p and T to MPa and kelvin and
        /// runs a PT flash. The 'Vapour' phase supplies y1, y2 and the 'Liquid' phase x1, x2, each
        /// read from the phase vector at the component's DLL slot, so values come back in
        /// Component1, Component2 order. Other phase names are ignored, and a phase absent from the
        /// flash leaves its pair NaN. Property 2 is requested in mass units, 1 otherwise.
        /// </summary>
        private (double x1, double x2, double y1, double y2) VleCalculatedCompositionsCore(double kij, double p, double T, double z1, double z2)
        {
            if (!TrySetDllUserFeed(kij, z1, z2, solidsAllowed: false))
            {
                return (double.NaN, double.NaN, double.NaN, double.NaN);
            }

            p = ThermoFAST.Physical.Unit.Convert(p, calculator.UserUnits.PressureUnit, ThermoFAST.Physical.Unit.Megapascals);
            T = ThermoFAST.Physical.Unit.Convert(T, calculator.UserUnits.TemperatureUnit, ThermoFAST.Physical.Unit.Kelvin);
            if (!Wrapper.Flash((int)ThermoFAST.Enum.FlashType.Pt, p, T, out int num_phases, calculator.Messages))
            {
                return (double.NaN, double.NaN, double.NaN, double.NaN);
            }

            double x1, x2, y1, y2;
            x1 = x2 = y1 = y2 = double.NaN;

            var dllPositions = GetDllUserPositions();
            int massOrMoleCompositionProperty = (calculator.UserUnits.CompositionUnit.Type == UnitType.MassComposition) ? 2 : 1;

            for (int indexPhase = 0; indexPhase < num_phases; indexPhase++)
            {
                int m = indexPhase + 1;
                string phaseString = Wrapper.GetPhaseString(Id.PhaseName, m);
                if (phaseString == "Vapour")
                {
                    double[] composition = Wrapper.GetPhaseVector(massOrMoleCompositionProperty, 2, m, calculator.UserUnits);
                    y1 = composition[dllPositions.Component1];
                    y2 = composition[dllPositions.Component2];
                }
                else if (phaseString == "Liquid")
                {
                    double[] composition = Wrapper.GetPhaseVector(massOrMoleCompositionProperty, 2, m, calculator.UserUnits);
                    x1 = composition[dllPositions.Component1];
                    x2 = composition[dllPositions.Component2];
                }
            }

            return (x1, x2, y1, y2);
        }

        /// <summary>
        /// Dispatches by DataType; async selects the ItemsAsync lists used during background runs.
        /// </summary>
        private double ObjectiveFunctionValue(double kij, bool async = false)
        {
            if (this.DataType == DataType.SolidFluidEquilibrium)
            {
                return SfeObjectiveFunctionValue(kij, async);
            }
            else 
            {
                return VleObjectiveFunctionValue(kij, async);
            }
        }

        /// <summary>
        /// Weighted SFE objective over every non-empty row with positive weight. Each row is
        /// calculated as a solid formation temperature or a solubility, depending on
        /// TuningVariable. Its deviation is then squared or made absolute, after division by the
        /// measured value for the fractional types. Rows with a NaN error add to sumOfWeights but
        /// not to sumOfErrors or dataPointsUsed, and the final scaling by sumOfWeights /
        /// dataPointsUsed keeps failed rows from lowering the total. Returns NaN when no row
        /// produced an error.
        /// </summary>
        private double SfeObjectiveFunctionValue(double kij, bool async = false)
        {
            double sumOfErrors = 0.0;
            double sumOfWeights = 0.0;
            double dataPointsUsed = 0.0;

            IList<TuningData> items = async ? this.SfeDataTable.ItemsAsync : this.SfeDataTable.Items;
            foreach (TuningData tuningData in items)
            {
                // Cancellation is checked before every row, so a cancelled search stops within one
                // DLL evaluation.
                this.CheckGridCancellation();
                if (!tuningData.IsEmpty && tuningData.Weight > 0.0)
                {
                    double temperature = tuningData.Temperature;
                    double pressure = tuningData.Pressure;
                    double x1 = tuningData.LiquidComposition1;
                    double x2 = tuningData.LiquidComposition2;
                    double weight = tuningData.Weight;

                    bool temperatureMode = this.TuningVariable == TuningVariable.SolidFormationTemperature;
                    bool fractionalObjective = this.ObjectiveFunctionType == ObjectiveFunctionType.SumOfFractionalSquaredDeviations ||
                        this.ObjectiveFunctionType == ObjectiveFunctionType.SumOfFractionalAbsoluteDeviations;
                    double measuredScaleValue = temperatureMode ? temperature : x2;
                    // Fractional temperature deviations are taken on the kelvin scale, so the
                    // measured value, and later the calculated one, are converted first. Example:
                    // 300 K measured and 303 K calculated give 3 / 300 = 0.01.
                    if (fractionalObjective && temperatureMode)
                    {
                        measuredScaleValue = Unit.Convert(temperature, this.calculator.UserUnits.TemperatureUnit, Unit.Kelvin);
                    }

                    // A single non-positive, NaN or infinite measured value makes the whole
                    // objective NaN, not just that row, because the method returns at once.
                    if (fractionalObjective)
                    {
                        if (double.IsNaN(measuredScaleValue) || double.IsInfinity(measuredScaleValue) || measuredScaleValue <= 0.0)
                        {
                            return double.NaN;
                        }
                    }

                    // SfeCalculatedTemperature receives the measured temperature so it can pick
                    // the nearest transition.
                    double calculatedValue = temperatureMode
                        ? SfeCalculatedTemperature(kij, pressure, x1, x2, temperature)
                        : SfeCalculatedSolubility(kij, pressure, temperature, x1, x2);
                    // Checked after the DLL call too, so a cancellation requested during a long
                    // calculation stops before the result is used.
                    this.CheckGridCancellation();

                    if (fractionalObjective && temperatureMode)
                    {
                        calculatedValue = Unit.Convert(calculatedValue, this.calculator.UserUnits.TemperatureUnit, Unit.Kelvin);
                    }

                    double deviation = calculatedValue - measuredScaleValue;
                    if (fractionalObjective)
                    {
                        deviation /= measuredScaleValue;
                    }

                    double errorTerm = (this.ObjectiveFunctionType == ObjectiveFunctionType.SumOfSquaredDeviations ||
                        this.ObjectiveFunctionType == ObjectiveFunctionType.SumOfFractionalSquaredDeviations)
                        ? deviation * deviation
                        : Math.Abs(deviation);
                    if (!double.IsNaN(errorTerm))
                    {
                        sumOfErrors += weight * errorTerm;
                        dataPointsUsed += weight;
                    }
                    sumOfWeights += weight;
                }
            }

            // Example: weights 1, 1 and 2 with the third row failing: sumOfErrors covers two rows,
            // dataPointsUsed = 2 and sumOfWeights = 4, so the sum is doubled.
            if (dataPointsUsed > 0.0)
            {
                sumOfErrors *= sumOfWeights / dataPointsUsed;
            }
            else
            {
                sumOfErrors = double.NaN;
            }

            return sumOfErrors;
        }

        /// <summary>
        /// VLE counterpart: each non-empty, positively weighted row is flashed at its overall
        /// composition z1, z2, and the calculated liquid and vapour fractions selected by
        /// TuningVariable are compared with the measured ones. Combined variables add the liquid
        /// and vapour terms for one component. Missing phases give NaN fractions, which leave err
        /// NaN and exclude the row, and the same weight rescaling as the SFE objective applies.
        /// </summary>
        private double VleObjectiveFunctionValue(double kij, bool async = false)
        {
            double sumOfErrors = 0.0;
            double sumOfWeights = 0.0;
            double dataPointsUsed = 0.0;

            IList<TuningData> items = async ? this.VleDataTable.ItemsAsync : this.VleDataTable.Items;
            foreach (TuningData vleData in items)
            {
                this.CheckGridCancellation();
                if (!vleData.IsEmpty && vleData.Weight > 0.0)
                {
                    double p = vleData.Pressure;
                    double T = vleData.Temperature;
                    double x1 = vleData.LiquidComposition1;
                    double x2 = vleData.LiquidComposition2;
                    double y1 = vleData.VapourComposition1;
                    double y2 = vleData.VapourComposition2;
                    double z1 = vleData.OverallComposition1;
                    double z2 = vleData.OverallComposition2;
                    double w = vleData.Weight;

                    // Every row triggers a full feed reload and flash, since TrySetDllUserFeed
                    // runs inside VleCalculatedCompositions.
                    var calculated = VleCalculatedCompositions(kij, p, T, z1, z2);
                    double x1Calculated = calculated.x1;
                    double x2Calculated = calculated.x2;
                    double y1Calculated = calculated.y1;
                    double y2Calculated = calculated.y2;

                    double diff_x1 = x1Calculated - x1;
                    double diff_x2 = x2Calculated - x2;
                    double diff_y1 = y1Calculated - y1;
                    double diff_y2 = y2Calculated - y2;

                    double err = double.NaN;

                    // If TuningVariable matches none of the six VLE variables, err stays NaN for
                    // every row and the objective comes out NaN.
                    if (this.ObjectiveFunctionType == ObjectiveFunctionType.SumOfSquaredDeviations)
                    {
                        if (this.TuningVariable == TuningVariable.LiquidFractionComponent1) err = diff_x1 * diff_x1;
                        else if (this.TuningVariable == TuningVariable.LiquidFractionComponent2) err = diff_x2 * diff_x2;
                        else if (this.TuningVariable == TuningVariable.VapourFractionComponent1) err = diff_y1 * diff_y1;
                        else if (this.TuningVariable == TuningVariable.VapourFractionComponent2) err = diff_y2 * diff_y2;
                        else if (this.TuningVariable == TuningVariable.LiquidAndVapourFractionsComponent1) err = diff_x1 * diff_x1 + diff_y1 * diff_y1;
                        else if (this.TuningVariable == TuningVariable.LiquidAndVapourFractionsComponent2) err = diff_x2 * diff_x2 + diff_y2 * diff_y2;
                    }
                    else if (this.ObjectiveFunctionType == ObjectiveFunctionType.SumOfFractionalSquaredDeviations)
                    {
                        // Fractional squared terms divide the squared deviation by the measured
                        // value once: a deviation of 0.02 with x1 = 0.4 gives 0.0004 / 0.4 =
                        // 0.001.
                        if (this.TuningVariable == TuningVariable.LiquidFractionComponent1) err = diff_x1 * diff_x1 / x1;
                        else if (this.TuningVariable == TuningVariable.LiquidFractionComponent2) err = diff_x2 * diff_x2 / x2;
                        else if (this.TuningVariable == TuningVariable.VapourFractionComponent1) err = diff_y1 * diff_y1 / y1;
                        else if (this.TuningVariable == TuningVariable.VapourFractionComponent2) err = diff_y2 * diff_y2 / y2;
                        else if (this.TuningVariable == TuningVariable.LiquidAndVapourFractionsComponent1) err = diff_x1 * diff_x1 / x1 + diff_y1 * diff_y1 / y1;
                        else if (this.TuningVariable == TuningVariable.LiquidAndVapourFractionsComponent2) err = diff_x2 * diff_x2 / x2 + diff_y2 * diff_y2 / y2;
                    }
                    else if (this.ObjectiveFunctionType == ObjectiveFunctionType.SumOfAbsoluteDeviations)
                    {
                        if (this.TuningVariable == TuningVariable.LiquidFractionComponent1) err = Math.Abs(diff_x1);
                        else if (this.TuningVariable == TuningVariable.LiquidFractionComponent2) err = Math.Abs(diff_x2);
                        else if (this.TuningVariable == TuningVariable.VapourFractionComponent1) err = Math.Abs(diff_y1);
                        else if (this.TuningVariable == TuningVariable.VapourFractionComponent2) err = Math.Abs(diff_y2);
                        else if (this.TuningVariable == TuningVariable.LiquidAndVapourFractionsComponent1) err = Math.Abs(diff_x1) + Math.Abs(diff_y1);
                        else if (this.TuningVariable == TuningVariable.LiquidAndVapourFractionsComponent2) err = Math.Abs(diff_x2) + Math.Abs(diff_y2);
                    }
                    else // SumOfFractionalAbsoluteDeviations
                    {
                        // Fractional absolute terms divide before taking the absolute value; a
                        // zero measured fraction gives an infinite term, or NaN when the deviation
                        // is also zero, and only NaN excludes the row.
                        if (this.TuningVariable == TuningVariable.LiquidFractionComponent1) err = Math.Abs(diff_x1 / x1);
                        else if (this.TuningVariable == TuningVariable.LiquidFractionComponent2) err = Math.Abs(diff_x2 / x2);
                        else if (this.TuningVariable == TuningVariable.VapourFractionComponent1) err = Math.Abs(diff_y1 / y1);
                        else if (this.TuningVariable == TuningVariable.VapourFractionComponent2) err = Math.Abs(diff_y2 / y2);
                        else if (this.TuningVariable == TuningVariable.LiquidAndVapourFractionsComponent1) err = Math.Abs(diff_x1 / x1) + Math.Abs(diff_y1 / y1);
                        else if (this.TuningVariable == TuningVariable.LiquidAndVapourFractionsComponent2) err = Math.Abs(diff_x2 / x2) + Math.Abs(diff_y2 / y2);
                    }

                    if (!double.IsNaN(err))
                    {
                        sumOfErrors += w * err;
                        dataPointsUsed += w;
                    }

                    sumOfWeights += w;
                }
            }

            if (dataPointsUsed > 0.0)
            {
                sumOfErrors *= sumOfWeights / dataPointsUsed;
            }
            else
            {
                sumOfErrors = double.NaN;
            }

            return sumOfErrors;
        }

        /// <summary>
        /// Call before a background run: refreshes the ItemsAsync lists that the objective
        /// functions read when async is true, and clears the error table through ClearAsync.
        /// </summary>
        public void BeforeAsync()
        {
            SfeDataTable.RefreshItemsAsync();
            VleDataTable.RefreshItemsAsync();
            GridSearchBipErrorTable.ClearAsync();
        }

        /// <summary>
        /// Call once the background run ends to refresh the regular item lists and the error table.
        /// </summary>
        public void AfterAsync()
        {
            SfeDataTable.RefreshItems();
            VleDataTable.RefreshItems();
            GridSearchBipErrorTable.RefreshItems();
        }

        /// <summary>
        /// Runs the selected algorithm; only GridSearch is handled, so any other TuningAlgorithm
        /// value returns without doing anything. The signature matches a BackgroundWorker DoWork
        /// handler.
        /// </summary>
        public void Run(object sender = null, DoWorkEventArgs e = null)
        {
            if (TuningAlgorithm == TuningAlgorithm.GridSearch)
            {
                RunGridSearch(sender, e);
            }
        }

        /// <summary>
        /// Refuses a second search while gridWorker is set, stores the worker so nested
        /// CheckGridCancellation calls can see it, and turns the resulting
        /// OperationCanceledException into e.Cancel. The filter catches the exception only when
        /// cancellation really is pending, so any other OperationCanceledException propagates.
        /// gridWorker is cleared in finally in every case, allowing the next run.
        /// </summary>
        public void RunGridSearch(object sender = null, DoWorkEventArgs e = null)
        {
            if (gridWorker != null)
            {
                throw new InvalidOperationException("A tuning grid search is already running.");
            }

            gridWorker = sender as BackgroundWorker;
            try
            {
                CheckGridCancellation();
                RunGridSearchCore(sender, e);
            }
            catch (OperationCanceledException) when (gridWorker?.CancellationPending == true)
            {
                if (e != null)
                {
                    e.Cancel = true;
                }
            }
            finally
            {
                gridWorker = null;
            }
        }

        /// <summary>
        /// Evaluates ObjectiveFunctionValue at GridSearchBipCount evenly spaced kij values, reports
        /// progress before and after each, and records every (kij, objective) pair in the error
        /// table and in local arrays. A non-null sender marks a background run, which uses the
        /// async table operations and item lists. The results are set from the local arrays after
        /// the loop; a cancelled run returns before that, so the previous results remain.
        /// </summary>
        private void RunGridSearchCore(object sender, DoWorkEventArgs e)
        {
            bool async = sender != null;
            if (async)
            {
                GridSearchBipErrorTable.ClearAsync();
            }
            else
            {
                GridSearchBipErrorTable.Clear();
            }

            // Settings are copied to locals at the start, so property changes during the run do
            // not alter this grid.
            double bipSpacing = GridSearchBipSpacing;
            double minimumBip = GridSearchBipMin;
            int gridSizeBip = GridSearchBipCount;
            double[] bipVector = new double[gridSizeBip];
            double[] objectiveFunctionVector = new double[gridSizeBip];

            BackgroundWorker worker = sender as BackgroundWorker;
            for (int i = 0; i < gridSizeBip; i++)
            {
                if (async && worker != null && worker.CancellationPending)
                {
                    if (e != null)
                    {
                        e.Cancel = true;
                    }
                    return;
                }

                double testingBip = minimumBip + i * bipSpacing;
                // The progress percentage uses integer division: at i = 5 of 21 it reports 500 /
                // 21 = 23 before evaluation and 600 / 21 = 28 after.
                worker?.ReportProgress(100 * i / gridSizeBip, new CalculationProgress(
                    $"Grid search: evaluating BIP {testingBip:G6} ({i + 1} of {gridSizeBip})",
                    i,
                    gridSizeBip));

                CheckGridCancellation();
                double objectiveFunctionError = ObjectiveFunctionValue(testingBip, async);
                CheckGridCancellation();

                if (async)
                {
                    GridSearchBipErrorTable.AddAsync(testingBip, objectiveFunctionError);
                }
                else
                {
                    GridSearchBipErrorTable.Add(testingBip, objectiveFunctionError);
                }

                bipVector[i] = testingBip;
                objectiveFunctionVector[i] = objectiveFunctionError;

                worker?.ReportProgress(100 * (i + 1) / gridSizeBip, new CalculationProgress(
                    $"Grid search: completed BIP {testingBip:G6}, objective = {objectiveFunctionError:G6}",
                    i + 1,
                    gridSizeBip));
                CheckGridCancellation();
            }

            // Picks the lowest strict interior local minimum: endpoints are never candidates, and
            // a point must be below both neighbours. Example: objectives 5, 3, 4, 2, 6 give
            // candidates at indices 1 and 3, and index 3, value 2, wins. NaN fails every
            // comparison, so neither a NaN point nor a point beside one can qualify, and a
            // monotonic curve yields no optimum.
            double tempOptimalBip = double.NaN;
            double tempObjectiveFunctionMinimum = double.PositiveInfinity;
            for (int i = 1; i < gridSizeBip - 1; i++)
            {
                if (objectiveFunctionVector[i] < tempObjectiveFunctionMinimum &&
                    objectiveFunctionVector[i] < objectiveFunctionVector[i - 1] &&
                    objectiveFunctionVector[i] < objectiveFunctionVector[i + 1])
                {
                    tempOptimalBip = bipVector[i];
                    tempObjectiveFunctionMinimum = objectiveFunctionVector[i];
                }
            }

            // The previous minimum is shifted before the outcome is known, so even a search that
            // finds nothing records the old minimum as previous.
            ObjectiveFunctionPreviousMinimum = ObjectiveFunctionMinimum;

            // No interior minimum: all three results become NaN, and OptimalBipWithUncertainty
            // shows '(not found)'.
            if (double.IsNaN(tempOptimalBip))
            {
                OptimalBip = OptimalBipUncertainty = ObjectiveFunctionMinimum = double.NaN;
                return;
            }

            OptimalBip = tempOptimalBip;
            // The uncertainty is one grid spacing, 0.1 with the defaults.
            OptimalBipUncertainty = bipSpacing;
            ObjectiveFunctionMinimum = tempObjectiveFunctionMinimum;
        }


        /// <summary>
        /// Built once by the constructor from embedded tab-separated resources; solubility rows are
        /// keyed by the (comp1, comp2) names as written in the data, so a pair may be stored in
        /// either order.
        /// </summary>
        private readonly Dictionary<string, string> dataSourceReferences;
        private readonly Dictionary<(string, string), List<TuningData>> solubilityData;

        /// <summary>
        /// Parses the source table: the first non-empty row names the columns, and each later row
        /// maps its Key cell to its Reference cell. Splitting on both '\r' and '\n' with empty
        /// entries removed handles either line ending and skips blank lines; a repeated key keeps
        /// its last reference.
        /// </summary>
        private Dictionary<string, string> GetDataSourceReferences()
        {
            Dictionary<string, string> dataSourceReferences = new Dictionary<string, string>();

            string[] rows = Experimental_Data_Sources.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, int> columns = rows[0].Split('\t').Select((name, index) => new { name, index }).
                ToDictionary(column => column.name, column => column.index);

            for (int i = 1; i < rows.Length; i++)
            {
                string[] cells = rows[i].Split('\t');
                string src = cells[columns["Key"]];
                string reference = cells[columns["Reference"]];
                dataSourceReferences[src] = reference;
            }

            return dataSourceReferences;
        }

        /// <summary>
        /// Parses the two-component solubility table into rows grouped by (comp1, comp2). The group
        /// is created before the numbers are parsed, so a pair whose rows all fail parsing still
        /// has an empty list, which is why the availability checks test Count. Numbers are parsed
        /// in the current culture, and a row with any unparsable value is skipped. SourceInfo comes
        /// from SourceCatalogue by bibliography key, or else a new ModelSource carrying the
        /// reference text for the row's src key.
        /// </summary>
        private Dictionary<(string, string), List<TuningData>> GetSolubilityData()
        {
            var solubilityData = new Dictionary<(string, string), List<TuningData>>();
            string[] rows = Solubility_Data_2_Component.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, int> columns = rows[0].Split('\t').Select((name, index) => new { name, index }).
                ToDictionary(column => column.name, column => column.index);

            for (int i = 1; i < rows.Length; i++)
            {
                string[] cells = rows[i].Split('\t');
                (string, string) binary = (cells[columns["comp1"]], cells[columns["comp2"]]);
                if (!solubilityData.ContainsKey(binary))
                {
                    solubilityData[binary] = new List<TuningData>();
                }

                double weightingFactor, temperatureK = 0.0, pressureMPa = 0.0, x1 = 0.0, x2 = 0.0;
                bool numbersOk =
                    double.TryParse(cells[columns["wt"]], out weightingFactor) &&
                    double.TryParse(cells[columns["TK"]], out temperatureK) &&
                    double.TryParse(cells[columns["pMPa"]], out pressureMPa) &&
                    double.TryParse(cells[columns["x1"]], out x1) &&
                    double.TryParse(cells[columns["x2"]], out x2);

                if (numbersOk)
                {
                    solubilityData[binary].Add(new TuningData(weightingFactor, temperatureK, pressureMPa, x1, x2, cells[columns["src"]])
                    {
                        BibliographyKey = cells[columns["bibliography_key"]],
                        SourceInfo = SourceCatalogue.Find(cells[columns["bibliography_key"]]) ??
                            new ModelSource(cells[columns["bibliography_key"]], DataSourceReference(cells[columns["src"]]), "", "")
                    });
                }
            }

            return solubilityData;
        }

        /// <summary>
        /// Builtins with at least one literature partner, found by calling SfeLiteratureSolutes for
        /// every builtin.
        /// </summary>
        public List<BuiltinComponent> SfeLiteratureSolvents =>
            BuiltinComponent.Items.Where(component => this.SfeLiteratureSolutes(component).Count > 0).ToList();

        /// <summary>
        /// Builtins other than the solvent that have a non-empty literature list for the pair in
        /// either name order; a null solvent gives an empty list.
        /// </summary>
        public List<BuiltinComponent> SfeLiteratureSolutes(BuiltinComponent solvent) =>
            BuiltinComponent.Items.Where(solute =>
                solvent != null && solute != solvent &&
                (solubilityData.TryGetValue((solvent.Name, solute.Name), out List<TuningData> forwardReferences) &&
                    forwardReferences.Count > 0 ||
                solubilityData.TryGetValue((solute.Name, solvent.Name), out List<TuningData> reverseReferences) &&
                    reverseReferences.Count > 0)).ToList();

        /// <summary>
        /// Reading this property queues a message on failure: one kind when either component is not
        /// a builtin, another when neither name order has a non-empty list. It returns true only
        /// for two builtins with data in at least one order.
        /// </summary>
        public bool SfeLiteratureDataAvailable
        {
            get
            {
                if (this.Component1 is not BuiltinComponent || this.Component2 is not BuiltinComponent)
                {
                    this.calculator.Messages.Enqueue(new LiteratureDataOnlyForBuiltinComponents());
                    return false;
                }

                if (!this.solubilityData.TryGetValue((this.Component1.Name, this.Component2.Name), out List<TuningData> forwardReferences) ||
                    forwardReferences.Count == 0)
                {
                    if (!this.solubilityData.TryGetValue((this.Component2.Name, this.Component1.Name), out List<TuningData> reverseReferences) ||
                        reverseReferences.Count == 0)
                    {
                        this.calculator.Messages.Enqueue(new SfeLiteratureDataNotAvailable());
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Copies the literature rows for the current pair into the SFE table. The forward
        /// (Component1, Component2) key is preferred and its rows are added as new TuningData;
        /// otherwise rows under the reversed key go through Swap. The table is switched to
        /// SIFieldUnits while adding, matching the TK and pMPa columns the rows were parsed from,
        /// then back to the user's units. With neither key nothing happens, and a forward key with
        /// an empty list still wins over the reverse one.
        /// </summary>
        public void AddSfeLiteratureData()
        {
            if (this.solubilityData.ContainsKey((this.Component1.Name, this.Component2.Name)))
            {
                this.SfeDataTable.UpdateUnits(UnitSet.SIFieldUnits);
                foreach (TuningData sfeData in this.solubilityData[(this.Component1.Name, this.Component2.Name)])
                {
                    this.SfeDataTable.Add(new TuningData(sfeData.Weight, sfeData.Temperature, sfeData.Pressure, sfeData.LiquidComposition1, sfeData.LiquidComposition2, sfeData.DataSource)
                    {
                        BibliographyKey = sfeData.BibliographyKey,
                        SourceInfo = sfeData.SourceInfo
                    });
                }
                SfeDataTable.UpdateUnits(this.calculator.UserUnits);
            }
            else if (this.solubilityData.ContainsKey((this.Component2.Name, this.Component1.Name)))
            {
                this.SfeDataTable.UpdateUnits(UnitSet.SIFieldUnits);
                foreach (TuningData sfeData in this.solubilityData[(this.Component2.Name, this.Component1.Name)])
                {
                    this.SfeDataTable.Add(sfeData.Swap());
                }
                this.SfeDataTable.UpdateUnits(this.calculator.UserUnits);
            }
        }

        public SfeDataTable SfeDataTable
        {
            get;
        }

        public VleDataTable VleDataTable
        {
            get;
        }

        /// <summary>
        /// Reference text for a source key, or null when the key is unknown.
        /// </summary>
        public string DataSourceReference(string key)
        {
            if (dataSourceReferences.ContainsKey(key))
            {
                return dataSourceReferences[key];
            }

            return null;
        }

        /// <summary>
        /// Raises PropertyChanged through DllOperation.Notify rather than directly; every setter in
        /// the class notifies through here.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() =>
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            });
        }
    }
}
