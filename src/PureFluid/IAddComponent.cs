/*
 * Contravariant add-only interface, so an adder of Component can stand in for an adder of any
 * derived component.
 */
namespace ThermoFAST.PureFluid;

public interface IAddComponent<in T> where T : Component
{
    void Add(T item);
}
