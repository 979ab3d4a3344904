/*
 * Holds a grid of component property rows with three label columns (property, symbol and unit) and
 * one value column for each component. Populate reads the component count and names from the user
 * mixture, then builds one ComponentPropertyRow for each requested property index. ToString and
 * ToStringVector export the grid as tab-separated text and as a flat row-major array.
 * TryUpdateFromString reads that text back. It matches component columns to the mixture by name in
 * any order and matches rows by property name, and it checks the whole input before writing any
 * value. On the first problem it returns false with a message.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Enums = ThermoFAST.Enum;
using Message = ThermoFAST.Message;
using Mixture = ThermoFAST.Mixture;
using PureFluid = ThermoFAST.PureFluid;
using Serialization = ThermoFAST.Serialization;
using Unit = ThermoFAST.Physical.Unit;
using System.Collections.ObjectModel;

namespace ThermoFAST.ComponentAttributes
{
    public class ComponentPropertyTable
    {
        private readonly TFCalculator calculator;
        private string[] componentNames;
        /// <summary>
        /// This stays zero until Populate or TryUpdateFromString sets it, so ColumnCount is 3 and
        /// ColumnNames has only the label columns before then.
        /// </summary>
        private int nComps;

        public string[] ColumnNames
        {
            get
            {
                // With components A and B the result is Property, Symbol, Unit, A, B, which is 5
                // columns.
                string[] columnNames = new string[ColumnCount];
                columnNames[0] = "Property";
                columnNames[1] = "Symbol";
                columnNames[2] = "Unit";
                for (int i = 0; i < nComps; i++)
                {
                    columnNames[3 + i] = componentNames[i];
                }
                return columnNames;
            }
        }
        public ObservableCollection<ComponentPropertyRow> Items { get; } = new NativeObservableCollection<ComponentPropertyRow>();
        public int RowCount { get => Items.Count; }
        public int ColumnCount { get => 3 + nComps; }

        public ComponentPropertyTable(TFCalculator calculator)
        {
            this.calculator = calculator;
        }

        public void Populate(List<(int propertyIndex, Unit unit)> propertyIndices)
        {
            // The count and names are refreshed before the rows are rebuilt, so ColumnNames and
            // ColumnCount match the new rows.
            nComps = calculator.UserMixture.Count;
            componentNames = calculator.UserMixture.ComponentNames.ToArray();

            Items.Clear();
            foreach ((int index, Unit unit) in propertyIndices)
            {
                Items.Add(new ComponentPropertyRow(calculator, index, unit));
            }
        }

        public void Clear()
        {
            Items.Clear();
        }

        public override string ToString()
        {
            string table = string.Join("\t", ColumnNames);
            foreach (ComponentPropertyRow row in Items)
            {
                table += $"\n{row.PropertyName}\t{row.SymbolText}\t{row.UnitShortName}";
                for (int i = 0; i < row.Values.Length; i++)
                {
                    // Here values use the formatter's default, while ToStringVector passes "-".
                    // TryUpdateFromString reads "-" back as NaN.
                    table += $"\t{Validation.FormatDouble(row.Values[i])}";
                }
            }
            return table;
        }

        public string[] ToStringVector()
        {
            // The array is row-major: the cell in row i and column c is at i * ColumnCount + c, so
            // row 2 of a 5-column grid starts at index 10.
            string[] values = new string[RowCount * ColumnCount];
            for (int i = 0; i < RowCount; i++)
            {
                int k = i * ColumnCount;
                ComponentPropertyRow row = Items[i];
                values[k] = row.PropertyName;
                values[k + 1] = row.SymbolText;
                values[k + 2] = row.UnitShortName;
                for (int j = 0; j < row.Values.Length; j++)
                {
                    values[k + j + 3] = Validation.FormatDouble(row.Values[j], "-");
                }
            }
            return values;
        }

        public bool TryUpdateFromString(string data, out string errorMessage)
        {
            errorMessage = null;
            if (string.IsNullOrWhiteSpace(data))
            {
                errorMessage = "Clipboard is empty.";
                return false;
            }

            // Any line-break style is accepted, and blank lines are dropped before the row count
            // is checked.
            string[] rows = data.Split(new[] { "\r\n", "\n", "\r" }, System.StringSplitOptions.RemoveEmptyEntries);
            // A header line and at least one data line are required.
            if (rows.Length < 2)
            {
                errorMessage = "Clipboard data does not contain any component property values.";
                return false;
            }

            // The names are loaded here when Populate has not run yet, so the header can still be
            // checked against the mixture.
            if (componentNames == null || componentNames.Length == 0)
            {
                componentNames = calculator.UserMixture.ComponentNames.ToArray();
                nComps = componentNames.Length;
            }

            string[] header = rows[0].Split('\t');
            // Only the header's column count is checked here; the text of the first three header
            // cells is not read.
            if (header.Length != ColumnCount)
            {
                errorMessage = "Clipboard data has an unexpected number of columns.";
                return false;
            }

            // targetIndices maps each clipboard component column to its position in the mixture.
            // For example, header columns B, A against mixture order A, B give [1, 0], so pasted
            // columns can be in any order.
            int[] targetIndices = new int[nComps];
            bool[] used = new bool[nComps];
            for (int i = 0; i < nComps; i++)
            {
                string headerName = header[i + 3].Trim();
                if (string.IsNullOrEmpty(headerName))
                {
                    errorMessage = "Clipboard data is missing component column headers.";
                    return false;
                }

                // Names are compared without regard to case, so "water" matches "Water".
                int targetIndex = System.Array.FindIndex(componentNames,
                    name => string.Equals(name, headerName, System.StringComparison.OrdinalIgnoreCase));
                if (targetIndex < 0)
                {
                    errorMessage = $"Component \"{headerName}\" is not part of the current mixture.";
                    return false;
                }
                if (used[targetIndex])
                {
                    errorMessage = $"Component \"{headerName}\" appears multiple times in the clipboard data.";
                    return false;
                }
                used[targetIndex] = true;
                targetIndices[i] = targetIndex;
            }

            // Rows are found by property name without regard to case; two rows whose names differ
            // only by case would make ToDictionary throw.
            Dictionary<string, ComponentPropertyRow> rowsByName = Items.ToDictionary(row => row.PropertyName, System.StringComparer.OrdinalIgnoreCase);
            Dictionary<int, double[]> parsedRows = new Dictionary<int, double[]>();
            for (int rowIndex = 1; rowIndex < rows.Length; rowIndex++)
            {
                string[] cells = rows[rowIndex].Split('\t');
                if (cells.Length != ColumnCount)
                {
                    errorMessage = "Clipboard data has an unexpected number of columns.";
                    return false;
                }

                string propertyName = cells[0].Trim();
                if (!rowsByName.TryGetValue(propertyName, out ComponentPropertyRow row))
                {
                    errorMessage = $"Property \"{propertyName}\" is not recognized.";
                    return false;
                }
                // Duplicates are detected by property index, not by the text as pasted, so two
                // spellings of the same row are also rejected.
                if (parsedRows.ContainsKey(row.PropertyIndex))
                {
                    errorMessage = $"Property \"{propertyName}\" appears multiple times in the clipboard data.";
                    return false;
                }

                double[] values = new double[nComps];
                for (int i = 0; i < nComps; i++)
                {
                    string cell = cells[i + 3].Trim();
                    double value;
                    // A blank cell, a hyphen or an en dash becomes NaN instead of an error.
                    if (string.IsNullOrEmpty(cell) || cell == "-" || cell == "–")
                    {
                        value = double.NaN;
                    }
                    else if (!double.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    {
                        errorMessage = $"Value \"{cell}\" for property \"{propertyName}\" and component \"{header[i + 3]}\" could not be parsed.";
                        return false;
                    }
                    values[targetIndices[i]] = value;
                }
                parsedRows[row.PropertyIndex] = values;
            }

            // Unknown and duplicate rows were already rejected, so an equal count means every row
            // is present exactly once.
            if (parsedRows.Count != Items.Count)
            {
                errorMessage = "Clipboard data did not include all component property rows.";
                return false;
            }

            // Values are written only after the whole input has passed its checks, so a failed
            // paste leaves every row unchanged.
            foreach (ComponentPropertyRow row in Items)
            {
                double[] values = parsedRows[row.PropertyIndex];
                for (int i = 0; i < nComps; i++)
                {
                    row.Values[i] = values[i];
                }
            }
            return true;
        }
    }
}
