/*
 * Stores binary interaction parameters for pairs of pure-fluid components, for one BIP type. A
 * pair is stored under an ordered key, but lookups accept either order. Add reuses an existing
 * reversed key, so calling Add does not create a second entry for the same pair. Get returns a new
 * default BinaryParameters when the pair is absent and does not store it. ToDto and TryApplyDto
 * turn the entries into serialization records and back, and components are resolved by name.
 */
using ThermoFAST.Dll;
using ThermoFAST.Physical;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Csv = ThermoFAST.Data.Csv;
using Enums = ThermoFAST.Enum;
using Message = ThermoFAST.Message;
using Mixture = ThermoFAST.Mixture;
using Output = ThermoFAST.Output;
using PureFluid = ThermoFAST.PureFluid;
using Serialization = ThermoFAST.Serialization;
using Unit = ThermoFAST.Physical.Unit;
using CubicBinaryLookup = ThermoFAST.Cubic.CubicBinaryLookup;
using Subroutine = ThermoFAST.Dll.Subroutine;
using System;

namespace ThermoFAST.Helmholtz
{
    public class BinaryLookup
    {
        public Enums.BipType BipType { get; }
        public Dictionary<(PureFluid.Component, PureFluid.Component), BinaryParameters> Items { get; }
            = new Dictionary<(PureFluid.Component, PureFluid.Component), BinaryParameters>();
        public BinaryLookup(Enums.BipType bipType)
        {
            BipType = bipType;
        }
        public void Add(PureFluid.Component comp1, PureFluid.Component comp2, BinaryParameters parameters)
        {
            (PureFluid.Component, PureFluid.Component) key = Items.ContainsKey((comp2, comp1)) ? (comp2, comp1) : (comp1, comp2);
            Items[key] = parameters;
        }
        public BinaryParameters Get(PureFluid.Component comp1, PureFluid.Component comp2)
        {
            // The given order is tried first, and the reversed order is tried only when the given
            // order is not found.
            if (Items.ContainsKey((comp1, comp2))) return Items[(comp1, comp2)];
            else if (Items.ContainsKey((comp2, comp1))) return Items[(comp2, comp1)];
            else return new BinaryParameters();
        }
        public void Clear()
        {
            Items.Clear();
        }
        internal List<Serialization.HelmholtzBinaryDto> ToDto()
        {
            return Items.Select(x => x.Value.ToDto(x.Key.Item1.Name, x.Key.Item2.Name)).ToList();
        }
        internal bool TryApplyDto(PureFluid.IComponentSet<PureFluid.Component> componentSet, List<Serialization.HelmholtzBinaryDto> dto)
        {
            // The table is cleared before checking, so a false return leaves only the entries
            // added before the failing record.
            Clear();
            if (dto == null) return false;
            foreach (Serialization.HelmholtzBinaryDto pairDto in dto)
            {
                if (pairDto == null) return false;
                PureFluid.Component component1 = componentSet.FromName(pairDto.Component1);
                PureFluid.Component component2 = componentSet.FromName(pairDto.Component2);
                if (component1 == null || component2 == null) return false;
                // Unlike Add, this writes the key in the order given by the record, without
                // checking for a reversed key.
                Items[(component1, component2)] = BinaryParameters.FromDto(pairDto);
            }
            return true;
        }
        public override string ToString()
        {
            // Only the entry count is shown, not the pairs or their parameters.
            return $"{Items.Count} item(s)";
        }
    }
}
