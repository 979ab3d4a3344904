/*
 * Builds the flash results grid. Populate reads the phase count and phase names from the
 * calculator, rebuilds Items with one PropertyRow per reported property, and then fills each row's
 * Values from the engine: slot 0 holds the overall mixture and slots 1 to nPhases hold the phases.
 * ColumnNames, ColumnCount, ToString and ToStringVector all take their shape from the nPhases and
 * phaseNames captured by the last Populate, so they keep reflecting that calculation until
 * Populate runs again. ToString produces tab-separated text with a header line, while
 * ToStringVector produces a flat row-major array of cells.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using ThermoFAST.Dll;
using ThermoFAST.Physical;

namespace ThermoFAST.Flash
{
    /// <summary>
    /// Represents the table displayed in Results explorer which displays all mixture and phase properties after a calculation is run.
    /// </summary>
    public class PropertyTable
    {
        private readonly TFCalculator calculator;

        /// <summary>
        /// Set only by Populate. Until then nPhases is 0 and phaseNames is null, which ColumnNames
        /// tolerates because its phase loop does not run.
        /// </summary>
        private string[] phaseNames;
        private int nPhases;

        /// <summary>
        /// Collection of all displayed properties.
        /// </summary>
        public ObservableCollection<PropertyRow> Items { get; } = new ObservableCollection<PropertyRow>();

        /// <summary>
        /// The property names for the columns in the table.
        /// </summary>
        public string[] ColumnNames
        {
            get
            {
                // There are two fixed columns plus one per phase; for example, three phases give
                // Property, Overall and the three phase names.
                var columnNames = new string[ColumnCount];

                columnNames[0] = "Property";
                columnNames[1] = "Overall";

                for(int i=0; i < nPhases; i++)
                {
                    columnNames[i + 2] = phaseNames[i];
                }

                return columnNames;
            }
        }

        /// <summary>
        /// The total number of rows in the table.
        /// </summary>
        public int RowCount => Items.Count;

        /// <summary>
        /// The total number of columns in the table.
        /// </summary>
        public int ColumnCount => 2 + nPhases;

        /// <summary>
        /// Constructor for <see cref="PropertyTable" />.
        /// </summary>
        /// <param name="calculator"></param>
        public PropertyTable(TFCalculator calculator)
        {
            this.calculator = calculator;
        }

        /// <summary>
        /// Fills the table with all properties results data.
        /// </summary>
        public void Populate()
        {
            nPhases = calculator.FlashCalculator.PhaseCount;
            phaseNames = new string[nPhases];

            // Phases are numbered from 1 in the engine, so array slot i holds the name of phase i
            // + 1.
            for (int i = 0; i < nPhases; i++)
            {
                int phaseIndex = i + 1;
                phaseNames[i] = Wrapper.GetPhaseString(Id.PhaseName, phaseIndex);
            }

            // Clearing first stops repeated calls from appending a second set of rows.
            Items.Clear();

            // Each row starts in the unit given here, which the PropertyRow constructor turns into
            // its intensive form for the user's basis; conversion to the user's chosen units is
            // left to PropertyRow.UpdateUnits.
            Items.Add(new PropertyRow(calculator, (int)PhaseProperty.Pressure, Unit.Megapascals, nPhases)); // pressures
            Items.Add(new PropertyRow(calculator, (int)PhaseProperty.Temperature, Unit.Kelvin, nPhases)); // temperatures

            // Exactly one density row is shown, molar or mass, depending on the type of the user's
            // density unit.
            if (calculator.UserUnits.DensityUnit.Type == UnitType.MolarDensity)
            {
                Items.Add(new PropertyRow(calculator, (int)PhaseProperty.PhaseMolarDensity, Unit.MolesPerCubicMetre   , nPhases)); // densitiesm
            }
            else
            {
                Items.Add(new PropertyRow(calculator, (int)PhaseProperty.PhaseMassDensity, Unit.KilogramsPerCubicMetre, nPhases)); // densitiesv
            }

            Items.Add(new PropertyRow(calculator,  3, Unit.KilogramsPerMole   , nPhases)); // molarMasses
            Items.Add(new PropertyRow(calculator, (int)PhaseProperty.Entropy, Unit.JoulesPerKelvin    , nPhases)); // entropys
            Items.Add(new PropertyRow(calculator, (int)PhaseProperty.Enthalpy, Unit.Joules             , nPhases)); // enthalpys
            Items.Add(new PropertyRow(calculator, (int)PhaseProperty.InternalEnergy, Unit.Joules             , nPhases)); // internalEnergys
            Items.Add(new PropertyRow(calculator, 12, Unit.Joules             , nPhases)); // gibbsEnergys
            Items.Add(new PropertyRow(calculator, 13, Unit.Joules             , nPhases)); // helmholtzEnergys
            Items.Add(new PropertyRow(calculator, 15, Unit.JoulesPerKelvin    , nPhases)); // isobaricHeatCapacitys
            Items.Add(new PropertyRow(calculator, 16, Unit.JoulesPerKelvin    , nPhases)); // isochoricHeatCapacitys
            Items.Add(new PropertyRow(calculator, 14, Unit.DimensionlessOne   , nPhases)); // compressibilityFactors
            Items.Add(new PropertyRow(calculator, 17, Unit.MetresPerSecond    , nPhases)); // speedsOfSound

            Items.Add(new PropertyRow(calculator, 18, Unit.KelvinPerMegapascal     , nPhases)); // isobaricJouleThomsons
            Items.Add(new PropertyRow(calculator, 19, Unit.CubicMetres        , nPhases)); // volumes

            Items.Add(new PropertyRow(calculator, 20, Unit.DimensionlessOne        , nPhases)); // viscosityBasisSinglePhase

            Items.Add(new PropertyRow(calculator, 24, Unit.ReciprocalMegapascals     , nPhases)); // isothermalCompressibilitys
            Items.Add(new PropertyRow(calculator, 25, Unit.DimensionlessOne        , nPhases)); // isobaricThermalExpansivitys
            Items.Add(new PropertyRow(calculator, 26, Unit.Kilojoules                , nPhases)); // excessHs
            Items.Add(new PropertyRow(calculator, 27, Unit.Kilojoules                , nPhases)); // departureHs
            Items.Add(new PropertyRow(calculator, 28, Unit.MegajoulesPerCubicMetre, nPhases)); // exergys

            Items.Add(new PropertyRow(calculator, 29, Unit.PascalSeconds             , nPhases)); // Viscosities
            Items.Add(new PropertyRow(calculator, 30, Unit.WattsPerMetrePerKelvin    , nPhases)); // ThermalConductivities

            Items.Add(new PropertyRow(calculator, 34, Unit.Megapascals, nPhases)); // vapourPressures
            Items.Add(new PropertyRow(calculator, 35, Unit.DimensionlessOne, nPhases)); // kValues
            Items.Add(new PropertyRow(calculator, 36, Unit.DimensionlessOne, nPhases)); // Weights

            // This row is added only when the mixture has exactly two components.
            if (calculator.UserMixture.Count == 2)
            {
                Items.Add(new PropertyRow(calculator, 33, Unit.DimensionlessOne, nPhases)); // azeotropes
            }

            // Three extra rows appear only when the mixture contains hydrogen, so the table holds
            // between 26 and 30 rows.
            if (calculator.UserMixture.ContainsHydrogen)
            {
                Items.Add(new PropertyRow(calculator, 37, Unit.DimensionlessOne, nPhases)); // orthoHydrogenFractions
                Items.Add(new PropertyRow(calculator, 38, Unit.DimensionlessOne, nPhases)); // orthoHydrogenInitials
                Items.Add(new PropertyRow(calculator, 39, Unit.DimensionlessOne, nPhases)); // orthoHydrogenEquilibriums
            }

            // Each row's Values has nPhases + 1 slots from its constructor. Index 0 asks the
            // engine for the overall value and indices 1 to nPhases for each phase, matching the
            // phase numbering used for the names above, all in the user's basis.
            foreach (var item in Items)
            {
                for (int i = 0; i < nPhases + 1; i++)
                {
                    item.Values[i] = Wrapper.GetPhaseProperty(item.PropertyIndex, i, calculator.UserUnits.Basis.Id);
                }
            }
        }

        /// <summary>
        /// Clears the data in the table.
        /// </summary>
        public void Clear()
        {
            // Only the rows are removed; nPhases and phaseNames keep their last values, so
            // ColumnNames still lists the earlier phases.
            Items.Clear();
        }

        public override string ToString()
        {
            // Each row adds its name with unit followed by nPhases + 1 values, the same count as
            // the header's columns.
            string text = string.Join("\t", ColumnNames);

            foreach (PropertyRow row in Items)
            {
                text += $"\n{row.NameWithUnit}";

                for (int j = 0; j < row.Values.Length; j++)
                {
                    text += "\t" + Validation.FormatDouble(row.Values[j]);
                }
            }

            return text;
        }

        /// <summary>
        /// Converts the table into a 1xn vector of the table texts, including headers.
        /// </summary>
        /// <returns></returns>
        public string[] ToStringVector()
        {
            // Cells are laid out row by row: row i begins at i * ColumnCount with the name,
            // followed by the overall and phase values. For example, with two phases ColumnCount
            // is 4 and row 1 fills indices 4 to 7. Column names are not included in the array.
            var results = new string[RowCount * ColumnCount];

            for (int i = 0; i < RowCount; i++)
            {
                int n = i * ColumnCount;

                PropertyRow row = Items[i];
                results[n] = row.NameWithUnit;

                for (int j = 0; j < row.Values.Length; j++)
                {
                    // This passes "-" to Validation.FormatDouble, whereas ToString uses its
                    // default form.
                    results[n + j + 1] = Validation.FormatDouble(row.Values[j], "-");
                }
            }

            return results;
        }
    }
}
