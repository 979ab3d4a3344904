/*
 * Covariant read-only view of a named, indexed component set, so a set of a derived component type
 * can be used as IComponentSet<Component>.
 */
using System.Collections.Generic;

namespace ThermoFAST.PureFluid;

public interface IComponentSet<out T> where T : Component
{
    int TypeIndex { get; set; }
    string Name { get; set; }
    string DisplayName { get; }
    string TypeIndexSuffix { get; }
    IReadOnlyList<T> Items { get; }
    Component FromName(string name);
}
