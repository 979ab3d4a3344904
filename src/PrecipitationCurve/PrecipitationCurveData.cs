/*
 * Holds one point of a precipitation curve: temperature and pressure in recorded units, and the
 * precipitated solid fraction as both a mole percent and a weight percent. Every property setter
 * raises change notifications. UpdateUnits converts temperature and pressure into a new unit set,
 * but for the percentage it only switches which stored value SolidPercentComposition reports.
 */
using System;
using System.ComponentModel;
using ThermoFAST.Physical;

namespace ThermoFAST.PrecipitationCurve
{
    public class PrecipitationCurveData : INotifyPropertyChanged
    {
        private double _temperature;

        public double Temperature
        {
            get => _temperature;
            set
            {
                _temperature = value;
                OnPropertyChanged("Temperature");
            }
        }
        private double _pressure;

        public double Pressure
        {
            get => _pressure;
            set
            {
                _pressure = value;
                OnPropertyChanged("Pressure");
            }
        }
        private double _solidMolePercent;

        public double SolidMolePercent
        {
            get => _solidMolePercent;
            set
            {
                _solidMolePercent = value;
                OnPropertyChanged("SolidMolePercent");
            }
        }
        private double _solidWeightPercent;

        public double SolidWeightPercent
        {
            get => _solidWeightPercent;
            set
            {
                _solidWeightPercent = value;
                OnPropertyChanged("SolidWeightPercent");
            }
        }

        /// <summary>
        /// Weight percent is chosen only when the unit is the WeightPercent instance; any other
        /// unit, including null, yields the mole percent.
        /// </summary>
        public double SolidPercentComposition => ReferenceEquals(PercentCompositionUnit, Unit.WeightPercent)
            ? SolidWeightPercent
            : SolidMolePercent;

        private Unit _percentCompositionUnit;

        public Unit PercentCompositionUnit
        {
            get => _percentCompositionUnit;
            set
            {
                _percentCompositionUnit = value;
                OnPropertyChanged("PercentCompositionUnit");
                // SolidPercentComposition is also announced, since its value depends on this unit.
                OnPropertyChanged("SolidPercentComposition");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public PrecipitationCurveData(
            double temperature,
            double pressure,
            double molPercent,
            double wtPercent,
            Unit temperatureUnit,
            Unit pressureUnit,
            Unit percentCompositionUnit)
        {
            _temperature = temperature;
            _pressure = pressure;
            _solidMolePercent = molPercent;
            _solidWeightPercent = wtPercent;
            this.temperatureUnit = temperatureUnit;
            this.pressureUnit = pressureUnit;
            // Set through the property, so notifications for the unit and for the derived value
            // are raised.
            PercentCompositionUnit = percentCompositionUnit;
        }

        /// <summary>
        /// Units the stored temperature and pressure are expressed in; UpdateUnits converts from
        /// these and then replaces them.
        /// </summary>
        private Unit temperatureUnit;
        private Unit pressureUnit;

        public void UpdateUnits(UnitSet unitSet)
        {
            if (!ReferenceEquals(temperatureUnit, unitSet.TemperatureUnit))
            {
                Temperature = Unit.Convert(Temperature, temperatureUnit, unitSet.TemperatureUnit);
                temperatureUnit = unitSet.TemperatureUnit;
            }
            if (!ReferenceEquals(pressureUnit, unitSet.PressureUnit))
            {
                Pressure = Unit.Convert(Pressure, pressureUnit, unitSet.PressureUnit);
                pressureUnit = unitSet.PressureUnit;
            }
            // The percentage needs no numeric conversion because both values are stored; switching
            // the unit changes which one is reported.
            if (!ReferenceEquals(PercentCompositionUnit, unitSet.PercentCompositionUnit))
            {
                PercentCompositionUnit = unitSet.PercentCompositionUnit;
            }
        }
        protected void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() =>
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }
}
