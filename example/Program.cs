using System;
using System.Linq;
using ThermoFAST;

namespace ThermoFAST.Example
{
    /// <summary>Starts the library as a host does: builds a mixture, sends the feed and runs a PT flash.</summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var calculator = new TFCalculator();

            // Pick built-in components from the current component set, as a host's selection list does.
            string[] names = args.Length >= 2 ? args : new[] { "Methane", "n-Pentane" };
            foreach (var name in names)
            {
                var component = calculator.AvailableComponents.Items.FirstOrDefault(c => c.Name == name);
                if (component == null)
                {
                    Console.Error.WriteLine($"Unknown component: {name}");
                    return 1;
                }
                calculator.SelectedComponents.Items.Add(component);
            }
            calculator.UpdateUserMixtureFromSelectedComponents();
            foreach (var row in calculator.UserMixture.Items)
            {
                row.Weight = 1.0 / names.Length;
            }

            bool fed = calculator.TrySetDllUserFeed();
            Console.WriteLine($"Feed sent: {fed}; fluid model: {calculator.UserModels.FluidModel}");

            // Units are the SI field units: MPa and K.
            var flash = calculator.FlashCalculator;
            flash.CalculationType = Flash.CalculationType.FlashPT;
            flash.Pressure = 5.0;
            flash.Temperature = 300.0;
            flash.Run();

            Console.WriteLine($"PT flash at {flash.Pressure} MPa, {flash.Temperature} K: {flash.PhaseCount} phase(s)");
            Console.WriteLine(flash.PhaseAmountsOutput.ToString());
            Console.WriteLine(flash.PhaseCompositionOutput.ToString());

            while (calculator.Messages.Count > 0)
            {
                Console.WriteLine("Message: " + calculator.Messages.Dequeue());
            }
            return flash.OutputValid ? 0 : 1;
        }
    }
}
