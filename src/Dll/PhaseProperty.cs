namespace ThermoFAST.Dll
{
    /// <summary>
    /// Phase property indices for <see cref="Wrapper.GetPhaseProperty"/>, read by <see cref="Flash.Calculator"/>.
    /// PhaseMole and PhaseMass give the phase amounts at basis 0.
    /// </summary>
    public enum PhaseProperty
    {
        PhaseMole = 1,
        PhaseMass = 2,
        PhaseMolarDensity = 4,
        PhaseMassDensity = 5,
        Pressure = 6,
        Temperature = 7,
        Entropy = 9,
        Enthalpy = 10,
        InternalEnergy = 11
    }
}
