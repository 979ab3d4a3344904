/*
 * Holds the tuning search algorithms as static instances, with Grid Search as the single entry in
 * Items. ToString returns the plain name.
 */
using System.Collections.Generic;

namespace ThermoFAST.Tuning
{
    public class TuningAlgorithm
    {
        public string Name { get; set; }
        public int Id { get; set; }

        private TuningAlgorithm(int id, string name)
        {
            this.Name = name;
            this.Id = id;
        }

        public static readonly TuningAlgorithm GridSearch = new TuningAlgorithm(0, "Grid Search");

        public static List<TuningAlgorithm> Items { get; } = new List<TuningAlgorithm>()
        {
            GridSearch
        };

        public override string ToString()
        {
            return this.Name;
        }
    }
}
