namespace ThermoFAST.PureFluid
{
    /// <summary>
    /// The type of the component.
    /// </summary>
    public enum ComponentType
    {
        /// <summary>
        /// An unassigned component.
        /// </summary>
        None,
        /// <summary>
        /// A component that is built into the ThermoFAST-Library.
        /// </summary>
        BuiltInComponent,
        /// <summary>
        /// An artificial component that represents a number of real components (such as the TBP10 pseudocomponent).
        /// </summary>
        Pseudocomponent,
        /// <summary>
        /// A component created by the user with custom properties.
        /// </summary>
        CustomComponent
    }
}
