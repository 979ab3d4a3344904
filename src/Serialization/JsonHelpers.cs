using System.Text.Json;
using System.Text.Json.Serialization;

namespace ThermoFAST.Serialization
{
    /// <summary>
    /// The JSON settings shared by every file the library reads and writes.
    /// </summary>
    public static class JsonHelpers
    {
        /// <summary>
        /// camelCase names, case-insensitive reading, NaN and infinities written as named literals, indented output.
        /// </summary>
        public static JsonSerializerOptions DefaultOptions { get; } = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            PropertyNameCaseInsensitive = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            WriteIndented = true
        };

        /// <summary>
        /// Reads <paramref name="json"/> as a <typeparamref name="T"/>; returns false (and the default value) when the text is
        /// not valid JSON for that type or is JSON null.
        /// </summary>
        public static bool TryDeserialize<T>(string json, out T value)
        {
            try
            {
                value = JsonSerializer.Deserialize<T>(json, DefaultOptions);
                return value != null;
            }
            catch (JsonException)
            {
            }
            value = default;
            return false;
        }
    }
}
