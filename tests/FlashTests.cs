/*
 * Exercises the flash, phase envelope, phase property, diffusion and thermodynamic factor
 * calculators of a TFCalculator built by SessionTests.NewCalculatorWith, most tests on methane and
 * propane at P0 and T0. Most flash tests go through RunFlash, which clears inputs, sets the
 * calculation type, applies the caller's inputs and asserts validity both before and after Run.
 * Several tests reuse the session's one FlashCalculator across runs, so each run depends on
 * ClearInputs or on overwriting the previous type and inputs. Results of one flash type are fed
 * into others, and saturation points are flashed back, so the types check each other.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ThermoFAST.Flash;
using ThermoFAST.Message;
using ThermoFAST.PhaseEnvelope;
using ThermoFAST.PureFluid;
using Xunit;

namespace ThermoFAST.Tests
{
    /// <summary>Flash, phase envelope, phase properties, diffusion and thermodynamic factor jobs.</summary>
    public class FlashTests
    {
        // Default user units: MPa, K, kmol/m³, mol/mol, J/(mol·K), J/mol.
        private const double P0 = 2, T0 = 250;

        /// <summary>
        /// P0 and T0 fall between this mixture's bubble and dew points, as
        /// OtherFlashTypesReproducePtState asserts, which is why the PT flash splits into two
        /// phases.
        /// </summary>
        private static TFCalculator TwoPhaseMixture() => SessionTests.NewCalculatorWith("Methane", "Propane");

        /// <summary>
        /// Every call shares the session's FlashCalculator, so ClearInputs runs first and inputs
        /// from an earlier type cannot leak in. The type name is the assertion message, so a solver
        /// failure names its flash type. Checking IsValid before Run makes an input mistake fail
        /// here rather than show up only as missing output.
        /// </summary>
        private static Flash.Calculator RunFlash(TFCalculator tf, CalculationType type, Action<Flash.Calculator> inputs)
        {
            var flash = tf.FlashCalculator;
            flash.ClearInputs();
            flash.CalculationType = type;
            inputs(flash);
            Assert.True(flash.IsValid);
            flash.Run();
            Assert.True(flash.OutputValid, type.Name);
            return flash;
        }

        [Fact]
        public void PtFlashSplitsFeedIntoTwoBalancedPhasesAndFillsTables()
        {
            var tf = TwoPhaseMixture();
            var flash = RunFlash(tf, CalculationType.FlashPT, f => { f.Pressure = P0; f.Temperature = T0; });

            Assert.Equal(2, flash.PhaseCount);
            // A quality well inside 0 to 1 shows a real split rather than a single phase sitting
            // on a saturation edge.
            Assert.InRange(flash.Quality, 0.01, 0.99);
            var amounts = flash.PhaseAmountsOutput.Items.Select(r => r.MolarFraction).ToArray();
            Assert.Equal(2, amounts.Length);
            Assert.Equal(1, amounts.Sum(), 6);
            foreach (var row in flash.PhaseCompositionOutput.Items)
            {
                // Column 0 holds the feed fraction and columns 1 and 2 the phases, so each
                // component obeys z = β1·x1 + β2·x2. For example, phase amounts 0.4 and 0.6 with
                // phase fractions 0.8 and 0.2 give 0.32 + 0.12 = 0.44.
                double balance = amounts[0] * row.MolarFractions[1] + amounts[1] * row.MolarFractions[2];
                Assert.Equal(row.MolarFractions[0], balance, 6);
            }
            Assert.Equal(2, flash.FugacityOutput.Items.Count);
            Assert.NotEmpty(flash.PhasePropertiesOutput.Items);
            Assert.Equal(4, flash.PhasePropertiesOutput.ColumnCount);
        }

        [Fact]
        public void OtherFlashTypesReproducePtState()
        {
            var tf = TwoPhaseMixture();
            var pt = RunFlash(tf, CalculationType.FlashPT, f => { f.Pressure = P0; f.Temperature = T0; });
            // State values from the PT result become inputs for the other flash types, and each
            // must lead back to T0 or P0, to 2 decimals in K and 3 in MPa.
            double h = pt.Enthalpy, s = pt.Entropy, u = pt.InternalEnergy, d = pt.Density, q = pt.Quality;

            Assert.Equal(T0, RunFlash(tf, CalculationType.FlashPH, f => { f.Pressure = P0; f.Enthalpy = h; }).Temperature, 2);
            Assert.Equal(T0, RunFlash(tf, CalculationType.FlashPS, f => { f.Pressure = P0; f.Entropy = s; }).Temperature, 2);
            Assert.Equal(P0, RunFlash(tf, CalculationType.FlashTD, f => { f.Temperature = T0; f.Density = d; }).Pressure, 3);
            // UD takes neither pressure nor temperature as input, so both must be recovered.
            var ud = RunFlash(tf, CalculationType.FlashUD, f => { f.InternalEnergy = u; f.Density = d; });
            Assert.Equal(T0, ud.Temperature, 2);
            Assert.Equal(P0, ud.Pressure, 3);
            Assert.Equal(T0, RunFlash(tf, CalculationType.FlashPQ, f => { f.Pressure = P0; f.Quality = q; }).Temperature, 2);
            Assert.Equal(P0, RunFlash(tf, CalculationType.FlashTQ, f => { f.Temperature = T0; f.Quality = q; }).Pressure, 3);

            // A PT flash at a found saturation point gives quality 0 (bubble) or 1 (dew).
            double QualityAt(double p, double t) =>
                RunFlash(tf, CalculationType.FlashPT, f => { f.Pressure = p; f.Temperature = t; }).Quality;
            // Bubble and dew searches run at fixed P0 and at fixed T0, each reusing the shared
            // calculator through RunFlash.
            double tb = RunFlash(tf, CalculationType.BubbleT, f => f.Pressure = P0).Temperature;
            double td = RunFlash(tf, CalculationType.DewT, f => f.Pressure = P0).Temperature;
            double pb = RunFlash(tf, CalculationType.BubbleP, f => f.Temperature = T0).Pressure;
            double pd = RunFlash(tf, CalculationType.DewP, f => f.Temperature = T0).Pressure;
            // For a point inside the two-phase region, the bubble temperature lies below T0 and
            // the dew temperature above it, while the bubble pressure lies above P0 and the dew
            // pressure below it.
            Assert.True(tb < T0 && T0 < td && pd < P0 && P0 < pb);
            Assert.Equal(0, QualityAt(P0, tb), 2);
            Assert.Equal(1, QualityAt(P0, td), 2);
            Assert.Equal(0, QualityAt(pb, T0), 2);
            Assert.Equal(1, QualityAt(pd, T0), 2);
        }

        [Fact]
        public void NonPhysicalFlashInputIsRejectedBeforeRunning()
        {
            var tf = TwoPhaseMixture();
            var flash = tf.FlashCalculator;
            // Messages are cleared for each case, so Assert.Single sees only that case's message.
            // Run is never called, so OutputValid stays false.
            void Rejected(CalculationType type, Action<Flash.Calculator> inputs)
            {
                tf.Messages.Clear();
                flash.ClearInputs();
                flash.CalculationType = type;
                inputs(flash);
                Assert.False(flash.IsValid);
                Assert.IsType<InvalidPhysicalQuantity>(Assert.Single(tf.Messages));
                Assert.False(flash.OutputValid);
            }
            // The cases are a negative pressure, PT with temperature unset, quality above 1, PS
            // with entropy unset, and a negative density. Each must give exactly one
            // InvalidPhysicalQuantity.
            Rejected(CalculationType.FlashPT, f => { f.Pressure = -1; f.Temperature = T0; });
            Rejected(CalculationType.FlashPT, f => f.Pressure = P0);
            Rejected(CalculationType.FlashPQ, f => { f.Pressure = P0; f.Quality = 1.5; });
            Rejected(CalculationType.FlashPS, f => f.Pressure = P0);
            Rejected(CalculationType.FlashUD, f => { f.InternalEnergy = 0; f.Density = -1; });
            // No case was run, so the phase amounts table is still empty.
            Assert.Empty(flash.PhaseAmountsOutput.Items);
        }

        [Fact]
        public void PhaseEnvelopesGiveCurvesAndBoundaries()
        {
            var tf = TwoPhaseMixture();
            var envelope = tf.PhaseEnvelopeCalculator;
            envelope.Type = EnvelopeType.VapourLiquid;
            envelope.Run();
            Assert.True(envelope.OutputValid);
            // Curve tables are read only after UpdateOutputData follows a successful Run.
            envelope.UpdateOutputData();
            Assert.NotEmpty(envelope.BubblePointCurveData.Items);
            Assert.NotEmpty(envelope.DewPointCurveData.Items);
            // This band contains the critical temperatures of pure methane (about 190.6 K) and
            // pure propane (about 369.8 K).
            Assert.InRange(envelope.CriticalTemperature, 190, 370);

            // Fewer sampling points and a cap of 200 points apply to the three map types below,
            // which report boundaries rather than curve tables.
            envelope.SamplingPoints = 8;
            envelope.MaximumPoints = 200;
            foreach (var type in new[] { EnvelopeType.FullMultiphase, EnvelopeType.TComposition, EnvelopeType.PComposition })
            {
                envelope.Type = type;
                envelope.Run();
                Assert.True(envelope.OutputValid, type.ToString());
                envelope.UpdateOutputData();
                Assert.NotEmpty(envelope.Boundaries);
                Assert.All(envelope.Boundaries, b => Assert.NotEmpty(b.Points));
            }

            // The solid–fluid envelope uses a methane–water session. A melting curve or a
            // sublimation curve is enough, so the two tables are concatenated before the emptiness
            // check.
            var water = SessionTests.NewCalculatorWith("Methane", "Water");
            water.PhaseEnvelopeCalculator.Type = EnvelopeType.SolidFluid;
            water.PhaseEnvelopeCalculator.Run();
            Assert.True(water.PhaseEnvelopeCalculator.OutputValid);
            water.PhaseEnvelopeCalculator.UpdateOutputData();
            Assert.NotEmpty(water.PhaseEnvelopeCalculator.MeltingCurveData.Items.Concat(water.PhaseEnvelopeCalculator.SublimationCurveData.Items));
        }

        [Fact]
        public void CancellingFullMapThroughTokenStopsIt()
        {
            var envelope = TwoPhaseMixture().PhaseEnvelopeCalculator;
            envelope.Type = EnvelopeType.FullMultiphase;
            using var source = new CancellationTokenSource();
            int reports = 0;
            // The progress callback cancels the token on its first report, so at least one report
            // arrives before the run stops. Cancellation must then leave WasCancelled set and no
            // valid output.
            envelope.Run(source.Token, _ => { reports++; source.Cancel(); });
            Assert.True(reports > 0);
            Assert.True(envelope.WasCancelled);
            Assert.False(envelope.OutputValid);
        }

        [Fact]
        public void PhasePropertiesAlongLineFillOneRowPerPoint()
        {
            var tf = TwoPhaseMixture();
            // These ranges define the line the properties follow: 200 to 300 K at a fixed 2 MPa,
            // because the minimum and maximum pressure are equal.
            tf.SolidCalculator.SolidFormationMinTemperature = 200;
            tf.SolidCalculator.SolidFormationMaxTemperature = 300;
            tf.SolidCalculator.SolidFormationMinPressure = 2;
            tf.SolidCalculator.SolidFormationMaxPressure = 2;
            var properties = tf.PhasePropertiesCalculator;
            // With 6 points, one row is made per point and the first row sits at the 200 K
            // minimum.
            properties.PointCount = 6;
            properties.Calculate();
            Assert.True(properties.OutputValid);
            Assert.Equal(6, properties.Items.Count);
            Assert.Equal(200, properties.Items[0].Temperature, 6);
            // Each row holds one value per phase name.
            Assert.Equal(properties.PhaseNames.Length, properties.Items[0].Values.Length);
            // The phase amounts of each point add up to one.
            Assert.All(properties.Items, row => Assert.Equal(1, row.Values.Sum(), 6));
        }

        [Fact]
        public void EquilibriumHydrogenTakesOneFeedSlotInThePtFlash()
        {
            // At 1 MPa and 300 K the mixture is one phase. A value of 0.5 in the phase column of
            // every composition row means two equal slots, so equilibrium hydrogen fills a single
            // slot just as nitrogen does.
            var tf = SessionTests.NewCalculatorWith("Equilibrium Hydrogen", "Nitrogen");
            var flash = RunFlash(tf, CalculationType.FlashPT, f => { f.Pressure = 1; f.Temperature = 300; });
            Assert.Equal(1, flash.PhaseCount);
            Assert.All(flash.PhaseCompositionOutput.Items, row => Assert.Equal(0.5, row.MolarFractions[1], 6));
        }

        [Fact]
        public void DiffusionFillsMaxwellStefanFickAndGammaTables()
        {
            var tf = SessionTests.NewCalculatorWith("Methane", "Ethane", "Propane");
            var diffusion = tf.DiffusionCalculator;
            diffusion.Pressure = 5;
            diffusion.Temperature = 250;
            diffusion.Run();
            Assert.True(diffusion.OutputValid);
            Assert.NotEmpty(diffusion.MSDiffusionCoefficientTable.Items);
            Assert.NotEmpty(diffusion.FickDiffusionCoefficientTable.Items);
            Assert.NotEmpty(diffusion.ThermodynamicFactorTable.Items);

            // A binary mixture has one Maxwell–Stefan pair per phase.
            var binary = TwoPhaseMixture().DiffusionCalculator;
            // The binary case uses 2 MPa and 300 K instead of the ternary's 5 MPa and 250 K.
            binary.Pressure = 2;
            binary.Temperature = 300;
            binary.Run();
            Assert.True(binary.OutputValid);
            // The pair is listed once, with methane as ComponentName1.
            Assert.Equal("Methane", Assert.Single(binary.MSDiffusionCoefficientTable.Items).ComponentName1);
        }

        [Fact]
        public void ThermodynamicFactorCalculatorFillsItsTable()
        {
            var tf = TwoPhaseMixture();
            // The calculator is built directly on the session rather than taken from it. Each
            // table row of this two-component mixture holds two values.
            var calculator = new ThermodynamicFactor.Calculator(tf) { Pressure = P0, Temperature = T0 };
            Assert.True(calculator.IsValid);
            calculator.Run();
            Assert.True(calculator.OutputValid);
            Assert.NotEmpty(calculator.ThermodynamicFactorTable.Items);
            Assert.All(calculator.ThermodynamicFactorTable.Items, row => Assert.Equal(2, row.Values.Length));
        }

        [Fact]
        public void ThermodynamicFactorRowsOfACustomComponentListedFirstHoldItsOwnValues()
        {
            // WriteSet writes a custom component set and returns its file path. The finally block
            // deletes that file even when an assertion fails.
            var path = ComponentTests.WriteSet("Factor Gases", ComponentTests.GasesJson);
            try
            {
                // Each call builds a fresh session in the given order, takes Gas B from the custom
                // set and the others from the built-ins, sets every weight to 1, and returns the
                // last row named Gas B.
                double[] GasBRow(params string[] order)
                {
                    var tf = new TFCalculator();
                    foreach (var name in order)
                        tf.SelectedComponents.Items.Add(name == "Gas B" ? tf.ComponentSets.FromName("Factor Gases").FromName(name) : BuiltinComponent.FromName(name));
                    tf.UpdateUserMixtureFromSelectedComponents();
                    foreach (var row in tf.UserMixture.Items)
                        row.Weight = 1;
                    var calculator = new ThermodynamicFactor.Calculator(tf) { Pressure = 3, Temperature = 300 };
                    calculator.Run();
                    Assert.True(calculator.OutputValid);
                    return calculator.ThermodynamicFactorTable.Items.Last(r => r.ComponentName == "Gas B").Values;
                }
                // With Gas B first, index k of that row matches index (k+2)%3 of the Gas-B-last
                // row. Gas B at 0 maps to 2, Methane at 1 maps to 0, and Propane at 2 maps to 1,
                // so its values only rotate with the order.
                double[] last = GasBRow("Methane", "Propane", "Gas B"), first = GasBRow("Gas B", "Methane", "Propane");
                for (int k = 0; k < 3; k++)
                    Assert.Equal(last[(k + 2) % 3], first[k], 9);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void LegacyFlashFillsPhaseTablesFromVb()
        {
            var tf = TwoPhaseMixture();
            // UseLegacyVB sends the same PT flash through the legacy library, which returns its
            // phases in the order vapour, then liquid.
            tf.UserModels.UseLegacyVB = true;
            var flash = RunFlash(tf, CalculationType.FlashPT, f => { f.Pressure = P0; f.Temperature = T0; });

            var amounts = flash.PhaseAmountsOutput.Items;
            Assert.Equal(new[] { "Vapour", "Liquid" }, amounts.Select(r => r.Phase));
            Assert.Equal(1, amounts.Sum(r => r.MolarFraction), 6);
            Assert.Equal(1, amounts.Sum(r => r.MassFraction), 6);
            Assert.All(amounts, r => Assert.True(r.MolarDensity > 0 && r.MassDensity > 0));
            var methane = flash.PhaseCompositionOutput.Items[0];
            // Methane is the lighter component, so its vapour fraction (column 1) exceeds the feed
            // (column 0), which in turn exceeds the liquid (column 2).
            Assert.True(methane.MolarFractions[1] > methane.MolarFractions[0] && methane.MolarFractions[0] > methane.MolarFractions[2]);

            // Inputs are not cleared, so BubbleT reuses the pressure left from the PT run.
            flash.CalculationType = CalculationType.BubbleT;
            flash.Run();
            Assert.InRange(flash.Temperature, 150, T0);

            // Flash types the legacy library lacks are refused with a message and no output.
            tf.Messages.Clear();
            flash.CalculationType = CalculationType.FlashPH;
            flash.Run();
            Assert.IsType<InvalidFeatureVB>(Assert.Single(tf.Messages));
            Assert.False(flash.OutputValid);
            // The earlier PT result does not survive the refused run: the phase amounts table is
            // empty.
            Assert.Empty(flash.PhaseAmountsOutput.Items);
        }
    }
}
