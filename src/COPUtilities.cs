/*
 * Imports a case folder in two stages. The first stage reads the EOS property file, the kij file
 * and the FrostDB CSV, builds a custom component set, writes it as JSON and makes it the
 * calculator's current set. The second stage reads one or more composition files and saves each
 * one as a mixture. It uses the current set, so the component set must be imported first. Each
 * failure is reported by queueing a message on the calculator and returning false. Any exception
 * thrown during parsing is turned into a CopCaseProcessingError message.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using ThermoFAST.Bip;
using ThermoFAST.Message;
using ThermoFAST.Mixture;
using ThermoFAST.PureFluid;

namespace ThermoFAST {
    /// <summary>
    /// Stateless helpers; the only state involved is the TFCalculator passed in, whose component
    /// sets, mixtures and messages are changed.
    /// </summary>
    public static class COPUtilities {
        private const string FrostInFile = "Frostin.txt";
        private const string EosPropFile = "eosprop_in.txt";
        private const string EosKijFile = "eoskij_in.txt";
        private const string FrostDbFile = "FrostDB.csv";
        private const string StreamsFolderName = "Streams";
        private const string StreamFilePrefix = "Frostin_";
        /// <summary>
        /// Matches per-stream files such as Frostin_Feed.txt inside the Streams subfolder.
        /// </summary>
        private const string StreamFilePattern = StreamFilePrefix + "*.txt";
        /// <summary>
        /// Upper limit on the sum of DllComponentCount over the non-zero components of one stream,
        /// enforced in PrepareStream.
        /// </summary>
        private const int MaxDllComponents = 50;

        /// <summary>
        /// Runs the mixture import only if the component set import succeeded. If the mixture step
        /// fails, the new component set stays added and selected.
        /// </summary>
        public static bool TryImportCase(TFCalculator calculator, string folder) {
            if (!TryImportComponentSet(calculator, folder)) {
                return false;
            }

            return TryImportMixture(calculator, folder);
        }

        /// <summary>
        /// Validates the folder and the three required files, parses them, builds and saves the
        /// set, and only then registers it on the calculator.
        /// </summary>
        public static bool TryImportComponentSet(TFCalculator calculator, string folder) {
            if (string.IsNullOrWhiteSpace(folder)) {
                calculator.Messages.Enqueue(new FolderNotSpecified());
                return false;
            }

            if (!Directory.Exists(folder)) {
                calculator.Messages.Enqueue(new FolderNotFound(folder));
                return false;
            }

            var eosPropPath = Path.Combine(folder, EosPropFile);
            var eosKijPath = Path.Combine(folder, EosKijFile);
            var frostDbPath = Path.Combine(folder, FrostDbFile);

            // Every absent file is collected, so one message names all of them rather than
            // stopping at the first.
            var missingFiles = new List<string>();
            if (!File.Exists(eosPropPath)) {
                missingFiles.Add(EosPropFile);
            }

            if (!File.Exists(eosKijPath)) {
                missingFiles.Add(EosKijFile);
            }

            if (!File.Exists(frostDbPath)) {
                missingFiles.Add(FrostDbFile);
            }

            if (missingFiles.Count > 0) {
                calculator.Messages.Enqueue(new CopCaseFilesMissing(missingFiles));
                return false;
            }

            try {
                var eosProp = ParseEosProp(eosPropPath);
                var frostDb = ParseFrostDb(frostDbPath);

                // The set is named after the folder's last path segment, made unique against the
                // sets already loaded.
                var uniqueName = calculator.ComponentSets.GetUniqueName(new DirectoryInfo(folder).Name);
                var componentSet = new CustomComponentSet(calculator, uniqueName);

                // Creates one component per EOS record; ParseEosProp keys records
                // case-insensitively by name, so a repeated name keeps only its last record.
                foreach (var item in eosProp.Values) {
                    FrostDbRecord db;
                    // Components without a FrostDB row still get added, with NaN solid-phase data.
                    frostDb.TryGetValue(item.Name, out db);

                    var customComp = new CustomComponent(
                        componentSet,
                        item.Name,
                        item.MolarMass,
                        item.CriticalTemperature,
                        item.CriticalPressure,
                        item.AcentricFactor,
                        db != null ? db.Tt : double.NaN,
                        db != null ? db.Pt : double.NaN,
                        db != null ? db.DHm : double.NaN,
                        db != null ? db.DCpm : double.NaN,
                        db != null ? db.Dv : double.NaN,
                        db != null ? db.Tt1 : double.NaN,
                        db != null ? db.DHm1 : double.NaN,
                        db != null ? db.Tt2 : double.NaN,
                        db != null ? db.DHm2 : double.NaN,
                        db != null ? db.Tt3 : double.NaN,
                        db != null ? db.DHm3 : double.NaN,
                        db != null ? db.Tt4 : double.NaN,
                        db != null ? db.DHm4 : double.NaN,
                        item.PolynomialHeatCapacityCoefficients
                    );
                    componentSet.Add(customComp);
                }

                // Kij pairs are resolved by component name, so they can only be read after every
                // component has been added. On asymmetric values the set is neither saved nor
                // registered.
                if (!TryParseEosKij(calculator, eosKijPath, componentSet)) {
                    return false;
                }

                // Writes to a temporary file with a GUID suffix first, so an existing target is
                // replaced only after Save has finished writing.
                var targetPath = GetCustomComponentSetFilePath(uniqueName);
                var tempPath = targetPath + "." + Guid.NewGuid().ToString("N") + ".tmp";
                try {
                    componentSet.Save(tempPath);
                    if (File.Exists(targetPath)) {
                        File.Replace(tempPath, targetPath, null);
                    }
                    else {
                        File.Move(tempPath, targetPath);
                    }
                }
                finally {
                    // Removes the temporary file if Save, Replace or Move threw; after a
                    // successful Replace or Move it no longer exists.
                    if (File.Exists(tempPath)) {
                        File.Delete(tempPath);
                    }
                }

                // Registration happens after the file is written; if saving throws, the catch
                // reports the error and the calculator keeps its previous set.
                calculator.ComponentSets.Add(componentSet);
                calculator.ComponentSet = componentSet;

                return true;
            }
            catch (Exception ex) {
                // Also catches index errors from truncated files and parse errors from malformed
                // numbers, reporting only the exception message.
                calculator.Messages.Enqueue(new CopCaseProcessingError(ex.Message));
                return false;
            }
        }

        /// <summary>
        /// Imports composition files against the calculator's current set, which must be a
        /// CustomComponentSet.
        /// </summary>
        public static bool TryImportMixture(TFCalculator calculator, string folder) {
            if (string.IsNullOrWhiteSpace(folder)) {
                calculator.Messages.Enqueue(new FolderNotSpecified());
                return false;
            }

            if (!Directory.Exists(folder)) {
                calculator.Messages.Enqueue(new FolderNotFound(folder));
                return false;
            }

            if (calculator.ComponentSet == null || !(calculator.ComponentSet is CustomComponentSet)) {
                calculator.Messages.Enqueue(new CopComponentSetNotLoaded());
                return false;
            }

            try {
                // All streams are parsed and validated before any is imported, so one bad file
                // stops the import before any mixture is saved.
                var preparedStreams = new List<PreparedStream>();
                var streamsFolder = Path.Combine(folder, StreamsFolderName);
                // A Streams subfolder takes precedence. If it exists but holds no Frostin_*.txt
                // file, the import fails and does not fall back to Frostin.txt.
                if (Directory.Exists(streamsFolder)) {
                    var streamFiles = Directory.GetFiles(streamsFolder, StreamFilePattern);
                    if (streamFiles.Length == 0) {
                        calculator.Messages.Enqueue(new CopCaseFilesMissing(new[] { Path.Combine(StreamsFolderName, StreamFilePattern) }));
                        return false;
                    }

                    // Sorting makes mixtures save in file-name order regardless of case, e.g.
                    // Frostin_a before Frostin_B.
                    Array.Sort(streamFiles, StringComparer.OrdinalIgnoreCase);
                    foreach (var path in streamFiles) {
                        // "Frostin_Feed.txt" becomes the mixture name "Feed".
                        var mixtureName = ExtractStreamName(Path.GetFileNameWithoutExtension(path));
                        preparedStreams.Add(PrepareStream(calculator.ComponentSet, path, mixtureName));
                    }
                }
                else {
                    var path = Path.Combine(folder, FrostInFile);
                    if (!File.Exists(path)) {
                        calculator.Messages.Enqueue(new CopCaseFilesMissing(new[] { FrostInFile }));
                        return false;
                    }

                    // A single Frostin.txt gives one mixture named after the component set.
                    preparedStreams.Add(PrepareStream(calculator.ComponentSet, path, calculator.ComponentSet.Name));
                }

                foreach (var stream in preparedStreams) {
                    ImportPreparedStream(calculator, stream);
                }

                return true;
            }
            catch (Exception ex) {
                calculator.Messages.Enqueue(new CopCaseProcessingError(ex.Message));
                return false;
            }
        }

        // ---------------- PREPARE ----------------

        private static PreparedStream PrepareStream(IComponentSet<Component> componentSet, string path, string mixtureName) {
            // Turns a parsed composition file into mixture components by resolving each name in
            // the set. It throws a FormatException tagged with the file's line number on an
            // unknown name, on the DLL component limit, or when no component has a positive
            // fraction.
            var prepared = new PreparedStream {
                Name = mixtureName
            };
            var dllComponentCount = 0;

            foreach (var component in ParseFrostIn(path)) {
                // Zero-fraction rows are dropped, so they neither reach the mixture nor count
                // toward the DLL component limit.
                if (component.Fraction == 0) {
                    continue;
                }

                var fluidComponent = componentSet.FromName(component.Name);
                if (fluidComponent == null) {
                    throw InvalidFrostIn(path, component.LineNumber, $"Component '{component.Name}' does not exist in component set '{componentSet.Name}'.");
                }

                // The count accumulates across rows. For example, components contributing 30 and
                // then 25 give 55, so the second row throws.
                dllComponentCount += fluidComponent.DllComponentCount;
                if (dllComponentCount > MaxDllComponents) {
                    throw InvalidFrostIn(path, component.LineNumber, $"The stream exceeds the maximum of {MaxDllComponents} DLL components.");
                }

                // The VLE flag is set only for components whose triple-point temperature is a
                // number, not NaN.
                bool isLoadedInVLE = !double.IsNaN(fluidComponent.TriplePointTemperature);
                prepared.Components.Add(new MixtureComponent(fluidComponent, component.Fraction, isLoadedInVLE));
            }

            if (prepared.Components.Count == 0) {
                throw InvalidFrostIn(path, 1, "The stream must contain at least one positive component fraction.");
            }

            return prepared;
        }

        /// <summary>
        /// Reuses the calculator's single user mixture: it is cleared, refilled, finalised,
        /// converted and saved under a unique name. After a multi-stream import it therefore holds
        /// the last stream.
        /// </summary>
        private static void ImportPreparedStream(TFCalculator calculator, PreparedStream stream) {
            calculator.UserMixture.Clear();
            calculator.SelectedComponents.Items.Clear();

            foreach (var component in stream.Components) {
                calculator.UserMixture.AddComponent(component);
                calculator.SelectedComponents.Items.Add(component.FluidComponent);
            }

            calculator.UserMixture.CompleteAdding();
            calculator.UserMixture.ConvertLoadedMolarWeightsToDisplayBasis();
            calculator.RefreshAvailableComponents();
            calculator.SaveMixture(calculator.Mixtures.GetUniqueName(stream.Name));
            calculator.RefreshUserMixtureState();
        }

        /// <summary>
        /// Strips the "Frostin_" prefix ignoring case; names without the prefix, and null or empty
        /// names, come back unchanged.
        /// </summary>
        private static string ExtractStreamName(string fileNameWithoutExtension) {
            if (string.IsNullOrEmpty(fileNameWithoutExtension)) {
                return fileNameWithoutExtension;
            }

            return fileNameWithoutExtension.StartsWith(StreamFilePrefix, StringComparison.OrdinalIgnoreCase)
                ? fileNameWithoutExtension.Substring(StreamFilePrefix.Length)
                : fileNameWithoutExtension;
        }

        /// <summary>
        /// The set is stored as "&lt;sanitised name&gt;.json" in the calculator's custom component
        /// set directory.
        /// </summary>
        private static string GetCustomComponentSetFilePath(string componentSetName) {
            var fileName = SanitizeFileName(componentSetName) + ".json";
            return Path.Combine(TFCalculator.CustomComponentSetsDirectory, fileName);
        }

        /// <summary>
        /// Replaces each character invalid in file names with '_', e.g. "A/B" becomes "A_B". A
        /// blank input, or a result that is blank after trimming, becomes "Component Set".
        /// </summary>
        private static string SanitizeFileName(string name) {
            if (string.IsNullOrWhiteSpace(name)) {
                return "Component Set";
            }

            var invalid = Path.GetInvalidFileNameChars();
            var builder = new StringBuilder(name.Length);
            foreach (var ch in name.Trim()) {
                builder.Append(Array.IndexOf(invalid, ch) >= 0 ? '_' : ch);
            }

            var sanitized = builder.ToString().Trim();
            return string.IsNullOrWhiteSpace(sanitized) ? "Component Set" : sanitized;
        }

        // ---------------- PARSERS ----------------

        class EosPropRecord {
            public int Index;
            public string Name;
            public double CriticalTemperature;
            public double CriticalPressure;
            public double AcentricFactor;
            public double MolarMass;
            /// <summary>
            /// Always TF_N_CP0_MAX long after parsing.
            /// </summary>
            public double[] PolynomialHeatCapacityCoefficients;
        }

        /// <summary>
        /// Reads a count line, then four lines per component: a header (index first, name third),
        /// critical data (Tc, Pc in atm, acentric factor, molar mass), heat-capacity coefficients,
        /// and a phase line that is skipped. Blank lines are not tolerated; a short file throws an
        /// index error.
        /// </summary>
        private static Dictionary<string, EosPropRecord> ParseEosProp(string path) {
            var result = new Dictionary<string, EosPropRecord>(StringComparer.OrdinalIgnoreCase);
            var lines = ReadAllLinesShared(path);
            int i = 0;

            int count = int.Parse(lines[i++].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)[0]);
            var culture = CultureInfo.InvariantCulture;
            for (int j = 0; j < count; j++) {
                var parts = lines[i++].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                int index = int.Parse(parts[0]);
                string name = parts[2];
                var coreParts = lines[i++].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                double tc = double.Parse(coreParts[0], NumberStyles.Float, culture);
                double pc = double.Parse(coreParts[1], NumberStyles.Float, culture) * Dll.Constant.TF_CONST_P_ATM; // Convert atm to MPa
                double af = double.Parse(coreParts[2], NumberStyles.Float, culture);
                double mm = double.Parse(coreParts[3], NumberStyles.Float, culture);
                var cpPolynomial = lines[i++].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                double[] polyCoeffs = Array.ConvertAll(cpPolynomial, s => double.Parse(s, NumberStyles.Float, culture));
                // Finds the last non-zero coefficient before resizing, so a non-zero value past
                // TF_N_CP0_MAX still counts as non-zero even though the resize drops it.
                int lastNonZeroIndex = polyCoeffs.Length - 1;
                while (lastNonZeroIndex >= 0 && polyCoeffs[lastNonZeroIndex] == 0.0) lastNonZeroIndex--;

                // Resizing pads missing coefficients with zeros or truncates surplus ones.
                if (polyCoeffs.Length != Dll.Constant.TF_N_CP0_MAX) {
                    Array.Resize(ref polyCoeffs, Dll.Constant.TF_N_CP0_MAX);
                }

                // A non-empty line of zeros such as "0 0 0" becomes [2.5, 0, …]; an empty line
                // stays all zeros.
                if (cpPolynomial.Length != 0 && lastNonZeroIndex < 0) {
                    // All zero case: default to 2.5 Ideal Cp
                    polyCoeffs[0] = 2.5;
                }
                i++; // phase (skip)
                // A repeated name overwrites the earlier record.
                result[name] = new EosPropRecord {
                    Index = index,
                    Name = name,
                    CriticalTemperature = tc,
                    CriticalPressure = pc,
                    AcentricFactor = af,
                    MolarMass = mm,
                    PolynomialHeatCapacityCoefficients = polyCoeffs
                };
            }
            return result;
        }

        class FrostDbRecord {
            /// <summary>
            /// Five values per group: a base group and groups 1–4, filled in that order from the
            /// CSV columns.
            /// </summary>
            public double Tt, DHm, Pt, Dv, DCpm;
            public double Tt1, DHm1, Pt1, Dv1, DCpm1;
            public double Tt2, DHm2, Pt2, Dv2, DCpm2;
            public double Tt3, DHm3, Pt3, Dv3, DCpm3;
            public double Tt4, DHm4, Pt4, Dv4, DCpm4;
        }

        /// <summary>
        /// Skips the header line, then maps each 26-column comma-separated row (name plus five
        /// groups of five values) to a record. Blank rows and rows with any other column count are
        /// ignored.
        /// </summary>
        private static Dictionary<string, FrostDbRecord> ParseFrostDb(string path) {
            var result = new Dictionary<string, FrostDbRecord>(StringComparer.OrdinalIgnoreCase);
            using (var reader = OpenSharedRead(path)) {
                reader.ReadLine(); // Skip header
                string line;
                var culture = CultureInfo.InvariantCulture;
                while ((line = reader.ReadLine()) != null) {
                    if (string.IsNullOrWhiteSpace(line)) continue;
                    var p = line.Split(',');
                    if (p.Length != 26) continue;
                    var db = new FrostDbRecord {
                        Tt = ParseDouble(p[1], culture) + 273.15,
                        DHm = ParseDouble(p[2], culture),
                        Pt = ParseDouble(p[3], culture) * 0.001, // kPa to MPa
                        Dv = ParseDouble(p[4], culture),
                        DCpm = ParseDouble(p[5], culture),
                        Tt1 = ParseDouble(p[6], culture) + 273.15,
                        DHm1 = ParseDouble(p[7], culture),
                        Pt1 = ParseDouble(p[8], culture) * 0.001, // kPa to MPa
                        Dv1 = ParseDouble(p[9], culture),
                        DCpm1 = ParseDouble(p[10], culture),
                        Tt2 = ParseDouble(p[11], culture) + 273.15,
                        DHm2 = ParseDouble(p[12], culture),
                        Pt2 = ParseDouble(p[13], culture) * 0.001, // kPa to MPa
                        Dv2 = ParseDouble(p[14], culture),
                        DCpm2 = ParseDouble(p[15], culture),
                        Tt3 = ParseDouble(p[16], culture) + 273.15,
                        DHm3 = ParseDouble(p[17], culture),
                        Pt3 = ParseDouble(p[18], culture) * 0.001, // kPa to MPa
                        Dv3 = ParseDouble(p[19], culture),
                        DCpm3 = ParseDouble(p[20], culture),
                        Tt4 = ParseDouble(p[21], culture) + 273.15,
                        DHm4 = ParseDouble(p[22], culture),
                        Pt4 = ParseDouble(p[23], culture) * 0.001, // kPa to MPa
                        Dv4 = ParseDouble(p[24], culture),
                        DCpm4 = ParseDouble(p[25], culture)
                    };
                    // If DHm is given, default missing fields to 0.0
                    if (!double.IsNaN(db.DHm)) {
                        // Only the base group's Dv and DCpm are defaulted; groups 1–4 keep their
                        // NaN values.
                        if (double.IsNaN(db.Dv)) db.Dv = 0.0;
                        if (double.IsNaN(db.DCpm)) db.DCpm = 0.0;
                    }
                    // Keys are trimmed and case-insensitive; a later row for the same name
                    // replaces an earlier one.
                    result[p[0].Trim()] = db;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a FormatException naming the stream file and its line; TryImportMixture catches
        /// it and reports the text.
        /// </summary>
        private static FormatException InvalidFrostIn(string path, int line, string message) {
            return new FormatException($"COP stream '{Path.GetFileName(path)}', line {line}: {message}");
        }

        private static List<CompositionRecord> ParseFrostIn(string path) {
            var result = new List<CompositionRecord>();
            using (var reader = OpenSharedRead(path)) {
                var culture = CultureInfo.InvariantCulture;
                var countLine = reader.ReadLine() ?? string.Empty;
                var countTokens = countLine.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                int count;
                if (countTokens.Length == 0 || !int.TryParse(countTokens[0], NumberStyles.Integer, culture, out count) || count <= 0) {
                    throw InvalidFrostIn(path, 1, "Expected a positive integer component count.");
                }

                for (int lineNumber = 2; lineNumber <= 5; lineNumber++) {
                    if (reader.ReadLine() == null) {
                        throw InvalidFrostIn(path, lineNumber, "Unexpected end of file in stream conditions.");
                    }
                }

                for (int index = 0; index < count; index++) {
                    var line = reader.ReadLine();
                    int lineNumber = index + 6;
                    if (line == null) {
                        throw InvalidFrostIn(path, lineNumber, $"Expected component row {index + 1} of {count}.");
                    }

                    // Text after the first '!' is the name; any further '!' segments are ignored.
                    var parts = line.Split('!');
                    var numeric = parts[0].Trim();
                    var name = parts.Length > 1 ? parts[1].Trim() : string.Empty;
                    // Tokens after the index and fraction are ignored.
                    var tokens = numeric.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (tokens.Length < 2) {
                        throw InvalidFrostIn(path, lineNumber, "Expected a component index and fraction.");
                    }

                    int databaseIndex;
                    if (!int.TryParse(tokens[0], NumberStyles.Integer, culture, out databaseIndex)) {
                        throw InvalidFrostIn(path, lineNumber, "Expected an integer component index.");
                    }

                    double fraction;
                    // Group separators are not accepted, so "0,5" is rejected; NaN, infinite and
                    // negative fractions are rejected, zero is allowed.
                    if (!double.TryParse(tokens[1], NumberStyles.Float, culture, out fraction) || double.IsNaN(fraction) || double.IsInfinity(fraction) || fraction < 0) {
                        throw InvalidFrostIn(path, lineNumber, "Expected a finite, non-negative component fraction.");
                    }

                    if (string.IsNullOrEmpty(name)) {
                        // Gives a fallback name such as "Component 7". PrepareStream must still
                        // find that name in the set, or the import fails.
                        name = $"Component {databaseIndex}";
                    }

                    result.Add(new CompositionRecord {
                        LineNumber = lineNumber,
                        Name = name,
                        Fraction = fraction
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// Rebuilds VLE binary parameters from lines shaped "a b k12 k21 ! name1 name2". The first
        /// two numbers are not used, and both named components must exist in the set.
        /// </summary>
        private static bool TryParseEosKij(TFCalculator calculator, string path, CustomComponentSet set) {
            var culture = CultureInfo.InvariantCulture;
            set.CubicBipVle.Clear();

            foreach (var line in ReadAllLinesShared(path)) {
                if (string.IsNullOrWhiteSpace(line)) continue;
                var parts = line.Split('!');
                var data = parts[0].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                // Lines with fewer than four tokens before '!' are ignored.
                if (data.Length >= 4) {
                    double k12 = double.Parse(data[2], NumberStyles.Float, culture);
                    double k21 = double.Parse(data[3], NumberStyles.Float, culture);
                    // Uses exact comparison: "0.1" and "0.10" parse equal, but 0.1 and 0.1000001
                    // abort the import at that line.
                    if (k21 != k12) {
                        calculator.Messages.Enqueue(new CopAsymmetricBips(path));
                        return false;
                    }

                    var names = parts.Length > 1 ? parts[1].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
                    // Lines without two names after '!', or naming a component missing from the
                    // set, are skipped silently.
                    if (names.Length >= 2) {
                        var c1 = set.FromName(names[0]);
                        var c2 = set.FromName(names[1]);
                        if (c1 != null && c2 != null) {
                            // The same k12 becomes the constant term, with the other three terms
                            // zero, in both the VLE and SFE tables.
                            set.CubicBipVle.Add(c1, c2, new BipCoefficients(k12, 0.0, 0.0, 0.0));
                            set.CubicBipSfe.Add(c1, c2, new BipCoefficients(k12, 0.0, 0.0, 0.0));
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns NaN for text that does not parse and for any value within 1e-6 of -32767, so
        /// callers only need to check for NaN.
        /// </summary>
        private static double ParseDouble(string s, CultureInfo culture) {
            double val;
            // NumberStyles.Any also accepts currency symbols, parentheses and thousands separators
            // under the invariant culture.
            if (double.TryParse(s, NumberStyles.Any, culture, out val)) {
                if (Math.Abs(val - (-32767.0)) < 1e-6)
                    return double.NaN;
                return val;
            }
            return double.NaN;
        }

        /// <summary>
        /// FileShare.ReadWrite lets a file be read while another process has it open for writing.
        /// Disposing the reader also disposes the stream.
        /// </summary>
        private static StreamReader OpenSharedRead(string path) {
            return new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        }

        /// <summary>
        /// Works like reading all lines at once, but with the shared-access open above, and closes
        /// the file before returning.
        /// </summary>
        private static string[] ReadAllLinesShared(string path) {
            using (var reader = OpenSharedRead(path)) {
                var lines = new List<string>();
                string line;
                while ((line = reader.ReadLine()) != null) {
                    lines.Add(line);
                }
                return lines.ToArray();
            }
        }

        /// <summary>
        /// Holds one validated stream between preparation and import.
        /// </summary>
        private sealed class PreparedStream {
            public string Name;
            /// <summary>
            /// The list reference cannot be replaced, but PrepareStream fills it with Add.
            /// </summary>
            public readonly List<MixtureComponent> Components = new List<MixtureComponent>();
        }

        class CompositionRecord {
            /// <summary>
            /// Source line of the row, used only in error messages from PrepareStream.
            /// </summary>
            public int LineNumber;
            public string Name;
            public double Fraction;
        }
    }
}
