/*
 * Holds a table of pseudocomponents as parallel 50-slot arrays and runs native estimation and
 * lumping routines over it. The used prefix of each array is set by NumberPseudocomponents.
 * Components enter through AddComponent, Load, AddBatch or RetrieveInputProperties.
 * DesignateEstimationType then picks a fluid and a solid estimation id for each component, and Run
 * passes mole fraction, molar mass, density and carbon number to tf_estimate_pseudo_c, copying the
 * estimated properties back into the same arrays. RunLump reads another table from
 * calculator.PseudocomponentsCalculator, calls tf_pseudo_lump_c and overwrites this instance's
 * count, properties and names with the result. Native-bound arrays are transposed to column-major
 * order before each call, every property setter notifies through DllOperation.Notify, and native
 * calls run inside DllOperation.Enter scopes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using ThermoFAST.Dll;
using ThermoFAST.Message;
using ThermoFAST.PureFluid;

namespace ThermoFAST.Pseudocomponents
{
    public class Calculator : INotifyPropertyChanged
    {

        /// <summary>
        /// Host object that supplies the user's model choices (UserModels), the message queue used
        /// for non-blocking errors, and the pseudocomponent calculator whose table RunLump lumps.
        /// </summary>
        private readonly TFCalculator calculator;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each per-component array has 50 slots, and only indices below NumberPseudocomponents
        /// hold live data. The loops over the table stop at that count, while the name lookups in
        /// AddComponent, AddBatch, AddMixtureComponent and ContainsComponent search all slots.
        /// </summary>
        private bool[] _isActiveComponent = new bool[50];
        /// <summary>
        /// Count of used slots. AddComponent writes at this index before incrementing it, and the
        /// WithoutComponent helpers read it as the old count, so DeleteComponent lowers it only
        /// after every array is rebuilt.
        /// </summary>
        private int _numberPseudocomponents;
        /// <summary>
        /// Number of components flagged in IsActiveComponent. AddMixtureComponent and
        /// DeleteMixtureComponent step it by one, while DeleteComponent recounts it from the flags.
        /// </summary>
        private int _numberActivePseudocomponents;
        /// <summary>
        /// Per-component FluidEstimationID value chosen by DesignateEstimationType; it is sent to
        /// the native estimator as row 0 of PrepareInputEstimationType's result.
        /// </summary>
        private int[] _fluidPropertyEstimationType = new int[50];
        /// <summary>
        /// Per-component solid model id, taken from SolidFormationTypeIndex or looked up from
        /// SolidFormationName; it is sent to the native estimator as row 1.
        /// </summary>
        private int[] _solidPropertyEstimationType = new int[50];
        private string[] _componentNames = new string[50];
        private string[] _componentType = new string[50];
        private string[] _solidFormationName = new string[50];
        private double[] _moleFraction = new double[50];
        private double[] _molarMass = new double[50];
        private double[] _specificGravity = new double[50];
        private double[] _carbonNumber = new double[50];
        private double[] _criticalTemperature = new double[50];
        private double[] _criticalPressure = new double[50];
        private double[] _acentricFactor = new double[50];
        private double[] _criticalDensity = new double[50];
        private double[] _boilingPoint = new double[50];
        private double[] _meltingTemperature = new double[50];
        private double[] _enthalpyOfFusion = new double[50];
        private double[] _cpOfFusion = new double[50];
        private double[] _volumeOfFusion = new double[50];
        private double[] _paraffinMoleFraction = new double[50];
        private double[] _isoParaffinMoleFraction = new double[50];
        private double[] _naphtheneMoleFraction = new double[50];
        private double[] _aromaticMoleFraction = new double[50];
        /// <summary>
        /// Set by each Run: true when tf_estimate_pseudo_c returned without throwing, false when it
        /// threw. DeleteComponent also clears it when the table becomes empty.
        /// </summary>
        private bool _outputValid;
        /// <summary>
        /// Set by each RunLump in the same way as OutputValid, and also cleared by DeleteComponent
        /// when the table becomes empty.
        /// </summary>
        private bool _lumpOutputValid;
        private bool _batchAdded;
        private bool _convertedToDefinedComposition;
        private bool _characterisationAdded;
        /// <summary>
        /// Byte buffer of 3072 bytes per component, indexed [component, byte]. DeleteComponent
        /// removes a row from it, and Clear replaces it.
        /// </summary>
        private byte[,] _psnams = new byte[50, 3072];
        /// <summary>
        /// Native property table indexed [property, component]. RunCore stores the estimator's
        /// output here in that layout, and DeleteComponent removes a component column.
        /// </summary>
        private double[,] _pscarr = new double[Constant.TF_N_PSEUDO_PROPS, 50];

        /// <summary>
        /// True only when the last AddBatch call designated estimation types and its Run succeeded;
        /// AddBatch sets it to false before doing anything else.
        /// </summary>
        public bool BatchAdded
        {
            get => _batchAdded;
            set
            {
                _batchAdded = value;
                OnPropertyChanged(nameof(BatchAdded));
            }
        }

        public bool ConvertedToDefinedComposition
        {
            get => _convertedToDefinedComposition;
            set
            {
                _convertedToDefinedComposition = value;
                OnPropertyChanged(nameof(ConvertedToDefinedComposition));
            }
        }

        public bool CharacterisationAdded
        {
            get => _characterisationAdded;
            set
            {
                _characterisationAdded = value;
                OnPropertyChanged(nameof(CharacterisationAdded));
            }
        }

        public int NumberPseudocomponents
        {
            get => _numberPseudocomponents;
            set
            {
                _numberPseudocomponents = value;
                OnPropertyChanged(nameof(NumberPseudocomponents));
            }
        }
        public int NumberActivePseudocomponents
        {
            get => _numberActivePseudocomponents;
            set
            {
                _numberActivePseudocomponents = value;
                OnPropertyChanged(nameof(NumberActivePseudocomponents));
            }

        }
        public bool OutputValid
        {
            get => _outputValid;
            set
            {
                _outputValid = value;
                OnPropertyChanged(nameof(OutputValid));
            }
        }

        public bool LumpOutputValid
        {
            get => _lumpOutputValid;
            set
            {
                _lumpOutputValid = value;
                OnPropertyChanged(nameof(LumpOutputValid));
            }
        }

        /// <summary>
        /// The getter returns the live array, so writing an element (as AddMixtureComponent does)
        /// changes state without raising PropertyChanged; only assigning a whole new array
        /// notifies. The same holds for every array property below.
        /// </summary>
        public bool[] IsActiveComponent
        {
            get => _isActiveComponent;
            set
            {
                _isActiveComponent = value;
                OnPropertyChanged(nameof(IsActiveComponent));
            }
        }

        /// <summary>
        /// Fluid estimation ids passed to the native estimator through FluidPropertyEstimationType.
        /// DesignateEstimationType picks one per component from its type and from which of molar
        /// mass, specific gravity and carbon number are positive.
        /// </summary>
        public enum FluidEstimationID
        {
            Pedersen =1,
            Riazi1996 = 4,
            PedersenCNOnly = 5,
            Riazi1995p = 6,
            AttallaLean = 7,
            AttallaRich = 8,
            AttallaAverage = 9,
            PinaAPI = 20,
            PinaEqual = 21
        }      

        /// <summary>
        /// The solid models DesignateEstimationType picks by pseudocomponent type. The values are
        /// SolidFormationType ids, so SolidFormationType.FromId resolves each of them.
        /// </summary>
        public enum SolidFormationTypeIndex
        {
            PureComponentParaffin = 11,
            PureComponentNPA = 13,
            PureComponentAlkanes = 14
        }

        public int[] FluidPropertyEstimationType
        {
            get => _fluidPropertyEstimationType;
            set
            {
                _fluidPropertyEstimationType = value;
                OnPropertyChanged(nameof(FluidPropertyEstimationType));
            }
        }
        public int[] SolidPropertyEstimationType
        {
            get => _solidPropertyEstimationType;
            set
            {
                _solidPropertyEstimationType = value;
                OnPropertyChanged(nameof(SolidPropertyEstimationType));
            }
        }
        public string[] ComponentNames
        {
            get => _componentNames;
            set
            {
                _componentNames = value;
                OnPropertyChanged(nameof(ComponentNames));
            }
        }
        public string[] ComponentType
        {
            get => _componentType;
            set
            {
                _componentType = value;
                OnPropertyChanged(nameof(ComponentType));
            }
        }
        public string[] SolidFormationName
        {
            get => _solidFormationName;
            set
            {
                _solidFormationName = value;
                OnPropertyChanged(nameof(SolidFormationName));
            }
        }
        public double[] MoleFraction
        {
            get => _moleFraction;
            set
            {
                _moleFraction = value;
                OnPropertyChanged(nameof(MoleFraction));
            }
        }
        public double[] MolarMass
        {
            get => _molarMass;
            set
            {
                _molarMass = value;
                OnPropertyChanged(nameof(MolarMass));
            }
        }
        public double[] SpecificGravity
        {
            get => _specificGravity;
            set
            {
                _specificGravity = value;
                OnPropertyChanged(nameof(SpecificGravity));

            }
        }
        public double[] CarbonNumber
        {

            get => _carbonNumber;
            set
            {
                _carbonNumber = value;
                OnPropertyChanged(nameof(CarbonNumber));

            }
        }
        public double[] CriticalTemperature
        {
            get => _criticalTemperature;
            set
            {
                _criticalTemperature = value;
                OnPropertyChanged(nameof(CriticalTemperature));
            }
        }
        public double[] CriticalPressure
        {
            get => _criticalPressure;
            set
            {
                _criticalPressure = value;
                OnPropertyChanged(nameof(CriticalPressure));
            }
        }
        public double[] AcentricFactor
        {
            get => _acentricFactor;
            set
            {
                _acentricFactor = value;
                OnPropertyChanged(nameof(AcentricFactor));
            }
        }
        public double[] CriticalDensity
        {
            get => _criticalDensity;
            set
            {
                _criticalDensity = value;
                OnPropertyChanged(nameof(CriticalDensity));
            }
        }
        public double[] BoilingPoint
        {
            get => _boilingPoint;
            set
            {
                _boilingPoint = value;
                OnPropertyChanged(nameof(BoilingPoint));
            }
        }
        /// <summary>
        /// Exposed as MeltingPoint but backed by _meltingTemperature; the notification uses the
        /// property name.
        /// </summary>
        public double[] MeltingPoint
        {
            get => _meltingTemperature;
            set
            {
                _meltingTemperature = value;
                OnPropertyChanged(nameof(MeltingPoint));
            }
        }
        public double[] EnthalpyOfFusion
        {
            get => _enthalpyOfFusion;
            set
            {
                _enthalpyOfFusion = value;
                OnPropertyChanged(nameof(EnthalpyOfFusion));
            }
        }
        public double[] CpOfFusion
        {
            get => _cpOfFusion;
            set
            {
                _cpOfFusion = value;
                OnPropertyChanged(nameof(CpOfFusion));
            }
        }
        public double[] VolumeOfFusion
        {
            get => _volumeOfFusion;
            set
            {
                _volumeOfFusion = value;
                OnPropertyChanged(nameof(VolumeOfFusion));

            }
        }
        public double[] ParaffinMoleFraction
        {
            get => _paraffinMoleFraction;
            set
            {
                _paraffinMoleFraction = value;
                OnPropertyChanged(nameof(ParaffinMoleFraction));

            }
        }
        public double[] IsoParaffinMoleFraction
        {
            get => _isoParaffinMoleFraction;
            set
            {
                _isoParaffinMoleFraction = value;
                OnPropertyChanged(nameof(IsoParaffinMoleFraction));

            }
        }
        public double[] NaphtheneMoleFraction
        {
            get => _naphtheneMoleFraction;
            set
            {
                _naphtheneMoleFraction = value;
                OnPropertyChanged(nameof(NaphtheneMoleFraction));

            }
        }
        public double[] AromaticMoleFraction
        {
            get => _aromaticMoleFraction;
            set
            {
                _aromaticMoleFraction = value;
                OnPropertyChanged(nameof(AromaticMoleFraction));

            }
        }
        public byte[,] PSNAMS
        {
            get => _psnams;
            set
            {
                _psnams = value;
                OnPropertyChanged(nameof(PSNAMS));
            }
        }
        public double[,] PSCARR
        {
            get => _pscarr;
            set
            {
                _pscarr = value;
                OnPropertyChanged(nameof(PSCARR));
            }
        }

        /// <summary>
        /// Constructor: pass a TFCalculator.
        /// </summary>
        public Calculator(TFCalculator calculator)
        {
            this.calculator = calculator;
        }

        /// <summary>
        /// Stores the caller's array references directly rather than copying them, so the caller
        /// and this object share storage. DesignateEstimationType later writes SolidFormationName
        /// and ComponentType entries back into these same arrays. Estimation ids and the critical
        /// and fusion properties are left as they were.
        /// </summary>
        public void RetrieveInputProperties(int numberPseudocomponents, string[] componentNames, double[] moleFraction, double[] molarMass, double[] specificGravity, double[] carbonNumber, string[] componentType, string[] solidFormationName)
        {
            NumberPseudocomponents = numberPseudocomponents;
            ComponentNames = componentNames;
            MoleFraction = moleFraction;
            MolarMass = molarMass;
            SpecificGravity = specificGravity;
            CarbonNumber = carbonNumber;
            ComponentType = componentType;
            SolidFormationName = solidFormationName;
        }

        /// <summary>
        /// Walks the first NumberPseudocomponents entries and picks a fluid estimation id for each
        /// from its type and positive inputs, plus a solid model where needed. Returns false if any
        /// entry lacked enough input or has an unsupported type, but keeps going so every entry is
        /// still processed. Errors come either as blocking MessageBox dialogs or as queued
        /// messages.
        /// </summary>
        public bool DesignateEstimationType()
        {
            var valid = true;
            // Shared by all three Attalla branches, so the out-of-range message is queued at most
            // once per call however many components fall back.
            var attallaMessageSent = false;
            for (var i = 0; i < NumberPseudocomponents; i++)
            {
                // The solid model is chosen automatically when the user asked for automatic
                // selection or gave no solid name; otherwise the given name is resolved to an id
                // at the end of the loop body.
                var estimateSolidModel =
                    calculator.UserModels.AutomaticModelSelection ||
                    string.IsNullOrEmpty(SolidFormationName[i]);

                if (ComponentType[i].Equals(PseudocomponentType.Normal.Name))
                {
                    // Checks run in order. With molar mass and specific gravity both positive,
                    // Pedersen is chosen; molar mass alone with carbon number exactly 0 gives
                    // Riazi1996; any positive carbon number gives PedersenCNOnly. For example,
                    // molar mass 200, specific gravity 0 and carbon number 14 fails the first two
                    // tests and lands on PedersenCNOnly.
                    if (MolarMass[i] > 0.0 && SpecificGravity[i] > 0.0)
                        FluidPropertyEstimationType[i] = (int)FluidEstimationID.Pedersen;
                    else if (MolarMass[i] > 0.0 && CarbonNumber[i] == 0.0)
                        FluidPropertyEstimationType[i] = (int)FluidEstimationID.Riazi1996;
                    else if (CarbonNumber[i] > 0.0)
                        FluidPropertyEstimationType[i] = (int)FluidEstimationID.PedersenCNOnly;
                    else
                    {
                        System.Windows.MessageBox.Show(
                            "Not Enough input info for 'normal' type of pseudocomponent",
                            "ThermoFAST Error:");
                        valid = false;
                    }

                    // The solid id is written first and the display name is derived from it, so
                    // the two stay in step.
                    if (estimateSolidModel)
                    {
                        SolidPropertyEstimationType[i] =
                            (int)SolidFormationTypeIndex.PureComponentParaffin;
                        SolidFormationName[i] =
                            SolidFormationType.FromId(SolidPropertyEstimationType[i]).ToString();
                    }
                }

                else if (ComponentType[i].Equals(PseudocomponentType.nParaffin.Name))
                {
                    // Either a positive carbon number or a positive molar mass is enough for the
                    // n-paraffin correlation.
                    if (CarbonNumber[i] > 0.0 || MolarMass[i] > 0.0)
                        FluidPropertyEstimationType[i] = (int)FluidEstimationID.Riazi1995p;
                    else
                    {
                        MessageBox.Show(
                            "Not enough input info for 'n-paraffin' type of pseudocomponent.",
                            "ThermoFAST Error:", MessageBoxButton.OK, MessageBoxImage.Hand);
                        valid = false;
                    }

                    if (estimateSolidModel)
                    {
                        SolidPropertyEstimationType[i] =
                            (int)SolidFormationTypeIndex.PureComponentParaffin;
                        SolidFormationName[i] =
                            SolidFormationType.FromId(SolidPropertyEstimationType[i]).ToString();
                    }
                }

                else if (ComponentType[i] == "Non n-paraffin")
                {
                    // This type gets no fluid or solid id here, and it marks the whole call
                    // invalid.
                    MessageBox.Show("ComponentType not yet implemented", "ThermoFAST: Warning",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    valid = false;
                }

                else if (ComponentType[i].Equals(PseudocomponentType.Alkanes.Name))
                {
                    // Without a positive carbon number, the fluid id keeps whatever value the slot
                    // already held and valid is not cleared. The alkane solid model is assigned
                    // even when the user gave a solid name, and the name lookup at the end of the
                    // loop then resolves back to the same id.
                    if (CarbonNumber[i] > 0.0)
                        FluidPropertyEstimationType[i] = (int)FluidEstimationID.Riazi1995p;
                    SolidPropertyEstimationType[i] =
                        (int)SolidFormationTypeIndex.PureComponentAlkanes;
                    SolidFormationName[i] =
                        SolidFormationType.FromId(SolidPropertyEstimationType[i]).ToString();
                }

                else if (ComponentType[i].Equals(PseudocomponentType.PinaAPI.Name))
                {
                    // Accepts carbon numbers from 6 to 40 inclusive or any molar mass above 80.
                    // For example, carbon number 45 with molar mass 600 still qualifies through
                    // the molar mass. When neither holds, the fluid id is left unchanged and no
                    // error is raised.
                    if ((CarbonNumber[i] <= 40.0 && CarbonNumber[i] >= 6.0) || MolarMass[i] > 80.0)
                        FluidPropertyEstimationType[i] = (int)FluidEstimationID.PinaAPI;
                    if (estimateSolidModel)
                    {
                        SolidPropertyEstimationType[i] =
                            (int)SolidFormationTypeIndex.PureComponentNPA;
                        SolidFormationName[i] =
                            SolidFormationType.FromId(SolidPropertyEstimationType[i]).ToString();
                    }
                }

                else if (ComponentType[i].Equals(PseudocomponentType.PinaEqual.Name))
                {
                    // Only the carbon-number window 6 to 40 qualifies here, and molar mass is not
                    // considered. Outside the window, the fluid id is left unchanged without an
                    // error.
                    if (CarbonNumber[i] <= 40.0 && CarbonNumber[i] >= 6.0)
                        FluidPropertyEstimationType[i] = (int)FluidEstimationID.PinaEqual;
                    if (estimateSolidModel)
                    {
                        SolidPropertyEstimationType[i] =
                            (int)SolidFormationTypeIndex.PureComponentNPA;
                        SolidFormationName[i] =
                            SolidFormationType.FromId(SolidPropertyEstimationType[i]).ToString();
                    }
                }

                else if (ComponentType[i].Equals(PseudocomponentType.LeanGasAttalla.Name))
                {
                    // Carbon numbers 6 to 14 use the Attalla lean-gas correlation. A positive
                    // carbon number outside that window rewrites the component's type to "Normal"
                    // and uses PedersenCNOnly, with one queued warning per call; for example,
                    // carbon number 20 becomes a Normal component. A non-positive carbon number is
                    // an error.
                    if (CarbonNumber[i] <= 14.0 && CarbonNumber[i] >= 6.0)
                        FluidPropertyEstimationType[i] = (int)FluidEstimationID.AttallaLean; //Attalla Lean Gas
                    else if (CarbonNumber[i] > 0.0)
                    {
                        if (!attallaMessageSent)
                        {
                            calculator.Messages.Enqueue(new PseudocomponentAttallaInvalidInput());
                            attallaMessageSent = true;
                        }
                        ComponentType[i] = "Normal";
                        FluidPropertyEstimationType[i] = (int)FluidEstimationID.PedersenCNOnly;
                    }
                    else
                    {
                        MessageBox.Show(
                            "Not enough input information for '" + ComponentType[i] +
                            "' type of pseudocomponent", "ThermoFAST Error:",
                            MessageBoxButton.OK, MessageBoxImage.Hand);
                        valid = false;
                    }
                    if (estimateSolidModel)
                    {
                        SolidPropertyEstimationType[i] =
                            (int)SolidFormationTypeIndex.PureComponentNPA;
                        SolidFormationName[i] =
                            SolidFormationType.FromId(SolidPropertyEstimationType[i]).ToString();
                    }
                }

                // Attalla for rich gas type of pseudocomponent
                else if (ComponentType[i].Equals(PseudocomponentType.RichGasAttalla.Name))
                {
                    // Same window and fallback as the lean-gas branch, but a non-positive carbon
                    // number marks the call invalid without showing a dialog.
                    if (CarbonNumber[i] <= 14.0 && CarbonNumber[i] >= 6.0)
                        FluidPropertyEstimationType[i] = (int)FluidEstimationID.AttallaRich;
                    else if (CarbonNumber[i] > 0.0)
                    {
                        if (!attallaMessageSent)
                        {
                            calculator.Messages.Enqueue(new PseudocomponentAttallaInvalidInput());
                            attallaMessageSent = true;
                        }
                        ComponentType[i] = "Normal";
                        FluidPropertyEstimationType[i] = (int)FluidEstimationID.PedersenCNOnly;
                    }
                    else
                        valid = false;
                    if (estimateSolidModel)
                    {
                        SolidPropertyEstimationType[i] =
                            (int)SolidFormationTypeIndex.PureComponentNPA;
                        SolidFormationName[i] =
                            SolidFormationType.FromId(SolidPropertyEstimationType[i]).ToString();
                    }
                }

                // Attalla for average gas type of pseudocomponent
                else if (ComponentType[i].Equals(PseudocomponentType.AverageGasAttalla.Name))
                {
                    // Same window, fallback and silent invalid case as the rich-gas branch, using
                    // the average-gas correlation.
                    if (CarbonNumber[i] <= 14.0 && CarbonNumber[i] >= 6.0)
                        FluidPropertyEstimationType[i] = (int)FluidEstimationID.AttallaAverage;
                    else if (CarbonNumber[i] > 0.0)
                    {
                        if (!attallaMessageSent)
                        {
                            calculator.Messages.Enqueue(new PseudocomponentAttallaInvalidInput());
                            attallaMessageSent = true;
                        }
                        ComponentType[i] = "Normal";
                        FluidPropertyEstimationType[i] = (int)FluidEstimationID.PedersenCNOnly;
                    }
                    else
                        valid = false;
                    if (estimateSolidModel)
                    {
                        SolidPropertyEstimationType[i] =
                            (int)SolidFormationTypeIndex.PureComponentNPA;
                        SolidFormationName[i] =
                            SolidFormationType.FromId(SolidPropertyEstimationType[i]).ToString();
                    }
                }
                // When the user supplied a solid name and automatic selection is off, the solid id
                // is resolved from that name. This also covers types that matched none of the
                // branches above.
                if (!estimateSolidModel)
                    SolidPropertyEstimationType[i] =
                        SolidFormationType.FromName(this.SolidFormationName[i]).Id;
            }
            return valid;
        }

        private int[,] PrepareInputEstimationType()
        {
            // Builds a 2 x N array: row 0 holds fluid ids and row 1 holds solid ids. It is passed
            // to the native estimator without transposing, unlike the property arrays.
            var estimationType = new int[2, NumberPseudocomponents];
            for (int i = 0; i < NumberPseudocomponents; i++)
            {
                estimationType[0, i] = FluidPropertyEstimationType[i];
                estimationType[1, i] = SolidPropertyEstimationType[i];
            }
            return estimationType;
        }

        private void PopulateOutputProperties(double[,] OUTARR)
        {
            // Reads OUTARR indexed [component, property] and overwrites mole fraction and the
            // other inputs too; columns 9 to 12 are not copied. Column 2 arrives as density and is
            // turned back into specific gravity by inverting the input scaling: 849.15 * 1.001 /
            // 1000 ≈ 0.85.
            for (var i = 0; i < NumberPseudocomponents; i++)
            {
                MoleFraction[i] = OUTARR[i, 0]; //FRAC
                MolarMass[i] = OUTARR[i, 1]; //MW
                SpecificGravity[i] = OUTARR[i, 2] * 1.001 / 1000.0; //SG ALT; kg/m³(-> /1000 -> g/cm³)
                CriticalTemperature[i] = OUTARR[i, 3]; //T C
                CriticalPressure[i] = OUTARR[i, 4]; //P C
                AcentricFactor[i] = OUTARR[i, 5]; //ACFA
                CriticalDensity[i] = OUTARR[i, 6]; //DENCRT
                BoilingPoint[i] = OUTARR[i, 7]; //TB
                CarbonNumber[i] = OUTARR[i, 8]; //CN
                MeltingPoint[i] = OUTARR[i, 13]; //Tfus
                EnthalpyOfFusion[i] = OUTARR[i, 14]; //Hfus
                CpOfFusion[i] = OUTARR[i, 15]; //DeltaCp,fus
                VolumeOfFusion[i] = OUTARR[i, 16]; //DeltaV,fus
                ParaffinMoleFraction[i] = OUTARR[i, 17]; //N
                IsoParaffinMoleFraction[i] = OUTARR[i, 18]; //I
                NaphtheneMoleFraction[i] = OUTARR[i, 19]; //C
                AromaticMoleFraction[i] = OUTARR[i, 20]; //A

            }
        }

        /// <summary>
        /// Returns true for an empty table, because Any over an empty array is false.
        /// </summary>
        public bool IsValid()
        {
            // Copies only the used prefix so that unused null slots beyond the count don't fail
            // the check.
            var componentNames = new string[NumberPseudocomponents];
            Array.Copy(ComponentNames, componentNames, NumberPseudocomponents);
            if (componentNames.Any(string.IsNullOrWhiteSpace))
            {
                return false;
            }

            return true;
        }

        public void DeleteComponent(string nameToRemove)
        {
            if(string.IsNullOrWhiteSpace(nameToRemove)) return;
            // Searches only the used slots and removes the first match; an empty or unknown name
            // leaves everything unchanged.
            var indexToRemove = Array.IndexOf(ComponentNames, nameToRemove, 0, NumberPseudocomponents);
            if (indexToRemove < 0) return;

            // Every per-component array, including the two native 2D buffers, is rebuilt without
            // the removed slot so that indices stay aligned across arrays.
            ComponentNames = WithoutComponent(ComponentNames, indexToRemove);
            ComponentType = WithoutComponent(ComponentType, indexToRemove);
            SolidFormationName = WithoutComponent(SolidFormationName, indexToRemove);
            FluidPropertyEstimationType = WithoutComponent(FluidPropertyEstimationType, indexToRemove);
            SolidPropertyEstimationType = WithoutComponent(SolidPropertyEstimationType, indexToRemove);
            IsActiveComponent = WithoutComponent(IsActiveComponent, indexToRemove);

            MoleFraction = WithoutComponent(MoleFraction, indexToRemove);
            MolarMass = WithoutComponent(MolarMass, indexToRemove);
            SpecificGravity = WithoutComponent(SpecificGravity, indexToRemove);
            CarbonNumber = WithoutComponent(CarbonNumber, indexToRemove);
            CriticalTemperature = WithoutComponent(CriticalTemperature, indexToRemove);
            CriticalDensity = WithoutComponent(CriticalDensity, indexToRemove);
            CriticalPressure = WithoutComponent(CriticalPressure, indexToRemove);
            AcentricFactor = WithoutComponent(AcentricFactor, indexToRemove);
            BoilingPoint = WithoutComponent(BoilingPoint, indexToRemove);
            MeltingPoint = WithoutComponent(MeltingPoint, indexToRemove);
            EnthalpyOfFusion = WithoutComponent(EnthalpyOfFusion, indexToRemove);
            CpOfFusion = WithoutComponent(CpOfFusion, indexToRemove);
            VolumeOfFusion = WithoutComponent(VolumeOfFusion, indexToRemove);
            ParaffinMoleFraction = WithoutComponent(ParaffinMoleFraction, indexToRemove);
            IsoParaffinMoleFraction = WithoutComponent(IsoParaffinMoleFraction, indexToRemove);
            NaphtheneMoleFraction = WithoutComponent(NaphtheneMoleFraction, indexToRemove);
            AromaticMoleFraction = WithoutComponent(AromaticMoleFraction, indexToRemove);

            PSCARR = WithoutComponent(PSCARR, indexToRemove, true);
            PSNAMS = WithoutComponent(PSNAMS, indexToRemove, false);

            // Decremented only after all arrays are rebuilt, because WithoutComponent uses the
            // current count as the number of entries to shift.
            NumberPseudocomponents -= 1;
            // Recounted from the shifted flags rather than decremented, so removing an inactive
            // component leaves the active count as it was.
            NumberActivePseudocomponents =
                IsActiveComponent.Take(NumberPseudocomponents).Count(active => active);

            if (NumberPseudocomponents == 0)
            {
                OutputValid = false;
                LumpOutputValid = false;
            }
        }

        private T[] WithoutComponent<T>(T[] values, int index)
        {
            // Keeps at least 50 slots. Entries before index are copied as they are, and entries
            // from index+1 up to the old count move down one place. For example, with 4 components
            // and index 1, slots 0, 2 and 3 become slots 0, 1 and 2, and slot 3 onward is default.
            // Anything stored at or beyond the old count is dropped.
            var result = new T[Math.Max(values.Length, 50)];
            Array.Copy(values, result, index);
            Array.Copy(values, index + 1, result, index, NumberPseudocomponents - index - 1);
            return result;
        }

        /// <summary>
        /// componentColumns picks which index is the component: true for [property, component]
        /// tables such as PSCARR, false for [component, data] tables such as PSNAMS. The result
        /// keeps the input's shape, components after the removed one move down one place, and
        /// entries at or beyond the old count stay default.
        /// </summary>
        private T[,] WithoutComponent<T>(T[,] values, int index, bool componentColumns)
        {
            var result = new T[values.GetLength(0), values.GetLength(1)];

            for (int i = 0; i < NumberPseudocomponents; i++)
            {
                if (i == index) continue;
                
                // The target slot is unchanged before the removed index and one lower after it;
                // for example, removing index 2 maps 3 to 2 and 4 to 3.
                int j = i < index ? i : i - 1;

                // Loops over the non-component dimension: dimension 0 when components are columns,
                // dimension 1 otherwise.
                for (int d = 0; d < values.GetLength(componentColumns ? 0 : 1); d++)
                {
                    if (componentColumns)
                    {
                        result[d, j] = values[d, i];
                    }
                    else
                    {
                        result[j, d] = values[i, d];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Appends one component at slot NumberPseudocomponents and then increments the count.
        /// Activity flags, estimation ids and the native buffers are not set here.
        /// </summary>
        public void AddComponent(string componentName, string componentType, double moleFraction, double molarMass,
            double specificGravity, double carbonNumber, double boilingPoint, double criticalTemperature,
            double criticalPressure, double acentricFactor,
            double criticalDensity, double meltingTemperature,
            double enthalpyOfFusion, string solidFormationName, double cpOfFusion, double volumeOfFusion,
            double paraffinMoleFraction, double isoParaffinMoleFraction,
            double naphtheneMoleFraction, double aromaticMoleFraction)
        {
            // The duplicate check covers every slot, not just the used prefix. A clash queues
            // ComponentAlreadyPresent and adds nothing.
            if (Array.IndexOf(ComponentNames, componentName) >= 0)
            {
                calculator.Messages.Enqueue(
                    new ComponentAlreadyPresent());
                return;
            }

            ComponentNames[NumberPseudocomponents] = componentName;
            ComponentType[NumberPseudocomponents] = componentType;
            MoleFraction[NumberPseudocomponents] = moleFraction;
            MolarMass[NumberPseudocomponents] = molarMass;
            SpecificGravity[NumberPseudocomponents] = specificGravity;
            CarbonNumber[NumberPseudocomponents] = carbonNumber;
            CriticalTemperature[NumberPseudocomponents] = criticalTemperature;
            CriticalPressure[NumberPseudocomponents] = criticalPressure;
            AcentricFactor[NumberPseudocomponents] = acentricFactor;
            CriticalDensity[NumberPseudocomponents] = criticalDensity;
            BoilingPoint[NumberPseudocomponents] = boilingPoint;
            MeltingPoint[NumberPseudocomponents] = meltingTemperature;
            EnthalpyOfFusion[NumberPseudocomponents] = enthalpyOfFusion;
            SolidFormationName[NumberPseudocomponents] = solidFormationName;
            CpOfFusion[NumberPseudocomponents] = cpOfFusion;
            VolumeOfFusion[NumberPseudocomponents] = volumeOfFusion;
            ParaffinMoleFraction[NumberPseudocomponents] = paraffinMoleFraction;
            IsoParaffinMoleFraction[NumberPseudocomponents] = isoParaffinMoleFraction;
            NaphtheneMoleFraction[NumberPseudocomponents] = naphtheneMoleFraction;
            AromaticMoleFraction[NumberPseudocomponents] = aromaticMoleFraction;


            NumberPseudocomponents++;
        }

        //Sets IsActiveComponent[element]. 
        public void AddMixtureComponent(string name)
        {
            // Unknown names are ignored. For a known name, the count goes up by one on each call
            // and the flag is set at the first slot holding that name.
            if (ContainsComponent(name))
            {
                NumberActivePseudocomponents++;
                var index = Array.IndexOf(ComponentNames, name);
                IsActiveComponent[index] = true;
            }
        }

        //Sets IsActiveComponent[element]
        public void DeleteMixtureComponent(string name)
        {
            // Mirror of AddMixtureComponent: for a known name, the count goes down by one on each
            // call and the first matching slot is unflagged.
            if (ContainsComponent(name))
            {
                NumberActivePseudocomponents--;
                var index = Array.IndexOf(ComponentNames, name);
                IsActiveComponent[index] = false;
            }
        }
    
        //Checks whether a given pseudocomponent exists within the calculator.
        public bool ContainsComponent(string name)
        {
            // Searches all slots, including unused ones past NumberPseudocomponents.
            if (ComponentNames.Contains(name))
                return true;
            else
                return false;
        }

        /// <summary>
        /// 	Load A Pseudocomponent File From a Filepath into this Pseudocomponent Characterization Calculator.
        /// </summary>
        public void Load(string fileName)
        {
            // Clear runs first, so loading replaces the table rather than appending to it.
            // OutputValid and LumpOutputValid are not reset here.
            Clear();
            var set = new PseudocomponentSet(null);
            set.Load(fileName);
            // Each item goes through AddComponent, so a name repeated in the file is skipped with
            // a queued message.
            foreach (Pseudocomponent pc in set.Items)
            {
                AddComponent(pc.Name, pc.PseudocomponentType.Name, pc.MoleFraction, pc.MolarMass,
                    pc.SpecificGravity, pc.PseudocomponentCarbonNumber, pc.BoilingPoint, pc.CriticalTemperature,
                    pc.CriticalPressure, pc.AcentricFactor,
                    pc.CriticalDensity, pc.MeltingPoint,
                    pc.EnthalpyOfFusion, pc.SolidFormationName, pc.DeltaCpOfFusion, pc.DeltaVOfFusion,
                    pc.ParaffinMoleFraction, pc.IsoParaffinMoleFraction,
                    pc.NaphtheneMoleFraction, pc.AromaticMoleFraction);
            }
        }

        /// <summary>
        /// Replaces every per-component array with a fresh 50-slot array and zeroes both counts,
        /// raising one PropertyChanged per property. OutputValid, LumpOutputValid and the batch,
        /// conversion and characterisation flags keep their values.
        /// </summary>
        public void Clear()
        {
            NumberPseudocomponents = 0;
            NumberActivePseudocomponents = 0;
            IsActiveComponent = new bool[50];
            FluidPropertyEstimationType = new int[50];
            SolidPropertyEstimationType = new int[50];
            ComponentNames = new string[50];
            ComponentType = new string[50];
            MoleFraction = new double[50];
            MolarMass = new double[50];
            SpecificGravity = new double[50];
            CarbonNumber = new double[50];
            CriticalTemperature = new double[50];
            CriticalDensity = new double[50];
            CriticalPressure = new double[50];
            AcentricFactor = new double[50];
            BoilingPoint = new double[50];
            MeltingPoint = new double[50];
            EnthalpyOfFusion = new double[50];
            SolidFormationName = new string[50];
            CpOfFusion = new double[50];
            VolumeOfFusion = new double[50];
            ParaffinMoleFraction = new double[50];
            IsoParaffinMoleFraction = new double[50];
            NaphtheneMoleFraction = new double[50];
            AromaticMoleFraction = new double[50];
            PSCARR = new double[Constant.TF_N_PSEUDO_PROPS, 50];
            PSNAMS = new byte[50, 3072];
        }

        /// <summary>
        /// Resets only the activity flags and their count; the components themselves stay.
        /// </summary>
        public void ClearActive()
        {
            NumberActivePseudocomponents = 0;
            IsActiveComponent = new bool[50];
        }

        /// <summary>
        /// Builds a fresh [property, component] table in the layout the native lumping routine
        /// takes, so RunLumpCore passes it without transposing. Rows 9 to 12 and all slots past the
        /// count stay zero. Specific gravity is scaled to density as in RunCore; for example, 0.85
        /// becomes 850 / 1.001 ≈ 849.15.
        /// </summary>
        public double[,] DllPseudocomponentArray
        {
            get
            {
                var LPINDX = new double[Constant.TF_N_PSEUDO_PROPS, 50];
                if (NumberPseudocomponents > 0)
                {
                    for (int i = 0; i < NumberPseudocomponents; i++)
                    {
                        LPINDX[0, i] = MoleFraction[i];
                        LPINDX[1, i] = MolarMass[i];
                        LPINDX[2, i] = (SpecificGravity[i] * 1000.0) / 1.001;
                        LPINDX[3, i] = CriticalTemperature[i];
                        LPINDX[4, i] = CriticalPressure[i];
                        LPINDX[5, i] = AcentricFactor[i];
                        LPINDX[6, i] = CriticalDensity[i];
                        LPINDX[7, i] = BoilingPoint[i];
                        LPINDX[8, i] = CarbonNumber[i];
                        LPINDX[13, i] = MeltingPoint[i];
                        LPINDX[14, i] = EnthalpyOfFusion[i];
                        LPINDX[15, i] = CpOfFusion[i];
                        LPINDX[16, i] = VolumeOfFusion[i];
                        LPINDX[17, i] = ParaffinMoleFraction[i];
                        LPINDX[18, i] = IsoParaffinMoleFraction[i];
                        LPINDX[19, i] = NaphtheneMoleFraction[i];
                        LPINDX[20, i] = AromaticMoleFraction[i];
                    }
                }
                return LPINDX;
            }
        }

        /// <summary>
        /// DllOperation.Enter scopes the native call, and the using block disposes the scope even
        /// when RunCore throws.
        /// </summary>
        public void Run()
        {
            using (DllOperation.Enter())
            {
                RunCore();
            }
        }

        private void RunCore()
        {
            // Input rows per component hold mole fraction, molar mass, density and carbon number,
            // with column 3 left zero. The array is sized for 50 components whatever the count.
            double[,] LPINDX = new double[50, 5];
            var NPC1 = NumberPseudocomponents;
            var ICALP = PrepareInputEstimationType();
            var ICASOL = calculator.UserModels.FluidModel.Id;
            // The output buffer is created [component, property] and transposed to [property,
            // component] before the call, which is the layout later stored in this.PSCARR.
            var PSCARR = new double[50, Constant.TF_N_PSEUDO_PROPS];
            var InputCheck = 0;
            for (var i = 0; i < NPC1; i++)
            {
                LPINDX[i, 0] = MoleFraction[i];
                LPINDX[i, 1] = MolarMass[i];
                LPINDX[i, 2] = SpecificGravity[i] * 1000.0 / 1.001;
                LPINDX[i, 4] = CarbonNumber[i];
            }


            PSNAMS = PSNAMS;
            //Transpose because the dll uses Fortran columnar order [columns][rows]
            LPINDX = TransposeRowsAndColumns(LPINDX);
            PSCARR = TransposeRowsAndColumns(PSCARR);
            // Any exception from the native call queues DllError, marks the output invalid and
            // returns before any property array is touched.
            try { Subroutine.tf_estimate_pseudo_c(LPINDX, ref NPC1, ICALP, ref ICASOL, PSCARR, ref InputCheck); }
            catch { calculator.Messages.Enqueue(new DllError()); OutputValid = false; return; }
            OutputValid = true;

            // Stores the [property, component] result. The local is then transposed back to
            // [component, property] for PopulateOutputProperties, which reads OUTARR[i, property].
            this.PSCARR = PSCARR;

            PSCARR = TransposeRowsAndColumns(PSCARR);
            PopulateOutputProperties(PSCARR);
        }

        /// <summary>
        /// Same scoping as Run, here around the lumping routine.
        /// </summary>
        public void RunLump(int indexPlus, int numberLumpedPseudocomponents, string solidFormationType)
        {
            using (DllOperation.Enter())
            {
                RunLumpCore(indexPlus, numberLumpedPseudocomponents, solidFormationType);
            }
        }
       
        /// <summary>
        /// Reads the full property table and count from calculator.PseudocomponentsCalculator and
        /// passes them, along with indexPlus, numberLumpedPseudocomponents and the solid model id,
        /// to tf_pseudo_lump_c. The result is written into this instance: the count, the properties
        /// via PopulateOutputProperties, the generated names and the solid name.
        /// </summary>
        private void RunLumpCore(int indexPlus, int numberLumpedPseudocomponents, string solidFormationType)
        {
            var pseudoArr = calculator.PseudocomponentsCalculator.DllPseudocomponentArray;
            var NPC1 = calculator.PseudocomponentsCalculator.NumberPseudocomponents;
            var ICASOL = calculator.UserModels.FluidModel.Id;
            // Resolves the solid model by name; the id, not the name, goes to the native routine.
            var ICSOL = SolidFormationType.FromName(solidFormationType).Id;
            var IPSP1 = indexPlus;
            var InputCheck = 0;
            var NPC2 = numberLumpedPseudocomponents;
            double[,] PSCARR = new double[50, Constant.TF_N_PSEUDO_PROPS];
            
            // Sized by the input count. After the call, the nonzero carbon numbers in this array
            // decide how many lumped components there are and what they are named.
            double[] carbonNumberIntervals = new double[NPC1];
            double[] molarMassIntervals = new double[NPC1];
            // Transposed to [property, component] before the call, as in RunCore.
            PSCARR = TransposeRowsAndColumns(PSCARR);

            // Exception handling mirrors RunCore but sets LumpOutputValid, and it leaves the count
            // and arrays untouched on failure.
            try { Subroutine.tf_pseudo_lump_c(pseudoArr, ref NPC1, ref NPC2, ref IPSP1, ref ICASOL, ref ICSOL, PSCARR, carbonNumberIntervals, molarMassIntervals, ref InputCheck); }
            catch { calculator.Messages.Enqueue(new DllError()); LumpOutputValid = false; return; }
            LumpOutputValid = true;
            
            // Nonzero entries of carbonNumberIntervals, sorted ascending, give one carbon number per
            // lumped component. The count must be set before PopulateOutputProperties, which loops
            // over it.
            var carbonNumbers = (from x in carbonNumberIntervals where (x != 0.0) orderby x select x).ToArray();
            NumberPseudocomponents = carbonNumbers.Length;

            // Back to [component, property] for PopulateOutputProperties.
            PSCARR = TransposeRowsAndColumns(PSCARR);

            PopulateOutputProperties(PSCARR);
            
            // Names each lumped component after its carbon-number bounds: with carbon numbers 7,
            // 10 and 15, the names are C7-10, C10-15 and C15+. Every lumped component gets the
            // solid name that was passed in.
            for (int i = 0; i < NumberPseudocomponents; i++)
            {
                if (i == NumberPseudocomponents - 1) //if it is the last one
                {
                    ComponentNames[i] = $"C{carbonNumbers[i]}+";
                }
                else
                {
                    ComponentNames[i] = $"C{carbonNumbers[i]}-{carbonNumbers[i + 1]}";
                }

                SolidFormationName[i] = solidFormationType;
            }
        }

        /// <summary>
        /// Copies the first NumberPseudocomponents entries into a new set, resolving each type
        /// string through PseudocomponentType.FromName. Activity flags and estimation ids are not
        /// carried over.
        /// </summary>
        public PseudocomponentSet GetPseudocomponentSet(string name = null)
        {
            var set = new PseudocomponentSet(name);
            for (var i = 0; i < NumberPseudocomponents; i++)
            {
                set.Add(new Pseudocomponent(set, ComponentNames[i], PseudocomponentType.FromName(ComponentType[i]),
                    MoleFraction[i], MolarMass[i], SpecificGravity[i], CarbonNumber[i], BoilingPoint[i],
                    CriticalTemperature[i], CriticalPressure[i], AcentricFactor[i], CriticalDensity[i],
                    MeltingPoint[i], EnthalpyOfFusion[i], SolidFormationName[i], CpOfFusion[i], VolumeOfFusion[i],
                    ParaffinMoleFraction[i], IsoParaffinMoleFraction[i], NaphtheneMoleFraction[i],
                    AromaticMoleFraction[i]));
            }
            return set;
        }

        /// <summary>
        /// Adds components whose carbon number or molar mass comes from BatchBasis.TryCreateValues
        /// over minValue, maxValue and interval. It then designates estimation types for the whole
        /// table and runs the estimator. Input errors are queued and return early before anything
        /// is added.
        /// </summary>
        public void AddBatch(BatchBasis basis, PseudocomponentType componentType, double minValue, double maxValue, double interval)
        {
            BatchAdded = false;

            if (!BatchBasis.Items.Contains(basis) || componentType == null)
            {
                calculator.Messages.Enqueue(
                    new PseudocomponentBatchInputError("Select a batch basis and component type."));
                return;
            }

            // The current count is passed in along with the range, and a failure message from the
            // helper is queued as it is.
            if (!BatchBasis.TryCreateValues(minValue, maxValue, interval, NumberPseudocomponents, out double[] batchValues,
                out string batchErrorMessage))
            {
                calculator.Messages.Enqueue(new PseudocomponentBatchInputError(batchErrorMessage));
                return;
            }

            // New components go into the slots right after the existing ones.
            var initialCount = NumberPseudocomponents;
            for (var i = 0; i < batchValues.Length; i++)
            {
                var index = initialCount + i;
                var batchValue = batchValues[i];
                // Only the chosen basis is set; the other property in each new slot keeps whatever
                // that slot already held.
                if (ReferenceEquals(basis, BatchBasis.CarbonNumber))
                {
                    CarbonNumber[index] = batchValue;
                }
                else
                {
                    MolarMass[index] = batchValue;
                }

                // Names are "C" or "MW" followed by the value. A clash anywhere in ComponentNames,
                // including names written earlier in this loop, appends "-1" until the name is
                // unique, so adding C7 when C7 and C7-1 exist gives C7-1-1.
                var name =
                    $"{(ReferenceEquals(basis, BatchBasis.CarbonNumber) ? "C" : "MW")}{batchValue}";
                while (Array.IndexOf(ComponentNames, name) >= 0)
                {
                    name += "-1";
                }

                ComponentNames[index] = name;
                ComponentType[index] = componentType.Name;
            }

            NumberPseudocomponents = initialCount + batchValues.Length;

            // DesignateEstimationType covers every component, not only the new ones. If it reports
            // invalid input, the new components stay in the table, no run happens and BatchAdded
            // stays false.
            if (DesignateEstimationType())
            {
                Run();
                BatchAdded = OutputValid;
            }
        }

        protected void OnPropertyChanged(string name)
        {
            // Every notification is routed through DllOperation.Notify rather than raised
            // directly.
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }

        /// <summary>
        /// Converts jagged array to 2D array.
        /// </summary>
        public static T[,] To2D<T>(T[][] source)
        {
            try
            {
                var FirstDim = source.Length;
                // Taking Single over groups of row lengths requires exactly one distinct length;
                // for example, rows of length 2, 2 and 3 form two groups and fail. An empty source
                // also throws there, so it is reported as not rectangular too.
                var SecondDim = source.GroupBy(row => row.Length).Single().Key; // throws InvalidOperationException if source is not rectangular

                var result = new T[FirstDim, SecondDim];
                for (var i = 0; i < FirstDim; ++i)
                    for (var j = 0; j < SecondDim; ++j)
                        result[i, j] = source[i][j];

                return result;
            }
            catch (InvalidOperationException)
            {
                throw new InvalidOperationException("The given jagged array is not rectangular");
            }
        }

        /// <summary>
        /// Converts C# array order to Fortran array order, or vice versa.
        /// </summary>
        /// <param name="arr"></param>
        /// <returns></returns>
        public static T[,] TransposeRowsAndColumns<T>(T[,] arr)
        {
            // w is the first dimension and h the second. The result is h x w with result[i, j] =
            // arr[j, i]; for example, RunCore's 50 x 5 input becomes 5 x 50.
            int w = arr.GetLength(0);
            int h = arr.GetLength(1);

            var result = new T[h, w];
            if (w == h) // swap within same array doesn't work for non-square source arrays
            {
                // A square array is cloned and its off-diagonal pairs are swapped, each pair once
                // because j runs only below i. The array passed in is not modified.
                result = (T[,])arr.Clone();
                for (int i = 1; i < w; i++)
                {
                    for (int j = 0; j < i; j++)
                    {
                        (result[i, j], result[j, i]) = (result[j, i], result[i, j]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < h; i++)
                {
                    for (int j = 0; j < w; j++)
                    {
                        result[i, j] = arr[j, i];
                    }
                }
            }

            return result;
        }
    }
}
