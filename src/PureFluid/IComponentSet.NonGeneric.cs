using System.Collections.Generic;

namespace ThermoFAST.PureFluid {
    /// <summary>
    /// A named set of pure fluid components; implementations supply the list, display names and
    /// lookup by name.
    /// </summary>
    public interface IComponentSet {
        string Name { get; set; }
        bool IsBuiltIn { get; set; }
        /// <summary>
        /// Database.
        /// </summary>
        List<Component> Components { get; }
        /// <summary>
        /// Helper for the values bound to a ComboBox in the display.
        /// </summary>
        List<string> ComponentNames { get; }
        /// <summary>
        /// Finds a component in the set by its name.
        /// </summary>
        Component FromName(string name);
        string ToString();
    }
}
