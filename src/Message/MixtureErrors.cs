/*
 * Message types for mixture editing and diffusion, each a subclass that passes fixed text and a
 * short caption to its Error or Warning base. Only the asymmetric-parameter and duplicate-name
 * messages take an argument, which is embedded in the text.
 */
namespace ThermoFAST.Message
{
    public class CopAsymmetricBips : Error
    {
        /// <summary>
        /// The file name is set off by blank lines using CRLF pairs.
        /// </summary>
        public CopAsymmetricBips(string fileName)
            : base("The following file contains asymmetric BIPs:\r\n\r\n" + fileName + "\r\n\r\nOnly symmetric BIPs are allowed.",
                   "Load Custom Case")
        { }
    }

    public class EmptyMixtureComponentName : Error
    {
        public EmptyMixtureComponentName()
            : base("Component name should be a non-empty string", "Invalid Component Name")
        { }
    }

    public class DuplicateMixtureComponentName : Error
    {
        /// <summary>
        /// The component name is quoted inside the message.
        /// </summary>
        public DuplicateMixtureComponentName(string componentName)
            : base($"Mixture already contains a component with the name \"{componentName}\"", "Invalid Component Name")
        { }
    }

    public class AddingMixtureComponentAlias : Warning
    {
        public AddingMixtureComponentAlias()
            : base("Mixture contains multiple components with the same name, "
                  + "so a unique identifier has been appended to these component names in the mixture. "
                  + "This name can be changed by editing the Component column in the COMPOSITION tab.",
                   "Mixture Component Name")
        { }
    }

    public class DiffusionCalculationNotAllowed : Warning
    {
        /// <summary>
        /// The caption passed here is an empty string.
        /// </summary>
        public DiffusionCalculationNotAllowed()
            : base("Diffusion calculation is only available for 'Vapour' or 'Liquid' Phase.", "")
        { }
    }
}
