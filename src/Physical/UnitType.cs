/*
 * Physical quantity kinds for unit handling; Dimensionless is 0 and each later member counts up by
 * one, so Pressure is 1 and Diffusivity is 36.
 */
namespace ThermoFAST.Physical;

public enum UnitType
{
    /// <summary>
    /// Inserting a member mid-list shifts the integer value of every member after it.
    /// </summary>
    Dimensionless = 0,
    Pressure,
    Temperature,
    Mass,
    Moles,
    Length,
    Time,
    Area,
    Volume,
    MolarMass,
    MolarVolume,
    SpecificVolume,
    MassComposition,
    MolarComposition,
    Molality,
    AqueousMolality,
    MassDensity,
    MolarDensity,
    Velocity,
    MassFlowRate,
    MolarFlowRate,
    HeatTransferCoefficient,
    ThermalConductivity,
    Viscosity,
    Heat,
    HeatFlowRate,
    HeatCapacity,
    MolarHeatCapacity,
    SpecificHeatCapacity,
    MolarEnergy,
    SpecificEnergy,
    EnergyDensity,
    AqueousSpecificEnergy,
    JouleThomsonCoefficient,
    Compressibility,
    CoefficientOfThermalExpansion,
    Diffusivity
}
