/*
 * Tests session-wide behaviour of TFCalculator: start-up state, saved settings and units, unit
 * propagation, validation and clearing. NewCalculatorWith is the shared fixture, also used by the
 * solid and hydrate tests. The file tests depend on the temporary home prepared before any session
 * exists. They also depend on tests running one at a time, because every session reads and writes
 * the same user data files.
 */
using System.IO;
using System.Linq;
using ThermoFAST.Message;
using ThermoFAST.Physical;
using Xunit;

namespace ThermoFAST.Tests
{
    /// <summary>Session-level jobs of TFCalculator: start, settings, units, validation and clearing.</summary>
    public class SessionTests
    {
        /// <summary>
        /// Builds a session whose mixture holds the named pure components in equal weights. A name
        /// missing from the available list makes First throw.
        /// </summary>
        internal static TFCalculator NewCalculatorWith(params string[] names)
        {
            var calculator = new TFCalculator();
            // Choosing the set fills AvailableComponents, which the lookups below search.
            calculator.ComponentSet = calculator.ComponentSets.FromName(Dll.ComponentSet.AllPureComponents.Name);
            foreach (var name in names)
                calculator.SelectedComponents.Items.Add(calculator.AvailableComponents.Items.First(c => c.Name == name));
            // The mixture rows are built from SelectedComponents, so the rows exist only after
            // this call and the weights can be set only below it.
            calculator.UpdateUserMixtureFromSelectedComponents();
            // With two names each row gets 0.5, so the weights sum to 1.
            foreach (var row in calculator.UserMixture.Items)
                row.Weight = 1.0 / names.Length;
            return calculator;
        }

        [Fact]
        public void SessionStartsWithBuiltinSetsAndSavedMixtures()
        {
            Directory.CreateDirectory(TFCalculator.CustomFluidsDirectory);
            // The file is written before the session is constructed, so the new session must list
            // the mixture by its file name without the extension.
            File.WriteAllText(Path.Combine(TFCalculator.CustomFluidsDirectory, "Saved Gas.json"), "{\"components\":[]}");

            var calculator = new TFCalculator();

            Assert.Equal(Dll.ComponentSet.AllPureComponents.Name, calculator.ComponentSet.Name);
            Assert.Contains(calculator.AvailableComponents.Items, c => c.Name == "Water");
            Assert.Contains("Saved Gas", calculator.Mixtures.Items);
            Assert.Empty(calculator.Messages);
        }

        [Fact]
        public void SettingsAndUserDataSaveAndLoad()
        {
            // Earlier runs may have left user data, so it is deleted first; the later load then
            // sees only what this test saves.
            if (Directory.Exists(TFCalculator.UserDataDirectory)) Directory.Delete(TFCalculator.UserDataDirectory, true);
            var calculator = new TFCalculator();
            calculator.ShowDisclaimer = false;
            calculator.LastMixtureLoadDirectory = "/data/mixtures";
            calculator.UserUnits.SetUnits(UnitSet.SIAcademicUnits);
            calculator.SaveUserData();
            Assert.True(File.Exists(TFCalculator.UserUnitsFile));

            var loaded = new TFCalculator();
            loaded.LoadUserData();
            Assert.False(loaded.ShowDisclaimer);
            Assert.Equal("/data/mixtures", loaded.LastMixtureLoadDirectory);
            // The SI academic set uses Celsius and bar, and the load must restore those exact Unit
            // instances.
            Assert.Same(Unit.DegreesCelsius, loaded.UserUnits.TemperatureUnit);
            Assert.Same(Unit.Bars, loaded.UserUnits.PressureUnit);

            // With persistence off only that flag is written, and a later load stops after it.
            loaded.PersistUserSettings = false;
            loaded.SaveGeneralSettings();
            // The settings file then holds a single tab-separated line with the flag.
            Assert.Equal("Save User Settings\tFalse\n", File.ReadAllText(TFCalculator.UserSettingsFile));
            var third = new TFCalculator();
            third.LoadUserData();
            Assert.False(third.PersistUserSettings);
            // The load stops at the false flag, so the units stay at the default Kelvin rather
            // than the saved Celsius.
            Assert.Same(Unit.Kelvin, third.UserUnits.TemperatureUnit);
            // Removed so that later sessions start from defaults.
            File.Delete(TFCalculator.UserSettingsFile);
            File.Delete(TFCalculator.UserUnitsFile);
        }

        [Fact]
        public void UnitChangeReachesCalculators()
        {
            var calculator = new TFCalculator();
            calculator.FlashCalculator.Temperature = 300;
            calculator.FlashCalculator.Pressure = 1;

            // The flash inputs were given in the defaults, kelvin and megapascals.
            calculator.UserUnits.TemperatureUnit = Unit.DegreesCelsius;
            calculator.UserUnits.PressureUnit = Unit.Bars;

            // After the change they read back converted: 300 − 273.15 = 26.85 °C, and 1 MPa = 10
            // bar.
            Assert.Equal(26.85, calculator.FlashCalculator.Temperature, 6);
            Assert.Equal(10, calculator.FlashCalculator.Pressure, 6);
        }

        [Fact]
        public void ValidatePhysicalQuantityRejectsNonPhysicalValues()
        {
            var calculator = new TFCalculator();

            Assert.True(calculator.ValidatePhysicalQuantity(1.0, Unit.Megapascals));
            Assert.False(calculator.ValidatePhysicalQuantity(-1.0, Unit.Megapascals));
            // −300 °C lies below −273.15 °C, so it is rejected even though the unit itself allows
            // negative numbers.
            Assert.False(calculator.ValidatePhysicalQuantity(-300.0, Unit.DegreesCelsius));
            Assert.False(calculator.ValidatePhysicalQuantity(double.NaN, Unit.JoulesPerMole));
            // Each rejected value adds one message, and the accepted one adds none.
            Assert.Equal(3, calculator.Messages.Count);
            Assert.All(calculator.Messages, m => Assert.IsType<InvalidPhysicalQuantity>(m));
        }

        [Fact]
        public void ClearOutputsAndResetEmptyTheResults()
        {
            var calculator = NewCalculatorWith("Methane", "n-Pentane");
            var flash = calculator.FlashCalculator;
            flash.CalculationType = Flash.CalculationType.FlashPT;
            flash.Pressure = 5;
            flash.Temperature = 300;
            flash.Run();
            Assert.True(flash.OutputValid);
            Assert.NotEmpty(flash.PhaseAmountsOutput.Items);

            // ClearOutputs empties the results but keeps the inputs, as the unchanged pressure
            // shows.
            calculator.ClearOutputs();
            Assert.Empty(flash.PhaseAmountsOutput.Items);
            Assert.Equal(5, flash.Pressure);

            // Reset goes further and removes the mixture rows and the component selection.
            calculator.Reset();
            Assert.Equal(0, calculator.UserMixture.Count);
            Assert.Empty(calculator.SelectedComponents.Items);
        }
    }
}
