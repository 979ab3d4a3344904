/*
 * Transport model choice; None is -1 and Auto is 0, the enum's default value.
 */
namespace ThermoFAST.Enum;

public enum TransportModel
{
    None = -1,
    Auto = 0,
    Res = 1,
    Ecs = 2,
    Ref = 3
}
