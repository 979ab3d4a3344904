using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using ThermoFAST.Dll;
using ThermoFAST.Physical;

namespace ThermoFAST.Flash
{
    /// <summary>
    /// Represents a single row in <see cref="PhaseAmountsTable"/>
    /// </summary>
    public class PhaseAmountRow : INotifyPropertyChanged
    {
        /// <summary>
        /// These four record the unit each stored value is currently in. Each is replaced right
        /// after its value is converted, so the next conversion starts from the right unit.
        /// </summary>
        private Unit molarCompositionUnit;
        private Unit molarDensityUnit;
        private Unit massCompositionUnit;
        private Unit massDensityUnit;

        /// <summary>
        /// Molar and mass values are kept side by side; Fraction and Density mirror whichever one
        /// the current unit type selects.
        /// </summary>
        public double MolarFraction { get; set; }

        public double MassFraction { get; set; }

        public double MolarDensity { get; set; }

        public double MassDensity { get; set; }

        /// <summary>
        /// Gets or sets the phase's name.
        /// </summary>
        public string Phase
        {
            get { return _phase; }
            set
            {
                _phase = value;
                OnPropertyChanged("Phase");
            }
        }

        /// <summary>
        /// Gets or sets the phase's fraction in [CompositionUnit]
        /// </summary>
        /// <remarks>
        /// Do not set this property from a data-bound control; instead, use either <see cref="MolarFraction"/> or <see cref="MassFraction"/>.
        /// </remarks>
        public double Fraction
        {
            get { return _fraction; }
            set
            {
                _fraction = value;
                OnPropertyChanged("Fraction");
                OnPropertyChanged("FractionString");
            }
        }

        /// <summary>
        /// Gets a text representation of the phase's fraction.
        /// </summary>
        public string FractionString
        {
            get { return Validation.FormatDoubleQuantity(Fraction, CompositionUnit, "-"); }
        }

        /// <summary>
        /// Gets or sets the phase's density in [DensityUnit]
        /// </summary>
        /// <remarks>
        /// Do not set this property from a data-bound control; instead, use either <see cref="MolarDensity"/> or <see cref="MassDensity"/>.
        /// </remarks>
        public double Density
        {
            get { return _density; }
            set
            {
                _density = value;
                OnPropertyChanged("Density");
                OnPropertyChanged("DensityString");
            }
        }

        /// <summary>
        /// Gets a text representation of the phase's density
        /// </summary>
        public string DensityString
        {
            get { return Validation.FormatDoubleQuantity(Density, DensityUnit, "-"); }
        }

        /// <summary>
        /// Gets or sets the unit for Composition and Fraction fields
        /// </summary>
        public Unit CompositionUnit
        {
            get
            {
                return _compositionUnit;
            }
            set
            {
                // Any unit type other than MassComposition is handled as molar.
                if (value.Type == UnitType.MassComposition)
                {
                    MassFraction = Unit.Convert(MassFraction, massCompositionUnit, value);
                    massCompositionUnit = value;
                    // Fraction is set after the conversion, so it carries the value in the new
                    // unit.
                    Fraction = MassFraction;
                }
                else
                {
                    MolarFraction = Unit.Convert(MolarFraction, molarCompositionUnit, value);
                    molarCompositionUnit = value;
                    Fraction = MolarFraction;
                }
                // FractionString formats with CompositionUnit. The field is assigned before the
                // second FractionString notification so that bound text picks up the new unit
                // symbol.
                _compositionUnit = value;
                OnPropertyChanged("CompositionUnit");
                OnPropertyChanged("FractionString");
            }
        }

        /// <summary>
        /// Gets or sets the unit for Density field
        /// </summary>
        public Unit DensityUnit
        {
            get
            {
                return _densityUnit;
            }
            set
            {
                // Any unit type other than MassDensity is handled as molar.
                if (value.Type == UnitType.MassDensity)
                {
                    MassDensity = Unit.Convert(MassDensity, massDensityUnit, value);
                    massDensityUnit = value;
                    Density = MassDensity;
                }
                else
                {
                    MolarDensity = Unit.Convert(MolarDensity, molarDensityUnit, value);
                    molarDensityUnit = value;
                    Density = MolarDensity;
                }
                // Assigned before DensityString is raised, because DensityString formats with
                // DensityUnit.
                _densityUnit = value;
                OnPropertyChanged("DensityUnit");
                OnPropertyChanged("DensityString");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PhaseAmountRow"/> class.
        /// </summary>
        /// <param name="phase">
        /// The name of the phase.
        /// </param>
        /// <param name="molarFraction">
        /// The value for the phase amount fraction in the molar composition unit.
        /// </param>
        /// <param name="massFraction">
        /// The value for the phase amount fraction in the mass composition unit.
        /// </param>
        /// <param name="molarDensity">
        /// The value for the phase density in the molar density unit.
        /// </param>
        /// <param name="massDensity">
        /// The value for the phase density in the mass density unit.
        /// </param>
        /// <param name="molarCompositionUnit">
        /// The unit for molar phase amount fractions.
        /// </param>
        /// <param name="massCompositionUnit">
        /// The unit for mass phase amount fractions..
        /// </param>
        /// <param name="molarDensityUnit">
        /// The unit for molar densities.
        /// </param>
        /// <param name="massDensityUnit">
        /// The unit for mass densities.
        /// </param>
        /// <param name="compositionUnit">
        /// The intital unit for the fractions.
        /// </param>
        /// <param name="densityUnit">
        /// The intital unit for the densities.
        /// </param>
        public PhaseAmountRow(string phase, double molarFraction, double massFraction, double molarDensity, double massDensity, Unit molarCompositionUnit, Unit massCompositionUnit, Unit molarDensityUnit, Unit massDensityUnit, Unit compositionUnit, Unit densityUnit)
        {
            // Order matters here: the stored units and raw values must be set before
            // CompositionUnit and DensityUnit. Those setters convert from the stored unit into the
            // initial unit and fill Fraction and Density. For example, 0.25 in mol/mol with an
            // initial mol/mol unit stays 0.25.
            Phase = phase;
            this.molarCompositionUnit = molarCompositionUnit;
            this.massCompositionUnit = massCompositionUnit;
            this.molarDensityUnit = molarDensityUnit;
            this.massDensityUnit = massDensityUnit;
            MolarFraction = molarFraction;
            MolarDensity = molarDensity;
            MassFraction = massFraction;
            MassDensity = massDensity;
            CompositionUnit = compositionUnit;
            DensityUnit = densityUnit;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private string _phase;
        private double _fraction;
        private double _density;
        private Unit _compositionUnit;
        private Unit _densityUnit;

        /// <summary>
        /// Raises a PropertyChanged event.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }

    /// <summary>
    /// Displays a collection of PhaseAmounts with their units.
    /// </summary>
    public class PhaseAmountsTable
    {
        /// <summary>
        /// Gets or sets the <see cref="Unit"/> for the fraction values of all table rows. All changes in this property are propagated to <see cref="PhaseAmountRow.CompositionUnit"/>.
        /// </summary>
        public Unit CompositionUnit
        {
            get { return _compositionUnit; }
            set
            {
                // The field is stored and then pushed to every existing row; rows added later
                // receive it through their constructor.
                _compositionUnit = value;
                foreach (var phaseAmountRow in Items)
                {
                    phaseAmountRow.CompositionUnit = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Unit"/> for the density values of all table rows. All changes in this property are propagated to <see cref="PhaseAmountRow.DensityUnit"/>.
        /// </summary>
        public Unit DensityUnit
        {
            get { return _densityUnit; }
            set
            {
                _densityUnit = value;
                foreach (var phaseAmountRow in Items)
                {
                    phaseAmountRow.DensityUnit = value;
                }
            }
        }

        /// <summary>
        /// Gets the name of each table column.
        /// </summary>
        public string[] ColumnNames
        {
            get
            {
                return new string[] { "Phases", calculator.UserUnits.FractionHeader, calculator.UserUnits.DensityHeader };
            }
        }

        /// <summary>
        /// Returns the number of rows in the table.
        /// </summary>
        public int RowCount

        {
            get { return Items.Count; }
        }

        /// <summary>
        /// Returns the number of columns in the table.
        /// </summary>
        public int ColumnCount
        {
            get { return 3; }
        }

        /// <summary>
        /// Contains the data of all table rows.
        /// </summary>
        public ObservableCollection<PhaseAmountRow> Items { get; } = new NativeObservableCollection<PhaseAmountRow>();

        private readonly TFCalculator calculator;

        private Unit _compositionUnit;

        private Unit _densityUnit;

        /// <summary>
        /// Initializes a new instance of the <see cref="PhaseAmountsTable"/> class.
        /// </summary>
        /// <param name="calculator">The calculator that contains this table.</param>
        public PhaseAmountsTable(TFCalculator calculator)
        {
            this.calculator = calculator;
            // Items is still empty here, so these setters only store the units.
            CompositionUnit = calculator.UserUnits.CompositionUnit;
            DensityUnit = calculator.UserUnits.DensityUnit;
        }

        /// <summary>
        /// Adds all the phase amounts for the phases of the current state to the collection.
        /// </summary>
        public void Populate()
        {
            int nPhases = Wrapper.GetPhaseCount();
            // Values from GetPhaseProperty are handed to the rows as being in mol/mol, kg/kg,
            // mol/m³ and kg/m³. Each row then converts them to the table's units.
            var molarFractionUnit = Unit.MolesPerMole;
            var massFractionUnit = Unit.KilogramsPerKilogram;
            var molarDensityUnit = Unit.MolesPerCubicMetre;
            var massDensityUnit = Unit.KilogramsPerCubicMetre;

            for (int i = 0; i < nPhases; i++)
            {
                var phaseIndex = i + 1;
                var name = Wrapper.GetPhaseString(Id.PhaseName, phaseIndex);
                var molarFraction = Wrapper.GetPhaseProperty((int)PhaseProperty.PhaseMole, phaseIndex, calculator.UserUnits.Basis.Id);
                var massFraction = Wrapper.GetPhaseProperty((int)PhaseProperty.PhaseMass, phaseIndex, calculator.UserUnits.Basis.Id);

                // Phase properties are read with the user basis Id.
                var molarDensity = Wrapper.GetPhaseProperty((int)PhaseProperty.PhaseMolarDensity, phaseIndex, calculator.UserUnits.Basis.Id);
                var massDensity = Wrapper.GetPhaseProperty((int)PhaseProperty.PhaseMassDensity, phaseIndex, calculator.UserUnits.Basis.Id);

                Items.Add(new PhaseAmountRow(name, molarFraction, massFraction, molarDensity, massDensity, molarFractionUnit, massFractionUnit, molarDensityUnit, massDensityUnit, CompositionUnit, DensityUnit));
            }

            // Applies the calculator's current user units to the table and every new row.
            UpdateUnits(calculator.UserUnits);
        }

        /// <summary>
        /// Populates the state of the calculator for the Vapour-Liquid-Liquid-Solid envelope case. This is required
        /// because that case performs its calculations from Visual Basic
        /// </summary>
        public void PopulateFromVB(double[,,] res)
        {
            // There are four fixed phase slots. The two liquids get numbered names only when both
            // are present.
            string[] names = new string[] { "Vapour", "Liquid", "Liquid", "Solid" };
            double[] molarFractions = new double[4];
            double[] massFractions = new double[4];
            double[] molarDensities = new double[4];
            double[] massDensities = new double[4];
            double[] molarMasses = new double[4];
            double massTotal = 0;

            int count;
            // The last entry of dimension 1 is not read. Slots 0..count-1 must fit the
            // four-element arrays, so dimension 1 may hold at most five entries.
            count = res.GetLength(1) - 1;
            for (int i = 0; i < count; i++)
            {
                molarDensities[i] = res[0, i, 1];
                // The phase molar mass M = sum of x_j M_j in g/mol, with x_j at offset j + 2 in user component order.
                // kmol/m³ times g/mol times 1000 gives the mass density in g/m³.
                for (int j = 0; j < calculator.UserMixture.Count; j++)
                    molarMasses[i] += res[0, i, j + 2] * calculator.UserMixture.Items[j].MolarMass;
                massDensities[i] = molarDensities[i] * molarMasses[i] * 1000;
                // A slot with non-positive density counts as absent; its fraction is NaN, and at
                // the row step it is not added.
                if (molarDensities[i] > 0)
                {
                    molarFractions[i] = res[0, i, 0];
                    massTotal += molarFractions[i] * molarMasses[i];
                }
                else
                {
                    molarFractions[i] = double.NaN;
                }
            }
            // Mass fraction = beta M / sum of beta M over the present phases.
            for (int i = 0; i < count; i++)
                massFractions[i] = molarFractions[i] * molarMasses[i] / massTotal;
            if (molarDensities[1] > 0 && molarDensities[2] > 0) // there are 2 liquids -- need to update names
            {
                names[1] = "Liquid 1";
                names[2] = "Liquid 2";
            }
            Unit molarFractionUnit, massFractionUnit;
            // The unit type the table currently uses is passed through, and the other basis falls
            // back to its base unit so the row has a valid source for later switches.
            if (CompositionUnit.Type == UnitType.MolarComposition)
            {
                molarFractionUnit = CompositionUnit;
                massFractionUnit = Unit.KilogramsPerKilogram;
            }
            else
            {
                molarFractionUnit = Unit.MolesPerMole;
                massFractionUnit = CompositionUnit;
            }

            Unit molarDensityUnit, massDensityUnit;
            if (DensityUnit.Type == UnitType.MolarDensity)
            {
                molarDensityUnit = DensityUnit;
                massDensityUnit = Unit.KilogramsPerCubicMetre;
            }
            else
            {
                molarDensityUnit = Unit.MolesPerCubicMetre;
                massDensityUnit = DensityUnit;
            }
            for (int i = 0; i < 4; i++)
            {
                var ph = new PhaseAmountRow(names[i], molarFractions[i], massFractions[i], Unit.Convert(molarDensities[i], Unit.KilomolesPerCubicMetre, molarDensityUnit), Unit.Convert(massDensities[i], Unit.GramsPerCubicMetre, massDensityUnit), molarFractionUnit, massFractionUnit, molarDensityUnit, massDensityUnit, CompositionUnit, DensityUnit);
                // Only phases with positive density are added, so the table can have fewer than
                // four rows.
                if (molarDensities[i] > 0)
                {
                    Items.Add(ph);
                }
            }
        }

        /// <summary>
        /// Updates the displayed units of all table cells and column headers
        /// </summary>
        public void UpdateUnits(UnitSet newUnits)
        {
            CompositionUnit = newUnits.CompositionUnit;
            DensityUnit = newUnits.DensityUnit;
        }

        /// <summary>
        /// Deletes the contents of the table.
        /// </summary>
        public void Clear()
        {
            Items.Clear();
        }

        /// <summary>
        /// Converts the entire contents of the table to text.
        /// </summary>
        public override string ToString()
        {
            var columns = ColumnNames;

            string result = string.Join("\t", columns);
            foreach (PhaseAmountRow item in Items)
            {
                result += "\n" + item.Phase + "\t" +
                    Validation.FormatDouble(item.Fraction, string.Empty) + "\t" +
                    Validation.FormatDouble(item.Density, string.Empty);
            }
            return result;
        }

        /// <summary>
        /// Converts the entire contents of the table to a string vector.
        /// </summary>
        public string[] ToStringVector()
        {
            // Row-major layout with three cells per row: row i starts at i * 3, so row 2 starts at
            // 6.
            var result = new string[RowCount * ColumnCount];
            for (int i = 0; i < RowCount; i++)
            {
                int j = i * ColumnCount;
                var item = Items[i];
                result[j] = item.Phase;
                result[j + 1] = Validation.FormatDouble(item.Fraction, "-");
                result[j + 2] = Validation.FormatDouble(item.Density, "-");
            }
            return result;
        }
    }
}
