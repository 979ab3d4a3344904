/*
 * Builds a table of hydrate formers from the native calculator's results and renders it as text.
 * Populate clears the rows and finds the first phase flagged as hydrate. It reads three
 * per-component vectors for that phase and adds a row for each user component with a positive cage
 * occupancy. ToString and ToStringVector then read those Items in the order they were added.
 */
namespace ThermoFAST.Flash;

using System.Collections.ObjectModel;
using ThermoFAST.Dll;



/// <summary>Flattened, display friendly view of hydrate properties.</summary>
public class HydratePropertiesTable
{
	readonly TFCalculator calculator;

	public ObservableCollection<HydratePropertiesRow> Items { get; } = new NativeObservableCollection<HydratePropertiesRow>();
	public int RowCount => this.Items.Count;
	public int ColumnCount { get; } = 4;
	public string[] ColumnNames { get; } = new string[] { "Hydrate Former", "Hydration Number",
															"Small Cage Occupancy", "Large Cage Occupancy" };

	/// <summary>
	/// Initializes a new instance of a <see cref="HydratePropertiesTable"/>.
	/// </summary>
	/// <param name="calculator"> The calculator instance requesting the object. </param>
	public HydratePropertiesTable(TFCalculator calculator)
	{
		this.calculator = calculator;
	}

	public void Populate()
	{
		this.Clear();
		var nComps = this.calculator.UserMixture.Count;
		var nPhases = Wrapper.GetPhaseCount();

		// Native phase indices run from 1 up to and including the phase count. Only the first
		// hydrate phase found is read, because the loop breaks after it.
		for(int phaseIndex = 1; phaseIndex < nPhases + 1; ++phaseIndex)
		{
			if(Wrapper.GetPhaseFlag((int)Wrapper.Flags.IsHydrate, phaseIndex))
			{
				double[] hydrationNumbers = Wrapper.GetPhaseVector((int)Wrapper.Parameters.HydrationNumber, nComps, phaseIndex, this.calculator.UserUnits);
				double[] smallCageOccupancies = Wrapper.GetPhaseVector((int)Wrapper.Parameters.SmallCageOccupancy, nComps, phaseIndex, this.calculator.UserUnits);
				double[] largeCageOccupancies = Wrapper.GetPhaseVector((int)Wrapper.Parameters.LargeCageOccupancy, nComps, phaseIndex, this.calculator.UserUnits);

				for(int i = 0; i < nComps; ++i)
				{
					var component = this.calculator.UserMixture!.Items[i];
					// DllIndex is one-based while the vectors are zero-based, so a component with
					// DllIndex 3 reads element 2.
					var dllIndex = component.DllIndex - 1;

					// Components with zero small and zero large cage occupancy are left out. The
					// table can therefore hold fewer rows than the mixture has components, or none
					// at all.
					if(smallCageOccupancies[dllIndex] > 0 || largeCageOccupancies[dllIndex] > 0)
					{
						this.Items.Add(new HydratePropertiesRow(component.Alias,
													 hydrationNumbers[dllIndex],
													 smallCageOccupancies[dllIndex],
													 largeCageOccupancies[dllIndex]));
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Clears the table contents.
	/// </summary>
	public void Clear()
	{
		this.Items.Clear();
	}

	public override string ToString()
	{
		string str = "Hydrate Former\tHydration Number\tSmall Cage Occupancy\tLarge Cage Occupancy";

		foreach(var row in this.Items)
		{
			str += "\n" + row.Component + "\t" + row.HydrationNumber.FormatDouble()
				 + "\t" + row.SmallCageOccupancy.FormatDouble() + "\t" + row.LargeCageOccupancy.FormatDouble();
		}

		return str;
	}

	public string[] ToStringVector()
	{
		string[] vector = new string[this.RowCount * this.ColumnCount];

		for(int i = 0; i < this.RowCount; ++i)
		{
			// Rows are stored in row-major order with four columns each, so row 2 starts at
			// element 8.
			int start = i * this.ColumnCount;
			var row = this.Items[i];

			vector[start] = row.Component;
			vector[start + 1] = row.HydrationNumber.FormatDouble("-");
			vector[start + 2] = row.SmallCageOccupancy.FormatDouble("-");
			vector[start + 3] = row.LargeCageOccupancy.FormatDouble("-");
		}
		return vector;
	}
}
