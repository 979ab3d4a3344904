/*
 * Defines mixing-rule options for cubic equations of state, each with a name, a label and a
 * multi-line description of its formula. Unlike the other option types, ids are not passed in; a
 * static counter hands them out as each instance is constructed. Each instance also registers in
 * id and name dictionaries for FromId and FromName. Items lists only the standard rule, yet all
 * four constructed instances remain reachable through the lookups.
 */
using System.Collections.Generic;

namespace ThermoFAST.Models
{
    public class MixingRuleModel
    {
        /// <summary>
        /// Declared first so that its zero initializer runs before any constructor increments it;
        /// static initializers run in textual order.
        /// </summary>
        private static int Count = 0;
        public string Name { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
        public int Id { get; set; }

        /// <summary>
        /// The id is the instance's position in construction order, so Standard gets 1,
        /// CompositionDependent 2, CompositionDependentSecondOrder 3 and PressureDependent 4;
        /// reordering or inserting declarations below renumbers every later model and changes what
        /// a stored id resolves to.
        /// </summary>
        private MixingRuleModel(string _name, string _label, string _description)
        {
            Name = _name;
            Label = _label;
            Description = _description;

            // Incrementing before the assignment makes ids start at 1 rather than 0.
            Count++;
            Id = Count;

            IdLookup.Add(Id, this);
            NameLookup.Add(Name, this);
        }

        #region Lookups
        /// <summary>
        /// These must precede the instances because the constructor adds to them while static
        /// initializers are still running in textual order.
        /// </summary>
        private static readonly Dictionary<int, MixingRuleModel> IdLookup = new Dictionary<int, MixingRuleModel>();
        private static readonly Dictionary<string, MixingRuleModel> NameLookup = new Dictionary<string, MixingRuleModel>();
        #endregion

        #region Defined_Models
        /// <summary>
        /// The name doubles as the NameLookup key, so it must be unique, and FromName needs the
        /// full string, including the subscript characters.
        /// </summary>
        public static readonly MixingRuleModel Standard = new MixingRuleModel("Standard van der Waals: BIP = (1 - k₁₂)",
            "Classical van der Waals Mixing Rule",
            "  a = ∑ ∑ z₁ z₂ * MR₁₂ * √(a₁ a₂)\n\n" +
            "  b = ∑ z₁ b₁\n\n" +
            "  where\n\n\n\n" +
            "      MR₁₂ = 1 - k₁₂\n\n" +
            "      z₁ and z₂ are the mole fractions of component 1 and 2\n\n" +
            "      a₁, a₂, b₁ and b₂ is a cubic EOS term for component 1 and 2\n\n" +
            "      k₁₂ is the binary interaction parameter (k₁₂ = k₂₁)\n\n" +
            "      a and b are both cubic EOS mixture terms, where only a is\n" +
            "      affected by the Binary Interaction Parameters");

        /// <summary>
        /// The description is display text only; nothing in this type evaluates the formula it
        /// shows.
        /// </summary>
        public static readonly MixingRuleModel CompositionDependent = new MixingRuleModel("van der Waals with composition-dependent BIPs",
            "Modified Panagiotopolous-Reid Mixing Rule",
            "  a = ∑ ∑ z₁ z₂ * MR₁₂ * √(a₁ a₂)\n\n" +
            "  b = ∑ z₁ b₁\n\n" +
            "  where\n\n" +
            "      MR₁₂ = (1 - k₁₂) + (k₁₂ - k₂₁) * (z₁ / (z₁ + z₂)) ^ C₁₂\n\n" +
            "      k₁₂, k₂₁, C₁₂ are the Binary Interaction Parameters\n" +
            "      z₁ and z₂ are the mole fractions of component 1 and 2\n\n" +
            "      a₁ and a₂ is a cubic EOS term for component 1 and 2\n\n" +
            "      a and b are both cubic EOS mixture terms, where only a is\n" +
            "      affected by the Binary Interaction Parameters\n\n" +
            "Source: Zhu et al. 2007 [J. Chem. Eng. Data, 52, 463-467].");

        public static readonly MixingRuleModel CompositionDependentSecondOrder = new MixingRuleModel("Composition Dependent (Second Order) MR₁₂ = (1 - k₁₂) + (k₁₂ - k₂₁) * (z₁ / (z₁ + z₂)) + (1 - C₁₂) * (z₁ / (z₁ + z₂)) ^ 2",
            "Modified Panagiotopolous-Reid Mixing Rule",
            "  a = ∑ ∑ z₁ z₂ * MR₁₂ * √(a₁ a₂)\n\n" +
            "  b = ∑ z₁ b₁\n\n" +
            "  where\n\n" +
            "      MR₁₂ = (1 - k₁₂) + (k₁₂ - k₂₁) * (z₁ / (z₁ + z₂)) + (1 - C₁₂) * (z₁ / (z₁ + z₂)) ^ 2\n\n" +
            "      k₁₂, k₂₁, C₁₂ are the Binary Interaction Parameters\n" +
            "      By default C₁₂ = 1 if no tuning exists for the binary\n" +
            "      z₁ and z₂ are the mole fractions of component 1 and 2\n\n" +
            "      a₁ and a₂ is a cubic EOS term for component 1 and 2\n\n" +
            "      a and b are both cubic EOS mixture terms, where only a is\n" +
            "      affected by the Binary Interaction Parameters\n\n" +
            "Source: Zhu et al. 2007 [J. Chem. Eng. Data, 52, 463-467].");

        public static readonly MixingRuleModel PressureDependent = new MixingRuleModel("Pressure Dependent MR₁₂ = (1 - k₁₂) + (k₁₂ - k₂₁) * (P / Pc₁) ^ C₁₂",
            "Pressure Dependent Mixing Rule",
            "  a = ∑ ∑ z₁ z₂ * MR₁₂ * √(a₁ a₂)\n\n" +
            "  b = ∑ z₁ b₁\n\n" +
            "  where\n\n" +
            "      MR₁₂ = (1 - k₁₂) + (k₁₂ - k₂₁) * (P / Pc₁) ^ C₁₂\n\n" +
            "      P is the pressure\n\n" +
            "      Pc₁ is the critical pressure of component 1\n\n" +
            "      k₁₂, k₂₁, C₁₂ are the Binary Interaction Parameters\n" +
            "      By default C₁₂ = 1 if no tuning exists for the binary\n" +
            "      z₁ and z₂ are the mole fractions of component 1 and 2\n\n" +
            "      a₁ and a₂ is a cubic EOS term for component 1 and 2\n\n" +
            "      a and b are both cubic EOS mixture terms, where only a is\n" +
            "      affected by the Binary Interaction Parameters");

        /// <summary>
        /// All mixing rule models available.
        /// </summary>
        public static IReadOnlyList<MixingRuleModel> Items { get; } = new List<MixingRuleModel>()
        {
            Standard,
        }; 

        #endregion

        /// <summary>
        /// Valid ids run from 1 to 4 with the current declarations; 0 or 5 return null.
        /// </summary>
        public static MixingRuleModel? FromId(int id)
        {
            if(IdLookup.ContainsKey(id)) 
                return IdLookup[id];

            return null;
        }

        /// <summary>
        /// Blank input returns null; a match needs the exact full name, such as the entire
        /// formula-bearing name of PressureDependent.
        /// </summary>
        public static MixingRuleModel? FromName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return null; 

            if(NameLookup.ContainsKey(name)) 
                return NameLookup[name];
          
            return null;
        }

        public override string ToString() => Name;
    }
}
