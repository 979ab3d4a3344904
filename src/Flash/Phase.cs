namespace ThermoFAST.Flash
{
    /// <summary>
    /// Phase flag indices for <see cref="Dll.Wrapper.GetPhaseFlag"/> (engine contract §3.4).
    /// </summary>
    public enum Phase
    {
        Fluid = 1,
        Vapour = 2,
        Solid = 3,
        Hydrate = 4
    }
}
