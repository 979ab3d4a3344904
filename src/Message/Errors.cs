using System.Collections.Generic;

namespace ThermoFAST.Message
{
    /// <summary>The mixture cannot be used for the calculation (e.g. no positive amounts).</summary>
    public class InvalidMixture : Error
    {
        /// <summary>Creates the error.</summary>
        public InvalidMixture() : base("The mixture is not valid: enter at least one component with a positive amount.", "Invalid Mixture") { }
    }

    /// <summary>A hydrate calculation was asked for a mixture without water.</summary>
    public class MixtureDoesNotContainWater : Error
    {
        /// <summary>Creates the error.</summary>
        public MixtureDoesNotContainWater() : base("Hydrate calculations require water in the mixture.", "Hydrate Calculation") { }
    }

    /// <summary>A hydrate calculation was asked with a fluid model other than CPA.</summary>
    public class CPARequiredForHydrates : Error
    {
        /// <summary>Creates the error.</summary>
        public CPARequiredForHydrates() : base("Hydrate calculations require the CPA fluid model.", "Hydrate Calculation") { }
    }

    /// <summary>A feature the legacy calculation path does not offer.</summary>
    public class InvalidFeatureVB : Error
    {
        /// <summary>Creates the error naming the feature.</summary>
        public InvalidFeatureVB(string feature) : base($"{feature} is not available with the legacy calculation.", "Feature Not Available") { }
    }

    /// <summary>A file does not exist.</summary>
    public class FileNotFound : Error
    {
        /// <summary>Creates the error naming the file.</summary>
        public FileNotFound(string path) : base($"The file \"{path}\" was not found.", "File Not Found") { }
    }

    /// <summary>No file name was given.</summary>
    public class FileNotSpecified : Error
    {
        /// <summary>Creates the error.</summary>
        public FileNotSpecified() : base("No file was specified.", "File Not Specified") { }
    }

    /// <summary>A saved data file has the wrong format.</summary>
    public class SavedDataFormatInvalid : Error
    {
        /// <summary>Creates the error naming the file.</summary>
        public SavedDataFormatInvalid(string file) : base($"The file \"{file}\" is incorrectly formatted and cannot be loaded.", "Invalid Data File") { }
    }

    /// <summary>A data file could not be read.</summary>
    public class DataFileReadError : Error
    {
        /// <summary>Creates the error naming the file and the reason.</summary>
        public DataFileReadError(string file, string message) : base($"The file \"{file}\" could not be read: {message}", "File Read Error") { }
    }

    /// <summary>A component set folder could not be read.</summary>
    public class ComponentSetDirectoryReadError : Error
    {
        /// <summary>Creates the error naming the folder and the reason.</summary>
        public ComponentSetDirectoryReadError(string directory, string message)
            : base($"The component set folder \"{directory}\" could not be read: {message}", "Component Sets") { }
    }

    /// <summary>A saved mixture names a component set that is not loaded.</summary>
    public class SavedComponentSetNotFound : Error
    {
        /// <summary>Creates the error naming the set.</summary>
        public SavedComponentSetNotFound(string componentSet)
            : base($"The component set \"{componentSet}\" was not found.", "Invalid Mixture File") { }
    }

    /// <summary>A saved mixture names a component its set does not hold.</summary>
    public class ComponentSetDoesNotContainComponent : Error
    {
        /// <summary>Creates the error naming the set and the component.</summary>
        public ComponentSetDoesNotContainComponent(string componentSet, string name)
            : base($"The component set \"{componentSet}\" does not contain the component \"{name}\".", "Invalid Mixture File") { }
    }

    /// <summary>No folder was given.</summary>
    public class FolderNotSpecified : Error
    {
        /// <summary>Creates the error.</summary>
        public FolderNotSpecified() : base("No folder was specified.", "Load Custom Case") { }
    }

    /// <summary>A folder does not exist.</summary>
    public class FolderNotFound : Error
    {
        /// <summary>Creates the error naming the folder.</summary>
        public FolderNotFound(string folder) : base($"The folder \"{folder}\" was not found.", "Load Custom Case") { }
    }

    /// <summary>A custom case folder lacks files it needs.</summary>
    public class CopCaseFilesMissing : Error
    {
        /// <summary>Creates the error listing the missing files.</summary>
        public CopCaseFilesMissing(IEnumerable<string> files)
            : base("The following files are missing:\r\n\r\n" + string.Join("\r\n", files), "Load Custom Case") { }
    }

    /// <summary>A custom case could not be processed.</summary>
    public class CopCaseProcessingError : Error
    {
        /// <summary>Creates the error with the reason.</summary>
        public CopCaseProcessingError(string message) : base("The custom case could not be loaded: " + message, "Load Custom Case") { }
    }

    /// <summary>The component set of a custom case is not loaded.</summary>
    public class CopComponentSetNotLoaded : Error
    {
        /// <summary>Creates the error.</summary>
        public CopComponentSetNotLoaded() : base("Load the custom case component set first.", "Load Custom Case") { }
    }

    /// <summary>An error inside the library.</summary>
    public class LibraryError : Error
    {
        /// <summary>Creates the error with its text.</summary>
        public LibraryError(string message) : base(message, "Library Error") { }
    }

    /// <summary>Literature data was asked for a component that is not built in.</summary>
    public class LiteratureDataOnlyForBuiltinComponents : Warning
    {
        /// <summary>Creates the warning.</summary>
        public LiteratureDataOnlyForBuiltinComponents()
            : base("Literature data is only available for built-in components.", "Tuning") { }
    }

    /// <summary>No solid-fluid literature data exists for the pair.</summary>
    public class SfeLiteratureDataNotAvailable : Warning
    {
        /// <summary>Creates the warning.</summary>
        public SfeLiteratureDataNotAvailable()
            : base("No solid-fluid equilibrium literature data is available for these components.", "Tuning") { }
    }

    /// <summary>The component is already in the list.</summary>
    public class ComponentAlreadyPresent : Error
    {
        /// <summary>Creates the error.</summary>
        public ComponentAlreadyPresent() : base("The component is already present.", "Pseudocomponents") { }
    }

    /// <summary>A carbon number outside the Attalla range (6 to 14); the component falls back to the Normal type.</summary>
    public class PseudocomponentAttallaInvalidInput : Warning
    {
        /// <summary>Creates the warning.</summary>
        public PseudocomponentAttallaInvalidInput()
            : base("Attalla correlations apply only to carbon numbers from 6 to 14; such components are estimated as Normal instead.",
                   "Pseudocomponents") { }
    }

    /// <summary>A pseudocomponent batch input is invalid.</summary>
    public class PseudocomponentBatchInputError : Error
    {
        /// <summary>Creates the error with its text.</summary>
        public PseudocomponentBatchInputError(string message) : base(message, "Pseudocomponents") { }
    }
}
