/*
 * Holds one hydrate former's hydration number and its small and large cage occupancies as a
 * bindable row. Each setter stores its value and then raises PropertyChanged with that property's
 * name through OnPropertyChanged, so every assignment notifies, including the four the constructor
 * makes.
 */
namespace ThermoFAST.Flash;

using System.ComponentModel;

/// <summary>Bindable row of the hydrate properties table.</summary>
public class HydratePropertiesRow : INotifyPropertyChanged
{
	string _component;
	double _hydrationNumber;
	double _largeCageOccupancy;
	double _smallCageOccupancy;


	public event PropertyChangedEventHandler? PropertyChanged;

	public string Component
	{
		get => this._component;
		set
		{
			this._component = value;
			OnPropertyChanged("Component");
		}
	}
	public double HydrationNumber
	{
		get => this._hydrationNumber;
		set
		{
			this._hydrationNumber = value;
			OnPropertyChanged("HydrationNumber");
		}
	}
	public double SmallCageOccupancy
	{
		get => this._smallCageOccupancy;
		set
		{
			this._smallCageOccupancy = value;
			OnPropertyChanged("SmallCageOccupancy");
		}
	}
	public double LargeCageOccupancy
	{
		get => this._largeCageOccupancy;
		set
		{
			this._largeCageOccupancy = value;
			OnPropertyChanged("LargeCageOccupancy");
		}
	}


	public HydratePropertiesRow(string component, double hydrationNumber, double smallCageOccupancy, double largeCageOccupancy)
	{
		Component = component;
		HydrationNumber = hydrationNumber;
		SmallCageOccupancy = smallCageOccupancy;
		LargeCageOccupancy = largeCageOccupancy;
	}

	/// <summary>
	/// The event is invoked inside a delegate passed to DllOperation.Notify rather than directly.
	/// The null-conditional call means nothing is raised while no handler is attached.
	/// </summary>
	protected void OnPropertyChanged(string name)
	{
		DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
	}
}
