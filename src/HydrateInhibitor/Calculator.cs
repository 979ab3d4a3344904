using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ThermoFAST.Dll;
using ThermoFAST.Message;

namespace ThermoFAST.HydrateInhibitor
{
    /// <summary>
    /// Computes the water activity of an aqueous inhibitor solution and hands it to the hydrate
    /// calculator, which sends it with every later feed and so shifts the hydrate formation point.
    /// </summary>
    public class Calculator : INotifyPropertyChanged
    {
        private readonly TFCalculator calculator;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The hydrate inhibitors (pure-fluid set 8) followed by the inhibitor salts (electrolyte
        /// set 2), read from the engine on first use.
        /// </summary>
        public List<string> Inhibitors => Dll.ComponentSet.HydrateInhibitors.ComponentNames
            .Concat(Dll.ComponentSet.InhibitorSalts.ComponentNames).ToList();

        private string _inhibitor;
        /// <summary>The engine name of the inhibitor or salt.</summary>
        public string Inhibitor
        {
            get => _inhibitor;
            set { _inhibitor = value; OnPropertyChanged(nameof(Inhibitor)); }
        }

        private double _concentration = double.NaN;
        /// <summary>
        /// The inhibitor concentration in the aqueous solution: mass fraction (kg inhibitor per kg
        /// solution) on the mass basis, molality (mol per kg water) on the molar basis.
        /// </summary>
        public double Concentration
        {
            get => _concentration;
            set { _concentration = value; OnPropertyChanged(nameof(Concentration)); }
        }

        private ConcentrationBasis _concentrationBasis = ConcentrationBasis.Mass;
        /// <summary>Whether Concentration is a mass fraction or a molality.</summary>
        public ConcentrationBasis ConcentrationBasis
        {
            get => _concentrationBasis;
            set { _concentrationBasis = value; OnPropertyChanged(nameof(ConcentrationBasis)); }
        }

        private double _waterActivity = double.NaN;
        /// <summary>The water activity found by the last run.</summary>
        public double WaterActivity
        {
            get => _waterActivity;
            private set { _waterActivity = value; OnPropertyChanged(nameof(WaterActivity)); }
        }

        private bool _outputValid;
        /// <summary>Whether WaterActivity belongs to the current inputs.</summary>
        public bool OutputValid
        {
            get => _outputValid;
            set { _outputValid = value; OnPropertyChanged(nameof(OutputValid)); }
        }

        /// <summary>Creates the calculator for the given host calculator.</summary>
        public Calculator(TFCalculator calculator)
        {
            this.calculator = calculator;
        }

        /// <summary>
        /// Computes the water activity and assigns it to the hydrate calculator; problems are queued
        /// on the calculator messages.
        /// </summary>
        public void Run() { using (DllOperation.Enter()) RunCore(); }
        private void RunCore()
        {
            OutputValid = false;
            WaterActivity = double.NaN;

            if (string.IsNullOrEmpty(Inhibitor))
            {
                calculator.Messages.Enqueue(new InvalidPhysicalQuantity("Select a hydrate inhibitor."));
                return;
            }

            byte[] name = Utility.StringToAsciiByteArray(Inhibitor, Dll.Constant.TF_LEN_NAME);
            // The value goes in the first slot, in the unit the bitmask selects; the second slot is
            // unused.
            double[] concentration = { Concentration, 0 };
            int units = UnitsBitmask(ConcentrationBasis);
            double activity = double.NaN;
            int status = 0;
            try
            {
                Subroutine.tf_water_activity_c(name, concentration, ref units, ref activity, ref status);
            }
            catch
            {
                calculator.Messages.Enqueue(new DllError());
                return;
            }
            if (status != 0)
            {
                calculator.Messages.Enqueue(new DllError(status));
                return;
            }

            WaterActivity = activity;
            // The hydrate calculator marks the activity as manual and sends it with every later
            // feed.
            calculator.HydrateCalculator.WaterActivity = activity;
            OutputValid = true;
        }

        /// <summary>
        /// The engine bitmask is 1 molality, 2 molarity, 4 mass concentration. The basis values
        /// differ from it, so they are mapped here and never cast.
        /// </summary>
        private static int UnitsBitmask(ConcentrationBasis basis)
        {
            switch (basis)
            {
                case ConcentrationBasis.Mass: return 4;
                case ConcentrationBasis.Molar: return 1;
                default: return 0;
            }
        }

        protected void OnPropertyChanged(string name)
            => DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
    }
}
