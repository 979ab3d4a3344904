namespace ThermoFAST.Enum;

/// <summary>
/// This is the gas-hydrate formation type:
///  When it is equal FQ.hydStructType = 1, 2, 3 
///  it means the Si, Sii and Sh type, respectively
/// </summary>
public enum HydrateStructure
{
    /// <summary>
    /// The numbers are the structure codes 1, 2 and 3 named in the summary. Zero is not a member.
    /// </summary>
    Si = 1,
    Sii = 2,
    Sh = 3
}
