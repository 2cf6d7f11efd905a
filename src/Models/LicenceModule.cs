/*
 * Models a licence module whose tri-state selection is derived from its packages: setting the
 * module's IsSelected pushes a bool to every package in Scope, and each package change calls back
 * CheckScope so the module raises a change notification for its recomputed state.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace beeFix.Models
{
    public sealed class LicenceModule : INotifyPropertyChanged
    {
        public string                    ModulId   { get; set; }
        public string                    ModulName { get; set; }
        public List<ModulePackage>       Scope     { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        public void CheckScope()
        {
            // Raises only the notification; the value itself is recomputed from Scope on each
            // read.
            OnPropertyChanged(nameof(IsSelected));
        }
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public bool? IsSelected
        {
            // With an empty Scope the first check passes, so the result is true.
            get
            {
                // Check if all items are selected (true)
                if (Scope.All(package => package.IsSelected))
                    return true;

                // Check if all items are not selected (false)
                if (Scope.All(package => !package.IsSelected))
                    return false;

                // If some items are selected and some are not, return null
                return null;
            }
            set
            {
                foreach (var package in Scope)
                {
                    package.IsSelected = value == true;
                }
            }
        }

    }
}
