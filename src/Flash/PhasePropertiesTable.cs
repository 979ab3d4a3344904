/*
 * Lays out the calculated properties as a grid: one row per property, and columns for Overall
 * followed by each phase. Populate reads phase names and type ids, creates the property rows and
 * fills them on a molar basis from the native wrapper. It keeps those values and the molar masses
 * as captured state. UpdateUnits rebuilds Items from that state in the user's units without
 * querying the wrapper again, so it can be rerun whenever units change. Clear drops the captured
 * state.
 */
namespace ThermoFAST.Flash;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ThermoFAST.Dll;
using ThermoFAST.Physical;


/// <summary>Flattened, display friendly view of the calculated phase properties.</summary>
public class PhasePropertiesTable
{
	readonly TFCalculator calculator;

	/// <summary>
	/// Phase names and type ids hold one zero-based entry per phase, and nPhases is their count.
	/// </summary>
	string[]? phaseNames;
	int[]? phaseTypeIds;
	int nPhases;
	/// <summary>
	/// These are the molar-basis rows and the molar masses taken from them. UpdateUnits converts
	/// from them on every call, so they must stay in the basis they were read in.
	/// </summary>
	List<PhasePropertyRow>? capturedRows;
	double[]? capturedMolarMasses;
	string? molarDensityName;
	string? massDensityName;

	public ObservableCollection<PhasePropertyRow> Items { get; } = new NativeObservableCollection<PhasePropertyRow>();

	public string[] ColumnNames
	{
		get
		{
			string[] names = new string[this.ColumnCount];

			names[0] = "Property";
			names[1] = "Overall";

			// Before Populate, or after Clear, nPhases is 0 and only the Property and Overall
			// names are returned. With 2 phases the result has 4 names.
			for(int i = 0; i < this.nPhases; ++i)
				names[i + 2] = this.phaseNames![i];

			return names;
		}
	}

	public int[] ColumnPhaseTypeIds
	{
		get
		{
			int[] typeIds = new int[this.ColumnCount];

			typeIds[0] = 0;
			typeIds[1] = 0;

			for(int i = 0; i < this.nPhases; ++i)
				typeIds[i + 2] = this.phaseTypeIds![i];
			return typeIds;
		}
	}

	public int RowCount => this.Items.Count;
	public int ColumnCount => 2 + this.nPhases;

	/// <summary>
	/// Initializes a new instance of a <see cref="PhasePropertiesTable"/>.
	/// </summary>
	/// <param name="calculator"> The calculator instance requesting the object. </param>
	public PhasePropertiesTable(TFCalculator calculator)
	{
		this.calculator = calculator;
	}

	public void Populate()
	{
		this.nPhases = Wrapper.GetPhaseCount();
		this.phaseNames = new string[this.nPhases];
		this.phaseTypeIds = new int[this.nPhases];

		for(int phaseIndex = 0; phaseIndex < this.nPhases; ++phaseIndex)
		{
			// Wrapper phase indices are one-based, so slot 0 of the arrays stores phase 1.
			int dllPhaseIndex = phaseIndex + 1;

			this.phaseNames[phaseIndex] = Wrapper.GetPhaseString(Id.PhaseName, dllPhaseIndex);
			this.phaseTypeIds[phaseIndex] = Wrapper.GetPhaseParameter(1, dllPhaseIndex);
		}

		this.capturedRows = this.CreatePropertyRows(this.nPhases, UnitBasis.Molar);
		foreach(var row in this.capturedRows)
		{
			// Index 0 is passed to the wrapper unchanged and fills the Overall column. Indices 1
			// to nPhases fill the phase columns, giving nPhases + 1 values per row.
			for(int phaseIndex = 0; phaseIndex < this.nPhases + 1; ++phaseIndex)
			{
				row.Values[phaseIndex] = Wrapper.GetPhaseProperty(row.PropertyIndex,
																  phaseIndex,
																  UnitBasis.Molar.Id);
			}
		}

		// Single requires exactly one row with property index 3, such as the grams-per-mole row
		// added by CreatePropertyRows. Its values become the per-column molar masses used by every
		// conversion in UpdateUnits.
		this.capturedMolarMasses = this.capturedRows.Single(row => row.PropertyIndex == 3).Values;
		// These two attribute names are the labels UpdateUnits gives the density row when it
		// switches between molar and mass density.
		this.molarDensityName = Wrapper.GetPhaseAttributeName(1, 4);
		this.massDensityName = Wrapper.GetPhaseAttributeName(1, 5);
		this.UpdateUnits(this.calculator.UserUnits);
	}

	/// <summary>Rebuilds the extensive phase properties in a new display basis.</summary>
	/// <param name="units">The active user unit preferences.</param>
	public void UpdateUnits(UnitSet units)
	{
		// Before Populate, or after Clear, nothing has been captured, so the existing Items are
		// left as they are.
		if(this.capturedRows is null)
			return;

		this.Items.Clear();
		foreach(var sourceRow in this.capturedRows)
		{
			// DisplayUnit maps each captured unit to the user's preference. For example, a density
			// captured in moles per cubic metre becomes the user's density unit, which may be mass
			// based.
			var unit = DisplayUnit(sourceRow.Unit, units);
			var propertyIndex = sourceRow.PropertyIndex;
			var propertyName = sourceRow.PropertyName;

			// Only one density row is ever created. It is relabelled as the molar or mass density
			// property to match the display unit, whatever basis it was captured in.
			if(propertyIndex is (int)PhaseProperty.PhaseMolarDensity or (int)PhaseProperty.PhaseMassDensity)
			{
				// Any display unit that is not a molar density unit is treated as mass density.
				var molar = unit.Type == UnitType.MolarDensity;
				propertyIndex = molar ? (int)PhaseProperty.PhaseMolarDensity : (int)PhaseProperty.PhaseMassDensity;
				propertyName = molar ? this.molarDensityName! : this.massDensityName!;
			}

			// A new row is built rather than converting in place, so the captured molar values
			// survive for the next call.
			var row = new PhasePropertyRow(this.calculator, propertyIndex, propertyName, unit, this.nPhases);

			// The bound is inclusive so that the Overall column and every phase are covered. Each
			// conversion is given that column's own captured molar mass.
			for(int valueIndex = 0; valueIndex <= this.nPhases; ++valueIndex)
				row.Values[valueIndex] = Unit.ConvertIntensiveUnit(sourceRow.Values[valueIndex],
															   this.capturedMolarMasses![valueIndex],
															   sourceRow.Unit,
															   unit);

			this.Items.Add(row);
		}
	}

	/// <summary>
	/// Both density kinds map to the user's density unit, molar energy to the enthalpy unit and
	/// molar heat capacity to the heat capacity unit. Molar volume becomes cubic metres made
	/// intensive in the user's basis. Any other type uses UnitForType, and keeps the captured unit
	/// when that returns null.
	/// </summary>
	internal static Unit DisplayUnit(Unit source, UnitSet units)
	{
		if(source.Type is UnitType.MolarDensity or UnitType.MassDensity)
			return units.DensityUnit;

		if(source.Type == UnitType.MolarEnergy)
			return units.EnthalpyUnit;

		if(source.Type == UnitType.MolarHeatCapacity)
			return units.HeatCapacityUnit;

		if(source.Type == UnitType.MolarVolume)
			return Unit.ToIntensive(Unit.CubicMetres, units.Basis);

		return units.UnitForType(source.Type) ?? source;
	}

	/// <summary>
	/// Enumerates the phase properties requested for the current user interface.
	/// </summary>
	/// <param name="nPhases">The number of phases in the solved equilibrium, excluding the overall phase.</param>
	/// <param name="basis">The basis for the extensive phase properties.</param>
	public List<PhasePropertyRow> CreatePropertyRows(int nPhases, UnitBasis? basis = null)
	{
		// Row order here is the display order. The units given are the ones the captured values
		// are labelled with, and UpdateUnits later converts from them.
		List<PhasePropertyRow> rows = new List<PhasePropertyRow>();

		rows.Add(new PhasePropertyRow(this.calculator, (int)PhaseProperty.Pressure, Unit.Megapascals, nPhases, basis));
		rows.Add(new PhasePropertyRow(this.calculator, (int)PhaseProperty.Temperature, Unit.Kelvin, nPhases, basis));

		// The density row's property is chosen from the user's density unit type at the time the
		// rows are created. A later change of density basis is handled by UpdateUnits, not here.
		if(this.calculator.UserUnits.DensityUnit.Type == UnitType.MolarDensity)
			rows.Add(new PhasePropertyRow(this.calculator, (int)PhaseProperty.PhaseMolarDensity, Unit.MolesPerCubicMetre, nPhases, basis));
		else
			rows.Add(new PhasePropertyRow(this.calculator, (int)PhaseProperty.PhaseMassDensity, Unit.KilogramsPerCubicMetre, nPhases, basis));

		rows.Add(new PhasePropertyRow(this.calculator, 3, Unit.GramsPerMole, nPhases, basis));
		rows.Add(new PhasePropertyRow(this.calculator, (int)PhaseProperty.Entropy, Unit.JoulesPerKelvin, nPhases, basis));
		rows.Add(new PhasePropertyRow(this.calculator, (int)PhaseProperty.Enthalpy, Unit.Joules, nPhases, basis));
		rows.Add(new PhasePropertyRow(this.calculator, (int)PhaseProperty.InternalEnergy, Unit.Joules, nPhases, basis));
		rows.Add(new PhasePropertyRow(this.calculator, 12, Unit.Joules, nPhases, basis));
		rows.Add(new PhasePropertyRow(this.calculator, 13, Unit.Joules, nPhases, basis));

		rows.Add(new PhasePropertyRow(this.calculator, 15, Unit.JoulesPerKelvin, nPhases, basis));
		rows.Add(new PhasePropertyRow(this.calculator, 16, Unit.JoulesPerKelvin, nPhases, basis));
		rows.Add(new PhasePropertyRow(this.calculator, 14, Unit.DimensionlessOne, nPhases, basis));
		rows.Add(new PhasePropertyRow(this.calculator, 17, Unit.MetresPerSecond, nPhases, basis));
		rows.Add(new PhasePropertyRow(this.calculator, 18, Unit.KelvinPerMegapascal, nPhases, basis));
		rows.Add(new PhasePropertyRow(this.calculator, 19, Unit.CubicMetres, nPhases, basis));
		rows.Add(new PhasePropertyRow(this.calculator, 20, Unit.DimensionlessOne, nPhases, basis));
		rows.Add(new PhasePropertyRow(this.calculator, 24, Unit.ReciprocalMegapascals, nPhases, basis));
		rows.Add(new PhasePropertyRow(this.calculator, 25, Unit.DimensionlessOne, nPhases, basis));

		rows.Add(new PhasePropertyRow(this.calculator, 26, Unit.Kilojoules, nPhases, basis));
		rows.Add(new PhasePropertyRow(this.calculator, 27, Unit.Kilojoules, nPhases, basis));

		rows.Add(new PhasePropertyRow(this.calculator, 28, Unit.MegajoulesPerCubicMetre, nPhases, basis));
		rows.Add(new PhasePropertyRow(this.calculator, 29, Unit.PascalSeconds, nPhases, basis));
		rows.Add(new PhasePropertyRow(this.calculator, 30, Unit.WattsPerMetrePerKelvin, nPhases, basis));

		rows.Add(new PhasePropertyRow(this.calculator, 40, Unit.DimensionlessOne, nPhases, basis));
		rows.Add(new PhasePropertyRow(this.calculator, 41, Unit.DimensionlessOne, nPhases, basis));

		rows.Add(new PhasePropertyRow(this.calculator, 34, Unit.Megapascals, nPhases, basis));
		rows.Add(new PhasePropertyRow(this.calculator, 35, Unit.DimensionlessOne, nPhases, basis));
		rows.Add(new PhasePropertyRow(this.calculator, 36, Unit.DimensionlessOne, nPhases, basis));

		if(this.calculator.UserMixture.Count == 2)
		{
			rows.Add(new PhasePropertyRow(this.calculator, 33, Unit.DimensionlessOne, nPhases, basis));
		}

		// Three further rows are appended only when the mixture contains hydrogen, so the row
		// count varies with the mixture.
		if(this.calculator.UserMixture.ContainsHydrogen)
		{
			rows.Add(new PhasePropertyRow(this.calculator, 37, Unit.DimensionlessOne, nPhases, basis));
			rows.Add(new PhasePropertyRow(this.calculator, 38, Unit.DimensionlessOne, nPhases, basis));
			rows.Add(new PhasePropertyRow(this.calculator, 39, Unit.DimensionlessOne, nPhases, basis));
		}
		return rows;
	}

	/// <summary>
	/// Clears the table contents.
	/// </summary>
	public void Clear()
	{
		// Nulling the captured state makes UpdateUnits return early until the next Populate. With
		// nPhases at 0, both column properties return just the two leading columns.
		this.capturedRows = null;
		this.capturedMolarMasses = null;
		this.phaseNames = new string[0];
		this.phaseTypeIds = new int[0];
		this.nPhases = 0;
		this.Items.Clear();
	}


	/// <summary>
	/// Returns a string containing all of the data in the table, tab separated.
	/// The first row contains the column names.
	/// </summary>
	/// <returns> The requested string. </returns>
	public override string ToString()
	{
		string str = string.Join("\t", this.ColumnNames);

		foreach(var row in this.Items)
		{
			str += "\n" + row.NameWithUnit;
			for(int i = 0; i < row.Values.Length; ++i)
				str += "\t" + row.Values[i].FormatDouble();
		}
		return str;
	}

	/// <summary>
	/// Converts the data in the table into a string array in row major order.
	/// The first string of each row is the property name with its unit.
	/// </summary>
	/// <returns>A string array representation of the table.</returns>
	public string[] ToStringVector()
	{
		// Each row takes ColumnCount slots: the name with its unit, then the values from Overall
		// onward. With 2 phases, row 1 starts at element 4 and its values fill elements 5 to 7.
		string[] vector = new string[this.RowCount * this.ColumnCount];

		for(int i = 0; i < this.RowCount; ++i)
		{
			int start = i * this.ColumnCount;
			var row = this.Items[i];

			vector[start] = row.NameWithUnit;
			for(int j = 0; j < row.Values.Length; ++j)
				vector[start + j + 1] = row.Values[j].FormatDouble("-");
		}

		return vector;
	}



}
