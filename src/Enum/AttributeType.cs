namespace ThermoFAST.Enum;

/// <summary>
/// Values run from 1 to 10 with no zero member, so a default value is undefined. The scalar, vector
/// and matrix groups each repeat the property, parameter, flag order.
/// </summary>
public enum AttributeType
{
    Property = 1,         // Store a double property
    Parameter = 2,        // Store a constant parameter
    Flag = 3,             // Store a bool flag
    String = 4,           // Store an string flag
    PropertyVector = 5,   // Store a vector of double property
    ParameterVector = 6,  // Store a vector of constant parameter
    FlagVector = 7,       // Store a vector of bool flag
    PropertyMatrix = 8,   // Store a matrix of double property
    ParameterMatrix = 9,  // Store a matrix of constant parameter
    FlagMatrix = 10,      // Store a matrix of bool flag
}
