/*
 * Builds display tables of diffusion data for each phase of the user mixture from matrices read
 * out of the native library: Maxwell–Stefan pair coefficients, Fick coefficients and thermodynamic
 * factors, plus a self-diffusion table that only converts and prints the rows placed in it. Each
 * Populate walks phases numbered from 1 and keeps only phases flagged as having thermodynamic
 * factors. It maps mixture components to 0-based library indices and reads matrix cells through
 * that mapping. Diffusivities are converted from m²/s into the unit the table remembers, and
 * UpdateUnits later rescales stored rows from that unit before recording the new one. ToString
 * gives tab-separated text, and the three populated tables also give a flat row-major array
 * through ToStringVector.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ThermoFAST.Physical;

namespace ThermoFAST.Diffusion
{
    /// <summary>
    /// One row per unordered component pair in one phase; setting Dij, including through the
    /// constructor, raises a change notification named "Dij".
    /// </summary>
    public class MSDiffusionCoefficientRow : INotifyPropertyChanged
    {
        private double _Dij;

        public event PropertyChangedEventHandler PropertyChanged;

        public string PhaseName { get; }
        public string ComponentName1 { get; }
        public string ComponentName2 { get; }
        public double Dij { get => _Dij; set { _Dij = value; OnPropertyChanged("Dij"); } }

        public MSDiffusionCoefficientRow(string phase, string c1, string c2, double Dij)
        {
            PhaseName = phase;
            ComponentName1 = c1;
            ComponentName2 = c2;
            this.Dij = Dij;
        }


        protected void OnPropertyChanged(string name) => DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));

    }

    /// <summary>
    /// Maxwell–Stefan table with one row per component pair i&lt;j per phase, so its width stays
    /// fixed at four columns whatever the mixture size.
    /// </summary>
    public class MSDiffusionCoefficientTable
    {
        private readonly TFCalculator calculator;

        private int nComps;
        private string[] componentNames;
        /// <summary>
        /// Unit the stored Dij values are currently in; it is taken from the user units at
        /// construction and changed only by UpdateUnits, so Populate converts new values into
        /// whatever unit this holds.
        /// </summary>
        private Unit diffusivityUnit;


        public int RowCount => Items.Count;
        public int ColumnCount => 4;
        public string[] ColumnNames => new[] { "Phase", "Component i", "Component j", "D(i,j)" };


        public ObservableCollection<MSDiffusionCoefficientRow> Items { get; } = new NativeObservableCollection<MSDiffusionCoefficientRow>();

        public MSDiffusionCoefficientTable(TFCalculator calculator)
        {
            this.calculator = calculator;
            diffusivityUnit = calculator.UserUnits.DiffusivityUnit;
        }

        /// <summary>
        /// Clears Items before rebuilding, so repeated calls do not stack rows; phases are passed
        /// to the library as 1..nPhases.
        /// </summary>
        public void Populate(int nPhases)
        {
            Items.Clear();

            nComps = calculator.UserMixture.Count;
            componentNames = calculator.UserMixture.ComponentNames.ToArray();
            // Library indices are 1-based, so subtracting one gives each component's matrix
            // position; rows follow mixture order, not library order.
            int[] dllIndexes = calculator.UserMixture.Items.Select(component => component.DllIndex - 1).ToArray();

            for (int i = 0; i < nPhases; i++)
            {
                int phaseNum = i + 1;

                bool hasThermodynamicFactors = Dll.Wrapper.GetPhaseFlag(Dll.Id.HasThermodynamicFactors, phaseNum);
                
                if (hasThermodynamicFactors)
                {
                    string phaseName = Dll.Wrapper.GetPhaseString(Dll.Id.PhaseName, phaseNum);
                    // For three-component mixtures, a phase that is neither liquid nor vapour is
                    // skipped and the diffusion calculator is flagged; other component counts get
                    // no such check.
                    if (nComps == 3)
                    {
                        bool isLiquid = Dll.Wrapper.GetPhaseFlag(Dll.Id.IsLiquid, phaseNum);
                        bool isVapor = Dll.Wrapper.GetPhaseFlag(Dll.Id.IsVapour, phaseNum);
                        if (!isLiquid && !isVapor)
                        {
                            calculator.DiffusionCalculator.HasUnsupportedTernaryLiquidPhase = true;
                            continue;
                        }
                    }

                    // The full nComps × nComps matrix is read in m²/s, which is the source unit
                    // the conversion below assumes.
                    double[,] matrix = Dll.Wrapper.GetPhaseMatrix(Dll.Id.MaxwellStefanCoefficients, nComps, nComps, phaseNum, calculator.UserUnits);
                    // Only the first row of a phase's block carries the phase name; later rows get
                    // an empty name so the name reads as a group label.
                    bool nameDisplayed = true;


                    for (int i2 = 0; i2 < nComps; i2++)
                    {
                        // Only the upper triangle j > i is read, so each unordered pair appears
                        // once: three components give rows (1,2), (1,3), (2,3), n components give
                        // n(n−1)/2 rows, and one component gives no rows at all.
                        for (int j2 = i2 + 1; j2 < nComps; j2++)
                        {
                            double Dij = Unit.Convert(matrix[dllIndexes[i2], dllIndexes[j2]], Unit.SquareMetresPerSecond, diffusivityUnit);
                            Items.Add(new MSDiffusionCoefficientRow(nameDisplayed ? phaseName : "", componentNames[i2], componentNames[j2], Dij));
                            nameDisplayed = false;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Each stored value is converted from the remembered unit to the new one, and only
        /// afterwards is the field updated; assigning the field first would make every conversion a
        /// no-op. The local variable shadows the field, hence the explicit this.
        /// </summary>
        public void UpdateUnits(UnitSet unitSet)
        {
            Unit diffusivityUnit = unitSet.DiffusivityUnit;

            foreach (MSDiffusionCoefficientRow row in Items)
            {
                row.Dij = Unit.Convert(row.Dij, this.diffusivityUnit, diffusivityUnit);
            }

            this.diffusivityUnit = diffusivityUnit;
        }


        public void Clear()
        {
            Items.Clear();
        }

        public override string ToString()
        {
            string res = string.Join("\t", ColumnNames);
            string format = "-";

            foreach (MSDiffusionCoefficientRow row in Items)
            {
                res += '\n' + $"{row.PhaseName}\t{row.ComponentName1}\t{row.ComponentName2}\t{Validation.FormatDouble(row.Dij, format)}";
            }

            return res;
        }
        /// <summary>
        /// Flattens rows row-major with four cells per row, so cell (r, c) sits at r*4 + c; for
        /// example, the third row's phase name is at index 8.
        /// </summary>
        public string[] ToStringVector()
        {
            string[] vector = new string[RowCount * ColumnCount];

            for (int i = 0; i < RowCount; i++)
            {
                int pos = i * ColumnCount;
                MSDiffusionCoefficientRow row = Items[i];
                vector[pos] = row.PhaseName;
                vector[pos + 1] = row.ComponentName1;
                vector[pos + 2] = row.ComponentName2;
                vector[pos + 3] = Validation.FormatDouble(row.Dij, "-");
            }

            return vector;
        }

    }

    /// <summary>
    /// Fick row for one component in one phase with one zero-initialised slot per displayed
    /// component; Values is an observable collection, so replacing an element is announced by the
    /// collection rather than by PropertyChanged.
    /// </summary>
    public class FickDiffusionCoefficientRow : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string ComponentName { get; }
        public string PhaseName { get; }
        public ObservableCollection<double> Values { get; }

        public FickDiffusionCoefficientRow(string phaseName, string componentName, int nComps)
        {
            PhaseName = phaseName;
            ComponentName = componentName;

            Values = new NativeObservableCollection<double>();
            for (int i = 0; i < nComps; i++)
            {
                Values.Add(0);
            }
        }


        protected void OnPropertyChanged(string name) => DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
    }


    public class FickDiffusionCoefficientTable
    {
        private readonly TFCalculator calculator;

        private Unit diffusivityUnit;
        public int RowCount => Items.Count;
        public int ColumnCount => 2 + DisplayedComponentCount;
        /// <summary>
        /// Column count and headers both follow componentNames, which is empty until Populate runs,
        /// so a fresh table has just two columns.
        /// </summary>
        private int DisplayedComponentCount => componentNames.Length;

        private string[] componentNames = new string[0];

        public string[] ColumnNames
        {
            get
            {
                string[] names = new string[ColumnCount];

                names[0] = "Phase";
                names[1] = "Component i";

                for (int i = 0; i < DisplayedComponentCount; i++)
                {
                    names[i + 2] = "D(i," + componentNames[i] + ")";
                }

                return names;
            }
        }

        public ObservableCollection<FickDiffusionCoefficientRow> Items { get; } = new NativeObservableCollection<FickDiffusionCoefficientRow>();

        public FickDiffusionCoefficientTable(TFCalculator calculator)
        {
            this.calculator = calculator;
            this.diffusivityUnit = calculator.UserUnits.DiffusivityUnit;
        }


        /// <summary>
        /// Rows are appended to Items as it stands; this method does not clear it first.
        /// </summary>
        public void Populate(int nPhases)
        {
            int nComps = calculator.UserMixture.Count;
            // The solvent is dropped from both rows and columns unless the mixture has only one
            // component; for example, a solvent plus two solutes gives a 2 × 2 block per phase.
            var displayedComponents = calculator.UserMixture.Items
                .Where(component => nComps == 1 || component != calculator.UserMixture.Solvent)
                .ToArray();
            componentNames = displayedComponents.Select(component => component.Alias).ToArray();
            // The library matrix is still nComps × nComps, and dllIndexes picks the displayed
            // sub-block out of it.
            int[] dllIndexes = displayedComponents.Select(component => component.DllIndex - 1).ToArray();
            

            for (int i = 0; i < nPhases; i++)
            {
                int phaseNum = i + 1;
                bool hasThermodynamicFactors = Dll.Wrapper.GetPhaseFlag(Dll.Id.HasThermodynamicFactors, phaseNum);

                if (hasThermodynamicFactors)
                {
                    string phaseName = Dll.Wrapper.GetPhaseString(Dll.Id.PhaseName, phaseNum);

                    // Same three-component rule as the Maxwell–Stefan table: a phase that is
                    // neither liquid nor vapour sets the flag and is skipped.
                    bool supported = true;
                    if (nComps == 3)
                    {
                        bool isLiquid = Dll.Wrapper.GetPhaseFlag(Dll.Id.IsLiquid, phaseNum);
                        bool isVapor = Dll.Wrapper.GetPhaseFlag(Dll.Id.IsVapour, phaseNum);
                        supported = isLiquid || isVapor;
                    }

                    if (!supported)
                    {
                        calculator.DiffusionCalculator.HasUnsupportedTernaryLiquidPhase = true;
                        continue;
                    }

                    double[,] matrix = Dll.Wrapper.GetPhaseMatrix(Dll.Id.FickCoefficients, nComps, nComps, phaseNum, calculator.UserUnits);

                    // coeffRow counts rows within the current phase, so only the first row of each
                    // phase block carries the phase name.
                    int coeffRow = 0;
                    for (int i2 = 0; i2 < DisplayedComponentCount; i2++)
                    {
                        FickDiffusionCoefficientRow row = new FickDiffusionCoefficientRow(coeffRow == 0 ? phaseName : "", componentNames[i2], DisplayedComponentCount);
                        for (int j = 0; j < DisplayedComponentCount; j++)
                        {
                            row.Values[j] = Unit.Convert(matrix[dllIndexes[i2], dllIndexes[j]], Unit.SquareMetresPerSecond, diffusivityUnit);
                        }
                        Items.Add(row);
                        coeffRow++;
                    }
                }
            }
        }


        /// <summary>
        /// Same order as the Maxwell–Stefan table: convert every value out of the old unit first,
        /// then record the new unit.
        /// </summary>
        public void UpdateUnits(UnitSet unitSet)
        {
            Unit diffusivityUnit = unitSet.DiffusivityUnit;

            foreach (FickDiffusionCoefficientRow row in Items)
            {
                for (int i = 0; i < row.Values.Count; i++)
                {
                    row.Values[i] = Unit.Convert(row.Values[i], this.diffusivityUnit, diffusivityUnit);
                }
            }

            this.diffusivityUnit = diffusivityUnit;
        }
        public void Clear()
        {
            Items.Clear();
        }

        public override string ToString()
        {
            string res = string.Join("\t", ColumnNames);
            string format = "-";

            foreach (FickDiffusionCoefficientRow row in Items)
            {
                res += '\n' + $"{row.PhaseName}\t{row.ComponentName}";

                for (int i = 0; i < row.Values.Count; i++)
                {
                    
                    res += $"\t{Validation.FormatDouble(row.Values[i], format)}";

                }


            }

            return res;
        }
        /// <summary>
        /// ColumnCount follows the current componentNames, which a later Populate may change.
        /// Clamping to n and padding with empty strings keep every row in a fixed-width slot even
        /// if it was built under a different component count.
        /// </summary>
        public string[] ToStringVector()
        {
            string[] vector = new string[RowCount * ColumnCount];

            for (int i = 0; i < RowCount; i++)
            {
                int pos = i * ColumnCount;
                FickDiffusionCoefficientRow row = Items[i];
                vector[pos] = row.PhaseName;
                vector[pos + 1] = row.ComponentName;

                int n = Math.Min(row.Values.Count, ColumnCount - 2);
                for (int j = 0; j < n; j++)
                {
                    vector[pos + j + 2] = Validation.FormatDouble(row.Values[j], "-");
                }

                for (int j = n; j < ColumnCount - 2; j++)
                {
                    vector[pos + j + 2] = "";
                }
            }

            return vector;
        }

    }

    /// <summary>
    /// Values is a plain array sized to the displayed component count, so writes to its elements
    /// raise no notifications.
    /// </summary>
    public class ThermodynamicFactorRow : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string ComponentName { get; }
        public string PhaseName { get; }
        public double[] Values { get; }

        public ThermodynamicFactorRow(string phaseName, string componentName, int nComps)
        {
            PhaseName = phaseName;
            ComponentName = componentName;
            Values = new double[nComps];
        }

        protected void OnPropertyChanged(string name) => DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
    }

    /// <summary>
    /// Uses the same per-phase square layout and solvent exclusion as the Fick table, but values
    /// are stored as read, with no unit conversion and no UpdateUnits.
    /// </summary>
    public class ThermodynamicFactorTable
    {
        private readonly TFCalculator calculator;

        public int RowCount => Items.Count;
        private int DisplayedComponentCount => componentNames.Length;
        public int ColumnCount => 2 + DisplayedComponentCount;

        public string[] ColumnNames
        {
            get
            {
                string[] names = new string[ColumnCount];

                names[0] = "Phase";
                names[1] = "Component i";

                for (int i = 0; i < DisplayedComponentCount; i++)
                {
                    names[i + 2] = "Γ(i," + componentNames[i] + ")";
                }

                return names;
            }
        }

        private string[] componentNames = new string[0];

        public ObservableCollection<ThermodynamicFactorRow> Items { get; } = new NativeObservableCollection<ThermodynamicFactorRow>();

        public ThermodynamicFactorTable(TFCalculator calculator)
        {
            this.calculator = calculator;
        }

        /// <summary>
        /// Like the Fick table, this appends to Items without clearing it first.
        /// </summary>
        public void Populate(int nPhases)
        {
            int nComps = calculator.UserMixture.Count;
            var displayedComponents = calculator.UserMixture.Items
                .Where(component => nComps == 1 || component != calculator.UserMixture.Solvent)
                .ToArray();
            componentNames = displayedComponents.Select(component => component.Alias).ToArray();
            int[] dllIndexes = displayedComponents.Select(component => component.DllIndex - 1).ToArray();

            for (int i = 0; i < nPhases; i++)
            {
                int phaseNum = i + 1;

                bool hasThermodynamicFactors = Dll.Wrapper.GetPhaseFlag(Dll.Id.HasThermodynamicFactors, phaseNum);

                if (hasThermodynamicFactors)
                {
                    string phaseName = Dll.Wrapper.GetPhaseString(Dll.Id.PhaseName, phaseNum);
                    // Unlike the diffusion tables, there is no three-component phase check here.
                    // Every phase with the thermodynamic-factor flag gets rows.
                    double[,] gammas = Dll.Wrapper.GetPhaseMatrix(Dll.Id.ThermodynamicFactors, nComps, nComps, phaseNum, calculator.UserUnits);

                    int rowPos = 0;
                    for (int i2 = 0; i2 < DisplayedComponentCount; i2++)
                    {
                        ThermodynamicFactorRow row = new ThermodynamicFactorRow(rowPos == 0 ? phaseName : "", componentNames[i2], DisplayedComponentCount);
                        for (int j = 0; j < DisplayedComponentCount; j++)
                        {
                            // Factors are copied straight from the library matrix through the same
                            // index mapping, without unit conversion.
                            row.Values[j] = gammas[dllIndexes[i2], dllIndexes[j]];
                        }
                        Items.Add(row);
                        rowPos++;
                    }
                }
            }
        }
        public void Clear()
        {
            Items.Clear();
        }

        public override string ToString()
        {
            string res = string.Join("\t", ColumnNames);
            string format = "";

            foreach (ThermodynamicFactorRow row in Items)
            {
                res += '\n' + $"{row.PhaseName}\t{row.ComponentName}";

                for (int i = 0; i < row.Values.Length; i++)
                {

                    res += $"\t{Validation.FormatDouble(row.Values[i], format)}";

                }


            }

            return res;
        }
        public string[] ToStringVector()
        {
            string[] vector = new string[RowCount * ColumnCount];

            for (int i = 0; i < RowCount; i++)
            {
                int pos = i * ColumnCount;
                ThermodynamicFactorRow row = Items[i];
                vector[pos] = row.PhaseName;
                vector[pos + 1] = row.ComponentName;

                int n = Math.Min(row.Values.Length, ColumnCount - 2);
                for (int j = 0; j < n; j++)
                {
                    vector[pos + j + 2] = Validation.FormatDouble(row.Values[j], "-");
                }

                for (int j = n; j < ColumnCount - 2; j++)
                {
                    vector[pos + j + 2] = "";
                }
            }

            return vector;
        }

    }

    /// <summary>
    /// Has no method of its own that adds rows: Items is public and holds Fick rows, whose Values
    /// are converted and printed like the other diffusivities.
    /// </summary>
    public class SelfDiffusionCoefficientTable
    {
        private Unit diffusivityUnit;

        public string[] ColumnNames => new[] { "Phase", "Pure Fluid", "Self Diffusion Coefficient" };

        public ObservableCollection<FickDiffusionCoefficientRow> Items { get; } = new NativeObservableCollection<FickDiffusionCoefficientRow>();

        public SelfDiffusionCoefficientTable(UnitSet unitSet)
        {
            this.diffusivityUnit = unitSet.DiffusivityUnit;
        }

        /// <summary>
        /// Converts out of the remembered unit before recording the new one, for the same reason as
        /// in the other tables.
        /// </summary>
        public void UpdateUnits(UnitSet unitSet)
        {   
            Unit diffusivityUnit = unitSet.DiffusivityUnit;

            foreach (FickDiffusionCoefficientRow row in Items)
            {
                for (int i = 0; i < row.Values.Count; i++)
                {
                    row.Values[i] = Unit.Convert(row.Values[i], this.diffusivityUnit, diffusivityUnit);
                }
            }

            this.diffusivityUnit = diffusivityUnit;
        }

        public override string ToString()
        {
            string res = string.Join("\t", ColumnNames);
            string format = "-";

            foreach (FickDiffusionCoefficientRow row in Items)
            {
                res += '\n' + $"{row.PhaseName}\t{row.ComponentName}";

                for (int i = 0; i < row.Values.Count; i++)
                {

                    res += $"\t{Validation.FormatDouble(row.Values[i], format)}";

                }


            }

            return res;
        }


        public void Clear()
        {
            Items.Clear();
        }

    }


}
