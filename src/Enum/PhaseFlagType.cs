namespace ThermoFAST.Enum
{
    /// <summary>
    /// Phase flag indices for <see cref="Dll.Wrapper.GetPhaseFlag"/> (engine contract §3.4).
    /// </summary>
    public enum PhaseFlagType
    {
        Ternary = 6
    }
}
