/*
 * Warnings that a chosen fluid or transport model does not suit the mixture, naming the model
 * through its string form and sharing one caption.
 */
using ThermoFAST.Models;

namespace ThermoFAST.Message
{
    public class InvalidFluidModel : Warning
    {
        public InvalidFluidModel(FluidModel fluidModel)
            : base($"Fluid model {fluidModel} is not supported for the current mixture; reverting to automatic model selection",
                    "Model Selection")
        { }
    }

    public class InvalidTransportModel : Warning
    {
        public InvalidTransportModel(TransportModel transportModel)
            : base($"Transport model {transportModel} is not supported for the current mixture; reverting to automatic model selection",
                    "Model Selection")
        { }
    }
}
