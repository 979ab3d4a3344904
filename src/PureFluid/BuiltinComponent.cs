namespace ThermoFAST.PureFluid
{
    public partial class BuiltinComponent : Component
    {
        internal static System.Collections.Generic.IReadOnlyDictionary<string, BuiltinComponent> ByName { get;  }

        internal static System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IReadOnlyList<BuiltinComponent>> BySynonym { get;  }

        internal static System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IReadOnlyList<BuiltinComponent>> ByFormula { get;  }

        internal static System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IReadOnlyList<BuiltinComponent>> ByCasRegistryNumber { get;  }

        public int Id { get;  }

        public override string ComponentSetName { get {
            return "Built-in Components"; } }

        /// <summary>
        /// Matches by Name, so a renamed component stops counting as a hydrate former even if its
        /// Id is unchanged.
        /// </summary>
        public override bool IsHydrateFormer { get {
            return ThermoFAST.Dll.ComponentSet.HydrateFormers.Contains(Name); } }

        /// <summary>
        /// True for mixed-spin ids 15 and 44 as well as for the pure-spin forms, so checks for any
        /// hydrogen need not list each id.
        /// </summary>
        public override bool IsHydrogen { get  {
            return IsPureSpinHydrogen || IsMixedSpinHydrogen; } }

        public override bool IsMixedSpinHydrogen { get {
            return Id == 15 || Id == 44; } }

        public override bool IsOrthohydrogen { get {
            return Id == 45; } }

        public override bool IsParahydrogen { get {
            return Id == 46; } }

        public override bool IsWater { get  {
            return Id == 18; } }

        public override string ComponentType { get {
            return "Built-in"; } }

        public override string TypeIndexSuffix {
            get {
                return "[Built-in]";
            }
        }

        /// <summary>
        /// Id 44 counts as two native components, so mixture sizing built on this count gives it
        /// two slots; every other built-in component takes one.
        /// </summary>
        public override int DllComponentCount { get  {
            return Id == 44 ? 2 : 1; } }
    }
}
