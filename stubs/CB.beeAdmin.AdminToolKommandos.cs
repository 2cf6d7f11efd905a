// Stand-in for the maker's admin-tool commands (CB.beeAdmin.AdminToolKommandos). Instead of
// downloading from the update server, ModuleAktualisieren copies each package's folder from the
// local updates folder (CM6_Helper.AktualisierungenSuchen) into the installation folder.
namespace CB.beeAdmin.AdminToolKommandos
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Input;

    using CM.GeneralClasses.Lang;

    using CRANEbee.Helpers;

    using Microsoft.Win32;

    /// <summary>
    /// Installs packages. The parameter is a list of the tool (<see cref="IAdminToolBase"/>) and
    /// the <see cref="List{T}"/> of package names.
    /// </summary>
    public class ModuleAktualisieren : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// True when no program that blocks the update still runs.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return !((IAdminToolBase)((List<object>)parameter)[0]).CheckForInterferringProcesses();
        }

        /// <summary>
        /// Copies each found package into the installation folder, leaving out files of the
        /// excluded type, and logs each package installed or not found.
        /// </summary>
        public void Execute(object parameter)
        {
            var tool = (IAdminToolBase)((List<object>)parameter)[0];
            var pakete = (List<string>)((List<object>)parameter)[1];
            tool.IsBusy = true;
            try
            {
                var installationsOrdner = (string)Registry.GetValue(CM6_Helper.BeeAdminRegistryPath, "Path", null);
                var ausschluss = tool.CraneBeeConfig?["cmOptionen"]?["Dateitypausschluss"]?.ToString() ?? string.Empty;
                var gefunden = CM6_Helper.AktualisierungenSuchen(null, pakete);
                foreach (var paket in pakete)
                {
                    if (!gefunden.TryGetValue(paket, out var paketOrdner))
                    {
                        tool.LogDaten.LogDatenHinzufuegen(paket + ": " + Sprachhandler.Text("nicht gefunden", "not found"));
                        continue;
                    }

                    foreach (var datei in Directory.GetFiles(paketOrdner, "*", SearchOption.AllDirectories))
                    {
                        if (ausschluss.Length > 0 && string.Equals(Path.GetExtension(datei).TrimStart('.'), ausschluss, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        var ziel = Path.Combine(installationsOrdner, datei.Substring(paketOrdner.Length).TrimStart(Path.DirectorySeparatorChar));
                        Directory.CreateDirectory(Path.GetDirectoryName(ziel));
                        File.Copy(datei, ziel, true);
                    }

                    tool.LogDaten.LogDatenHinzufuegen(paket + ": " + Sprachhandler.Text("installiert", "installed"));
                }
            }
            finally
            {
                tool.IsBusy = false;
            }
        }
    }
}
