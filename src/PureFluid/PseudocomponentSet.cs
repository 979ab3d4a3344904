/*
 * Stores a set of petroleum pseudocomponents and reads and writes it as tab-separated text with
 * one header line and twenty columns per row. Column 0 holds the component name, column 1 the
 * pseudocomponent type name and column 13 the solid formation type name; every other column holds
 * a number. Save writes numbers in the invariant culture at full precision so that Load reads back
 * the same values. Load discards the current components and then skips any row it cannot use
 * without reporting it.
 */
using System;
using System.IO;
using System.Linq;
using System.Globalization;
using ThermoFAST.Pseudocomponents;

namespace ThermoFAST.PureFluid
{
    public class PseudocomponentSet : ComponentSet<Pseudocomponent>
    {
        /// <summary>
        /// Column 13 holds text, so both the number formatting in Save and the number parsing in
        /// Load must leave it out.
        /// </summary>
        private const int SolidFormationTypeColumnIndex = 13;

        public override string TypeCode => "P";

        public override string Category => "Pseudocomponents";

        public PseudocomponentSet(string name = null) : base()
        {
            Name = name;
        }

        public void Save(string fileName)
        {
            // The header order is the column order that Load relies on; moving a column here
            // without changing Load would shift the values it reads.
            string fileText = "Component Name\tComponent Type\tMole Fraction\tMolar Mass (g/mol)\tSpecific Gravity\tCarbon No.\tTb (K)\tTc (K)\tPc (MPa)\tw\tDc (mol/m^3)\tMelting T (K)\tH of Fusion(J/mol)\tSolid Formation Type\tCp of Fusion (J/mol/K)\tS/L Volume of fusion (m^3)\tParaffin Mole Fraction\tIsoParaffin Mole Fraction\tNaphthene Mole Fraction\tAromatic Mole Fraction";

            foreach (Pseudocomponent pseudocomponent in Items)
            {
                // string.Join writes a null entry, such as a missing type, as an empty field, so
                // the row still has twenty columns.
                fileText += "\n" + string.Join("\t", new string[] {
                    pseudocomponent.Name,
                    pseudocomponent.PseudocomponentType?.ToString(),
                    FormatTsvNumber(pseudocomponent.MoleFraction),
                    FormatTsvNumber(pseudocomponent.MolarMass),
                    FormatTsvNumber(pseudocomponent.SpecificGravity),
                    FormatTsvNumber(pseudocomponent.PseudocomponentCarbonNumber),
                    FormatTsvNumber(pseudocomponent.BoilingPoint),
                    FormatTsvNumber(pseudocomponent.CriticalTemperature),
                    FormatTsvNumber(pseudocomponent.CriticalPressure),
                    FormatTsvNumber(pseudocomponent.AcentricFactor),
                    FormatTsvNumber(pseudocomponent.CriticalDensity),
                    FormatTsvNumber(pseudocomponent.MeltingPoint),
                    FormatTsvNumber(pseudocomponent.EnthalpyOfFusion),
                    pseudocomponent.SolidFormationName,
                    FormatTsvNumber(pseudocomponent.DeltaCpOfFusion),
                    FormatTsvNumber(pseudocomponent.DeltaVOfFusion),
                    FormatTsvNumber(pseudocomponent.ParaffinMoleFraction),
                    FormatTsvNumber(pseudocomponent.IsoParaffinMoleFraction),
                    FormatTsvNumber(pseudocomponent.NaphtheneMoleFraction),
                    FormatTsvNumber(pseudocomponent.AromaticMoleFraction),
                });
            }

            File.WriteAllText(fileName, fileText + "\n");
        }

        private static string FormatTsvNumber(double value)
        {
            // G17 with the invariant culture writes enough digits to round-trip a double and
            // always uses a period as the decimal point.
            return value.ToString("G17", CultureInfo.InvariantCulture);
        }

        private static bool TryParseTsvNumbers(string[] row, out double[] values)
        {
            // Sized to the twenty columns, so each value keeps its column index; slots 0, 1 and 13
            // remain zero and are never read.
            values = new double[20];
            var numericFields = row.Where((field, index) => index != 0 && index != 1 && index != SolidFormationTypeColumnIndex);
            // A comma in any numeric field switches the whole row to a comma decimal separator, so
            // text from comma-decimal cultures still loads.
            bool hasComma = numericFields.Any(field => field.Contains(','));
            // A row that mixes commas and periods is rejected, because it cannot be parsed with a
            // single separator.
            if (hasComma && numericFields.Any(field => field.Contains('.')))
            {
                return false;
            }

            var numberFormat = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            if (hasComma)
            {
                // For example "0,25" then parses as 0.25; NumberStyles.Float has no thousands
                // separator, so the comma can only be read as the decimal point.
                numberFormat.NumberDecimalSeparator = ",";
            }

            for (int index = 2; index < row.Length; index++)
            {
                // One field that does not parse rejects the whole row, so no component is built
                // from partial values.
                if (index != SolidFormationTypeColumnIndex && 
                    !double.TryParse(row[index], NumberStyles.Float, numberFormat, out values[index]))
                {
                    return false;
                }
            }
            return true;
        }

        public void Load(string fileName)
        {
            // The set is emptied before the file is opened, so an empty file, or one whose rows
            // are all rejected, leaves the set with no components.
            Clear();
            using (var fileReader = new StreamReader(fileName))
            {
                // Skip the header.
                if (fileReader.Peek() < 0)
                {
                    // An empty file has no header to skip, and the set stays empty.
                    return;
                }
                fileReader.ReadLine();

                double[] values;
                while (fileReader.Peek() >= 0)
                {
                    var row = fileReader.ReadLine().Split('\t');
                    // Rows with any number of fields other than twenty, such as a blank trailing
                    // line, are skipped without a message.
                    if (row.Length == 20)
                    {
                        var name = row[0];
                        var solidFormationTypeName = row[SolidFormationTypeColumnIndex];
                        // Unknown type names return null, which skips the row just as a parse
                        // failure does.
                        var pseudocomponentType = PseudocomponentType.FromName(row[1]);
                        if (pseudocomponentType != null && TryParseTsvNumbers(row, out values))
                        {
                            // Indices 2 to 19 line up with the header columns, and the solid
                            // formation name from column 13 is passed as text in place of
                            // values[13].
                            Add(new Pseudocomponent(this, name, pseudocomponentType, values[2], values[3],
                                values[4], values[5], values[6], values[7], values[8], values[9], 
                                values[10], values[11], values[12], solidFormationTypeName, values[14], values[15],
                                values[16], values[17], values[18], values[19]));
                        }
                    }
                }
            }
        }
    }
}
