/*
 * These tests build fresh TFCalculator instances and check component sets: the built-in sets,
 * custom JSON sets, a tab-separated pseudocomponent file, lookup by name, synonym, formula or CAS
 * number, and renaming a custom component through CustomComponentSetChanges. File-based tests
 * write their files into the calculator's custom or pseudocomponent directories before the sets
 * are read. They delete those files in a finally block so that later runs start clean. GasesJson
 * and WriteSet are shared by the custom-set and rename tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using ThermoFAST.Message;
using ThermoFAST.PureFluid;
using Xunit;

namespace ThermoFAST.Tests
{
    /// <summary>Component jobs: built-in sets, custom and pseudocomponent sets, lookup, and renaming custom components.</summary>
    public class ComponentTests
    {
        /// <summary>
        /// Gas A carries every optional field, with a quoted "NaN" triple point and one transition,
        /// while Gas B has only the four required constants. The pair names "gas a" in lower case,
        /// so it loads only if pair names are matched to components without regard to case.
        /// </summary>
        internal const string GasesJson = @"{
  ""components"": [
    { ""name"": ""Gas A"", ""molarMass"": 30.5, ""criticalTemperature"": 310, ""criticalPressure"": 4.5, ""acentricFactor"": 0.1,
      ""triplePointTemperature"": ""NaN"", ""transitionTemperatures"": [120], ""transitionEnthalpies"": [800],
      ""heatCapacityCoefficients"": [30, 0.01, 0, 0, 0, 0, 0] },
    { ""name"": ""Gas B"", ""molarMass"": 44, ""criticalTemperature"": 370, ""criticalPressure"": 4.2, ""acentricFactor"": 0.15 }
  ],
  ""cubicBipVle"": [ { ""component1"": ""gas a"", ""component2"": ""Gas B"", ""c0"": 0.02, ""tmin"": 0, ""tmax"": 0 } ]
}";

        /// <summary>
        /// The file name without extension becomes the set name, so "Test Gases" is looked up later
        /// by that name; an existing file of the same name is overwritten.
        /// </summary>
        internal static string WriteSet(string name, string json)
        {
            Directory.CreateDirectory(TFCalculator.CustomComponentSetsDirectory);
            var path = Path.Combine(TFCalculator.CustomComponentSetsDirectory, name + ".json");
            File.WriteAllText(path, json);
            return path;
        }

        [Fact]
        public void BuiltinSetsLoadAndTheSelectedSetFillsAvailableComponents()
        {
            var calculator = new TFCalculator();

            // One loaded built-in set per entry of Dll.ComponentSet.Items.
            Assert.Equal(Dll.ComponentSet.Items.Count, calculator.ComponentSets.BuiltinComponentSetCount);
            var all = calculator.ComponentSet;
            Assert.Equal(Dll.ComponentSet.AllPureComponents.Name, all.Name);
            Assert.Equal(BuiltinComponent.Items, all.Items);
            Assert.Same(BuiltinComponent.FromName("Water"), all.FromName("Water"));
            Assert.True(((BuiltinComponent)all.FromName("Water")).IsWater);

            var hydrates = calculator.ComponentSets.FromName(Dll.ComponentSet.GasHydrates.Name);
            // Assigning ComponentSet refills AvailableComponents with every item of the chosen
            // set.
            calculator.ComponentSet = hydrates;
            Assert.NotEmpty(hydrates.Items);
            Assert.Equal(hydrates.Items, calculator.AvailableComponents.Items);

            // A selected component leaves the available list.
            calculator.SelectedComponents.Items.Add(hydrates.Items[0]);
            // The refresh runs after the add, so the available list reflects the new selection:
            // one component fewer than the set.
            calculator.RefreshAvailableComponents();
            Assert.DoesNotContain(hydrates.Items[0], calculator.AvailableComponents.Items);
            Assert.Equal(hydrates.Items.Count - 1, calculator.AvailableComponents.Items.Count);
        }

        [Fact]
        public void LngStandardPropertyTextGivesMethaneItsNumbers()
        {
            var lng = (BuiltinComponentSet)new TFCalculator().ComponentSets.FromName(Dll.ComponentSet.LngStandard.Name);
            // The interpolation formats the numbers in the current culture, so the expected text
            // uses the same decimal separator as the property text; the leading newline and tabs
            // pin the row start and the molar mass and critical temperature columns.
            Assert.Contains($"\nMethane\t{16.0428}\t{190.564}\t", lng.ComponentPropertiesText);
        }

        [Fact]
        public void CustomComponentSetLoadsAndABadFileGivesAMessage()
        {
            var good = WriteSet("Test Gases", GasesJson);
            // Truncated JSON, which must fail to parse.
            var bad = WriteSet("Test Broken", "{ \"components\": [ { \"name\": ");
            var copy = Path.Combine(Path.GetTempPath(), "tf-set-copy.json");
            try
            {
                var calculator = new TFCalculator();
                // Clearing first leaves only the messages raised by RefreshUserComponentSets for
                // the check below.
                calculator.Messages.Clear();
                calculator.RefreshUserComponentSets();

                Assert.Contains(calculator.Messages, m => m is SavedDataFormatInvalid);
                var set = Assert.IsType<CustomComponentSet>(calculator.ComponentSets.FromName("Test Gases"));
                // A file that fails to load is reported by message and is not listed as a set.
                Assert.Null(calculator.ComponentSets.FromName("Test Broken"));
                var a = Assert.IsType<CustomComponent>(set.FromName("gas a"));
                var b = set.FromName("Gas B");
                Assert.Same(set, a.ComponentSet);
                Assert.True(double.IsNaN(a.TriplePointTemperature));
                // The first four property-array entries follow the JSON order: molar mass,
                // critical temperature, critical pressure, acentric factor.
                Assert.Equal(new[] { 30.5, 310, 4.5, 0.1 }, a.DllPropertyArray().Take(4));
                Assert.Equal(120, a.DllPropertyArray()[9]);
                // The pair is stored as (gas a, Gas B) yet is found with the arguments reversed.
                Assert.Equal(0.02, set.CubicBipVle.Get(b, a).C0);
                calculator.ComponentSet = set;
                Assert.Equal(new Component[] { a, b }, calculator.AvailableComponents.Items);

                // Saving writes NaN values that load back unchanged.
                set.Save(copy);
                // The copy loads under a different set name from the temporary path.
                var reloaded = new CustomComponentSet(calculator, "Copy");
                Assert.True(reloaded.TryLoad(copy));
                var a2 = (CustomComponent)reloaded.FromName("Gas A");
                Assert.Equal(a.DllPropertyArray(), a2.DllPropertyArray());
                Assert.Equal(a.PolynomialHeatCapacityCoefficients, a2.PolynomialHeatCapacityCoefficients);
                Assert.Equal(0.02, reloaded.CubicBipVle.Get(a2, reloaded.FromName("Gas B")).C0);

                // Duplicate names (ignoring case) and pairs naming unknown components reject the whole file.
                File.WriteAllText(copy, "{\"components\":[{\"name\":\"X\"},{\"name\":\"x\"}]}");
                Assert.False(reloaded.TryLoad(copy));
                File.WriteAllText(copy, "{\"components\":[{\"name\":\"X\"}],\"cubicBipVle\":[{\"component1\":\"X\",\"component2\":\"Y\"}]}");
                Assert.False(reloaded.TryLoad(copy));
                // Both rejected files left the earlier two components in place, so a failed
                // TryLoad keeps the previous contents.
                Assert.Equal(2, reloaded.Items.Count);
            }
            finally
            {
                File.Delete(good);
                File.Delete(bad);
                File.Delete(copy);
            }
        }

        [Fact]
        public void PseudocomponentSetFileLoadsAsASelectableSet()
        {
            Directory.CreateDirectory(TFCalculator.PseudocomponentSetsDirectory);
            var path = Path.Combine(TFCalculator.PseudocomponentSetsDirectory, "Test Oil.txt");
            // Twenty header columns on the first line, which is not read as a component.
            var header = string.Join("\t", Enumerable.Range(0, 20).Select(i => "h" + i));
            var row1 = "C7\tNormal\t0.4\t96\t0.738\t7\t365\t540\t2.9\t0.35\t2300\t180\t14000\tNone\t0\t0\t0.5\t0.2\t0.2\t0.1";
            // Comma decimal separators throughout are accepted, as the 0.765 specific gravity
            // below shows.
            var row2 = "C8\tPINA-API\t0,6\t107\t0,765\t8\t390\t570\t2,7\t0,38\t2100\t200\t16000\tNone\t0\t0\t0,4\t0,2\t0,3\t0,1";
            var shortRow = "C9\tNormal\t0.1\t120";
            // A row that mixes comma and dot separators, like the four-field row and the unknown
            // "Heavy" type, is left out: only C7 and C8 appear.
            var mixedSeparators = row2.Replace("C8", "C11").Replace("0,6", "0.6");
            var unknownType = "C10\tHeavy\t0.6\t107\t0.765\t8\t390\t570\t2.7\t0.38\t2100\t200\t16000\tNone\t0\t0\t0.4\t0.2\t0.3\t0.1";
            File.WriteAllLines(path, new[] { header, row1, row2, shortRow, unknownType, mixedSeparators });
            try
            {
                var calculator = new TFCalculator();
                var set = Assert.IsType<PseudocomponentSet>(calculator.ComponentSets.FromName("Test Oil"));
                calculator.ComponentSet = set;

                Assert.Equal(new[] { "C7", "C8" }, calculator.AvailableComponents.Items.Select(c => c.Name));
                var c8 = Assert.IsType<Pseudocomponent>(set.FromName("C8"));
                Assert.Same(PseudocomponentType.PinaAPI, c8.PseudocomponentType);
                Assert.Equal(0.765, c8.SpecificGravity);
                var rows = c8.DllPropertyArray(0.25);
                Assert.Equal(21, rows.Length);
                // Traced from the C8 row: entry 0 is the 0.25 argument, then column 3 (107),
                // column 4 scaled (0.765 × 1000 / 1.001), columns 7 to 10 (570, 2.7, 0.38, 2100),
                // column 6 (390), column 5 (8), four zeros, columns 11 and 12 (200, 16000), two
                // zeros, and columns 16 to 19; the 0,6 in column 2 is not in the array.
                Assert.Equal(new[] { 0.25, 107, 0.765 * 1000 / 1.001, 570, 2.7, 0.38, 2100, 390, 8, 0, 0, 0, 0, 200, 16000, 0, 0, 0.4, 0.2, 0.3, 0.1 }, rows);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ComponentLookupFindsBuiltinsByNameSynonymFormulaOrCas()
        {
            var water = BuiltinComponent.FromName("Water");

            // Results are keyed by the text that matched, here the display name.
            Assert.Same(water, ComponentLookup.BySynonym("water", exactMatch: true)["Water"]);
            Assert.NotEmpty(water.Synonyms);
            Assert.Same(water, ComponentLookup.BySynonym(water.Synonyms[0], exactMatch: true)[water.Synonyms[0]]);
            Assert.Same(water, ComponentLookup.ByFormula("H2O", exactMatch: true)["Water"]);
            Assert.Same(water, ComponentLookup.ByCasRegistryNumber("7732-18-5", exactMatch: true)["Water"]);

            // Hyphens and spaces are ignored in synonyms, '*' and '?' are wildcards, plain text matches a substring.
            Assert.Contains(BuiltinComponent.FromName("n-Hexadecane"), ComponentLookup.BySynonym("nhexadecane", true).Values);
            Assert.Contains(BuiltinComponent.FromName("Methane"), ComponentLookup.BySynonym("meth*").Values);
            // '?' stands for exactly one character, so "metha?e" can match "Methane" but not
            // "Methanol".
            Assert.DoesNotContain(BuiltinComponent.FromName("Methanol"), ComponentLookup.BySynonym("metha?e").Values);
            Assert.Contains(BuiltinComponent.FromName("Methanol"), ComponentLookup.BySynonym("thano").Values);
            // A blank formula gives no matches instead of matching everything.
            Assert.Empty(ComponentLookup.ByFormula(" "));
        }

        [Fact]
        public void CustomComponentSetChangesRenameAComponentInASavedMixtureAndTheOpenCalculator()
        {
            var setPath = WriteSet("Rename Gases", GasesJson);
            Directory.CreateDirectory(TFCalculator.CustomFluidsDirectory);
            var mixturePath = Path.Combine(TFCalculator.CustomFluidsDirectory, "Rename Mix.json");
            File.WriteAllText(mixturePath, @"{ ""components"": [
                { ""name"": ""Gas A"", ""componentSet"": ""Rename Gases"", ""weight"": 0.5, ""canFormSolid"": false },
                { ""name"": ""Methane"", ""weight"": 0.5, ""canFormSolid"": false } ],
              ""cubicBipVleOverrides"": [ { ""component1"": ""Gas A"", ""component2"": ""Methane"", ""c0"": 0.1 } ] }");
            try
            {
                var calculator = new TFCalculator();
                var set = (CustomComponentSet)calculator.ComponentSets.FromName("Rename Gases");
                var oldA = (CustomComponent)set.FromName("Gas A");
                calculator.ComponentSet = set;
                calculator.SelectedComponents.Items.Add(oldA);
                // The user mixture then holds only Gas A, which Single() relies on below.
                calculator.UpdateUserMixtureFromSelectedComponents();

                var changes = new CustomComponentSetChanges(set, set.Name, new Dictionary<Component, string> { [oldA] = "Gas C" });
                var newA = new CustomComponent(set, "Gas C", 30.5, 310, 4.5, 0.1, double.NaN, double.NaN, double.NaN, double.NaN,
                    double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, null);
                var b = (CustomComponent)set.FromName("Gas B");
                // The set already holds the renamed component before Apply runs, as it would after
                // an edit.
                set.Clear();
                set.Add(newA);
                set.Add(b);
                // An override keyed by the old name, which Apply must move to the new name.
                calculator.UserMixture.ComponentPropertyOverrides["Gas A"] = new();
                // Apply gets the old-to-new component map; the assertions show it rewrites the
                // saved mixture file's component names and pair overrides, and updates the open
                // mixture, alias, overrides and selection.
                changes.Apply(calculator, new Dictionary<Component, Component> { [oldA] = newA });

                var saved = JsonNode.Parse(File.ReadAllText(mixturePath));
                Assert.Equal("Gas C", (string)saved["components"][0]["name"]);
                Assert.Equal("Gas C", (string)saved["cubicBipVleOverrides"][0]["component1"]);
                Assert.Same(newA, calculator.UserMixture.Items.Single().FluidComponent);
                Assert.Equal("Gas C", calculator.UserMixture.Items.Single().Alias);
                Assert.True(calculator.UserMixture.ComponentPropertyOverrides.ContainsKey("Gas C"));
                Assert.Same(newA, calculator.SelectedComponents.Items.Single());
            }
            finally
            {
                File.Delete(setPath);
                File.Delete(mixturePath);
            }
        }
    }
}
