/*
 * Covers how selected components become the engine feed, and how mixtures, models and overrides
 * persist through files and return. CubicGas fixes Peng–Robinson 1978 with no transport model and
 * automatic selection off, which keeps table and binary-parameter counts predictable.
 * TrySetDllUserFeed pushes the mixture into the engine and numbers slots from 1. Tests call it
 * again after edits, so changes reach the engine before they are read back or saved. Files written
 * to the custom fluids, component set and user data directories are deleted at the end of each
 * test that writes them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ThermoFAST.ComponentAttributes;
using ThermoFAST.Dll;
using ThermoFAST.Message;
using ThermoFAST.Models;
using ThermoFAST.PureFluid;
using Xunit;

namespace ThermoFAST.Tests
{
    /// <summary>Mixture and model jobs: the feed, validity, saved mixtures, model selection, overrides and custom cases.</summary>
    public class MixtureTests
    {
        private static TFCalculator CubicGas(params string[] names)
        {
            var tf = SessionTests.NewCalculatorWith(names);
            tf.UserModels.AutomaticModelSelection = false;
            tf.UserModels.FluidModel = FluidModel.PengRobinson1978;
            tf.UserModels.TransportModel = TransportModel.None;
            return tf;
        }

        [Fact]
        public void SelectedComponentsBecomeTheFeedWithSlotsAndTables()
        {
            var tf = CubicGas("Methane", "Ethane", "Propane");
            // Messages are cleared so that the empty check covers only the feed step.
            tf.Messages.Clear();

            Assert.True(tf.TrySetDllUserFeed());
            Assert.Empty(tf.Messages);
            var mixture = tf.UserMixture;
            Assert.Equal(new[] { "Methane", "Ethane", "Propane" }, mixture.ComponentNames);
            // Engine slots are numbered from 1 in selection order.
            Assert.Equal(new[] { 1, 2, 3 }, mixture.Items.Select(r => r.DllIndex));
            Assert.All(mixture.Items, r => Assert.True(r.MolarMass > 0));
            Assert.NotEmpty(mixture.ComponentPropertyTable.Items);
            Assert.All(mixture.ComponentPropertyTable.Items, row => Assert.Equal(3, row.Values.Length));
            // Three components give three binary rows per table, one per pair (3·2/2 = 3), for
            // both vapour–liquid and solid–fluid.
            Assert.Equal(4, mixture.ComponentFlagRows.Count);
            Assert.Equal(7, mixture.PolynomialHeatCapacityTable.Items.Count);
            Assert.Equal(3, mixture.CubicBipVle.Items.Count);
            Assert.Equal(3, mixture.CubicBipSfe.Items.Count);
        }

        [Fact]
        public void MassBasisConvertsWeightsAndSavesMolarAmounts()
        {
            var tf = SessionTests.NewCalculatorWith("Methane", "Ethane");
            Assert.True(tf.TrySetDllUserFeed());
            double m1 = tf.UserMixture.Items[0].MolarMass, m2 = tf.UserMixture.Items[1].MolarMass;

            // Switching to kg/kg turns the equal molar feed into mass fractions, w1 = m1/(m1 +
            // m2). For methane and ethane that is about 16/(16 + 30) ≈ 0.348, while the molar
            // fractions stay at 0.5.
            tf.UserUnits.CompositionUnit = Physical.Unit.KilogramsPerKilogram;
            Assert.Equal(m1 / (m1 + m2), tf.UserMixture.Items[0].Weight, 9);
            Assert.Equal(0.5, tf.UserMixture.MolarFractions[0], 9);
            Assert.True(tf.TrySetDllUserFeed());

            // A unique name keeps this file apart from mixtures saved by other runs.
            string name = "Mass " + System.Guid.NewGuid().ToString("N");
            tf.SaveMixture(name);
            string path = Path.Combine(TFCalculator.CustomFluidsDirectory, name + ".json");
            var saved = System.Text.Json.JsonDocument.Parse(File.ReadAllText(path)).RootElement.GetProperty("components");
            // The file stores molar amounts, so 0.5 is saved even though the display is on a mass
            // basis.
            Assert.Equal(0.5, saved[0].GetProperty("weight").GetDouble(), 9);
            File.Delete(path);
        }

        [Fact]
        public void InvalidMixtureGivesItsMessageAndNoFeed()
        {
            // An empty session fails flash validity with an InvalidMixture message even though
            // pressure and temperature are set.
            var empty = new TFCalculator();
            empty.FlashCalculator.Pressure = 1;
            empty.FlashCalculator.Temperature = 300;
            Assert.False(empty.FlashCalculator.IsValid);
            Assert.Contains(empty.Messages, m => m is InvalidMixture);

            var tf = SessionTests.NewCalculatorWith("Methane", "Ethane");
            // Zero weights for every component make the mixture invalid with exactly one message,
            // and the envelope run then refuses as well.
            foreach (var row in tf.UserMixture.Items)
                row.Weight = 0;
            tf.Messages.Clear();
            Assert.False(tf.UserMixture.IsValid);
            Assert.IsType<InvalidMixture>(Assert.Single(tf.Messages));
            tf.PhaseEnvelopeCalculator.Run();
            Assert.False(tf.PhaseEnvelopeCalculator.OutputValid);
            Assert.Contains(tf.Messages, m => m is InvalidMixture);
        }

        [Fact]
        public void SavedMixtureLoadsAndImportsWithAliasesWeightsAndBips()
        {
            var tf = CubicGas("Methane", "Ethane");
            tf.UserMixture.Items[1].Alias = "C2";
            tf.UserMixture.Items[0].Weight = 0.3;
            tf.UserMixture.Items[1].Weight = 0.7;
            Assert.True(tf.TrySetDllUserFeed());
            // The binary-parameter edit is made after the feed is set, and saving must write it
            // out as cubicBipVleOverrides.
            tf.UserMixture.CubicBipVle.Items[0].C0 = 0.042;
            string name = "Round Trip " + System.Guid.NewGuid().ToString("N");
            tf.SaveMixture(name);
            string path = Path.Combine(TFCalculator.CustomFluidsDirectory, name + ".json");
            Assert.Contains("cubicBipVleOverrides", File.ReadAllText(path));

            void AssertSame(TFCalculator loaded)
            {
                Assert.Equal(new[] { "Methane", "C2" }, loaded.UserMixture.ComponentNames);
                Assert.Equal(new[] { "Methane", "Ethane" }, loaded.UserMixture.Items.Select(r => r.FluidComponent.Name));
                Assert.Equal(new[] { 0.3, 0.7 }, loaded.UserMixture.Items.Select(r => r.Weight));
                // The parameter is looked up by component pair rather than by row position.
                Assert.Equal(0.042, loaded.UserMixture.CubicBipVle.Get(loaded.UserMixture.Items[0].FluidComponent, loaded.UserMixture.Items[1].FluidComponent).C0);
            }

            var other = new TFCalculator();
            other.LoadMixture(name);
            Assert.Equal(name, other.CustomMixture);
            AssertSame(other);

            var importer = new TFCalculator();
            importer.ImportMixture(path);
            // The file's name is already taken in the custom fluids directory, so the import gets
            // the suffix " (1)".
            Assert.Equal(name + " (1)", importer.CustomMixture);
            AssertSame(importer);

            // A legacy text mixture: header, then name, weight, can form solid, set (blank = built-in).
            File.WriteAllText(Path.Combine(TFCalculator.CustomFluidsDirectory, name + " old.txt"), "Component\tWeight\tSolid\tSet\nPropane\t1\tTrue\t\n");
            // Refreshing is needed so that the newly written text file is listed and can be
            // loaded.
            importer.RefreshMixtures();
            importer.LoadMixture(name + " old");
            // The text file has no alias column, so the alias takes the component name.
            Assert.Equal("Propane", Assert.Single(importer.UserMixture.Items).Alias);

            string export = Path.Combine(TestHome.Home, name + ".export.json");
            tf.ExportJson(export);
            Assert.True(new FileInfo(export).Length > 0);
            // Deleting by name prefix removes the saved JSON, the imported copy and the text file.
            foreach (var file in Directory.GetFiles(TFCalculator.CustomFluidsDirectory, name + "*"))
                File.Delete(file);
        }

        [Fact]
        public void AutomaticSelectionPicksAnAcceptedModelAndARefusedOneIsReported()
        {
            var tf = SessionTests.NewCalculatorWith("Methane", "Ethane");
            Assert.True(tf.UserModels.AutomaticModelSelection);
            Assert.True(tf.TrySetDllUserFeed());
            Assert.True(tf.UserModels.FluidModel.IsAvailable);
            Assert.True(tf.UserModels.TransportModel.IsAvailable);

            tf.UserModels.AutomaticModelSelection = false;
            // CPA with Peng–Robinson is chosen by hand. The feed still succeeds, but it reports
            // InvalidFluidModel and falls back to automatic selection with an available model.
            tf.UserModels.FluidModel = FluidModel.CPAWithPR;
            tf.Messages.Clear();
            Assert.True(tf.TrySetDllUserFeed());
            Assert.Contains(tf.Messages, m => m is InvalidFluidModel);
            Assert.True(tf.UserModels.AutomaticModelSelection);
            Assert.True(tf.UserModels.FluidModel.IsAvailable);
        }

        [Fact]
        public void OverridesAndBipEditsReachTheEngineAndSurviveUserData()
        {
            Directory.CreateDirectory(TFCalculator.UserDataDirectory);
            try
            {
                var tf = CubicGas("Methane", "Ethane");
                // Methane's property 1 is overridden from 190.6 to 200.5. The resolved attributes
                // take the new value, while the baseline keeps the original.
                tf.UserMixture.ComponentPropertyOverrides["Methane"] = new Dictionary<int, ComponentPropertyOverride>
                {
                    [1] = new ComponentPropertyOverride("Methane", 1, 190.6, 200.5)
                };
                Assert.True(tf.TrySetDllUserFeed());
                var methane = tf.UserMixture.Items[0];
                Assert.Equal(200.5, methane.ResolvedAttributes.GetProperty(1));
                Assert.NotEqual(200.5, methane.BaselineAttributes.GetProperty(1));
                Assert.Equal(200.5, tf.UserMixture.ComponentPropertyTable.Items.First(r => r.PropertyIndex == 1).Values[0]);

                tf.UserMixture.CubicBipVle.Items[0].C0 = 0.123;
                Assert.True(tf.TrySetDllUserFeed());
                // Reads the engine's binary vector for slots 1 and 2, whose first element must
                // hold the edited C0.
                Assert.Equal(0.123, Wrapper.GetBinaryPropertyVector(1, 6, 1, 2)[0]);

                // A save and reload in the same session must leave the engine with the same edit.
                tf.SaveUserData();
                tf.LoadUserData();
                Assert.True(tf.TrySetDllUserFeed());
                Assert.Equal(0.123, Wrapper.GetBinaryPropertyVector(1, 6, 1, 2)[0]);

                // Taking Ethane out of the mixture and back keeps the pair's edit.
                var ethane = tf.SelectedComponents.Items[1];
                tf.SelectedComponents.Items.Remove(ethane);
                tf.UpdateUserMixtureFromSelectedComponents();
                tf.SelectedComponents.Items.Add(ethane);
                tf.UpdateUserMixtureFromSelectedComponents();
                Assert.Equal(0.123, tf.UserMixture.CubicBipVle.Items[0].C0);

                // A fresh session restores the manual model choice and the stored overrides, and
                // adding methane applies its override.
                var next = new TFCalculator();
                next.LoadUserData();
                Assert.False(next.UserModels.AutomaticModelSelection);
                Assert.Same(FluidModel.PengRobinson1978, next.UserModels.FluidModel);
                Assert.Equal(200.5, next.UserMixture.ComponentPropertyOverrides["Methane"][1].OverrideValue);
                next.SelectedComponents.Items.Add(BuiltinComponent.FromName("Methane"));
                next.UpdateUserMixtureFromSelectedComponents();
                Assert.Equal(200.5, next.UserMixture.Items[0].ResolvedAttributes.GetProperty(1));
            }
            finally
            {
                // The finally block deletes all six user data files even when an assertion fails.
                foreach (var file in new[] { TFCalculator.UserSettingsFile, TFCalculator.UserModelsFile, TFCalculator.UserUnitsFile,
                    TFCalculator.ComponentPropertyOverridesFile, TFCalculator.ComponentFlagOverridesFile, TFCalculator.IdealHeatCapacityOverridesFile })
                    File.Delete(file);
            }
        }

        [Fact]
        public void CustomCaseImportBuildsASetAndOneMixturePerStream()
        {
            string folder = Path.Combine(TestHome.Home, "Case " + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Streams"));
            // The component file declares CaseGasA and CaseGasB with their data lines, and the kij
            // file gives their one pair.
            File.WriteAllText(Path.Combine(folder, "eosprop_in.txt"),
                "2\n1 x CaseGasA\n190.6 45.4 0.011 16.04\n35 0 0 0 0 0 0\nV\n2 x CaseGasB\n305.3 48.2 0.099 30.07\n40 0.01 0 0 0 0 0\nV\n");
            File.WriteAllText(Path.Combine(folder, "eoskij_in.txt"), "1 2 0.01 0.01 ! CaseGasA CaseGasB\n");
            File.WriteAllText(Path.Combine(folder, "FrostDB.csv"), "name\n");
            // The two stream files share their count and condition lines and differ only in
            // fractions: Lean is 0.9/0.1 and Rich is 0.6/0.4.
            string conditions = "\n1\n2\n3\n4\n";
            File.WriteAllText(Path.Combine(folder, "Streams", "Frostin_Lean.txt"), "2" + conditions + "1 0.9 ! CaseGasA\n2 0.1 ! CaseGasB\n");
            File.WriteAllText(Path.Combine(folder, "Streams", "Frostin_Rich.txt"), "2" + conditions + "1 0.6 ! CaseGasA\n2 0.4 ! CaseGasB\n");

            var tf = new TFCalculator();
            // Importing builds a custom set of two components and one mixture per stream, named
            // after the text that follows Frostin_.
            Assert.True(COPUtilities.TryImportCase(tf, folder));
            var set = Assert.IsType<CustomComponentSet>(tf.ComponentSet);
            Assert.Equal(2, set.Items.Count);
            Assert.DoesNotContain(tf.Messages, m => m is Error);
            Assert.Equal(new[] { 1, 2 }, tf.UserMixture.Items.Select(r => r.DllIndex));
            Assert.Contains("Lean", tf.Mixtures.Items);
            tf.LoadMixture("Rich");
            Assert.Equal(new[] { 0.6, 0.4 }, tf.UserMixture.Items.Select(r => r.Weight));

            // A decimal comma is refused, not read as a thousands separator.
            File.WriteAllText(Path.Combine(folder, "Streams", "Frostin_Comma.txt"), "2" + conditions + "1 0,6 ! CaseGasA\n2 0,4 ! CaseGasB\n");
            // Importing the mixtures again rereads every stream. The comma file makes the import
            // fail, and its error is the last message.
            Assert.False(COPUtilities.TryImportMixture(tf, folder));
            Assert.IsType<CopCaseProcessingError>(tf.Messages.Last());

            var missing = Path.Combine(TestHome.Home, "Empty Case");
            Directory.CreateDirectory(missing);
            // A folder holding only a zero-count component file yields CopCaseFilesMissing.
            File.WriteAllText(Path.Combine(missing, "eosprop_in.txt"), "0\n");
            Assert.False(COPUtilities.TryImportCase(tf, missing));
            Assert.IsType<CopCaseFilesMissing>(tf.Messages.Last());

            // Cleanup removes the three stream mixtures and every component set file whose name
            // starts with "Case ".
            foreach (var file in new[] { "Lean", "Rich", "Comma" })
                File.Delete(Path.Combine(TFCalculator.CustomFluidsDirectory, file + ".json"));
            foreach (var file in Directory.GetFiles(TFCalculator.CustomComponentSetsDirectory, "Case *"))
                File.Delete(file);
        }
    }
}
