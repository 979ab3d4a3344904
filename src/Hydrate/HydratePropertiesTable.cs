using System.Collections.ObjectModel;

using ThermoFAST.Dll;
using ThermoFAST.PostProcessing;
using ThermoFAST.Units;

namespace ThermoFAST.Hydrate
{
    /// <summary>
    /// A collection of hydrate model properties.
    /// </summary>
    public class HydratePropertiesTable
    {
        private readonly TFCalculator calculator;

        /// <summary>
        /// Collection of components and hydrate properties.
        /// </summary>
        public ObservableCollection<HydratePropertiesRow> Items { get; } =
            new ObservableCollection<HydratePropertiesRow>();

        /// <summary>
        /// The total number of rows in the table.
        /// </summary>
        public int RowCount => Items.Count;

        /// <summary>
        /// The total number of columns in the table.
        /// </summary>
        public int ColumnCount { get; } = 4;

        /// <summary>
        /// An array of column names for the hydrate property table.
        /// </summary>
        public string[] ColumnNames { get; } = { "Hydrate Former", "Hydration Number", "Small Cage Occupancy", "Large Cage Occupancy" };

        /// <summary>
        /// Constructor of <see cref="HydratePropertiesTable"/>.
        /// </summary>
        /// <param name="calculator"></param>
        public HydratePropertiesTable(TFCalculator calculator)
        {
            this.calculator = calculator;
        }

        /// <summary>
        /// Populate the table with hydrate model properties.
        /// </summary>
        /// <param name="OUTARR"></param>
        public void Populate(double[] OUTARR)
        {
            // OUTARR must hold at least index + 3N entries; otherwise indexing throws.
            int N = calculator.UserMixture.Count;

            // Skips two leading entries and four blocks of 3N + 3. For N = 3 the start is 50:
            // hydration numbers at 50–52, small-cage occupancies at 53–55, large-cage at 56–58.
            int index = 2 + 4 * (3 * N + 3);

            // Rows are appended without clearing, so Clear must run first or earlier rows remain.
            for (int i = 0; i < N; i++)
            {
                double hydrationNumber = OUTARR[index + i];
                double occS = OUTARR[index + N + i];
                double occL = OUTARR[index + 2 * N + i];

                // A component is listed only if one occupancy is positive; NaN fails both tests.
                // Row i may therefore not be component i.
                if (occS > 0 || occL > 0)
                    Items.Add(new HydratePropertiesRow(calculator.UserMixture.Items[i].Name, hydrationNumber, occS, occL));
            }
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
            // Must stay in step with ColumnNames and with the four fields written per row.
            string text = $"Hydrate Former\tHydration Number\tSmall Cage Occupancy\tLarge Cage Occupancy";

            foreach (var row in Items)
            {
                text +=
                    $"\n{row.Component}\t{Validation.FormatDouble(row.HydrationNumber)}" +
                    $"\t{Validation.FormatDouble(row.SmallCageOccupancy)}\t{Validation.FormatDouble(row.LargeCageOccupancy)}";
            }

            return text;
        }

        /// <summary>
        /// Converts the table into a 1xn vector of the table texts, including headers.
        /// </summary>
        /// <returns></returns>
        public string[] ToStringVector()
        {
            // Row-major, four cells per row and no header row; row 2 starts at index 8.
            var results = new string[RowCount * ColumnCount];

            for (int i = 0; i < RowCount; i++)
            {
                int n = i * ColumnCount;

                var row = Items[i];
                results[n] = row.Component;
                results[n + 1] = Validation.FormatDouble(row.HydrationNumber, "-");
                results[n + 2] = Validation.FormatDouble(row.SmallCageOccupancy, "-");
                results[n + 3] = Validation.FormatDouble(row.LargeCageOccupancy, "-");
            }

            return results;
        }
    }
}
