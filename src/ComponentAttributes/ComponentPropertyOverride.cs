/*
 * Two plain records, each pairing a component name and an attribute index with a default value and
 * the value that replaces it: one record is for numeric properties and one is for boolean flags.
 * Each constructor copies its four arguments straight into settable properties, with no checks.
 */
using System.ComponentModel;
using Enums = ThermoFAST.Enum;
using Message = ThermoFAST.Message;
using Mixture = ThermoFAST.Mixture;
using PureFluid = ThermoFAST.PureFluid;
using Serialization = ThermoFAST.Serialization;
using Unit = ThermoFAST.Physical.Unit;

namespace ThermoFAST.ComponentAttributes
{
    public class ComponentPropertyOverride
    {
        public string ComponentName { get; set; }
        public int PropertyIndex { get; set; }
        public double DefaultValue { get; set; }
        /// <summary>
        /// No relation between DefaultValue and OverrideValue is enforced; they can be equal.
        /// </summary>
        public double OverrideValue { get; set; }

        public ComponentPropertyOverride(string componentName, int propertyIndex, double defaultValue, double overrideValue)
        {
            ComponentName = componentName;
            PropertyIndex = propertyIndex;
            DefaultValue = defaultValue;
            OverrideValue = overrideValue;
        }
    }

    public class ComponentFlagOverride
    {
        public string ComponentName { get; set; }
        public int FlagIndex { get; set; }
        public bool DefaultValue { get; set; }
        /// <summary>
        /// ComponentFlagRow reads this value when the mixture's flag-override dictionaries hold an
        /// entry for the alias and flag index.
        /// </summary>
        public bool OverrideValue { get; set; }

        public ComponentFlagOverride(string componentName, int flagIndex, bool defaultValue, bool overrideValue)
        {
            ComponentName = componentName;
            FlagIndex = flagIndex;
            DefaultValue = defaultValue;
            OverrideValue = overrideValue;
        }
    }
}
