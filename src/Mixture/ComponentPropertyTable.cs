/*
 * Holds the per-component property grid for the current mixture. Populate captures the component
 * names and count and rebuilds Items with one ComponentPropertyRow per property; each row reads
 * its values, preferring user overrides, when it is constructed. ToString and ToStringVector
 * export the grid as Property and Unit columns followed by one column per component.
 * TryUpdateFromString reads text of that same layout back, matching components and properties by
 * name without regard to case. Parsed values are written into the rows only after the whole input
 * has passed validation, so a rejected input leaves every row unchanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

using ThermoFAST.Dll;
using ThermoFAST.Message;
using ThermoFAST.PostProcessing;
using ThermoFAST.Units;
using ThermoFAST.Physical;

namespace ThermoFAST.Mixture
{
    /// <summary>
    /// A collection of mixture component property values.
    /// </summary>
    public class ComponentPropertyTable
    {
        private readonly TFCalculator calculator;

        /// <summary>
        /// Captured by Populate, or by TryUpdateFromString when still unset, and used both for the
        /// column headers and for the width given by ColumnCount.
        /// </summary>
        private string[] componentNames;
        private int nComps;

        /// <summary>
        /// Collection of component property values.
        /// </summary>
        public ObservableCollection<ComponentPropertyRow> Items { get; } = new ObservableCollection<ComponentPropertyRow>();

        /// <summary>
        /// The property names for the columns in the table.
        /// </summary>
        public string[] ColumnNames
        {
            get
            {
                var columnNames = new string[ColumnCount];

                columnNames[0] = "Property";
                columnNames[1] = "Unit";

                for (int i = 0; i < nComps; i++)
                {
                    columnNames[i + 2] = componentNames[i];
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
        public int ColumnCount => 2 + nComps;

        /// <summary>
        /// Constructor for <see cref="ComponentPropertyTable" />.
        /// </summary>
        /// <param name="calculator"></param>
        public ComponentPropertyTable(TFCalculator calculator)
        {
            this.calculator = calculator;
        }

        /// <summary>
        /// Fills the table with component property values.
        /// </summary>
        public void Populate()
        {
            nComps = calculator.UserMixture.Count;
            componentNames = calculator.UserMixture.ComponentNames.ToArray();

            Items.Clear();

            // Each row looks up its name from the engine and fills its values in its own
            // constructor. Rows appear in the order listed here, which places indices 15 and 16
            // after 18 to 25; the table has 24 rows.
            Items.Add(new ComponentPropertyRow(calculator,                         1,          Unit.Kelvin)); // Critical Temperature
            Items.Add(new ComponentPropertyRow(calculator,                         2,     Unit.Megapascals)); // Critical Pressure
            Items.Add(new ComponentPropertyRow(calculator,                         3,   Unit.MolesPerCubicMetre)); // Critical Molar Density
            Items.Add(new ComponentPropertyRow(calculator,                         4, Unit.DimensionlessOne)); // Critical Compressibility Factor
            Items.Add(new ComponentPropertyRow(calculator,                         5,   Unit.KilogramsPerMole)); // Molar Mass
            Items.Add(new ComponentPropertyRow(calculator,                         6, Unit.DimensionlessOne)); // Acentric Factor
            Items.Add(new ComponentPropertyRow(calculator,                         7,          Unit.Kelvin)); // Triple Point Temperature
            Items.Add(new ComponentPropertyRow(calculator,                         8,     Unit.Megapascals)); // Triple Point Pressure
            Items.Add(new ComponentPropertyRow(calculator,                         9,          Unit.Kelvin)); // Normal Boiling Temperature
            Items.Add(new ComponentPropertyRow(calculator,                        10,          Unit.Kelvin)); // Normal Melting Temperature
            Items.Add(new ComponentPropertyRow(calculator,                        11,  Unit.KilojoulesPerMole)); // Enthalpy of Formation
            Items.Add(new ComponentPropertyRow(calculator,                        12,      Unit.JoulesPerMole)); // Absolute Entropy of Formation
            Items.Add(new ComponentPropertyRow(calculator,                        13, Unit.JoulesPerMolePerKelvin)); // Specific Entropy of Formation
            Items.Add(new ComponentPropertyRow(calculator,                        14, Unit.CubicMetresPerMole     )); // Liquid Molar Volume
            Items.Add(new ComponentPropertyRow(calculator,                        18,          Unit.Kelvin)); // Hydrate Temperature 1
            Items.Add(new ComponentPropertyRow(calculator,                        19,      Unit.JoulesPerMole)); // Enthalpy of Dissociation 1
            Items.Add(new ComponentPropertyRow(calculator,                        20,          Unit.Kelvin)); // Hydrate Temperature 2
            Items.Add(new ComponentPropertyRow(calculator,                        21,      Unit.JoulesPerMole)); // Enthalpy of Dissociation 2
            Items.Add(new ComponentPropertyRow(calculator,                        22,          Unit.Kelvin)); // Hydrate Temperature 3
            Items.Add(new ComponentPropertyRow(calculator,                        23,      Unit.JoulesPerMole)); // Enthalpy of Dissociation 3
            Items.Add(new ComponentPropertyRow(calculator,                        24,          Unit.Kelvin)); // Hydrate Temperature 4
            Items.Add(new ComponentPropertyRow(calculator,                        25,      Unit.JoulesPerMole)); // Enthalpy of Dissociation 4
            Items.Add(new ComponentPropertyRow(calculator,                        15,          Unit.Kelvin)); // Liquid-Phase Freezing Temperature
            Items.Add(new ComponentPropertyRow(calculator,                        16,     Unit.Nanometres)); // Kihara Hard-Core Radius
        }

        /// <summary>
        /// Clears the data in the table.
        /// </summary>
        public void Clear()
        {
            Items.Clear();
        }

        public override string ToString()
        {
            string text = string.Join("\t", ColumnNames);

            foreach (var row in Items)
            {
                // Writes the same Property, Unit and component layout that TryUpdateFromString
                // accepts, with row names equal to PropertyName.
                text += $"\n{row.PropertyName}\t{row.UnitShortName}";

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
            var results = new string[RowCount * ColumnCount];

            for (int i = 0; i < RowCount; i++)
            {
                // Cells are laid out row-major: row i starts at i * ColumnCount with the name and
                // unit short name, then one value per component. For three components ColumnCount
                // is 5, so row 2 occupies indices 10 to 14.
                int n = i * ColumnCount;

                var row             = Items[i];
                results[n]          = row.PropertyName;
                results[n + 1]      = row.UnitShortName;

                for (int j = 0; j < row.Values.Length; j++)
                {
                    // This passes "-" to Validation.FormatDouble; TryUpdateFromString reads a bare
                    // "-" back as NaN.
                    results[n + j + 2] = Validation.FormatDouble(row.Values[j], "-");
                }
            }

            return results;
        }

        /// <summary>
        /// Updates the current data with new data from a string input.
        /// </summary>
        /// <param name="data"></param>
        public bool TryUpdateFromString(
            string data,
            out string errorMessage)
        {
            // The out parameter must be assigned on every path; it stays null only when true is
            // returned.
            errorMessage = null;

            if (string.IsNullOrWhiteSpace(data))
            {
                errorMessage = "Clipboard is empty.";
                return false;
            }

            // Any line-ending style is accepted and empty lines are dropped, but a line of only
            // spaces survives and then fails the column-count check.
            var lines = data.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);

            // The first line is the header, so at least one data line is needed.
            if (lines.Length < 2)
            {
                errorMessage = "Clipboard data does not contain any component property values.";
                return false;
            }

            // If Populate has not run, the names and count come from the mixture so the header can
            // still be checked. Items would then be empty, and any data row is reported as not
            // recognized.
            if (componentNames == null || componentNames.Length == 0)
            {
                componentNames = calculator.UserMixture.ComponentNames.ToArray();
                nComps = componentNames.Length;
            }

            var headerFields = lines[0].Split('\t');
            // The header must have exactly 2 + nComps fields; the first two are not inspected.
            if (headerFields.Length != ColumnCount)
            {
                errorMessage = "Clipboard data has an unexpected number of columns.";
                return false;
            }

            // componentIndices maps clipboard column order to mixture order, and componentFound
            // rejects a component named twice. For a mixture A, B, C and header columns C, A, B,
            // the map becomes 2, 0, 1.
            var componentIndices = new int[nComps];
            var componentFound = new bool[nComps];

            for (int i = 0; i < nComps; i++)
            {
                var headerName = headerFields[i + 2].Trim();

                if (string.IsNullOrEmpty(headerName))
                {
                    errorMessage = "Clipboard data is missing component column headers.";
                    return false;
                }

                var componentIndex = Array.FindIndex(
                    componentNames,
                    name => string.Equals(name, headerName, StringComparison.OrdinalIgnoreCase));

                if (componentIndex < 0)
                {
                    errorMessage = $"Component \"{headerName}\" is not part of the current mixture.";
                    return false;
                }

                if (componentFound[componentIndex])
                {
                    errorMessage = $"Component \"{headerName}\" appears multiple times in the clipboard data.";
                    return false;
                }

                componentFound[componentIndex] = true;
                componentIndices[i] = componentIndex;
            }

            // Row lookup ignores case; ToDictionary throws if two rows share a name when case is
            // ignored.
            var rowsByPropertyName = Items.ToDictionary(
                row => row.PropertyName,
                StringComparer.OrdinalIgnoreCase);

            // Keyed by PropertyIndex and kept separate from Items so that nothing is written until
            // every line has been validated.
            var parsedRows = new Dictionary<int, double[]>();

            for (int i = 1; i < lines.Length; i++)
            {
                var fields = lines[i].Split('\t');
                if (fields.Length != ColumnCount)
                {
                    errorMessage = "Clipboard data has an unexpected number of columns.";
                    return false;
                }

                // The unit field at index 1 is not read, so it may hold any text.
                var propertyName = fields[0].Trim();
                if (!rowsByPropertyName.TryGetValue(propertyName, out var row))
                {
                    errorMessage = $"Property \"{propertyName}\" is not recognized.";
                    return false;
                }

                if (parsedRows.ContainsKey(row.PropertyIndex))
                {
                    errorMessage = $"Property \"{propertyName}\" appears multiple times in the clipboard data.";
                    return false;
                }

                var values = new double[nComps];
                for (int j = 0; j < nComps; j++)
                {
                    var valueText = fields[j + 2].Trim();
                    double value;

                    // An empty cell or a lone "-" becomes NaN. Anything else must parse as a
                    // number in the invariant culture, so a value with a decimal comma such as 1,5
                    // fails.
                    if (string.IsNullOrEmpty(valueText) || valueText == "-")
                    {
                        value = double.NaN;
                    }
                    else if (!double.TryParse(valueText, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    {
                        errorMessage = $"Value \"{valueText}\" for property \"{propertyName}\" and component \"{headerFields[j + 2]}\" could not be parsed.";
                        return false;
                    }

                    // Values are stored in mixture order: with the map 2, 0, 1, a line reading 1,
                    // 2, 3 becomes 2, 3, 1.
                    values[componentIndices[j]] = value;
                }

                parsedRows[row.PropertyIndex] = values;
            }

            // Unknown and repeated names were already rejected, so equal counts mean every row
            // appears exactly once.
            if (parsedRows.Count != Items.Count)
            {
                errorMessage = "Clipboard data did not include all component property rows.";
                return false;
            }

            // Only Values is overwritten; OriginalValues keeps what each row read when it was
            // built.
            foreach (var row in Items)
            {
                var values = parsedRows[row.PropertyIndex];

                for (int i = 0; i < nComps; i++)
                {
                    row.Values[i] = values[i];
                }
            }

            return true;
        }
    }
}
