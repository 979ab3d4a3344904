namespace ThermoFAST.Message
{
    /// <summary>
    /// This class implements <see cref="Warning"/> to display a message informing the user that an attempted load of a saved
    /// mixture from user computer failed due to incorrect formatting of the mixture file.
    /// </summary>
    public class SavedMixtureFormatInvalid : Warning
    {
        /// <summary>
        /// The file name is placed in quotes inside the message text, so any name, including an
        /// empty one, still produces a full sentence.
        /// </summary>
        public SavedMixtureFormatInvalid(string mixtureFile) :
          base($"The mixture file \"{mixtureFile}\" is incorrectly formatted; the saved mixture cannot be properly loaded",
              "Invalid Mixture File")
        { }
    }

    /// <summary>
    /// This class implements <see cref="YesNoWarning"/> to ask the user to confirm they wish to delete all data.
    /// </summary>
    public class ConfirmDeleteUserData : YesNoWarning
    {
        /// <summary>
        /// Takes no arguments; the fixed text is worded as a yes/no question to suit YesNoWarning.
        /// </summary>
        public ConfirmDeleteUserData() :
            base("This operation will delete all locally saved data and reset the session, and cannot be undone. " +
                "Do you wish to continue?", "Delete User Data")
        { }
    }
}
