/*
 * Plot variable choice: Temperature is 0, the default value, and Pressure is 1.
 */
namespace ThermoFAST.Solid;

public enum SolidFormationPlotVariableType
{
    Temperature = 0,

    Pressure
}
