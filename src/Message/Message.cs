using System;
using ThermoFAST.Dll;

namespace ThermoFAST.Message
{
    /// <summary>
    /// A problem or notice queued on <see cref="TFCalculator.Messages"/> for the host to show.
    /// </summary>
    public abstract class Message
    {
        /// <summary>Creates a message with its text and the caption of the window that shows it.</summary>
        protected Message(string text, string caption)
        {
            Text = text;
            Caption = caption;
        }

        /// <summary>The message text.</summary>
        public string Text { get; }

        /// <summary>The caption of the window that shows the message.</summary>
        public string Caption { get; }

        /// <summary>Returns the text.</summary>
        public override string ToString() => Text;
    }

    /// <summary>A message reporting that something failed.</summary>
    public class Error : Message
    {
        /// <summary>Creates an error with its text and caption.</summary>
        public Error(string text, string caption) : base(text, caption) { }
    }

    /// <summary>A message warning of something that did not stop the operation.</summary>
    public class Warning : Message
    {
        /// <summary>Creates a warning with its text and caption.</summary>
        public Warning(string text, string caption) : base(text, caption) { }
    }

    /// <summary>
    /// A warning worded as a yes/no question; the host asks it and acts on the answer itself.
    /// </summary>
    public class YesNoWarning : Warning
    {
        /// <summary>Creates the question with its text and caption.</summary>
        public YesNoWarning(string text, string caption) : base(text, caption) { }
    }

    /// <summary>An error reported by the thermodynamic engine.</summary>
    public class DllError : Error
    {
        /// <summary>A native call failed without a status code.</summary>
        public DllError() : base("The thermodynamic library reported an error.", "Library Error") { }

        /// <summary>
        /// A native call failed with <paramref name="status"/>; the text is the engine's message for it, looked up when the
        /// message is created (or "Error code N" when no lookup is possible, e.g. inside a native callback).
        /// </summary>
        public DllError(int status) : base(EngineText.For(status), "Library Error") { }
    }

    /// <summary>A warning reported by the thermodynamic engine.</summary>
    public class DllWarning : Warning
    {
        /// <summary>The engine raised <paramref name="alert"/>; the text is the engine's message for it.</summary>
        public DllWarning(int alert) : base(EngineText.For(alert), "Library Warning") { }

        /// <summary>A warning with a given text.</summary>
        public DllWarning(string text) : base(text, "Library Warning") { }
    }

    /// <summary>Looks up the engine's text for a status or alert code.</summary>
    internal static class EngineText
    {
        /// <summary>The engine's text for <paramref name="code"/>, or "Error code N" if the lookup fails or is empty.</summary>
        internal static string For(int code)
        {
            try
            {
                var text = Wrapper.ErrorMessage(code);
                if (!string.IsNullOrWhiteSpace(text))
                    return text;
            }
            catch (Exception)
            {
                // Entering the engine is refused inside a native callback, and the library may be missing.
            }
            return $"Error code {code}";
        }
    }

    /// <summary>A calculation ran but found no result.</summary>
    public class CalculationError : Error
    {
        /// <summary>Creates the error.</summary>
        public CalculationError() : base("The calculation did not find a solution.", "Calculation Error") { }
    }

    /// <summary>An input quantity is out of range or not a number.</summary>
    public class InvalidPhysicalQuantity : Error
    {
        /// <summary>Creates the error with the text naming the quantity.</summary>
        public InvalidPhysicalQuantity(string text) : base(text, "Invalid Input") { }
    }
}
