using System.Linq;

namespace ThermoFAST.Common
{
    /// <summary>
    /// These are the 1-based member ids of the electrolyte and ion sets that the Ion Trio calculator
    /// offers.
    /// </summary>
    public static class ComponentSetData
    {
        /// <summary>
        /// Every electrolyte, ids 1 to 210 (Electrolyte.Items).
        /// </summary>
        public static readonly int[] TF_ELECTROLYTE_SET_MEMBERS__ALL = Enumerable.Range(1, 210).ToArray();

        /// <summary>
        /// Every ion, ids 1 to 68 (Ion.Items).
        /// </summary>
        public static readonly int[] TF_ION_SET_MEMBERS__ALL = Enumerable.Range(1, 68).ToArray();

        /// <summary>
        /// The cations, ids 1 to 38.
        /// </summary>
        public static readonly int[] TF_ION_SET_MEMBERS__CATIONS = Enumerable.Range(1, 38).ToArray();

        /// <summary>
        /// The anions, ids 39 to 68.
        /// </summary>
        public static readonly int[] TF_ION_SET_MEMBERS__ANIONS = Enumerable.Range(39, 30).ToArray();
    }
}
