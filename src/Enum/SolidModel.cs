namespace ThermoFAST.Enum
{
    /// <summary>
    /// Auto is zero and so the default. It picks among the other models from the fit coefficients
    /// available. Classical, Helmholtz and Poynting are fixed at 1 to 3.
    /// </summary>
    public enum SolidModel
    {
        Auto = 0,       // Automatically model based on solid type and available fit coefficients.
                        // Chooses the optimal modelling equation based on coefficients calculated.

        Classical = 1,  // The separate models for the Cp, H, S, U, and G properties are fitted to data equations.
        // Uses reference values, if present; otherwise, makes definited internally.

        Helmholtz = 2,  // Used when species is technically solid, but has experimental agreements with liquid phase fit.
        // Sublimation property differences are modelled using a Helmholtz equation form.

        Poynting = 3    // The Poynting Classical model
    }
}
