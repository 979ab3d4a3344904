namespace ThermoFAST.Flash
{
    /// <summary>
    /// Phase flag indices for <see cref="Dll.Wrapper.GetPhaseFlag"/>, read by <see cref="Calculator"/>.
    /// </summary>
    public enum Phase
    {
        Fluid = 1,
        Vapour = 2,
        Solid = 3,
        Hydrate = 4
    }
}
