using ThermoFAST.Physical;

namespace ThermoFAST.PhaseProperties
{
    /// <summary>
    /// A phase property that can be plotted against the pressure-temperature line. Values are read
    /// from the engine in <see cref="NativeUnit"/> (molar basis) and shown in
    /// <see cref="DisplayUnit"/>.
    /// </summary>
    public sealed class Property
    {
        /// <summary>Engine phase property index; 1 is the phase amount.</summary>
        public int Index { get; }

        /// <summary>Property name as the engine gives it.</summary>
        public string Name { get; }

        /// <summary>Molar-basis unit the values are read in.</summary>
        public Unit NativeUnit { get; }

        /// <summary>Whether this is the phase amount, shown as a fraction per phase.</summary>
        public bool IsAmount => Index == (int)Dll.PhaseProperty.PhaseMole;

        /// <summary>Creates the property from its engine index, name and molar-basis unit.</summary>
        public Property(int index, string name, Unit nativeUnit)
        {
            Index = index;
            Name = name;
            NativeUnit = nativeUnit;
        }

        /// <summary>
        /// Unit the values are shown in: the composition unit for the phase amount, otherwise the
        /// user's unit of the same kind, as the flash phase properties table shows them.
        /// </summary>
        public Unit DisplayUnit(UnitSet units)
        {
            if (IsAmount)
                return units.CompositionUnit;
            return Flash.PhasePropertiesTable.DisplayUnit(NativeUnit, units);
        }

        /// <summary>Units are looked up on each call, so there is nothing to update.</summary>
        public void UpdateUnits(UnitSet units)
        {
        }

        /// <summary>Axis label "Name / unit", or the bare name for an empty unit symbol.</summary>
        public string Label(UnitSet units)
        {
            var unit = DisplayUnit(units).ToString();
            return unit.Length > 0 ? Name + " / " + unit : Name;
        }
    }
}
