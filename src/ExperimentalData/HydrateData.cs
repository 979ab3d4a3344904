/*
 * Loads experimental hydrate equilibrium points from CSV resources embedded in the assembly, one
 * file for single components and one for component pairs, plus citation texts from an embedded
 * JSON file. Each resource is parsed only once, on first use, through a Lazy field, and kept as
 * raw Record rows in kelvin, megapascals and mole fractions. GetSimple and GetBinary filter those
 * rows by component name and turn each match into a HydrateData in the caller's units through
 * DisplayRow. DataSourceReference maps a row's DataSource key to its citation text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using Microsoft.VisualBasic.FileIO;
using System.Text.Json;
using System.Globalization;

using ThermoFAST.Physical;
using ThermoFAST.PureFluid;

namespace ThermoFAST.ExperimentalData
{
    /// <summary>
    /// One experimental point as handed to callers, already in their units; the setters are
    /// internal, so only this assembly fills it in.
    /// </summary>
    public sealed class HydrateData
    {
        public string DataSource { get; internal set; }
        public double Temperature { get; internal set; }
        public double Pressure { get; internal set; }
        /// <summary>
        /// Both compositions stay NaN unless GetBinary sets them, so single-component points always
        /// carry NaN here.
        /// </summary>
        public double Composition1 { get; internal set; } = double.NaN;
        public double Composition2 { get; internal set; } = double.NaN;
    }

    public static class HydrateDataCatalogue
    {
        /// <summary>
        /// Lazy runs ReadRecords on first access to Value; with the default Lazy mode an exception
        /// thrown while reading is cached and rethrown on every later access.
        /// </summary>
        private static readonly Lazy<List<Record>> simple =
            new Lazy<List<Record>>(() => ReadRecords("hydrate_simple.csv", false));
        private static readonly Lazy<List<Record>> binary =
            new Lazy<List<Record>>(() => ReadRecords("hydrate_binary.csv", true));
        private static readonly Lazy<Dictionary<string, string>> references =
            new Lazy<Dictionary<string, string>>(ReadReferences);

        /// <summary>
        /// Raw CSV row in file units; for single-component files Component2 is null and both mole
        /// fractions are NaN.
        /// </summary>
        private sealed class Record
        {
            public string Source;
            public string Component1;
            public string Component2;
            public double Temperature;
            public double Pressure;
            public double MoleFraction1;
            public double MoleFraction2;
        }

        /// <summary>
        /// Matching uses ordinal string equality on the component name; no match gives an empty
        /// list.
        /// </summary>
        public static List<HydrateData> GetSimple(BuiltinComponent component, UnitSet units) =>
            simple.Value.Where(row => row.Component1 == component.Name)
                        .Select(row => DisplayRow(row, units))
                        .ToList();

        /// <summary>
        /// A stored pair matches in either column order, and the fractions are swapped so that
        /// Composition1 always belongs to component1: a row (A 0.3, B 0.7) asked for as (B, A)
        /// gives Composition1 0.7 and Composition2 0.3.
        /// </summary>
        public static List<HydrateData> GetBinary(BuiltinComponent component1, BuiltinComponent component2, UnitSet units)
        {
            List<HydrateData> result = new List<HydrateData>();
            foreach (Record row in binary.Value)
            {
                bool normalOrder = row.Component1 == component1.Name && row.Component2 == component2.Name;
                bool reverseOrder = row.Component1 == component2.Name && row.Component2 == component1.Name;
                if (!normalOrder && !reverseOrder) continue;
                HydrateData data = DisplayRow(row, units);
                double c1 = normalOrder ? row.MoleFraction1 : row.MoleFraction2;
                double c2 = normalOrder ? row.MoleFraction2 : row.MoleFraction1;
                if (units.CompositionUnit.Type == UnitType.MassComposition)
                {
                    // The mass conversion needs both fractions, so one blank fraction blanks both
                    // rather than converting half a pair.
                    if (double.IsNaN(c1) || double.IsNaN(c2)) { c1 = c2 = double.NaN; }
                    else
                    {
                        double[] converted = Unit.ConvertComposition(
                            new[] { c1, c2 },
                            new[] { component1.MolarMass, component2.MolarMass },
                            UnitType.MolarComposition, UnitType.MassComposition);
                        c1 = converted[0];
                        c2 = converted[1];
                    }
                }
                data.Composition1 = c1;
                data.Composition2 = c2;
                result.Add(data);
            }
            return result;
        }

        /// <summary>
        /// Returns null for a null key or a key not found in the references file.
        /// </summary>
        public static string DataSourceReference(string key) =>
            key != null && references.Value.TryGetValue(key, out string reference) ? reference : null;

        /// <summary>
        /// Only temperature and pressure are converted here; compositions keep their NaN defaults
        /// until GetBinary sets them.
        /// </summary>
        private static HydrateData DisplayRow(Record row, UnitSet units) => new HydrateData
        {
            DataSource = row.Source,
            Temperature = Unit.Convert(row.Temperature, Unit.Kelvin, units.TemperatureUnit),
            Pressure = Unit.Convert(row.Pressure, Unit.Megapascals, units.PressureUnit)
        };

        /// <summary>
        /// Resources are looked up under the namespace prefix; a missing resource throws instead of
        /// returning a null stream.
        /// </summary>
        private static Stream OpenResource(string name) =>
            typeof(HydrateDataCatalogue).Assembly.GetManifestResourceStream(
                "ThermoFAST.ExperimentalData." + name) ??
            throw new InvalidOperationException("The experimental data resource is missing: " + name);

        /// <summary>
        /// The header must match the expected column names exactly, in order and case; every later
        /// row must have as many fields as the header, otherwise a FormatException names the file.
        /// </summary>
        private static List<Record> ReadRecords(string name, bool isBinary)
        {
            List<Record> rows = new List<Record>();
            using (Stream stream = OpenResource(name))
            using (TextFieldParser parser = new TextFieldParser(stream))
            {
                parser.SetDelimiters(",");
                // Quoted fields may contain commas without being split.
                parser.HasFieldsEnclosedInQuotes = true;
                string[] header = parser.ReadFields();
                string[] expected = isBinary
                    ? new[] { "source", "component_1", "mole_fraction_1", "component_2", "mole_fraction_2",
                                "temperature_k", "pressure_mpa" }
                    : new[] { "source", "component", "temperature_k", "pressure_mpa" };
                if (header == null || !header.SequenceEqual(expected))
                    throw new FormatException("Unexpected columns in " + name);
                while (!parser.EndOfData)
                {
                    string[] fields = parser.ReadFields();
                    if (fields.Length != header.Length)
                        throw new FormatException("Incorrect field count in " + name);
                    // Source keeps only the file name without directory or extension, which is the
                    // key later passed to DataSourceReference.
                    rows.Add(new Record
                    {
                        Source = Path.GetFileNameWithoutExtension(fields[0]), 
                        Component1 = fields[1],
                        Component2 = isBinary ? fields[3] : null,
                        MoleFraction1 = isBinary ? ReadNumber(fields[2]) : double.NaN,
                        MoleFraction2 = isBinary ? ReadNumber(fields[4]) : double.NaN,
                        Temperature = ReadNumber(fields[isBinary ? 5 : 2]),
                        Pressure = ReadNumber(fields[isBinary ? 6 : 3])
                    });
                }
            }
            return rows;
        }

        /// <summary>
        /// Blank cells become NaN; other text is parsed with the invariant culture, so a decimal
        /// point and exponents such as 1.5E-3 work under any locale, while malformed text throws.
        /// </summary>
        private static double ReadNumber(string value) => string.IsNullOrWhiteSpace(value)
            ? double.NaN
            : double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);

        /// <summary>
        /// Each array entry contributes its non-blank citation, title and url, in that order,
        /// joined by a blank line; an entry without an id throws, and a repeated id makes Add
        /// throw.
        /// </summary>
        private static Dictionary<string, string> ReadReferences()
        {
            // Ordinal comparison makes keys case-sensitive.
            Dictionary<string, string> references = new Dictionary<string, string>(StringComparer.Ordinal);
            using (Stream stream = OpenResource("references.json"))
            using (JsonDocument document = JsonDocument.Parse(stream))
                foreach (JsonElement reference in document.RootElement.EnumerateArray())
                {
                    List<string> parts = new List<string>();
                    foreach (string key in new[] { "citation", "title", "url" })
                        if (reference.TryGetProperty(key, out JsonElement element) &&
                            !string.IsNullOrWhiteSpace(element.GetString())) parts.Add(element.GetString());
                    references.Add(reference.GetProperty("id").GetString(),
                        string.Join(Environment.NewLine + Environment.NewLine, parts));
                }
            return references;
        }
    }
}
