/*
 * Stores pairs of a BIP value and its error in two lists: the observable Items collection and the
 * plain ItemsAsync list. Each pair raises PropertyChanged when either value is set. Rows can be
 * added to either list directly. RefreshItemsAsync and RefreshItems copy the row references from
 * one list into the other, so after a refresh both lists hold the same BipError objects.
 */
namespace ThermoFAST.Tuning
{
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.ComponentModel;

    public class BipError : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public double Bip
        {
            get => _bip; set
            {
                _bip = value;
                OnPropertyChanged("Bip");
            }
        }
        public double Error
        {
            get => _error; set
            {
                _error = value;
                OnPropertyChanged("Error");
            }
        }
        public BipError(double bip, double error) { this.Bip = bip; Error = error; }

        /// <summary>
        /// The event is raised inside a callback passed to DllOperation.Notify, and the
        /// null-conditional call means nothing is invoked when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string name) => DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        private double _bip;
        private double _error;
    }

    public class BipErrorTable
    {
        /// <summary>
        /// Counts only Items; rows added with AddAsync are not included until RefreshItems moves
        /// them over.
        /// </summary>
        public int Count => Items.Count;
        public ObservableCollection<BipError> Items { get; } = new NativeObservableCollection<BipError>();
        public List<BipError> ItemsAsync { get; } = new();
        public BipErrorTable() { }

        public void Clear() => Items.Clear();
        public void ClearAsync() => ItemsAsync.Clear();
        public void Add(double bip, double error) => Items.Add(new BipError(bip, error));
        public void AddAsync(double bip, double error) => ItemsAsync.Add(new BipError(bip, error));
        /// <summary>
        /// Puts the same object references into ItemsAsync, not copies, so later edits to a
        /// BipError are visible from both lists.
        /// </summary>
        public void RefreshItemsAsync()
        {
            ItemsAsync.Clear();
            foreach (var item in Items)
                ItemsAsync.Add(item);
        }
        public void RefreshItems()
        {
            Items.Clear();
            foreach (var item in ItemsAsync)
                Items.Add(item);
        }
    }
}
