using System;
using System.Collections.Generic;
using System.Linq;
using ThermoFAST.Dll;

namespace ThermoFAST.PureFluid
{
    public partial class BuiltinComponent : Component
    {
        /// <summary>
        /// Every built-in component, in the engine's order, built once from the engine catalogue (all pure components).
        /// </summary>
        public static IReadOnlyList<BuiltinComponent> Items { get; }

        /// <summary>The built-in component with exactly this name, or null.</summary>
        public static BuiltinComponent FromName(string name)
        {
            return name != null && ByName.TryGetValue(name, out var component) ? component : null;
        }

        /// <summary>
        /// Reads the catalogue: the names of the all-pure-components set, the id of each name, its formula, CAS number,
        /// synonyms, IUPAC name and SMILES, and its numeric properties. A failed id lookup leaves Id 0; a failed string
        /// lookup leaves it empty and a failed property lookup NaN.
        /// </summary>
        static BuiltinComponent()
        {
            var items = new List<BuiltinComponent>();
            using (DllOperation.Enter())
            {
                foreach (string name in Dll.ComponentSet.AllPureComponents.ComponentNames)
                {
                    int id = 0, stat = 0, compType = (int)Enum.ComponentType.PureFluid;
                    Subroutine.tf_get_builtin_comp_id_c(ref compType, Utility.StringToAsciiByteArray(name, Constant.TF_LEN_NAME), ref id, ref stat);
                    var component = new BuiltinComponent(name, stat == 0 ? id : 0);
                    if (component.Id != 0)
                    {
                        component.ChemicalFormula = CatalogueString(component.Id, 1);
                        component.CasRegistryNumber = CatalogueString(component.Id, 2);
                        component.Synonyms = CatalogueString(component.Id, 3)
                            .Split('|', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                        component.IupacName = CatalogueString(component.Id, 4);
                        component.SmilesFormula = CatalogueString(component.Id, 5);
                        component.SetProperties(property => CatalogueProperty(component.Id, property));
                    }
                    items.Add(component);
                }
            }

            Items = items;
            var byName = new Dictionary<string, BuiltinComponent>();
            foreach (var component in items)
                byName.TryAdd(component.Name, component);
            ByName = byName;
            BySynonym = Group(items, component => component.Synonyms);
            ByFormula = Group(items, component => new[] { component.ChemicalFormula });
            ByCasRegistryNumber = Group(items, component => new[] { component.CasRegistryNumber });
        }

        /// <summary>A catalogue entry built from the engine; the hydrate-former flag comes from the IsHydrateFormer override.</summary>
        private BuiltinComponent(string name, int id) : base(null, name, false)
        {
            Id = id;
        }

        /// <summary>One catalogue string (1 formula, 2 CAS RN, 3 synonyms separated by '|', 4 IUPAC name, 5 SMILES); empty on failure.</summary>
        private static string CatalogueString(int id, int index)
        {
            int compType = (int)Enum.ComponentType.PureFluid, stat = 0;
            var buffer = new byte[256];
            Subroutine.tf_get_builtin_comp_string_c(ref compType, ref id, ref index, buffer, ref stat);
            return stat == 0 ? Utility.AsciiByteArrayToString(buffer) : "";
        }

        /// <summary>One catalogue number, by its ComponentProperty index (molar mass in g/mol); NaN on failure.</summary>
        private static double CatalogueProperty(int id, ComponentProperty property)
        {
            int compType = (int)Enum.ComponentType.PureFluid, index = (int)property, stat = 0;
            double value = double.NaN;
            Subroutine.tf_get_builtin_comp_property_c(ref compType, ref id, ref index, ref value, ref stat);
            return stat == 0 ? value : double.NaN;
        }

        /// <summary>Groups the components under each non-blank key, ignoring case.</summary>
        private static IReadOnlyDictionary<string, IReadOnlyList<BuiltinComponent>> Group(
            IEnumerable<BuiltinComponent> items, Func<BuiltinComponent, IEnumerable<string>> keys)
        {
            return items
                .SelectMany(component => keys(component).Where(key => !string.IsNullOrWhiteSpace(key)).Select(key => (key, component)))
                .GroupBy(pair => pair.key, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(group => group.Key, group => (IReadOnlyList<BuiltinComponent>)group.Select(pair => pair.component).Distinct().ToList(),
                    StringComparer.OrdinalIgnoreCase);
        }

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
