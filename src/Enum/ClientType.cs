/*
 * Kinds of calling client; Default is 0, which is also the enum's default value.
 */
namespace ThermoFAST.Enum;

public enum ClientType
{
    Default = 0,

    Wolfram = 1,

    CapeOpen = 2
}
