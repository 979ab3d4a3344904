/*
 * Holds one component's value for one property index as both a default and an override; the
 * component property row reads OverrideValue in place of the engine's value whenever one is stored
 * for that component and index.
 */
namespace ThermoFAST.Mixture
{
    /// <summary>
    /// Represents a component property override.
    /// </summary>
    public class ComponentPropertyOverride
    {
        public string ComponentName { get; set; }

        public int PropertyIndex { get; set; }

        public double DefaultValue { get; set; }

        public double OverrideValue { get; set; }

        public ComponentPropertyOverride(
            string componentName,
            int propertyIndex,
            double defaultValue,
            double overrideValue)
        {
            ComponentName = componentName;
            PropertyIndex = propertyIndex;
            DefaultValue = defaultValue;
            OverrideValue = overrideValue;
        }
    }
}
