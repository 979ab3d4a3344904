/*
 * Wraps one fluid component as a member of a mixture, holding its weight, alias and
 * solid-formation flag and raising change notifications when they change. Property values are
 * resolved in layers: a per-alias override stored on the owning mixture wins, then the mixture's
 * resolved attributes, then the component's own definition. TryFromDto rebuilds an instance from
 * saved data by finding the component in the built-in set or a named saved set, and it queues a
 * message on the calculator for each kind of failure. ToDto writes the saved form back out.
 */
using System;
using System.ComponentModel;
using ThermoFAST.ComponentAttributes;
using ThermoFAST.Dll;
using ThermoFAST.Message;
using ThermoFAST.Serialization;
using ThermoFAST.PureFluid;

// Namespace goes from general to most specific
namespace ThermoFAST.Mixture
{
    public class MixtureComponent : INotifyPropertyChanged
    {
        public static bool UnitsUpdating = false;

        private string _alias;
        private double _weight;
        private bool _canFormSolid;

        public Component FluidComponent { get; set; }
        internal Mixture OwningMixture { get; set; }
        /// <summary>
        /// Both snapshots are null while the component has no owning mixture; the only difference
        /// between them is the flag passed to GetComponentAttributes.
        /// </summary>
        public ComponentAttributeSnapshot ResolvedAttributes => OwningMixture?.GetComponentAttributes(this, false);
        public ComponentAttributeSnapshot BaselineAttributes => OwningMixture?.GetComponentAttributes(this, true);

        public double GetProperty(int propertyIndex)
        {
            // Overrides are keyed first by alias and then by property index, so renaming the alias
            // stops an existing override from applying; with no owner or a null alias this step is
            // skipped.
            if (OwningMixture != null && Alias != null &&
                OwningMixture.ComponentPropertyOverrides.TryGetValue(Alias, out var overrides) &&
                overrides.TryGetValue(propertyIndex, out var overrideRecord))
            {
                return overrideRecord.OverrideValue;
            }

            // Falls back to the mixture's resolved attributes and then, when there is no owner or
            // the snapshot returns null, to the component definition.
            return ResolvedAttributes?.GetProperty(propertyIndex) ??
                   FluidComponent.GetDefinitionProperty(propertyIndex);
        }

        // Events
        public event PropertyChangedEventHandler PropertyChanged;

        // Public Properties
        public double Weight
        {
            get => _weight;
            set
            {
                // Notifications fire only on a real change; assigning the same weight again is
                // silent.
                if (_weight != value)
                {
                    _weight = value;
                    OnPropertyChanged("Weight");
                }
            }
        }

        public bool CanFormSolid
        {
            get => _canFormSolid;
            set
            {
                if (_canFormSolid != value)
                {
                    _canFormSolid = value;
                    OnPropertyChanged("CanFormSolid");
                }
            }
        }

        public int Index { get; set; }

        public int DllIndex { get; set; }
        public string Alias
        {
            get => _alias;
            set
            {
                if (_alias != value)
                {
                    _alias = value;
                    OnPropertyChanged("Alias");
                }
            }
        }
        public string DefaultAlias { get; set; }
        /// <summary>
        /// Goes through GetProperty, so a molar mass override on the owning mixture changes this
        /// value.
        /// </summary>
        public double MolarMass => GetProperty((int)ComponentProperty.MolarMass);
        public bool IsHydrateFormer => FluidComponent.IsHydrateFormer;

        /// <summary>
        /// The component's own name becomes both the initial alias and the default alias.
        /// </summary>
        public MixtureComponent(Component fluidComponent, double weight, bool canFormSolid)
            : this(fluidComponent, fluidComponent.Name, weight, canFormSolid) { }

        public MixtureComponent(Component fluidComponent, string name, double weight, bool canFormSolid)
        {
            // Fields are set directly, so construction raises no PropertyChanged events;
            // DefaultAlias keeps the starting name even after Alias is reassigned.
            _alias = name;
            DefaultAlias = name;
            FluidComponent = fluidComponent;
            _canFormSolid = canFormSolid;
            _weight = weight;
        }

        internal static bool TryFromDto(TFCalculator calculator, MixtureComponentDto dto,
            out MixtureComponent mixtureComponent)
        {
            mixtureComponent = null;
            // A missing DTO or a blank name fails before any lookup and leaves mixtureComponent
            // null.
            if(dto == null || string.IsNullOrWhiteSpace(dto.Name))
            {
                calculator.Messages.Enqueue(new EmptyMixtureComponentName());
                return false;
            }

            string name = dto.Name;
            string componentSet = dto.ComponentSet;
            bool builtinComponentSet = false;
            IComponentSet<Component> savedComponentSet = null;
            // A blank set name or the built-in set's name selects built-in components. A named set
            // that resolves to a BuiltinComponentSet is handled the same way, and its lookup
            // result is discarded.
            if(string.IsNullOrWhiteSpace(componentSet) || componentSet == ComponentSet.BuiltinComponents.Name)
            {
                builtinComponentSet = true;
            }
            else
            {
                savedComponentSet = calculator.ComponentSets.FromName(componentSet);
                if(savedComponentSet is BuiltinComponentSet)
                {
                    savedComponentSet = null;
                    builtinComponentSet = true;
                }
            }

            Component fluidComponent;
            if(builtinComponentSet)
            {
                fluidComponent = BuiltinComponent.FromName(name);
            }
            else
            {
                // This is reached only for a non-built-in name, so null here means no saved set
                // has that name.
                if(savedComponentSet == null)
                {
                    calculator.Messages.Enqueue(new SavedComponentSetNotFound(componentSet));
                    return false;
                }

                fluidComponent = savedComponentSet.FromName(dto.Name);
            }

            // Covers both branches: the name was found neither in the built-in components nor in
            // the saved set.
            if(fluidComponent == null)
            {
                calculator.Messages.Enqueue(new ComponentSetDoesNotContainComponent(componentSet, name));
                return false;
            }

            mixtureComponent = new MixtureComponent(fluidComponent, dto.Weight, dto.CanFormSolid);
            // A blank alias leaves the alias equal to the component name set by the constructor.
            if(!string.IsNullOrWhiteSpace(dto.Alias))
            {
                mixtureComponent.Alias = dto.Alias;
            }

            return true;
        }

        internal MixtureComponentDto ToDto(double molarWeight)
        {
            string name = FluidComponent.Name;
            // An alias equal to the component name is stored as null, and TryFromDto restores it
            // as the name.
            string alias = Alias == name ? null : Alias;
            // The saved weight is the caller's molarWeight argument, not the Weight property. A
            // null ComponentSet is read back by TryFromDto as the built-in set.
            return new MixtureComponentDto
            {
                Name = name,
                ComponentSet = FluidComponent.ComponentSet?.Name,
                Alias = alias,
                Weight = molarWeight,
                CanFormSolid = CanFormSolid
            };
        }

        public override string ToString()
        {
            return Alias;
        }

        //
        // Protected Methods
        //
        protected void OnPropertyChanged(string name)
        {
            // The event is raised inside the delegate given to DllOperation.Notify, so that call
            // decides when and where handlers run.
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }
}
