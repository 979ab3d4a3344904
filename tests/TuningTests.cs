/*
 * Exercises BIP tuning for a methane/n-hexadecane pair. Each test builds a fresh calculator
 * through NewTuning, and several create data with the calculator's own forward functions at a
 * known kij. That data goes into a temporary tab-separated file, which is loaded and run through
 * the grid search; the search must then recover that kij. Other tests cover unit handling,
 * rejection of a malformed file, the order of literature rows, calculated columns and pasted extra
 * columns, and most of them check the session's message queue as well.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using ThermoFAST.Message;
using ThermoFAST.Physical;
using ThermoFAST.Tuning;
using Xunit;

namespace ThermoFAST.Tests
{
    /// <summary>BIP tuning jobs: SFE and VLE grid searches, data files, literature data and calculated columns, with the two mended slips.</summary>
    public class TuningTests
    {
        /// <summary>
        /// Mixture order fixes the roles: Component1 is always methane and Component2 n-hexadecane.
        /// </summary>
        private const string Solvent = "Methane", Solute = "n-Hexadecane";
        /// <summary>
        /// These are in MPa; the SFE test writes them as bar by multiplying by 10, so 2 MPa becomes
        /// 20 bar.
        /// </summary>
        private static readonly double[] Pressures = { 2, 6, 10 };

        /// <summary>
        /// Returns the session through tf so that tests can inspect Messages and change UserUnits
        /// on the same calculator the tuning job uses.
        /// </summary>
        private static Tuning.Calculator NewTuning(out TFCalculator tf, DataType dataType)
        {
            tf = SessionTests.NewCalculatorWith(Solvent, Solute);
            var tuning = tf.TuningCalculator;
            tuning.Component1 = tf.UserMixture.Items[0].FluidComponent;
            tuning.Component2 = tf.UserMixture.Items[1].FluidComponent;
            tuning.DataType = dataType;
            return tuning;
        }

        private static string WriteFile(string text)
        {
            // A GUID in "N" format gives a 32-hex-digit name, so files from different tests never
            // collide in the shared test folder.
            string path = Path.Combine(TestHome.Home, Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// The leading newline lets rows be appended straight after a header. "R" with the
        /// invariant culture writes each double so it reads back exactly, with a '.' decimal
        /// separator whatever the machine culture.
        /// </summary>
        private static string Row(params double[] values) => "\n" + string.Join("\t", values.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));

        [Fact]
        public void SfeGridSearchFindsTheKijTheDataCameFrom()
        {
            var tuning = NewTuning(out var tf, DataType.SolidFluidEquilibrium);
            // Data made at kij = 0.1, written in °C and bar to go through the header units.
            string text = "Weight\tTemperature / °C\tPressure / bar\tComponent 1 Fraction / mol mol⁻¹\tComponent 2 Fraction / mol mol⁻¹";
            foreach (double p in Pressures)
            {
                // The returned temperature is in kelvin; subtracting 273.15 matches the °C header.
                double t = tuning.SfeCalculatedTemperature(0.1, p, 0.2, 0.8, 288);
                text += Row(1, t - 273.15, p * 10, 0.2, 0.8);
            }
            tuning.SfeDataTable.Load(WriteFile(text));
            Assert.Equal(3, tuning.SfeDataTable.Items.Count);

            tuning.Run();

            Assert.Empty(tf.Messages);
            // The grid-search error table is expected to hold 21 points.
            Assert.Equal(21, tuning.GridSearchBipErrorTable.Items.Count);
            // The data came from this same model, so the error vanishes at kij = 0.1; this holds
            // only if 0.1 is one of the grid points.
            Assert.Equal(0.1, tuning.OptimalBip, 9);
            Assert.Equal(0, tuning.ObjectiveFunctionMinimum, 6);
        }

        [Fact]
        public void VleGridSearchFindsTheKijTheDataCameFrom()
        {
            var tuning = NewTuning(out var tf, DataType.VapourLiquidEquilibrium);
            // The file carries both liquid and vapour fractions, so this variable can be fitted
            // against both.
            tuning.VleTuningVariable = TuningVariable.LiquidAndVapourFractionsComponent1;
            string text = "Weight\tTemperature / K\tPressure / MPa\tComponent 1 Liquid Fraction / mol mol⁻¹\tComponent 2 Liquid Fraction / mol mol⁻¹" +
                "\tComponent 1 Vapour Fraction / mol mol⁻¹\tComponent 2 Vapour Fraction / mol mol⁻¹\tComponent 1 Overall Fraction / mol mol⁻¹\tComponent 2 Overall Fraction / mol mol⁻¹";
            foreach (double p in Pressures)
            {
                // Temperature and pressure are passed as 350 and p with no conversion, matching
                // the K and MPa header under the default user units.
                var c = tuning.VleCalculatedCompositions(-0.2, p, 350, 0.5, 0.5);
                text += Row(1, 350, p, c.x1, c.x2, c.y1, c.y2, 0.5, 0.5);
            }
            tuning.VleDataTable.Load(WriteFile(text));

            tuning.Run();

            Assert.Empty(tf.Messages);
            Assert.Equal(21, tuning.GridSearchBipErrorTable.Items.Count);
            Assert.Equal(-0.2, tuning.OptimalBip, 9);

            // Six pasted columns give component 1's fractions under the combined variable too.
            tuning.VleDataTable.PopulateFromString("1\t350\t6\t0.25\t0.9\t0.5");
            // Only component 1's liquid fraction, 0.25, is pasted, so component 2's is filled in
            // as 1 − 0.25 = 0.75.
            Assert.Equal(0.75, tuning.VleDataTable.Items.Single().LiquidComposition2, 9);
        }

        [Fact]
        public void VleFlashTakesRowInUserUnits()
        {
            var tuning = NewTuning(out var tf, DataType.VapourLiquidEquilibrium);
            var si = tuning.VleCalculatedCompositions(0, 6, 350, 0.5, 0.5);
            tf.UserUnits.TemperatureUnit = Unit.DegreesCelsius;
            tf.UserUnits.PressureUnit = Unit.Bars;

            // This is the same state in °C and bar: 6 MPa is 60 bar, and 350 K is 76.85 °C.
            var user = tuning.VleCalculatedCompositions(0, 60, 350 - 273.15, 0.5, 0.5);

            // Guards against both flashes failing alike, so that matching results really mean the
            // flash worked.
            Assert.False(double.IsNaN(si.x1));
            Assert.Equal(si.x1, user.x1, 9);
            Assert.Equal(si.y1, user.y1, 9);
        }

        [Fact]
        public void DataFileWithWrongColumnCountLeavesTableAsItWas()
        {
            var tuning = NewTuning(out var tf, DataType.SolidFluidEquilibrium);
            string header = "Weight\tTemperature / K\tPressure / MPa\tComponent 1 Fraction / mol mol⁻¹\tComponent 2 Fraction / mol mol⁻¹";
            tuning.SfeDataTable.Load(WriteFile(header + Row(1, 289, 2, 0.1, 0.9)));

            // The last row has four fields instead of five. The whole load must fail and queue a
            // DataFileReadError, leaving the earlier 289 K row in place.
            tuning.SfeDataTable.Load(WriteFile(header + Row(1, 288, 4, 0.2, 0.8) + "\n1\t287\t6\t0.3"));

            Assert.IsType<DataFileReadError>(tf.Messages.Dequeue());
            Assert.Equal(289, tuning.SfeDataTable.Items.Single().Temperature);
        }

        [Fact]
        public void SfeLiteratureDataIsAddedInSelectedOrder()
        {
            var tuning = NewTuning(out var tf, DataType.SolidFluidEquilibrium);
            Assert.True(tuning.SfeLiteratureDataAvailable);
            tuning.AddSfeLiteratureData();
            var rows = tuning.SfeDataTable.Items;
            Assert.Equal(5, rows.Count);
            Assert.Equal(0.0596, rows[0].LiquidComposition1, 9);
            Assert.Equal("IdealSolubility", rows[0].BibliographyKey);
            Assert.True(rows[0].SourceInfo.HasCitation);

            // Stored as (solvent, solute): the reverse selection gets swapped fractions.
            (tuning.Component1, tuning.Component2) = (tuning.Component2, tuning.Component1);
            // Clearing first makes Items[0] a row from the swapped load rather than from the first
            // one.
            tuning.SfeDataTable.Clear();
            tuning.AddSfeLiteratureData();
            Assert.Equal(0.9404, tuning.SfeDataTable.Items[0].LiquidComposition1, 9);
            Assert.Empty(tf.Messages);
        }

        [Fact]
        public void SfeCalculatedColumnsAreFilledForCurrentKij()
        {
            var tuning = NewTuning(out var tf, DataType.SolidFluidEquilibrium);
            tuning.AddSfeLiteratureData();
            // Calculated columns depend on this kij, so it must be defined for the pair.
            double kij = tuning.CurrentSfeBip;
            Assert.False(double.IsNaN(kij));

            tuning.SfeDataTable.CalculateTemperature();
            tuning.SfeDataTable.CalculateSolubility();

            var row = tuning.SfeDataTable.Items[0];
            // The row's own measured temperature is passed as the last argument, so the same
            // inputs must reproduce the stored column.
            Assert.Equal(tuning.SfeCalculatedTemperature(kij, row.Pressure, row.LiquidComposition1, row.LiquidComposition2, row.Temperature), row.CalculatedTemperature, 9);
            Assert.All(tuning.SfeDataTable.Items, r => Assert.InRange(r.CalculatedSolubility, 0, 1));
            Assert.All(tuning.SfeDataTable.Items, r => Assert.False(double.IsNaN(r.CalculatedTemperature)));
            Assert.Empty(tf.Messages);
        }

        [Fact]
        public void PastedCalculatedColumnsLandInCalculatedValues()
        {
            var tuning = NewTuning(out _, DataType.SolidFluidEquilibrium);

            // The two values after the five SFE fields go into the calculated temperature and
            // solubility columns rather than being read as vapour fractions.
            tuning.SfeDataTable.PopulateFromString("1\t289\t2\t0.1\t0.9\t288.5\t0.85");

            var row = tuning.SfeDataTable.Items.Single();
            Assert.Equal(288.5, row.CalculatedTemperature);
            Assert.Equal(0.85, row.CalculatedSolubility);
            Assert.True(double.IsNaN(row.VapourComposition1));
        }
    }
}
