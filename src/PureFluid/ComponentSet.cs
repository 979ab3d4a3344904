using System;
using System.Collections.Generic;
using System.Linq;

namespace ThermoFAST.PureFluid
{
    /// <summary>
    /// A named list of components of one kind. Adding a component does not change the component's own
    /// <see cref="Component.ComponentSet"/>, because one built-in component sits in several filter sets.
    /// </summary>
    public abstract class ComponentSet<T> : IComponentSet<T> where T : Component
    {
        private readonly List<T> items = new List<T>();

        /// <summary>Creates an empty set.</summary>
        protected ComponentSet()
        {
        }

        /// <summary>The set name, unique among the loaded sets.</summary>
        public string Name { get; set; }

        /// <summary>The 1-based position of the set among the sets of its kind (0-based for built-in sets).</summary>
        public int TypeIndex { get; set; }

        /// <summary>The name shown to the user.</summary>
        public string DisplayName => Name;

        /// <summary>
        /// The suffix that keeps component names unique across sets, e.g. "[U1]" for the first user-defined set; empty for
        /// sets without a <see cref="TypeCode"/>.
        /// </summary>
        public string TypeIndexSuffix => string.IsNullOrEmpty(TypeCode) ? "" : $"[{TypeCode}{TypeIndex}]";

        /// <summary>A short code for the kind of set ("U" user-defined, "P" pseudocomponents); empty for built-in sets.</summary>
        public virtual string TypeCode => "";

        /// <summary>The kind of set, for grouping in the display.</summary>
        public virtual string Category => "Built-in Components";

        /// <summary>The components in the order they were added.</summary>
        public IReadOnlyList<T> Items => items;

        /// <summary>The component with this name (exact match first, then ignoring case), or null.</summary>
        public Component FromName(string name)
        {
            return items.FirstOrDefault(component => component.Name == name)
                ?? items.FirstOrDefault(component => string.Equals(component.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Appends a component.</summary>
        public virtual void Add(T component)
        {
            items.Add(component);
        }

        /// <summary>Removes all components.</summary>
        public virtual void Clear()
        {
            items.Clear();
        }

        /// <summary>Returns the name.</summary>
        public override string ToString() => Name;
    }
}
