namespace ThermoFAST.Enum
{
    /// <summary>
    /// Phase flag indices for <see cref="Dll.Wrapper.GetPhaseFlag"/>, read by <see cref="Diffusion.Calculator"/>.
    /// </summary>
    public enum PhaseFlagType
    {
        Ternary = 6
    }
}
