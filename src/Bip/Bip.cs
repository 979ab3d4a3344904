using System;
using System.ComponentModel;
using ThermoFAST.Enum;
using ThermoFAST.Mixture;
using ThermoFAST.PureFluid;

namespace ThermoFAST.Bip
{
    /// <summary>
    /// Represents a binary interaction parameter vector for a pair of fluid components.
    /// </summary>
    public class Bip : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the first component in the binary pair.
        /// </summary>
        public MixtureComponent MixtureComponent1 { get; set; }

        /// <summary>
        /// Gets or sets the second component in the binary pair.
        /// </summary>
        public MixtureComponent MixtureComponent2 { get; set; }

        /// <summary>
        /// Returns the live instance. Writes through it skip the limit checks and change
        /// notifications of the setters below.
        /// </summary>
        public BipCoefficients Values => _values;

        /// <summary>
        /// Constant coefficient.
        /// </summary>
        public double C0
        {
            get => _values.C0;
            set
            {
                // Unchanged values raise no events. IsOverridden is raised too, because any edit
                // can change it.
                if (_values.C0 == value) return;
                _values.C0 = value;
                OnPropertyChanged(nameof(C0));
                OnPropertyChanged(nameof(IsOverridden));
            }
        }

        /// <summary>
        /// Linear temperature coefficient.
        /// </summary>
        public double CT
        {
            get => _values.CT;
            set
            {
                if (_values.CT == value) return;
                _values.CT = value;
                OnPropertyChanged(nameof(CT));
                OnPropertyChanged(nameof(IsOverridden));
            }
        }

        /// <summary>
        /// Quadratic temperature coefficient.
        /// </summary>
        public double CT2
        {
            get => _values.CT2;
            set
            {
                if (_values.CT2 == value) return;
                _values.CT2 = value;
                OnPropertyChanged(nameof(CT2));
                OnPropertyChanged(nameof(IsOverridden));
            }
        }

        /// <summary>
        /// Inverse temperature coefficient.
        /// </summary>
        public double CInvT
        {
            get => _values.CInvT;
            set
            {
                if (_values.CInvT == value) return;
                _values.CInvT = value;
                OnPropertyChanged(nameof(CInvT));
                OnPropertyChanged(nameof(IsOverridden));
            }
        }

        /// <summary>
        /// Lower temperature threshold in Kelvin. Zero means unbounded.
        /// </summary>
        public double Tmin
        {
            get => _values.Tmin;
            set
            {
                // Checked against the current Tmax. Raising Tmin above a nonzero Tmax throws, so
                // the upper limit must be raised first.
                BipCoefficients.ValidateLimits(value, Tmax);
                if (_values.Tmin == value) return;
                _values.Tmin = value;
                OnPropertyChanged(nameof(Tmin));
                OnPropertyChanged(nameof(IsOverridden));
            }
        }

        /// <summary>
        /// Upper temperature threshold in Kelvin. Zero means unbounded.
        /// </summary>
        public double Tmax
        {
            get => _values.Tmax;
            set
            {
                // Lowering Tmax below the current Tmin throws, unless the new Tmax is 0
                // (unbounded).
                BipCoefficients.ValidateLimits(Tmin, value);
                if (_values.Tmax == value) return;
                _values.Tmax = value;
                OnPropertyChanged(nameof(Tmax));
                OnPropertyChanged(nameof(IsOverridden));
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current values differ from the defaults.
        /// </summary>
        public bool IsOverridden => !_defaults.Equals(_values);

        /// <summary>
        /// Gets the component alias for the first component, or <c>null</c> if unavailable.
        /// </summary>
        public string ComponentName1 => MixtureComponent1?.Alias;

        /// <summary>
        /// Gets the component alias for the second component, or <c>null</c> if unavailable.
        /// </summary>
        public string ComponentName2 => MixtureComponent2?.Alias;

        /// <summary>
        /// _defaults holds the pair's starting values and _values the current ones. IsOverridden
        /// compares them field by field.
        /// </summary>
        private readonly BipCoefficients _defaults = new BipCoefficients(0, 0, 0, 0);
        private readonly BipCoefficients _values = new BipCoefficients(0, 0, 0, 0);
        private bool _dllHoldsOverride;

        /// <summary>
        /// Initializes a binary interaction parameter for the specified component pair.
        /// </summary>
        public Bip(BipType bipType, MixtureComponent mixtureComponent1, MixtureComponent mixtureComponent2)
        {
            MixtureComponent1 = mixtureComponent1;
            MixtureComponent2 = mixtureComponent2;
            // Defaults must be loaded before Reset copies them into _values, so a new Bip starts
            // as not overridden.
            LoadDefaults(bipType);
            Reset();
        }

        private void LoadDefaults(BipType bipType)
        {
            var component1 = MixtureComponent1.FluidComponent;
            var component2 = MixtureComponent2.FluidComponent;
            // Defaults are read from the native engine by DLL index only when both components are
            // built in. For custom components they come from the set only when both share one
            // custom set. Every other combination starts at zero.
            if (component1 is BuiltinComponent && component2 is BuiltinComponent)
            {
                _defaults.LoadFromDll(bipType, MixtureComponent1.DllIndex, MixtureComponent2.DllIndex);
            }
            else if (component1 is CustomComponent left && component2 is CustomComponent right
                && (object)component1.ComponentSet == (object)component2.ComponentSet
                && component1.ComponentSet is CustomComponentSet customSet)
            {
                _defaults.CopyFrom(customSet.GetBipCoefficients(bipType, left, right));
            }
            else
            {
                _defaults.SetZero();
            }
        }

        public void Reset()
        {
            _values.CopyFrom(_defaults);
            OnValuesChanged();
        }

        public void Set(BipCoefficients bipCoefficients)
        {
            // Values are copied, so the caller's instance is not kept. Limits are not validated
            // here.
            _values.CopyFrom(bipCoefficients);
            OnValuesChanged();
        }

        public void SetZero()
        {
            _values.SetZero();
            OnValuesChanged();
        }

        public void SetDll(BipType bipType)
        {
            // A built-in pair still at its defaults is skipped, because those defaults were read
            // from the engine, unless edited values were written there earlier. Every other pair
            // is always written.
            if (!(MixtureComponent1.FluidComponent is BuiltinComponent) || !(MixtureComponent2.FluidComponent is BuiltinComponent) || IsOverridden || _dllHoldsOverride)
            {
                _values.SetDll(bipType, MixtureComponent1.DllIndex, MixtureComponent2.DllIndex);
                _dllHoldsOverride = IsOverridden;
            }
        }

        internal Serialization.BipDto ToDto() => _values.ToDto(MixtureComponent1.Alias, MixtureComponent2.Alias);
        internal void ApplyDto(Serialization.BipDto dto)
        {
            // Throws before changing anything if the DTO limits are invalid; no event is raised
            // then.
            _values.ApplyDto(dto);
            OnValuesChanged();
        }

        public override string ToString()
        {
            return "(" + MixtureComponent1.Alias + ", " + MixtureComponent2.Alias + ")";
        }

        /// <summary>
        /// After a bulk change, every field and IsOverridden are raised, because any of them may
        /// differ.
        /// </summary>
        private void OnValuesChanged()
        {
            OnPropertyChanged(nameof(C0));
            OnPropertyChanged(nameof(CT));
            OnPropertyChanged(nameof(CT2));
            OnPropertyChanged(nameof(CInvT));
            OnPropertyChanged(nameof(Tmin));
            OnPropertyChanged(nameof(Tmax));
            OnPropertyChanged(nameof(IsOverridden));
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="name">Name of the property.</param>
        protected void OnPropertyChanged(string name)
        {
            // Handlers run through DllOperation.Notify rather than being invoked directly.
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }
}
