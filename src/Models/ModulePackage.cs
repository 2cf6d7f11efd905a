/*
 * Holds one selectable package that reports every selection change to its owning LicenceModule so
 * the parent's tri-state value stays current.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace beeFix.Models
{
    public sealed class ModulePackage : INotifyPropertyChanged
    {
        private bool _isSelected;
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string ModuleDescription { get; set; }

        public string Name { get; set; }

        public LicenceModule Parent { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                // Parent must be assigned before IsSelected is set; the parent is notified before
                // this package raises its own change event.
                Parent.CheckScope();
                OnPropertyChanged(nameof(IsSelected));
            }
        }
    }
}
