/*
 * Drives the ion trio calculator through ion-pair curves, single points, the Composition editor
 * and composite-ion electrolytes. Molalities are checked against ionic strength computed by hand
 * as I = ½Σ m·z². Run fills the curve table and RunSingle the property table, and each is read
 * after UpdateOutputData. Errors go to the session's message queue, which the tests expect to be
 * empty or dequeue one at a time.
 */
using System.Linq;
using ThermoFAST.IonTrio;
using ThermoFAST.Message;
using Xunit;

namespace ThermoFAST.Tests
{
    using Electrolyte = ThermoFAST.Electrolyte.Electrolyte;
    using Ion = ThermoFAST.Ion.Ion;

    /// <summary>Ion trio jobs: ion-pair curves, single points, the Composition editor and the point-count check.</summary>
    public class IonTrioTests
    {
        /// <summary>
        /// Sets up calcium chloride in the cation–anion mode. The session is passed out so that
        /// callers can inspect its messages.
        /// </summary>
        private static IonTrio.Calculator NewIonPair(out TFCalculator tf)
        {
            tf = new TFCalculator();
            var ions = tf.IonTrioCalculator;
            ions.CalculationType = CalculationType.BinaryCationAnion;
            ions.Cation1 = Ion.FromSymbol("Ca+2");
            ions.Anion1 = Ion.FromSymbol("Cl-1");
            return ions;
        }

        [Fact]
        public void IonPairCurveFillsCurveTable()
        {
            // Before the ions are chosen, a run gives no output rather than an exception.
            var unchosen = new TFCalculator().IonTrioCalculator;
            unchosen.Run();
            Assert.False(unchosen.OutputValid);

            var ions = NewIonPair(out var tf);
            ions.IonicStrengthMin = 0.3;
            ions.IonicStrengthMax = 3;
            ions.PointCount = 10;

            ions.Run();
            ions.UpdateOutputData();

            Assert.Empty(tf.Messages);
            var rows = ions.IonTrioCurveDataTable.Items;
            // Ten points span 0.3 to 3 inclusive, so the first and last rows land exactly on the
            // range ends.
            Assert.Equal(10, rows.Count);
            Assert.Equal(0.3, rows[0].IonicStrength, 9);
            Assert.Equal(3, rows[9].IonicStrength, 9);
            // CaCl2: I = 3 m(Ca2+), m(Cl-) = 2 m(Ca2+).
            Assert.All(rows, r => Assert.Equal(r.IonicStrength / 3, r.Molality1, 9));
            Assert.All(rows, r => Assert.Equal(2 * r.Molality1, r.Molality2, 9));
            Assert.Equal("Ca²⁺", ions.Ion1Symbol);
            Assert.Equal("CaCl₂", ions.Electrolyte1Symbol);
        }

        [Fact]
        public void SinglePointFillsPropertyTable()
        {
            var ions = NewIonPair(out var tf);
            // For CaCl₂, I = ½(m·4 + 2m·1) = 3m, so I = 1.5 gives Ca²⁺ 0.5 and Cl⁻ 1.0 mol/kg.
            ions.IonicStrength = 1.5;

            ions.RunSingle();
            ions.UpdateOutputData();

            Assert.Empty(tf.Messages);
            var rows = ions.IonTrioPropertyTable.Items;
            Assert.Equal(1.5, rows.Single(r => r.PropertyId == PropertyId.IonicStrength).PropertyValue, 9);
            Assert.Equal(0.5, rows.Single(r => r.PropertyId == PropertyId.Molality1).PropertyValue, 9);
            Assert.Equal(1.0, rows.Single(r => r.PropertyId == PropertyId.Molality2).PropertyValue, 9);
            // A two-ion system has no third molality row, and property names carry the ion symbol.
            Assert.DoesNotContain(rows, r => r.PropertyId == PropertyId.Molality3);
            Assert.Contains(rows, r => r.PropertyName == "Molality (Cl⁻)");
        }

        [Fact]
        public void TwoElectrolytesWithCommonIonFromCompositionEditor()
        {
            var tf = new TFCalculator();
            var ions = tf.IonTrioCalculator;
            var editor = ions.Composition;
            // The editor starts in single-electrolyte mode. Adding a second electrolyte that
            // shares Na⁺ switches the calculator to Ternary2Electrolytes, as asserted below.
            editor.CalculationType = CalculationType.BinarySingleElectrolyte;
            editor.AddElectrolyte(Electrolyte.FromName("Sodium Chloride"));
            editor.AddElectrolyte(Electrolyte.FromName("Sodium Sulfate"));
            editor.IonicStrength = 3;

            Assert.Same(CalculationType.Ternary2Electrolytes, ions.CalculationType);
            Assert.Equal(3, editor.IonicStrengthRows.Count);
            ions.RunSingle();
            ions.UpdateOutputData();

            Assert.Empty(tf.Messages);
            double Value(PropertyId id) => ions.IonTrioPropertyTable.Items.Single(r => r.PropertyId == id).PropertyValue;
            // Half of I = 3 from NaCl (1.5 mol/kg) and half from Na2SO4 (0.5 mol/kg): Na+ 2.5, Cl- 1.5, SO4 2- 0.5.
            double m1 = Value(PropertyId.Molality1), m2 = Value(PropertyId.Molality2), m3 = Value(PropertyId.Molality3);
            Assert.Equal(2.5, m1, 9);
            Assert.Equal(1.5, m2, 9);
            Assert.Equal(0.5, m3, 9);
            Assert.Equal(3, 0.5 * (m1 + m2 + 4 * m3), 9);
            Assert.Equal("Na⁺", ions.Ion1Symbol);
            // The editor's ion rows agree with the engine.
            Assert.Equal(m1, editor.Ions.Single(r => r.Name == "Sodium (Na⁺)").Molality, 9);
            Assert.Equal(m3, editor.Ions.Single(r => r.Name == "Sulfate (SO₄²⁻)").Molality, 9);
        }

        [Theory]
        [InlineData("Potassium Ferrocyanide", 10)]   // K+ x4 with Fe+2_CN-1(6) = -4: 0.5(4 + 16)
        [InlineData("Ammonium Sulfate", 3)]          // H+1_NH3 = +1 with SO4-2: 0.5(2 + 4)
        public void CompositeIonChargesSetIonicStrengthPerMolality(string salt, double strengthPerMolality)
        {
            var ions = new TFCalculator().IonTrioCalculator;
            ions.CalculationType = CalculationType.BinarySingleElectrolyte;
            ions.Electrolyte1 = Electrolyte.FromName(salt);
            // Ionic strength is set to twice the per-molality factor, so the first molality must
            // come out as 2. For example, ammonium sulfate at I = 6 gives 6/3 = 2.
            ions.IonicStrength = 2 * strengthPerMolality;

            Assert.Equal(2, ions.Molality1, 9);
        }

        [Fact]
        public void PointCountOutsideRangeIsRejected()
        {
            var ions = NewIonPair(out var tf);
            // Counts of 1 and 2001 both fall outside the accepted range. Each rejected run queues
            // one InvalidPhysicalQuantity, and Dequeue removes it so the next pass checks only its
            // own message.
            foreach (var count in new[] { 1, 2001 })
            {
                ions.PointCount = count;
                ions.Run();
                Assert.False(ions.OutputValid);
                Assert.IsType<InvalidPhysicalQuantity>(tf.Messages.Dequeue());
            }
            // No run was accepted, so the curve table stays empty.
            Assert.Empty(ions.IonTrioCurveDataTable.Items);
        }
    }
}
