/*
 * Tests the pseudocomponent calculator of a fresh TFCalculator. A shared helper loads heavy
 * fractions with molar mass, specific gravity and carbon number. Each test calls Run to estimate
 * the remaining properties before lumping or saving, because both work from the estimated values.
 * Results are checked through the calculator's parallel per-component arrays, indexed in the order
 * components were added.
 */
using System.IO;
using System.Linq;
using Xunit;
using Pseudo = ThermoFAST.Pseudocomponents.Calculator;

namespace ThermoFAST.Tests
{
    /// <summary>Pseudocomponent characterisation jobs: estimation, lumping, and saved sets.</summary>
    public class PseudocomponentTests
    {
        /// <summary>Normal fractions with MW and SG; the ids DesignateEstimationType picks for them (its MessageBox can't run here).</summary>
        private static Pseudo NewFractions(out TFCalculator tf, int count)
        {
            tf = new TFCalculator();
            var pc = tf.PseudocomponentsCalculator;
            for (int i = 0; i < count; i++)
            {
                // Carbon numbers step by two from 7, so count 3 gives 7, 9 and 11. Molar mass
                // 14·cn − 4 gives 94, 122 and 150, and SG rises by 0.01 per fraction.
                int cn = 7 + 2 * i;
                // Mole fractions are equal, so they sum to 1 for any count. The trailing zeros and
                // null leave every other input empty.
                pc.AddComponent("F" + cn, "Normal", 1.0 / count, 14.0 * cn - 4, 0.72 + 0.01 * i, cn,
                    0, 0, 0, 0, 0, 0, 0, null, 0, 0, 0, 0, 0, 0);
                // Set after AddComponent, so index i refers to the component just added.
                pc.FluidPropertyEstimationType[i] = (int)Pseudo.FluidEstimationID.Pedersen;
                pc.SolidPropertyEstimationType[i] = (int)Pseudo.SolidFormationTypeIndex.PureComponentParaffin;
                pc.SolidFormationName[i] = "Won (1986)";
            }
            return pc;
        }

        [Fact]
        public void EstimationFillsProperties()
        {
            var pc = NewFractions(out var tf, 3);

            pc.Run();

            Assert.True(pc.OutputValid);
            Assert.Empty(tf.Messages);
            for (int i = 0; i < 3; i++)
            {
                Assert.True(pc.CriticalTemperature[i] > pc.BoilingPoint[i] && pc.BoilingPoint[i] > 0);
                Assert.True(pc.CriticalPressure[i] > 0 && pc.AcentricFactor[i] > 0 && pc.MeltingPoint[i] > 0);
            }
            // Heavier fractions must have higher critical temperatures: index 2 is carbon number
            // 11 (MW 150) and index 0 is 7 (MW 94).
            Assert.True(pc.CriticalTemperature[2] > pc.CriticalTemperature[0]);
            // Index 1 was given SG 0.72 + 0.01 = 0.73, and estimation must leave that input
            // unchanged.
            Assert.Equal(0.73, pc.SpecificGravity[1], 6);
        }

        [Fact]
        public void LumpingReplacesSetByCarbonNumberLumps()
        {
            var pc = NewFractions(out var tf, 6);
            pc.Run();

            // Six fractions (carbon numbers 7 to 17) are folded into two lumps that replace the
            // set, so the count drops from 6 to 2.
            pc.RunLump(6, 2, "Won (1986)");

            Assert.True(pc.LumpOutputValid);
            Assert.Equal(2, pc.NumberPseudocomponents);
            var names = pc.ComponentNames.Take(2).ToArray();
            Assert.Matches(@"^C\d+-\d+$", names[0]);
            Assert.Matches(@"^C\d+\+$", names[1]);
            // Stripping "C" and "+" from the plus lump leaves its start number, and the first
            // lump's name must end with it, e.g. C7-13 followed by C13+.
            Assert.EndsWith(names[1].Substring(1, names[1].Length - 2), names[0]);
            Assert.All(pc.MolarMass.Take(2), mw => Assert.True(mw > 0));
            Assert.Equal("Won (1986)", pc.SolidFormationName[1]);
            Assert.Empty(tf.Messages);
        }

        [Fact]
        public void SavedSetLoadsBack()
        {
            var pc = NewFractions(out var tf, 2);
            pc.Run();
            string path = Path.Combine(TestHome.Home, "Heavy End.txt");
            // The set is saved under the test's temporary home and read back by a separate
            // session, so the values can only come from the file.
            pc.GetPseudocomponentSet("Heavy End").Save(path);

            var loaded = new TFCalculator().PseudocomponentsCalculator;
            loaded.Load(path);

            Assert.Equal(2, loaded.NumberPseudocomponents);
            Assert.Equal(new[] { "F7", "F9" }, loaded.ComponentNames.Take(2));
            Assert.Equal(pc.CriticalTemperature[1], loaded.CriticalTemperature[1]);
            Assert.Equal(pc.MolarMass[0], loaded.MolarMass[0]);
            Assert.Equal("Won (1986)", loaded.SolidFormationName[0]);
            Assert.Equal("Normal", loaded.ComponentType[1]);
        }
    }
}
