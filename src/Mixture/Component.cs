using System.ComponentModel;

namespace ThermoFAST.Mixture
{
    // This class is a little hacky because we want to allow the user to edit the weight and can sold component via a datagrid.
    public partial class Component : INotifyPropertyChanged
    {
        public static bool UnitsUpdating = false;

        private double _weight;
        private bool _canFormSolid;
        public TFCalculator calculator;

        public event PropertyChangedEventHandler PropertyChanged;

        public PureFluid.Component? FluidComponent { get; set; }

        public double Weight
        {
            get { return _weight; }
            set
            {
                // Notifies only on a real change, so a datagrid writing back the same value raises
                // no PropertyChanged.
                if(_weight != value)
                {
                    _weight = value;
                    OnPropertyChanged(nameof(Weight));
                }
            }
        }

        public bool CanFormSolid
        {
            get { return _canFormSolid; }
            set
            {
                if(_canFormSolid != value)
                {
                    _canFormSolid = value;
                    OnPropertyChanged(nameof(CanFormSolid));
                }
            }
        }

        public int DllIndex { get; set; }

        /// <summary>
        /// Name, MolarMass and IsHydrateFormer read through FluidComponent, so it must be set
        /// before any of them is read, or a NullReferenceException follows.
        /// </summary>
        public string Name { get { return FluidComponent.Name; } }

        public double MolarMass { get { return FluidComponent.MolarMass; } }

        public bool IsHydrateFormer { get { return FluidComponent.IsHydrateFormer; } }
        
        // A pure component in the context of a mixture, requiring a weight and usually a CanFormSolid bool. 
        public Component(TFCalculator calculator, PureFluid.Component fluidComponent, double weight, bool canFormSolid)
        {
            // The backing fields are set directly rather than through the properties, so
            // construction raises no PropertyChanged.
            this.calculator = calculator;
            this.FluidComponent = fluidComponent;
            _canFormSolid = canFormSolid;
            _weight = weight;
        }

        public override string ToString()
        {
            return Name;
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
