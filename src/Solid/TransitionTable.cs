using System;
using System.Collections.ObjectModel;
using System.Text;
using static ThermoFAST.Dll.Subroutine;
using static ThermoFAST.Dll.Utility;
using ThermoFAST.Dll;
using ThermoFAST.Message;
using ThermoFAST.Physical;

namespace ThermoFAST.Solid
{
    /// <summary>
    /// Represents the results of a the solid phase equilibrium calculations.
    /// </summary>
    public class TransitionTable
    {
        private readonly TFCalculator calculator;

        public ObservableCollection<Transition> Items { get; } = new NativeObservableCollection<Transition>();

        public TransitionTable(TFCalculator calculator)
        {
            this.calculator = calculator;
        }
        /// <summary>
        /// Converts this transition table properties to those of the specified units
        /// </summary>
        /// <param name="newUnits"> The units to be converted to </param>
        public void UpdateUnits(UnitSet newUnits)
        {
            foreach (var transition in Items)
            {
                transition.UpdateUnits(newUnits);
            }
        }

        // This method retrieves all the transition calculated (rows of the table)
        // from the DLL.
        public void Populate(int nTransitions)
        {
            // The scope from DllOperation.Enter is disposed even when PopulateCore returns early
            // on an error.
            using (DllOperation.Enter())
                PopulateCore(nTransitions);
        }

        /// <summary>
        /// Rows are appended to Items and nothing here clears it. After a failure, the rows read so
        /// far stay in place.
        /// </summary>
        private void PopulateCore(int nTransitions)
        {
            for (int i = 0; i < nTransitions; i++)
            {
                // Retrieving data from DLL
                var transitionIndex = i + 1;
                var temperature = 0.0;
                var molarFractions = new double[3];
                var massFractions = new double[3];
                var transitionType = new byte[64];
                var solidComponent = new byte[256];
                var status = 0;
                try
                {
                    // The DLL numbers transitions from 1, hence i + 1. It fills the fixed 64- and
                    // 256-byte buffers with the type and component names.
                    tf_get_solid_transition_info_c(ref transitionIndex, ref temperature, molarFractions, massFractions, transitionType, solidComponent, ref status);
                }
                catch
                {
                    // Any exception becomes one generic DllError and marks the output invalid. The
                    // remaining rows are not read.
                    calculator.Messages.Enqueue(new DllError());
                    calculator.SolidCalculator.OutputValid = false;
                    return;
                }

                // if there is an error with the tf_get_solid_information call, convert the status code and output it
                if (status != 0)
                {
                    calculator.Messages.Enqueue(new DllError(status));
                    calculator.SolidCalculator.OutputValid = false;
                    return;
                }

                // The DLL returns kelvin. The value is converted into the user's temperature unit,
                // whichever that is.
                var temperatureInUserUnit = Unit.Convert(temperature, Unit.Kelvin, calculator.UserUnits.TemperatureUnit);
                // ASCII Byte Array to String, but also get rid of unwanted character spaces at the end of both strings
                // The DLL uses one convention and the rest of the UI uses a different one
                // Hence the replace
                var transitionName = AsciiByteArrayToString(transitionType).Replace("SVLE", "SLVE");
                var solidComponentName = AsciiByteArrayToString(solidComponent);
                // If this transition wasn't able to be parsed into a known specified type then ignore it
                var transition = new Transition(calculator, transitionName, solidComponentName, temperatureInUserUnit, molarFractions, massFractions);
                if (transition.Type != null) Items.Add(transition);
            }
        }

        public void PopulateFromVB(string[,,] res)
        {
            int nRows = 0;
            // Rows are counted up to the first null or empty type name in column 0. For example,
            // with 10 rows and an empty name at row 4, nRows is 4 and rows 5 to 9 are ignored.
            for (var i = res.GetLength(1); nRows < i && !string.IsNullOrEmpty(res[0, nRows, 0]); nRows++)
            {
            }

            for (int i = 0; i < nRows; i++)
            {
                // Columns are 0 type name, 1 temperature in kelvin, 2 solid component, 3 vapour
                // molar fraction and 4 liquid molar fraction. No solid or mass fractions are
                // supplied, so those are NaN. double.Parse uses the current culture and throws on
                // text it cannot read.
                var molarFractions = new[] { double.Parse(res[0, i, 3]), double.Parse(res[0, i, 4]), double.NaN };
                var massFractions = new[] { double.NaN, double.NaN, double.NaN };
                var temperature = Unit.Convert(double.Parse(res[0, i, 1]), Unit.Kelvin, calculator.UserUnits.TemperatureUnit);
                var transition = new Transition(calculator, res[0, i, 0], res[0, i, 2], temperature, molarFractions, massFractions);
                if (transition.Type != null) Items.Add(transition);
            }
        }

        public void Clear()
        {
            Items.Clear();
        }

        public override string ToString()
        {
            var res = new StringBuilder();
            res.Append("Transition Type\t");
            res.Append(calculator.UserUnits.TemperatureHeader + "\t");
            res.Append("Solid Component\t");

            res.Append(calculator.UserUnits.VapourFractionHeader + "\t");
            res.Append(calculator.UserUnits.LiquidFractionHeader + "\t");
            res.Append(calculator.UserUnits.SolidFractionHeader);
            // Type is never null here, because rows without a Type are never added to Items.
            foreach (var transition in Items)
            {
                // Rows are separated by "\n" only, and the text ends without a trailing newline.
                res.Append("\n" + transition.Type.Name+ "\t");
                res.Append(transition.TemperatureString + "\t");
                res.Append(transition.SolidComponent + "\t");

                res.Append(transition.VapourFractionString + "\t");
                res.Append(transition.LiquidFractionString + "\t");
                res.Append(transition.SolidFractionString);
            }
            return res.ToString();
        }
    }
}
