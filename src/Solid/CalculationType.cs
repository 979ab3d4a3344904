/*
 * Defines a closed set of calculation kinds as static instances, each given a sequential Id in
 * declaration order and registered for FromId, which returns null for unknown ids. Items lists
 * them in that order.
 */
namespace ThermoFAST.Solid {
    using System.Collections.Generic;

    /// <Summary>
    /// Enumerator of the kinds of calculation that can be performed by the solid phase equilibrium calculator.
    /// </Summary>
    public class CalculationType
    {   
        public string Name  {get; set;}
        public int Id       {get; set;}
        private CalculationType( string _name){
            Name    = _name;
            // Ids come from the shared Count, so TGivenP gets 1 and SolubilityGivenPT gets 2;
            // inserting a new instance above them renumbers the later ones.
            Count++;
            Id      = Count;
            IdLookup.Add(Id, this);
        }

        public static CalculationType FromId(int id){
            if (IdLookup.ContainsKey(id)){
                return IdLookup[id];
            }
            return null;
        }

        public override string ToString()
        {
            return Name;
        }

        private static int Count = 0;
        private static readonly Dictionary<int, CalculationType> IdLookup = new Dictionary<int, CalculationType>();
        public static readonly CalculationType TGivenP              = new CalculationType( "Solid Transition Temperatures at given Pressure");
        public static readonly CalculationType SolubilityGivenPT    = new CalculationType( "Solubility at given Pressure and Temperature");

        public static List<CalculationType> Items { get; } = new List<CalculationType>()
        {
            TGivenP,
            SolubilityGivenPT
        };
    }
}
