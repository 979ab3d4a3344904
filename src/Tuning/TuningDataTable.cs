/*
 * Base class for tuning datasets. It keeps TuningData rows in an observable Items collection plus
 * an ItemsAsync list for background work, and holds every stored value in the table's current
 * pressure, temperature and composition units. Assigning a unit property converts the existing
 * rows from the old unit to the new one. FormatDataset builds the tab-separated text used by
 * subclass ToString and by SaveDataset. LoadDataset reads that format back, checks the units named
 * in the header, converts each row into the current units, and only then replaces Items.
 * RefreshItemsAsync fills ItemsAsync with row copies for background calculations, and RefreshItems
 * puts those rows back into Items.
 */
namespace ThermoFAST.Tuning
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.ComponentModel;
    using Message;
    using Physical;

    public abstract class TuningDataTable
    {
        /// <summary>
        /// Supplies the user unit headers, the molar masses of the selected components and the
        /// message queue used for load errors.
        /// </summary>
        protected readonly TFCalculator calculator;

        /// <summary>
        /// Subclasses turn pasted tab-separated text into rows, replacing the current contents.
        /// </summary>
        public abstract void PopulateFromString(string data);

        public Unit PressureUnit
        {
            get => _pressureUnit;
            set
            {
                // Rows are converted only on a real change. The first assignment in the
                // constructor meets an empty Items collection, so it only records the unit.
                if (value != _pressureUnit)
                {
                    // The static flag is shared by every TuningData; it is set before the writes
                    // and cleared after them.
                    TuningData.UnitsUpdating = true;
                    foreach (TuningData item in Items)
                    {
                        // NaN marks a missing value and is left untouched.
                        if (!double.IsNaN(item.Pressure))
                            item.Pressure = Unit.Convert(item.Pressure, _pressureUnit, value);
                    }
                    TuningData.UnitsUpdating = false;
                    _pressureUnit = value;
                }
            }
        }
        public Unit TemperatureUnit
        {
            get => _temperatureUnit;
            set
            {
                if (value != _temperatureUnit)
                {
                    // Both the measured and the calculated temperature move to the new unit. Here
                    // the flag is toggled per row rather than around the whole loop.
                    foreach (TuningData item in Items)
                    {
                        TuningData.UnitsUpdating = true;
                        if (!double.IsNaN(item.Temperature))
                            item.Temperature = Unit.Convert(item.Temperature, _temperatureUnit, value);
                        if (!double.IsNaN(item.CalculatedTemperature))
                            item.CalculatedTemperature = Unit.Convert(item.CalculatedTemperature, _temperatureUnit, value);
                        TuningData.UnitsUpdating = false;
                    }
                    _temperatureUnit = value;
                }
            }
        }
        public Unit CompositionUnit
        {
            get => _compositionUnit;
            set
            {
                // Values are converted only when the basis type changes, for example from a molar
                // to a mass fraction; a change of unit within the same type only stores the new
                // unit. The null check lets the first assignment just record the unit.
                if (_compositionUnit != null && value.Type != _compositionUnit.Type)
                {
                    var molarMasses = calculator.TuningCalculator.GetSelectedMolarMasses();
                    foreach (TuningData item in Items)
                    {
                        TuningData.UnitsUpdating = true;
                        // Each pair is converted together because changing basis needs both
                        // fractions and the molar masses. A pair with either side NaN is left as
                        // it was.
                        if (!double.IsNaN(item.LiquidComposition1) && !double.IsNaN(item.LiquidComposition2))
                        {
                            var convertedLiquid = Unit.ConvertComposition(new[] { item.LiquidComposition1, item.LiquidComposition2 }, molarMasses, _compositionUnit.Type, value.Type);
                            item.LiquidComposition1 = convertedLiquid[0];
                            item.LiquidComposition2 = convertedLiquid[1];
                        }
                        if (!double.IsNaN(item.VapourComposition1) && !double.IsNaN(item.VapourComposition2))
                        {
                            var convertedVapour = Unit.ConvertComposition(new[] { item.VapourComposition1, item.VapourComposition2 }, molarMasses, _compositionUnit.Type, value.Type);
                            item.VapourComposition1 = convertedVapour[0];
                            item.VapourComposition2 = convertedVapour[1];
                        }
                        if (!double.IsNaN(item.OverallComposition1) && !double.IsNaN(item.OverallComposition2))
                        {
                            var convertedOverall = Unit.ConvertComposition(new[] { item.OverallComposition1, item.OverallComposition2 }, molarMasses, _compositionUnit.Type, value.Type);
                            item.OverallComposition1 = convertedOverall[0];
                            item.OverallComposition2 = convertedOverall[1];
                        }
                        TuningData.UnitsUpdating = false;
                    }
                }
                _compositionUnit = value;
            }
        }
        /// <summary>
        /// Also true when the table has no rows at all.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                foreach (var item in Items)
                {
                    if (!item.IsEmpty) return false;
                }
                return true;
            }
        }
        public ObservableCollection<TuningData> Items { get; } = new NativeObservableCollection<TuningData>();
        /// <summary>
        /// A plain list for background calculations, filled from Items by RefreshItemsAsync and
        /// moved back by RefreshItems.
        /// </summary>
        public List<TuningData> ItemsAsync { get; } = new();

        public TuningDataTable(TFCalculator calculator)
        {
            this.calculator = calculator;
            TemperatureUnit = calculator.UserUnits.TemperatureUnit;
            PressureUnit = calculator.UserUnits.PressureUnit;
            CompositionUnit = calculator.UserUnits.CompositionUnit;
        }
        /// <summary>
        /// Goes through the setters, so existing rows are converted into the new unit set.
        /// </summary>
        public void UpdateUnits(UnitSet unitSet)
        {
            TemperatureUnit = unitSet.TemperatureUnit;
            PressureUnit = unitSet.PressureUnit;
            CompositionUnit = unitSet.CompositionUnit;
        }
        /// <summary>
        /// A count of zero or less adds nothing.
        /// </summary>
        public void Add(int count = 1)
        {
            for (int i = 0; i < count; i++) Items.Add(new TuningData());
        }
		public void Add(TuningData row) => Items.Add(row);
        public void Clear() => Items.Clear();
        /// <summary>
        /// Walks backwards so that RemoveAt does not shift rows that are still to be checked.
        /// </summary>
        public void ClearEmpty()
        {
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                if (Items[i].IsEmpty) Items.RemoveAt(i);
            }
        }
        /// <summary>
        /// The header names come from calculator.UserUnits, and each value goes through
        /// formatValue, which decides how NaN appears. Empty rows are left out. The non-VLE layout
        /// writes only weight, temperature, pressure and the two liquid fractions, five fields per
        /// row.
        /// </summary>
        protected string FormatDataset(bool vle, Func<double, string> formatValue)
        {
            var result = new StringBuilder("Weight\t" + calculator.UserUnits.TemperatureHeader + "\t" + calculator.UserUnits.PressureHeader);
            if (vle)
            {
                result.Append("\t" + calculator.UserUnits.LiquidComposition1Header +
                              "\t" + calculator.UserUnits.LiquidComposition2Header +
                              "\t" + calculator.UserUnits.VapourComposition1Header +
                              "\t" + calculator.UserUnits.VapourComposition2Header +
                              "\t" + calculator.UserUnits.OverallComposition1Header +
                              "\t" + calculator.UserUnits.OverallComposition2Header);
            }
            else
            {
                result.Append("\t" + calculator.UserUnits.Composition1Header + "\t" + calculator.UserUnits.Composition2Header);
            }

            foreach (var row in Items)
            {
                if (row.IsEmpty) continue;
                double[] values = vle
                    ? new[] { row.Weight, row.Temperature, row.Pressure, row.LiquidComposition1, row.LiquidComposition2, row.VapourComposition1, row.VapourComposition2, row.OverallComposition1, row.OverallComposition2 }
                    : new[] { row.Weight, row.Temperature, row.Pressure, row.LiquidComposition1, row.LiquidComposition2 };
                result.Append('\n').Append(string.Join("\t", values.Select(formatValue)));
            }
            return result.ToString();
        }
        protected void SaveDataset(string fileName, bool vle)
        {
            // G17 with the invariant culture writes each double so it parses back to the same
            // value with '.' as separator, matching the parse in LoadDataset. NaN is written as an
            // empty field.
            File.WriteAllText(fileName, FormatDataset(vle, static value => double.IsNaN(value) ? string.Empty : value.ToString("G17", CultureInfo.InvariantCulture)));
        }
        protected void LoadDataset(string fileName, bool vle)
        {
            // A missing file empties the table instead of reporting an error.
            if (!File.Exists(fileName))
            {
                Clear();
                return;
            }

            // Only InvalidDataException is caught and queued as a message. Because rows are
            // gathered in a local list, a rejected file leaves Items unchanged.
            try
            {
                using var reader = new StreamReader(fileName);
                var headerLine = reader.ReadLine();
                if (headerLine is null)
                {
                    Clear();
                    return;
                }

                var headers = headerLine.Split('\t');
                var compositionLabels = vle
                    ? new[] { "Component 1 Liquid Fraction", "Component 2 Liquid Fraction", "Component 1 Vapour Fraction", "Component 2 Vapour Fraction", "Component 1 Overall Fraction", "Component 2 Overall Fraction" }
                    : new[] { "Component 1 Fraction", "Component 2 Fraction" };
                // The header must have 5 columns for SFE or 9 for VLE, with "Weight" first.
                if (headers.Length != 3 + compositionLabels.Length || headers[0].Trim() != "Weight")
                    throw new InvalidDataException("Expected a " + (vle ? "VLE" : "SFE") + " dataset header with explicit units.");
                var temperatureUnit = ReadSavedUnit(headers[1], "Temperature", Unit.TemperatureUnits);
                var pressureUnit = ReadSavedUnit(headers[2], "Pressure", Unit.PressureUnits);
                var compositionUnits = compositionLabels.Select((label, i) => ReadSavedUnit(headers[i + 3], label, Unit.CustomCompositionUnits)).ToArray();
                // Every composition column must name the same unit as the first one.
                if (compositionUnits.Any(unit => unit != compositionUnits[0]))
                    throw new InvalidDataException("All composition columns must specify the same saved unit and basis.");
                var compositionUnit = compositionUnits[0];
                double[] molarMasses = null;
                // Molar masses are needed only when the saved basis differs from the current one,
                // and each must then be finite and positive.
                if (compositionUnit.Type != CompositionUnit.Type)
                {
                    molarMasses = calculator.TuningCalculator.GetSelectedMolarMasses();
                    if (molarMasses.Any(mass => double.IsNaN(mass) || double.IsInfinity(mass) || mass <= 0))
                        throw new InvalidDataException("Select both tuning components with valid molar masses before converting mass/molar fractions.");
                }

                var rows = new List<TuningData>();
                string line;
                var lineNumber = 1;
                while ((line = reader.ReadLine()) is not null)
                {
                    lineNumber++;
                    if (string.IsNullOrWhiteSpace(line)) continue;
                    var parts = line.Split('\t');
                    if (parts.Length != headers.Length)
                        throw new InvalidDataException($"Line {lineNumber}: expected {headers.Length} tab-separated columns, found {parts.Length}. Keep empty fields for missing values.");
                    var values = new double[parts.Length];
                    for (int i = 0; i < parts.Length; i++)
                    {
                        // An empty field becomes NaN, so parts.Length is always the column count
                        // even when values are missing.
                        if (string.IsNullOrWhiteSpace(parts[i]))
                            values[i] = double.NaN;
                        else if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                            throw new InvalidDataException($"Line {lineNumber}, column {i + 1} ({headers[i]}): expected a number using '.' as the decimal separator (no thousands separators), or an empty field, found '{parts[i]}'.");
                    }
                    // Pairs are (3,4), (5,6) and (7,8). A missing second fraction becomes the
                    // complement of the first, so a liquid fraction of 0.3 with an empty partner
                    // gives 0.7. If the first is also NaN, the second stays NaN.
                    for (int i = 3; i < values.Length; i += 2)
                    {
                        if (double.IsNaN(values[i + 1]))
                            values[i + 1] = 1 - values[i];
                    }

                    var row = vle
                        ? new TuningData(values[0], values[1], values[2], values[3], values[4], values[5], values[6], values[7], values[8], null)
                        : new TuningData(values[0], values[1], values[2], values[3], values[4], null);
                    if (values[4] == 1 - values[3]) row.LiquidComposition1 = values[3];
                    if (vle)
                    {
                        if (values[6] == 1 - values[5]) row.VapourComposition1 = values[5];
                        if (values[8] == 1 - values[7]) row.OverallComposition1 = values[7];
                    }
                    // Each row is converted only when the saved unit differs from the table's
                    // current unit.
                    if (temperatureUnit != TemperatureUnit)
                        row.Temperature = Unit.Convert(row.Temperature, temperatureUnit, TemperatureUnit);
                    if (pressureUnit != PressureUnit)
                        row.Pressure = Unit.Convert(row.Pressure, pressureUnit, PressureUnit);
                    if (molarMasses is not null)
                    {
                        row.LiquidComposition2 = ConvertSavedFraction(row.LiquidComposition1, row.LiquidComposition2, molarMasses, compositionUnit, CompositionUnit);
                        if (vle)
                        {
                            row.VapourComposition2 = ConvertSavedFraction(row.VapourComposition1, row.VapourComposition2, molarMasses, compositionUnit, CompositionUnit);
                            row.OverallComposition2 = ConvertSavedFraction(row.OverallComposition1, row.OverallComposition2, molarMasses, compositionUnit, CompositionUnit);
                        }
                    }
                    rows.Add(row);
                }
                // Items is replaced only after every line has been read and checked.
                Clear();
                foreach (var row in rows) Items.Add(row);
            }
            catch (InvalidDataException e)
            {
                calculator.Messages.Enqueue(new DataFileReadError(fileName, e.Message));
            }
        }
        /// <summary>
        /// Expects a header of the form "Temperature / unit", matching the unit name against
        /// ShortName or LongName, and throws for any other form.
        /// </summary>
        private static Unit ReadSavedUnit(string header, string label, IEnumerable<Unit> supported)
        {
            var prefix = $"{label} / ";
            var text = header.Trim();
            if (text.StartsWith(prefix, StringComparison.Ordinal))
            {
                var unitName = text.Substring(prefix.Length).Trim();
                var unit = supported.FirstOrDefault(candidate => candidate.ShortName == unitName || candidate.LongName == unitName);
                if (unit is not null) return unit;
            }
            throw new InvalidDataException($"Unsupported or missing saved units for {label}: '{header}'.");
        }
        /// <summary>
        /// Converts both fractions of the pair between bases but returns only the converted second
        /// one.
        /// </summary>
        private static double ConvertSavedFraction(double first, double second, double[] molarMasses, Unit source, Unit target)
            => Unit.ConvertComposition(new[] { first, second }, molarMasses, source.Type, target.Type)[1];
        /// <summary>
        /// Stores each row's Copy() result rather than the row itself, unlike BipErrorTable, which
        /// shares references.
        /// </summary>
        public void RefreshItemsAsync()
        {
            ItemsAsync.Clear();
            foreach (var tuningData in Items)
                ItemsAsync.Add(tuningData.Copy());
        }
        /// <summary>
        /// Replaces the rows in Items with the ItemsAsync objects, so background results become the
        /// visible rows.
        /// </summary>
        public void RefreshItems()
        {
            Items.Clear();
            foreach (var tuningData in ItemsAsync)
                Items.Add(tuningData);
        }

        /// <summary>
        /// These are null until the constructor assigns them from the user unit set.
        /// </summary>
        private Unit _pressureUnit;
        private Unit _temperatureUnit;
        private Unit _compositionUnit;
    }
}
