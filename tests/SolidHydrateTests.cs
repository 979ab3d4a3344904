/*
 * Tests the solid, solubility, hydrate, inhibitor, curve and hydrogen jobs on small mixtures built
 * with SessionTests.NewCalculatorWith. Sibling calculators of one session share state. The
 * inhibitor's water activity reaches the hydrate calculator. Curve endpoints match the solid
 * calculator's formation limits. User unit changes reshape values that are already computed. The
 * solubility, hydrate equilibrium and precipitation curves call UpdateOutputData after Run, before
 * their tables are read.
 */
using System;
using System.Linq;
using System.Threading;
using ThermoFAST.ExperimentalData;
using ThermoFAST.Message;
using ThermoFAST.Physical;
using ThermoFAST.PureFluid;
using Xunit;

namespace ThermoFAST.Tests
{
    /// <summary>Solid, solubility, hydrate, inhibitor, curve, ortho/para hydrogen and hydrate data jobs.</summary>
    public class SolidHydrateTests
    {
        private static TFCalculator SolidMixture()
        {
            var tf = SessionTests.NewCalculatorWith("Methane", "Carbon Dioxide");
            foreach (var row in tf.UserMixture.Items)
                row.CanFormSolid = row.FluidComponent.Name == "Carbon Dioxide";
            return tf;
        }

        private static TFCalculator HydrateMixture()
        {
            var tf = SessionTests.NewCalculatorWith("Water", "Methane");
            // With automatic selection off, the CPAWithPR model set next stays fixed for every
            // hydrate test.
            tf.UserModels.AutomaticModelSelection = false;
            tf.UserModels.FluidModel = Models.FluidModel.CPAWithPR;
            return tf;
        }

        /// <summary>
        /// Runs a melting-temperature-at-given-pressure job and returns the result in user units.
        /// It asserts validity before and after, so a bad setup fails the caller here. It leaves
        /// the calculator in TMeltGivenP mode at that pressure.
        /// </summary>
        private static double HydrateTemperatureAt(TFCalculator tf, double pressure)
        {
            var hydrate = tf.HydrateCalculator;
            hydrate.CalculationType = Hydrate.CalculationType.TMeltGivenP;
            hydrate.Pressure = pressure;
            Assert.True(hydrate.IsValid);
            hydrate.Run();
            Assert.True(hydrate.OutputValid);
            return hydrate.Temperature;
        }

        [Fact]
        public void SolidTransitionsAndSolubility()
        {
            var tf = SolidMixture();
            var solid = tf.SolidCalculator;
            // The pressure is in the default unit, megapascals.
            solid.CalculationType = Solid.CalculationType.TGivenP;
            solid.Pressure = 2;
            solid.Run();
            Assert.True(solid.OutputValid);
            Assert.NotEmpty(solid.TransitionOutput.Items);
            Assert.All(solid.TransitionOutput.Items, t => Assert.NotNull(t.Type));

            // The pressure of 2 set above carries over into the solubility job.
            solid.CalculationType = Solid.CalculationType.SolubilityGivenPT;
            solid.Temperature = 200;
            solid.Solute = tf.UserMixture.Items.First(r => r.FluidComponent.Name == "Carbon Dioxide");
            solid.Run();
            Assert.True(solid.OutputValid);
            double molar = solid.Solubility;
            // The result is a mole fraction, so it must be positive and at most 1.
            Assert.InRange(molar, 1e-12, 1);
            // CO2 is heavier than methane, so its mass fraction exceeds its mole fraction.
            tf.UserUnits.CompositionUnit = Unit.KilogramsPerKilogram;
            // The same result is read again in the new unit without another Run.
            Assert.True(solid.Solubility > molar);
        }

        [Fact]
        public void SolubilityCurveSpansSolidFormationLimitsAndCancels()
        {
            var tf = SolidMixture();
            var curve = tf.SolubilityCurveCalculator;
            curve.Solute = tf.UserMixture.Items.First(r => r.FluidComponent.Name == "Carbon Dioxide");
            // The five points run from the solid calculator's minimum formation temperature in the
            // first row to its maximum formation pressure in the last row.
            curve.PointCount = 5;
            curve.Run();
            curve.UpdateOutputData();
            Assert.True(curve.OutputValid);
            var rows = curve.SolubilityCurveDataTable.Items;
            Assert.Equal(5, rows.Count);
            Assert.Equal(tf.SolidCalculator.SolidFormationMinTemperature, rows[0].Temperature, 9);
            Assert.Equal(tf.SolidCalculator.SolidFormationMaxPressure, rows[4].Pressure, 9);
            Assert.All(rows, r => Assert.False(double.IsNaN(r.Solubility)));

            // Cancelled from the engine's flash report of point 3, so the native call stops it.
            using var source = new CancellationTokenSource();
            curve.Run(source.Token, p =>
            {
                if (p.Message.Contains("solubility search, flash") && p.Message.Contains("[3 of 5]")) source.Cancel();
            });
            curve.UpdateOutputData();
            // A cancelled run is marked invalid and clears the table. rows is the collection read
            // before, so it was emptied rather than replaced.
            Assert.True(curve.WasCancelled);
            Assert.False(curve.OutputValid);
            Assert.Empty(rows);
        }

        [Fact]
        public void InhibitorWaterActivityLowersHydrateTemperature()
        {
            var tf = HydrateMixture();
            // Baseline hydrate temperature at 5 MPa with no inhibitor.
            double plain = HydrateTemperatureAt(tf, 5);

            var inhibitor = tf.HydrateInhibitorCalculator;
            inhibitor.Inhibitor = inhibitor.Inhibitors.First();
            inhibitor.Concentration = 0.2;
            // The mass basis makes 0.2 mean a mass fraction of 20 %.
            inhibitor.ConcentrationBasis = HydrateInhibitor.ConcentrationBasis.Mass;
            inhibitor.Run();
            Assert.True(inhibitor.OutputValid);
            // 20 wt % gives about 0.88; the same number read as a molality would give about 0.996.
            Assert.InRange(inhibitor.WaterActivity, 0.5, 0.95);
            // Running the inhibitor job copies its water activity into the hydrate calculator of
            // the same session.
            Assert.Equal(inhibitor.WaterActivity, tf.HydrateCalculator.WaterActivity);

            // Lower water activity must move the hydrate line to a colder temperature at the same
            // pressure.
            Assert.True(HydrateTemperatureAt(tf, 5) < plain);
        }

        [Fact]
        public void HydrateFormationTemperatureAndPressureFillTables()
        {
            var tf = HydrateMixture();
            var hydrate = tf.HydrateCalculator;
            double temperature = HydrateTemperatureAt(tf, 5);
            // The result is in kelvin, the default unit, and must fall between 250 and 320.
            Assert.InRange(temperature, 250, 320);
            Assert.True(hydrate.HaveHydrates);
            Assert.NotEmpty(hydrate.HydratePropertiesOutput.Items);
            // One composition row per mixture component (water and methane), with the hydrate
            // phase as the last column.
            Assert.Equal(2, hydrate.PhaseCompositionOutput.RowCount);
            Assert.Equal("Hydrate", hydrate.PhaseCompositionOutput.ColumnNames.Last());

            // The reverse job at the temperature just found must give back about 5 MPa; precision
            // 0 compares after rounding to whole numbers.
            hydrate.CalculationType = Hydrate.CalculationType.PMeltGivenT;
            hydrate.Temperature = temperature;
            hydrate.Run();
            Assert.True(hydrate.OutputValid);
            Assert.Equal(5, hydrate.Pressure, 0);
        }

        [Fact]
        public void HydrateJobsNeedWater()
        {
            var tf = SessionTests.NewCalculatorWith("Methane");
            Assert.False(tf.HydrateCalculator.IsValid);
            Assert.False(tf.HydrateEquilibriumCurveCalculator.IsValid);
            // Each of the two IsValid checks adds its own missing-water message.
            Assert.Equal(2, tf.Messages.Count(m => m is MixtureDoesNotContainWater));
        }

        [Fact]
        public void HydrateEquilibriumCurveFillsPoints()
        {
            var tf = HydrateMixture();
            var curve = tf.HydrateEquilibriumCurveCalculator;
            // Five points spread from 1 to 10 MPa, and the first sits at MinPressure.
            curve.MinPressure = 1;
            curve.MaxPressure = 10;
            curve.MinPoints = 5;
            Assert.True(curve.IsValid);
            curve.Run();
            curve.UpdateOutputData();
            var points = curve.HydrateEquilibriumCurveDataTable.Items;
            Assert.Equal(5, points.Count);
            Assert.Equal(1, points[0].Pressure, 9);
            // Temperatures must rise with pressure along the curve.
            Assert.True(points[4].Temperature > points[0].Temperature);
        }

        [Fact]
        public void FreezingPropensityAndPrecipitationCurveFillTables()
        {
            var tf = SolidMixture();
            var freezing = tf.FreezingPropensityCalculator;
            freezing.PointCount = 4;
            // Calculate fills the table directly, with no separate UpdateOutputData step.
            freezing.Calculate();
            Assert.True(freezing.OutputValid);
            // Only carbon dioxide may form a solid, so it is the only component listed.
            Assert.Equal(new[] { "Carbon Dioxide" }, freezing.FreezingPropensityDataTable.ComponentNames);
            Assert.Equal(4, freezing.FreezingPropensityDataTable.Items.Count);
            // The last of the four rows sits at the maximum formation temperature.
            Assert.Equal(tf.SolidCalculator.SolidFormationMaxTemperature,
                freezing.FreezingPropensityDataTable.Items[3].Temperature, 9);
            // Rows kept through a cleared table follow a unit change made meanwhile.
            tf.Clear();
            tf.UserUnits.TemperatureUnit = Physical.Unit.DegreesCelsius;
            // The expected limit is read again after the change, so both sides are in degrees
            // Celsius.
            freezing.UpdateOutputData();
            Assert.Equal(tf.SolidCalculator.SolidFormationMaxTemperature,
                freezing.FreezingPropensityDataTable.Items[3].Temperature, 9);

            var precipitation = tf.PrecipitationCurveCalculator;
            precipitation.PointCount = 4;
            precipitation.Run();
            precipitation.UpdateOutputData();
            Assert.True(precipitation.OutputValid);
            Assert.NotEmpty(precipitation.PrecipitationCurveDataTable.Items);
        }

        [Fact]
        public void SolidFormationLimitsFollowUserUnits()
        {
            // The curve jobs read the limits as user-unit values, so a unit change must convert them.
            var tf = new TFCalculator();
            var solid = tf.SolidCalculator;
            // The limits are read in the defaults, kelvin and megapascals.
            double tMin = solid.SolidFormationMinTemperature, pMax = solid.SolidFormationMaxPressure;
            tf.UserUnits.TemperatureUnit = Unit.DegreesCelsius;
            tf.UserUnits.PressureUnit = Unit.Bars;
            // Kelvin to Celsius subtracts 273.15, and megapascals to bar multiplies by 10.
            Assert.Equal(tMin - 273.15, solid.SolidFormationMinTemperature, 9);
            Assert.Equal(pMax * 10, solid.SolidFormationMaxPressure, 9);
        }

        [Fact]
        public void OrthoParaHydrogenTableFills()
        {
            var tf = new TFCalculator();
            var h2 = tf.EquilibriumHydrogenCalculator;
            h2.NumberOfPoints = 10;
            h2.Run();
            Assert.True(h2.OutputValid);
            var rows = h2.EquilibriumHydrogenDataTable;
            Assert.Equal(10, rows.Count);
            // Ortho and para fractions are complementary, so each row sums to 1.
            Assert.All(rows, r => Assert.Equal(1, r.OrthoFraction + r.ParaFraction, 9));
            // The ortho fraction must be larger at the last point than at the first.
            Assert.True(rows[9].OrthoFraction > rows[0].OrthoFraction);
        }

        [Fact]
        public void ExperimentalHydrateDataInUserUnits()
        {
            var tf = new TFCalculator();
            tf.UserUnits.TemperatureUnit = Unit.DegreesCelsius;
            tf.UserUnits.PressureUnit = Unit.Bars;
            // GetSimple takes a BuiltinComponent, so the listed methane entry is cast to one.
            var methane = (BuiltinComponent)tf.AvailableComponents.Items.First(c => c.Name == "Methane");

            var points = HydrateDataCatalogue.GetSimple(methane, tf.UserUnits);
            Assert.NotEmpty(points);
            // Catalogue points come back already converted to the session's Celsius and bar units.
            Assert.Equal(0.55, points[0].Temperature, 6);
            Assert.Equal(27.7, points[0].Pressure, 6);
            // DataSourceReference turns the point's source key into its citation text.
            Assert.Contains("Deaton", HydrateDataCatalogue.DataSourceReference(points[0].DataSource));
        }
    }
}
