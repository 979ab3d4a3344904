using System.ComponentModel;

namespace ThermoFAST.Hydrate
{
    /// <summary>
    /// Represents a set of hydrate property values.
    /// </summary>
    public class HydratePropertiesRow : INotifyPropertyChanged
    {
        /// <summary>
        /// No range check is made on any field. Occupancies and the hydration number are kept
        /// exactly as passed in.
        /// </summary>
        private string _component;
        private double _hydrationNumber;
        private double _largeCageOccupancy;
        private double _smallCageOccupancy;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Name of the component the properties apply to.
        /// </summary>
        public string Component
        {
            get => _component;
            set
            {
                // Every setter raises its notification even when the value has not changed.
                _component = value;
                OnPropertyChanged(nameof(Component));
            }
        }

        /// <summary>
        /// The corresponding hydration number.
        /// </summary>
        public double HydrationNumber
        {
            get => _hydrationNumber;
            set
            {
                _hydrationNumber = value;
                OnPropertyChanged(nameof(HydrationNumber));
            }
        }

        /// <summary>
        /// The corresponding small cage occupancy.
        /// </summary>
        public double SmallCageOccupancy
        {
            get => _smallCageOccupancy;
            set
            {
                _smallCageOccupancy = value;
                OnPropertyChanged(nameof(SmallCageOccupancy));
            }
        }

        /// <summary>
        /// The corresponding large cage occupancy.
        /// </summary>
        public double LargeCageOccupancy
        {
            get => _largeCageOccupancy;
            set
            {
                _largeCageOccupancy = value;
                OnPropertyChanged(nameof(LargeCageOccupancy));
            }
        }

        /// <summary>
        /// Constructor of <see cref="HydratePropertiesRow"/>.
        /// </summary>
        /// <param name="component"></param>
        /// <param name="hydrationNumber"></param>
        /// <param name="smallCageOccupancy"></param>
        /// <param name="largeCageOccupancy"></param>
        public HydratePropertiesRow(string component, double hydrationNumber, double smallCageOccupancy, double largeCageOccupancy)
        {
            // Assignment goes through the setters. Notifications fire here, but no handler can be
            // attached yet.
            Component = component;
            HydrationNumber = hydrationNumber;
            SmallCageOccupancy = smallCageOccupancy;
            LargeCageOccupancy = largeCageOccupancy;
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
