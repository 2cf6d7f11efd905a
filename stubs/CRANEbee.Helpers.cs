// Stand-in for the maker's helper library (CRANEbee.Helpers): the data folder %APPDATA%\beeFix
// with the log file, the configuration JSON and the borrowed-licence file, and a local updates
// folder in place of the update server.
namespace CRANEbee.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using Serilog;

    /// <summary>
    /// Paths, logger and update search.
    /// </summary>
    public static class CM6_Helper
    {
        /// <summary>
        /// Logs into beeFix.log in the data folder.
        /// </summary>
        public static ILogger Logger { get; } = new LoggerConfiguration().WriteTo.File(Path.Combine(DatenOrdner, "beeFix.log")).CreateLogger();

        /// <summary>
        /// The configuration JSON.
        /// </summary>
        public static string JsonCranebeeKonfig => Path.Combine(DatenOrdner, "konfiguration.json");

        /// <summary>
        /// The borrowed-licence file; it holds the licence's last day as yyyy-MM-dd.
        /// </summary>
        public static string PfadNutzungLeihlizenz => Path.Combine(DatenOrdner, "leihlizenz.txt");

        /// <summary>
        /// The key whose value "Path" names the installation folder that holds paths.config.
        /// </summary>
        public static string BeeAdminRegistryPath => @"HKEY_CURRENT_USER\Software\beeAdmin";

        /// <summary>
        /// Process names, without ".exe", of the programs that must not run during an update.
        /// </summary>
        public static string[] ProgramsToBeStoppedBeforeUpdate { get; } = { "CRANEbee", "beeAdmin" };

        private static string DatenOrdner => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "beeFix");

        /// <summary>
        /// Looks up the asked packages in the updates folder (<paramref name="quelle"/>, or
        /// Aktualisierungen in the data folder when it is null), which holds one folder per
        /// available package, named like the package.
        /// </summary>
        /// <returns>Each package found, with its folder.</returns>
        public static Dictionary<string, string> AktualisierungenSuchen(string quelle, IEnumerable<string> pakete)
        {
            var ordner = quelle ?? Path.Combine(DatenOrdner, "Aktualisierungen");
            var gefunden = new Dictionary<string, string>();
            foreach (var paket in pakete)
            {
                var paketOrdner = Path.Combine(ordner, paket);
                if (Directory.Exists(paketOrdner))
                {
                    gefunden[paket] = paketOrdner;
                }
            }

            return gefunden;
        }
    }
}
