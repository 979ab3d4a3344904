/*
 * Wraps the native library's built-in component sets, each identified by a component type and a
 * numeric id. The set name and member names are fetched lazily through Subroutine calls made under
 * DllOperation.Enter, then cached in volatile fields using a check, enter, recheck pattern. Every
 * constructed instance registers itself in two static tables, which FromId and FromName search.
 * Items exposes eight of the predefined instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ThermoFAST.Enum;

namespace ThermoFAST.Dll
{
    /// <summary>Represents a collection of chemical components in THERMOFAST.</summary>
    public class ComponentSet
    {
        /// <summary>
        /// Keyed by Id alone, not by component type. These two tables must stay declared above the
        /// static instances, because static fields initialize in text order and each constructor
        /// writes to them.
        /// </summary>
        private static readonly Dictionary<int, ComponentSet> IdLookup = new Dictionary<int, ComponentSet>();
        /// <summary>
        /// Holds every constructed instance, including ones whose id is already in IdLookup, so
        /// FromName can reach all of them.
        /// </summary>
        private static readonly List<ComponentSet> AllSets = new List<ComponentSet>();

        /// <summary>
        /// Volatile so that the unguarded first read in a getter sees a value published by another
        /// caller.
        /// </summary>
        private volatile string name;
        private volatile string[] componentNames;

        /// <summary>The name of the component set.</summary>
        public string Name
        {
            get
            {
                // Fast path that skips entering the DLL operation once the name is cached or was
                // given to the constructor.
                if (name != null)
                    return name;

                using var enter = DllOperation.Enter();
                // Checked again after entering, because another caller may have filled the cache
                // while this one waited.
                if (name == null)
                {
                    int componentTypeIntRef = (int)ComponentType;
                    int componentSetId = Id;
                    int status = 0;
                    // Fixed 64-byte buffer filled by the native call. AsciiByteArrayToString trims
                    // the trailing padding.
                    byte[] nameByteArray = new byte[64];
                    Subroutine.tf_get_builtin_compset_name_c(ref componentTypeIntRef, ref componentSetId, nameByteArray, ref status);
                    name = Utility.AsciiByteArrayToString(nameByteArray);
                }

                return name;
            }
        }

        /// <summary>The id of the set.</summary>
        public int Id { get; }

        /// <summary>The type of components in this set.</summary>
        public ComponentType ComponentType { get; }

        /// <summary>The list of names in the set.</summary>
        public string[] ComponentNames
        {
            get
            {
                if (componentNames != null)
                    return componentNames;
                using var enter = DllOperation.Enter();
                if (componentNames == null)
                {
                    // A failed load caches an empty array, so later reads do not retry the native
                    // calls.
                    componentNames = LoadComponents();
                }

                return componentNames;
            }
        }

        /// <summary>
        /// Ids are numbered within each component type, so the same id can appear under PureFluid
        /// and under Electrolyte.
        /// </summary>
        public static readonly ComponentSet AllPureComponents = new ComponentSet(ComponentType.PureFluid, 1);
        public static readonly ComponentSet LngStandard = new ComponentSet(ComponentType.PureFluid, 9);
        public static readonly ComponentSet LngExtended = new ComponentSet(ComponentType.PureFluid, 10);
        public static readonly ComponentSet GasHydrates = new ComponentSet(ComponentType.PureFluid, 6);
        public static readonly ComponentSet HydrogenRelated = new ComponentSet(ComponentType.PureFluid, 7);
        public static readonly ComponentSet PetroleumHeavyHydrocarbons = new ComponentSet(ComponentType.PureFluid, 11);
        public static readonly ComponentSet SulfurCompounds = new ComponentSet(ComponentType.PureFluid, 13);
        public static readonly ComponentSet Refrigerants = new ComponentSet(ComponentType.PureFluid, 14);
        public static readonly ComponentSet HydrateInhibitors = new ComponentSet(ComponentType.PureFluid, 8);
        public static readonly ComponentSet HydrateFormers = new ComponentSet(ComponentType.PureFluid, 5);
        public static readonly ComponentSet Electrolytes = new ComponentSet(ComponentType.Electrolyte, 1);
        public static readonly ComponentSet InhibitorSalts = new ComponentSet(ComponentType.Electrolyte, 2);
        /// <summary>
        /// Its preset name means Name never queries the library for it. It shares id 1 with
        /// AllPureComponents, so FromId(1) returns AllPureComponents.
        /// </summary>
        public static readonly ComponentSet BuiltinComponents = new ComponentSet(ComponentType.PureFluid, 1, "Built-in Components");

        /// <summary> All instances of the ComponentSet class.</summary>
        public static List<ComponentSet> Items { get; } = new List<ComponentSet>
        {
            AllPureComponents,
            LngStandard,
            LngExtended,
            GasHydrates,
            HydrogenRelated,
            PetroleumHeavyHydrocarbons,
            SulfurCompounds,
            Refrigerants,
        };

        private ComponentSet(ComponentType componentType, int componentSetId, string name = null)
        {
            Id = componentSetId;
            this.name = name;
            ComponentType = componentType;
            // The first instance registered with an id wins. Electrolytes (Electrolyte, 1) and
            // BuiltinComponents (PureFluid, 1) are never stored, because AllPureComponents already
            // holds id 1.
            if (!IdLookup.ContainsKey(Id)) IdLookup.Add(Id, this);
            AllSets.Add(this);
        }

        /// <summary>Determine if the set contains a component with the given name.</summary>
        public bool Contains(string compName)
        {
            // Reading ComponentNames here can trigger the lazy native load. The comparison is
            // exact and case-sensitive.
            return ComponentNames.Contains(compName);
        }

        /// <summary>
        /// Runs in three native steps: get the member count, then the member ids, then one name per
        /// id. Each step reuses the same type and set id refs.
        /// </summary>
        private string[] LoadComponents()
        {
            int componentTypeIntRef = (int)ComponentType;
            int componentSetId = Id;
            int memberCnt = 0;
            int status = 0;
            using (DllOperation.Enter())
                Subroutine.tf_get_builtin_compset_size_c(ref componentTypeIntRef, ref componentSetId, ref memberCnt, ref status);
            // A nonzero status from either of the first two steps returns an empty array rather
            // than partial data.
            if (status != 0) return Array.Empty<string>();

            int[] memberIds = new int[memberCnt];
            using (DllOperation.Enter())
                Subroutine.tf_get_builtin_compset_member_ids_c(ref componentTypeIntRef, ref componentSetId, ref memberCnt, memberIds, ref status);
            if (status != 0) return Array.Empty<string>();

            var names = new string[memberCnt];
            for (int j = 0; j < memberCnt; j++)
            {
                // Each name gets its own zeroed buffer, so text left over from a longer earlier
                // name cannot leak into a shorter one.
                byte[] nameByteArray = new byte[64];
                int memberId = memberIds[j];
                using (DllOperation.Enter())
                    Subroutine.tf_get_builtin_comp_name_c(ref componentTypeIntRef, ref memberId, nameByteArray, ref status);
                names[j] = Utility.AsciiByteArrayToString(nameByteArray);
            }

            return names;
        }

        /// <summary> Creates a new instance of ComponentSet from a set id.</summary>
        public static ComponentSet FromId(int id)
        {
            // Only looks up instances that were already registered. An unknown id returns null
            // instead of creating a new set.
            if (IdLookup.ContainsKey(id))
            {
                return IdLookup[id];
            }
            else
            {
                return null;
            }
        }

        /// <summary> Creates a new instance of the ComponentSet class from a set name.</summary>
        public static ComponentSet FromName(string name) => AllSets.FirstOrDefault(set => set.Name == name);

        /// <summary>
        ///     Represents this ComponentSet instance as a string. Returns the set's name.
        /// </summary>
        /// <returns> A representation of the ComponentSet instance for display in the view. </returns>
        public override string ToString() => Name;
    }
}
