/*
 * This window is a WPF admin tool that reads the product licence, builds a tree of the update
 * packages each licensed module may receive, and passes the packages the user ticked to an update
 * command. If the licence cannot be opened, it offers to write a fresh licence file from an
 * embedded resource. The constructor loads the JSON configuration and the language, fills the
 * localized package descriptions, and then calls StartApp. StartApp finds paths.config through the
 * registry, reads the licence directory from it, starts ReadLicence on a background task and sets
 * up the dwg exclusion. ReadLicence opens the licence, then GetModuleList and CleanModuleList fill
 * ModulesInLicence, which the bindings, the selection helpers and the update click all share.
 */
namespace beeFix
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using beeFix.Models;

    using CB.beeAdmin;
    using CB.beeAdmin.AdminToolKommandos;

    using CM.GeneralClasses;
    using CM.GeneralClasses.Lang;

    using CRANEbee.Helpers;

    using global::GeneralClasses.Helpers;

    using LicProtLib;

    using Microsoft.Win32;

    using Newtonsoft.Json.Linq;

    using Serilog;

    /// <summary>
    /// Interaktionslogik für PackageUpdaterMainWindow.xaml
    /// </summary>
    public partial class PackageUpdaterMainWindow : Window, IAdminToolBase, INotifyPropertyChanged
    {
        /// <summary>
        /// File name of the licence inside _licencePath; fixLicence_onClick deletes and rewrites
        /// exactly this file.
        /// </summary>
        private const string LicFileName = "CbNet.lic";

        /// <summary>
        /// The description fields below are read from the language resources only after
        /// setzeSprache has run in the constructor, so they come out in the configured language;
        /// GetModuleList copies them into the ModuleDescription of each package it creates.
        /// </summary>
        private readonly string _cadDrawingDescription;

        private readonly string _craneConstructionDescription;

        private readonly string _craneDatabaseDescription;

        private readonly string _drawingName;

        private readonly string _mainProgrameDescription;

        private readonly string _obbDescription;

        /// <summary>
        /// Reused for the amrhl package of every numeric module and for both the rhl-main and
        /// rhlam-main library entries.
        /// </summary>
        private readonly string _rhlamDescription;

        /// <summary>
        /// Module keys are lower-cased before they are compared with this list, so "Master" or
        /// "UPDATE" are left out of the tree as well.
        /// </summary>
        private readonly string[] _modulesNotToAddToTree = { "master", "tandem", "update" };

        private bool _fixLicenceButtonEnabled = true;

        private bool _isBusy;

        /// <summary>
        /// Written by OpenLicence: it stays true unless the borrowed licence was the one opened.
        /// ReadLicence uses it to choose between quietly showing the repair panel (network) and
        /// closing the application (borrowed).
        /// </summary>
        private bool _isLastCheckedLicenceNetwork = true;

        private bool _keepDwgs;

        /// <summary>
        /// Directory taken from "lizenzpfad" in paths.config; StartApp stops the application when
        /// it is empty, and fixLicence_onClick creates it when it is missing.
        /// </summary>
        private string _licencePath;

        /// <summary>
        /// Visibility.Visible is the enum's default value, so the update panel starts visible and
        /// LicFixPanelVisibility starts Hidden until ReadLicence sets the field.
        /// </summary>
        private Visibility _updatePanelVisibility;

        public PackageUpdaterMainWindow()
        {
            // Assigned before anything else so that all later Log calls in this window use the
            // shared logger.
            Log.Logger = CM6_Helper.Logger;
            this.InitializeComponent();
            // Bindings in the XAML resolve against this window's own properties, which is why the
            // setters raise PropertyChanged.
            this.DataContext = this;

            // Read Configuration file
            if (File.Exists(CM6_Helper.JsonCranebeeKonfig))
            {
                var json = File.ReadAllText(CM6_Helper.JsonCranebeeKonfig);
                // A file that exists but holds only whitespace leaves CraneBeeConfig null, so it
                // is treated like a missing file; malformed JSON makes JObject.Parse throw out of
                // the constructor.
                if (!string.IsNullOrWhiteSpace(json))
                {
                    this.CraneBeeConfig = JObject.Parse(json);
                }
            }
            else
            {
                this.CraneBeeConfig = null;
            }

            // Each ?. step yields null when "cmOptionen" or "Sprache" is absent, and the ?? then
            // falls back to the standard language instead of failing.
            var lang = this.CraneBeeConfig?["cmOptionen"]?["Sprache"]?.ToObject<CM.GeneralClasses.Funktionen.SprachNamen>()
                       ?? CM.GeneralClasses.Funktionen.HoleStandardSprache();

            // The handler, the current language and setzeSprache must be set before the resource
            // strings below are read, or the descriptions would be taken in the previous language.
            CM.GeneralClasses.Funktionen.sprachHandler = new Sprachhandler(lang);
            CM.GeneralClasses.Funktionen.sprache = CM.GeneralClasses.Funktionen.sprachHandler.aktuelleSprache;
            CM.GeneralClasses.Funktionen.setzeSprache(lang);

            // Hier wird auf die Ressourcendatei zugegriffen um bestimmte Bezeichnungen, die sprachlich geändert wurden einzusetzen ..
            this._cadDrawingDescription = spAllgemein.zeichnungCAD;
            this._craneConstructionDescription = spAllgemein.zeichnungenKonfigBild;
            this._craneDatabaseDescription = spAllgemein.kranDb;
            this._drawingName = spAllgemein.zeichnungenOBJ;
            this._mainProgrameDescription = spCraneBee.datenHaupt;
            this._obbDescription = spAllgemein.obbDateien;
            this._rhlamDescription = spBauteile.anschlagMittel;
            // Runs last because the background ReadLicence started from StartApp builds packages
            // from the description fields assigned just above.
            this.StartApp();
        }

        /// <summary>
        /// One instance serves the whole window; update_onClick hands it a list holding this window
        /// and the selected package names.
        /// </summary>
        private ICommand ModuleAktualisieren { get; } = new ModuleAktualisieren();

        public LogDaten LogDaten { get; set; } = new LogDaten(null);

        /// <summary>
        /// Null until GetModuleList has run on the background task; only the GlobalMarker getter
        /// checks for that.
        /// </summary>
        public ExternObservableCollection<LicenceModule> ModulesInLicence { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [keep DWGs].
        /// </summary>
        /// <value><c>true</c> if [keep DWGs]; otherwise, <c>false</c>.</value>
        public bool keepDwgs
        {
            get => this._keepDwgs;
            set
            {
                this._keepDwgs = value;
                // Writes straight into the JSON config. This requires CraneBeeConfig and its
                // "cmOptionen" object to exist, which is why StartApp builds a minimal config, or
                // adds an empty "cmOptionen", before it sets this property.
                this.CraneBeeConfig["cmOptionen"]["Dateitypausschluss"] = this._keepDwgs ? "dwg" : string.Empty;
                this.NotifyPropertyChanged("keepDwgs");
            }
        }

        public Visibility UpdatePanelVisibility
        {
            get => this._updatePanelVisibility;

            set
            {
                this._updatePanelVisibility = value;
                // LicFixPanelVisibility is derived from this property, so its change is announced
                // here too, or the licence repair panel would not follow.
                this.NotifyPropertyChanged("UpdatePanelVisibility");
                this.NotifyPropertyChanged("LicFixPanelVisibility");
            }
        }

        /// <summary>
        /// The two panels are shown alternately: the repair panel is Visible whenever the update
        /// panel is Hidden or Collapsed.
        /// </summary>
        public Visibility LicFixPanelVisibility => this.UpdatePanelVisibility == Visibility.Visible ? Visibility.Hidden : Visibility.Visible;

        /// <summary>
        /// Three-state value for a "select all" box: true when every module is selected, false when
        /// none is or the list is not built yet, and null for a mix. For example, modules with
        /// IsSelected true, false, true give null.
        /// </summary>
        public bool? GlobalMarker
        {
            get
            {
                if (this.ModulesInLicence == null)
                {
                    return false;
                }

                if (this.ModulesInLicence.All(module => module.IsSelected == true))
                {
                    return true;
                }

                return this.ModulesInLicence.All(module => module.IsSelected == false) ? (bool?)false : null;
            }

            set
            {
                // Works on packages, while the getter reads the modules' own IsSelected; setting
                // this property raises no PropertyChanged for GlobalMarker.
                foreach (var module in this.ModulesInLicence)
                {
                    foreach (var package in module.Scope)
                    {
                        package.IsSelected = value == true || (value != false && package.IsSelected);
                    }
                }
            }
        }

        /// <summary>
        /// Has no change notification of its own; ReadLicence raises "ControllsEnabled" explicitly
        /// after setting it.
        /// </summary>
        public bool ControllsEnabled { get; set; }

        /// <summary>
        /// Enables or disables the buttons that repair the licence file
        /// </summary>
        public bool FixLicenceButtonEnabled
        {
            get => this._fixLicenceButtonEnabled;
            set
            {
                this._fixLicenceButtonEnabled = value;
                this.NotifyPropertyChanged("FixLicenceButtonEnabled");
            }
        }

        /// <summary>
        /// Determines if another operation is in progress. To present buttons from beeing used, while a 
        /// long running operation is ongoing
        /// </summary>
        public bool IsBusy
        {
            get => this._isBusy;

            set
            {
                this._isBusy = value;
                this.NotifyPropertyChanged("IsBusy");
            }
        }

        public bool DiskInstall { get; }

        public JObject CraneBeeConfig { get; set; }

        public bool SilentMode { get; set; }

        public bool Restart { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling member's name when none is passed; every call in
        /// this window passes an explicit name.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Start appliaction. Checks things like if the AdminTool was started in a proper way
        /// and if the licence file is located at the right place
        /// </summary>
        private void StartApp()
        {
            // Gives the full path of paths.config, or null when the registry value or the file is
            // missing.
            var filePath = CheckForCranebeeInstallation();

            // Get Licence Path From CRANEbee Config file
            if (string.IsNullOrEmpty(filePath))
            {
                Log.Warning("Es konnte keine Konfigurationsdatei für CRANEbee gefunden werden");
                MessageBox.Show(
                    spAllgemein.cmKonfigFehlt + Environment.NewLine + spAllgemein.cmKonfigFehlt2,
                    spAllgemein.cmKonfigFehltKurz,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                // Shutdown is followed by return, so none of the licence or config setup below
                // runs for a missing installation.
                Application.Current.Shutdown();
                return;
            }

            // paths.config is parsed on its own and is separate from CraneBeeConfig; a missing
            // "lizenzpfad" key gives null and is caught by the check below.
            this._licencePath = JObject.Parse(File.ReadAllText(filePath))["lizenzpfad"]?.ToString();

            if (string.IsNullOrWhiteSpace(this._licencePath))
            {
                // License Path Missing - Program Cannot start
                this.LogDaten.LogDatenHinzufuegen(spCraneBee.lizenzdateiKeine);
                Log.Warning("Kein Lizenzpfad gefunden");
                Log.Warning("... Programmstopp wegen fehlender Lizenz");

                MessageBox.Show(
                    spCraneBee.adminNoLicPath + Environment.NewLine + spCraneBee.adminAppWillStop,
                    "No licence path!",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                Application.Current.Shutdown();
                return;
            }

            // ReadLicence runs on the thread pool, so the configuration setup below runs at the
            // same time as the licence is being opened and the module list is being built.
            Task.Run(this.ReadLicence);

            // CRANEbee configuration cannot be found. Protect modified files by excluding dwg files from the update
            if (this.CraneBeeConfig == null)
            {
                Log.Information("Keine CRANEbee Konfiguration gefunden, was zu unerwartetem Verhalten führen kann! Schutz von veränderten Daten wurde aktiviert");
                MessageBox.Show(
                    spAllgemein.cmKonfigFehlt + Environment.NewLine + spAllgemein.cmKonfigFehlt3 + Environment.NewLine + spAllgemein.cmKonfigProtection,
                    spAllgemein.cmKonfigFehltKurz,
                    MessageBoxButton.OK,
                    MessageBoxImage.Information);

                // The minimal config is built with the value CMOptionen holds after updateKeepDwgs
                // is set, and keepDwgs = true then overwrites that entry with "dwg".
                CMOptionen.Instanz.updateKeepDwgs = true;
                this.CraneBeeConfig = new JObject(new JProperty("cmOptionen", new JObject(new JProperty("Dateitypausschluss", CMOptionen.Instanz.Dateitypausschluss))));

                this.keepDwgs = true;
            }
            else
            {
                // The keepDwgs setter indexes straight into "cmOptionen", so a config without that
                // object gets an empty one first.
                if (this.CraneBeeConfig["cmOptionen"] == null)
                {
                    this.CraneBeeConfig["cmOptionen"] = new JObject();
                }

                // Only the exact value "dwg", in any letter case, turns the exclusion on: "DWG"
                // gives true, "dwg;pdf" gives false. A missing key gives false, and the setter
                // then writes an empty string back into the config.
                this.keepDwgs = this.CraneBeeConfig?["cmOptionen"]?["Dateitypausschluss"]?.ToString().ToLower() == "dwg";
            }
        }

        /// <summary>
        /// Read licence and updates the gui with the information gained from licence
        /// </summary>
        private void ReadLicence()
        {
            // Stays true for the whole read so that the buttons bound to IsBusy stay blocked until
            // the tree is ready or the read has failed.
            this.IsBusy = true;
            this.LogDaten.LogDatenHinzufuegen($"{spCraneBee.lizenzOeffnen} ...");
            Log.Information("Öffne Lizenz ...");
            if (!this.OpenLicence().Status)
            {
                // Hiding the update panel makes the licence repair panel visible through
                // LicFixPanelVisibility.
                this.UpdatePanelVisibility = Visibility.Hidden;
                this.IsBusy = false;

                // A failed network licence returns here and leaves the repair buttons to the user;
                // only a failed borrowed licence reaches the message and closes the application.
                if (this._isLastCheckedLicenceNetwork)
                {
                    return;
                }

                MessageBox.Show(
                    spCraneBee.adminDamagedBorrowedLicence + "." + Environment.NewLine + spCraneBee.adminAppWillBeClosed,
                    spCraneBee.adminProblemLoadingLicence ?? "",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                // ReadLicence runs on a thread-pool task; Shutdown must run on the UI thread.
                Application.Current.Dispatcher.Invoke(() => Application.Current.Shutdown());
                return;
            }


            // GetModuleList must come first: CleanModuleList filters the ModulesInLicence
            // collection that it creates.
            this.GetModuleList();
            this.CleanModuleList();
            // ModulesInLicence was replaced without a notification, so the tree binding is
            // refreshed only here, after unavailable packages have been removed.
            this.NotifyPropertyChanged("ModulesInLicence");

            this.ControllsEnabled = true;
            this.NotifyPropertyChanged("ControllsEnabled");

            this.UpdatePanelVisibility = Visibility.Visible;
            this.IsBusy = false;
            // Re-enables the repair button that fixLicence_onClick switches off; only this success
            // path sets it back to true.
            this.FixLicenceButtonEnabled = true;
        }

        /// <summary>
        /// Remove all modules from local ModuleListe that are not present on the server.
        /// This dobles the loose of information about built level, but it makes it easier to see
        /// wich modules can be updated.
        /// </summary>
        private void CleanModuleList()
        {
            Log.Information("Modulliste bereinigen und prüfen ...");
            this.LogDaten.LogDatenHinzufuegenOhneZeilenUmbruch($"{spCraneBee.modulListeBereinigenPfruefen}");
            // PrintDots adds a dot every second while the server lookup below blocks; cancelling
            // the source ends the loop.
            var cts = new CancellationTokenSource();
            Task.Run(() => this.PrintDots(cts), cts.Token);

            // Flattens the package names of all modules into one list, e.g. "basic.cranebee" and
            // "CraneConPic.cranebee" for the basic module.
            var alleModules = this.ModulesInLicence.SelectMany(module=>module.Scope).Select(package => package.Name).ToList();
            // The keys of the returned dictionary are treated as the package names the server has
            // available.
            var verfuegbareModule = CM6_Helper.AktualisierungenSuchen(null, alleModules);

            foreach (var module in this.ModulesInLicence)
            {
                // Only packages are removed; a module whose packages are all unavailable stays in
                // the tree with an empty Scope.
                module.Scope.RemoveAll(package => !verfuegbareModule.Keys.Contains(package.Name));
            }

            cts.Cancel();
            // Appending an empty entry ends the line of dots that began with the progress message.
            this.LogDaten.LogDatenHinzufuegen("");
        }

        /// <summary>
        /// Read moudle list from licence and recreate name and packages to work with at bee fix
        /// </summary>
        private void GetModuleList()
        {
            Log.Information("Lese Modulliste ...");
            this.LogDaten.LogDatenHinzufuegenOhneZeilenUmbruch($"{spCraneBee.modulListeLesen}");
            var cts = new CancellationTokenSource();
            Task.Run(() => this.PrintDots(cts), cts.Token);

            // Modules are read with an empty argument to HoleLizenz, and entries whose key is in
            // _modulesNotToAddToTree are dropped before any LicenceModule is built.
            var beeFixModulsInLicence = FeatureManager.Instanz
                .HoleModulBeschreibungen(FeatureManager.Instanz.HoleLizenz(""), true)
                .Where(module => !this._modulesNotToAddToTree.Contains(module.Key.ToLower()))
                .Select(module =>
                    {
                        var lizenzModule = new LicenceModule { ModulName = module.Value.ModulName, ModulId = module.Value.ModulID, };

                        // The pattern is not anchored, so any run of four or more digits anywhere
                        // in the id counts: "12345" and "x1234y" match, "basic" and "design" do
                        // not.
                        if (new Regex(@"\d{4,6}").Match(module.Value.ModulID).Success)
                        {
                            // Only the exact tag "graphics:yes" adds the cad package; every other
                            // numeric module gets the three packages amrhl, crane and drawing.
                            if (module.Value.TagWert != "graphics:yes")
                            {
                                lizenzModule.Scope = new List<ModulePackage>
                                                         {
                                                             new ModulePackage
                                                                 {
                                                                     ModuleDescription = this._rhlamDescription,
                                                                     Name = $"{module.Value.ModulID}.{ModuleType.amrhl}"
                                                                 },
                                                             new ModulePackage
                                                                 {
                                                                     ModuleDescription = this._craneDatabaseDescription,
                                                                     Name = $"{module.Value.ModulID}.{ModuleType.crane}"
                                                                 },
                                                             new ModulePackage
                                                                 {
                                                                     ModuleDescription = this._drawingName,
                                                                     Name = $"{module.Value.ModulID}.{ModuleType.drawing}"
                                                                 }
                                                         };

                            }
                            else
                            {
                                lizenzModule.Scope = new List<ModulePackage>
                                                         {
                                                             new ModulePackage
                                                                 {
                                                                     ModuleDescription = this._rhlamDescription,
                                                                     Name = $"{module.Value.ModulID}.{ModuleType.amrhl}"
                                                                 },
                                                             new ModulePackage
                                                                 {
                                                                     ModuleDescription = this._craneDatabaseDescription,
                                                                     Name = $"{module.Value.ModulID}.{ModuleType.crane}"
                                                                 },
                                                             new ModulePackage
                                                                 {
                                                                     ModuleDescription = this._cadDrawingDescription,
                                                                     Name = $"{module.Value.ModulID}.{ModuleType.cad}"
                                                                 },
                                                             new ModulePackage
                                                                 {
                                                                     ModuleDescription = this._drawingName,
                                                                     Name = $"{module.Value.ModulID}.{ModuleType.drawing}"
                                                                 }
                                                         };
                            }
                        }
                        else
                        {
                            // Among non-numeric ids, "basic" in any letter case gets the main
                            // program and crane construction packages; every other id gets a
                            // single cad package.
                            if (module.Value.ModulID.ToLower() != "basic")
                            {
                                lizenzModule.Scope = new List<ModulePackage>
                                                         {
                                                             new ModulePackage
                                                                 {
                                                                     ModuleDescription = this._cadDrawingDescription,
                                                                     Name = $"{module.Value.ModulID}.{ModuleType.cad}"
                                                                 }
                                                         };
                            }
                            else
                            {
                                lizenzModule.Scope = new List<ModulePackage>
                                                         {
                                                             new ModulePackage
                                                                 {
                                                                     ModuleDescription = this._mainProgrameDescription,
                                                                     Name =
                                                                         $"{module.Value.ModulID}.{ModuleType.cranebee}"
                                                                 },
                                                             new ModulePackage
                                                                 {
                                                                     ModuleDescription = this._craneConstructionDescription,
                                                                     Name = $"CraneConPic.{ModuleType.cranebee}"
                                                                 }
                                                         };

                            }
                        }

                        return lizenzModule;
                    }).ToList();

            // Orders basic first, design second, and every other module by ordinal ModulName.
            // Traced: x basic and y design gives -1, x design and y basic gives 1, x basic or
            // design against any other module gives -1, any other module against basic or design
            // gives 1, and two other modules are compared by name.
            beeFixModulsInLicence.Sort((x, y) => Array.IndexOf(new[] { "basic", "design" }, x.ModulId.ToLower()) >= 0 ? x.ModulId.ToLower() == "basic" && y.ModulId.ToLower() == "design" ? -1 : y.ModulId.ToLower() == "basic" && x.ModulId.ToLower() == "design" ? 1 : -1 : Array.IndexOf(new[] { "basic", "design" }, y.ModulId.ToLower()) >= 0 ? 1 : string.CompareOrdinal(x.ModulName, y.ModulName));
            // Index 2 places the three library entries (obb, rhl, rhlam) directly after basic and
            // design; a licence with fewer modules gets them at its end.
            beeFixModulsInLicence.InsertRange(
                Math.Min(2, beeFixModulsInLicence.Count),
                new[]
                    {
                        new LicenceModule
                            {
                                // Display names of the library entries come from the language
                                // resources, while their ModulId and package names are fixed
                                // strings.
                                ModulName = spCraneBee.obbBibliothek,
                                ModulId = "obb-main",
                                Scope = new List<ModulePackage>
                                            {
                                                new ModulePackage
                                                    {
                                                        ModuleDescription = this._obbDescription,
                                                        Name = $"obb-main.{ModuleType.obb}"
                                                    }
                                            }
                            },
                        new LicenceModule
                            {
                                ModulName = spCraneBee.rhlBibliothek,
                                ModulId = "rhl-main",
                                Scope = new List<ModulePackage>
                                            {
                                                new ModulePackage
                                                    {
                                                        ModuleDescription = this._rhlamDescription,
                                                        Name = $"rhl-main.{ModuleType.rhl}"
                                                    }
                                            }
                            },
                        new LicenceModule
                            {
                                ModulName = spCraneBee.rhlAnschlagmittelBibliothek,
                                ModulId = "rhlam-main",
                                Scope = new List<ModulePackage>
                                            {
                                                new ModulePackage
                                                    {
                                                        ModuleDescription = this._rhlamDescription,
                                                        Name = $"rhlam-main.{ModuleType.amrhl}"
                                                    }
                                            }
                            }
                    });

            // Every package, including those of the inserted library entries, gets a reference
            // back to its module.
            foreach (var module in beeFixModulsInLicence)
            {
                foreach (var modulePackage in module.Scope)
                {
                    modulePackage.Parent = module;
                }
            }

            // First() cannot fail because the three library entries are always inserted; for a
            // licence without modules the first entry is obb-main, and the replace then changes
            // nothing unless that name contains "Hauptprogramm".
            beeFixModulsInLicence.First().ModulName = beeFixModulsInLicence.First().ModulName.Replace("Hauptprogramm", spCraneBee.datenHaupt);
            this.ModulesInLicence = new ExternObservableCollection<LicenceModule>(beeFixModulsInLicence);
            // Only adding or removing modules raises GlobalMarker here; changing a selection
            // inside the collection does not go through this handler.
            this.ModulesInLicence.CollectionChanged += (o, e) => this.NotifyPropertyChanged("GlobalMarker");
            cts.Cancel();
            this.LogDaten.LogDatenHinzufuegen("");
        }

        /// <summary>
        /// async void method that loops until the source is cancelled; the token given to Task.Run
        /// only prevents the start if it is already cancelled by then.
        /// </summary>
        private async void PrintDots(CancellationTokenSource cts)
        {
            while (!cts.IsCancellationRequested)
            {
                this.LogDaten.LogDatenHinzufuegenOhneZeilenUmbruch($". ");
                await Task.Delay(1000);
            }
        }

        /// <summary>
        /// Open Licence File to read CRANEbee Lic File 
        /// </summary>
        /// <returns>True if License Vile was read proberly</returns>
        private RueckgabeStatus OpenLicence()
        {
            // The network licence is always tried first, and the flag is reset so that an earlier
            // borrowed result does not carry over.
            var lizenzenBool = FeatureManager.Instanz.LizenzOeffnenOhneValidierung("netzwerk");
            this._isLastCheckedLicenceNetwork = true;

            if (!lizenzenBool.Status && File.Exists(CM6_Helper.PfadNutzungLeihlizenz))
            {
                // es gibt keine gültige Lizenz, aber eine ausgeliehene
                if (string.CompareOrdinal(DateTime.Now.Date.ToString("yyyy-MM-dd"), File.ReadAllText(CM6_Helper.PfadNutzungLeihlizenz)) <= 0)
                {
                    // Leihlizenz ist noch gültig
                    lizenzenBool = FeatureManager.Instanz.LizenzOeffnenOhneValidierung("leih");
                    this._isLastCheckedLicenceNetwork = false;
                }
            }

            // When the network path is in use and the active licence is not activated, the result
            // of HoleUndPruefeLizenz replaces the earlier status.
            if (this._isLastCheckedLicenceNetwork && !FeatureManager.Instanz.IstAktiveLizenzAktiviert())
            {
                lizenzenBool = FeatureManager.Instanz.HoleUndPruefeLizenz();
            }

            if (lizenzenBool.Status)
            {
                Log.Information("Lizenz erfolgreich geladen");
                this.LogDaten.LogDatenHinzufuegen(spCraneBee.lizenzGeladen);
                // Only the log text depends on LeihLizenz; the same status object is returned
                // either way.
                if (FeatureManager.Instanz.LeihLizenz)
                {
                    this.LogDaten.LogDatenHinzufuegen(spCraneBee.lizenzStatus + ": " + spCraneBee.lizenzStatusAusgeliehen);
                    Log.Information("Satus: Ausgeliehene Lizenz");
                }
                else
                {
                    this.LogDaten.LogDatenHinzufuegen(spCraneBee.lizenzStatus + ": " + spCraneBee.lizenzStatusLokal + "/" + spCraneBee.lizenzStatusServer);
                    Log.Information("Status: Lokale oder Netzwerklizenz");
                }

                // KundenNameHolen and SeriennummerHolen are called once for the Serilog entry and
                // once more for the on-screen log.
                Log.Information("Lizenzinhaber: {CustomerName}", FeatureManager.Instanz.KundenNameHolen().WeitereInformationen["Kundenname"]);
                this.LogDaten.LogDatenHinzufuegen(spCraneBee.lizenzInhaber + ": " + FeatureManager.Instanz.KundenNameHolen().WeitereInformationen["Kundenname"]);
                Log.Information("Serial: {SerialNumber}", FeatureManager.Instanz.SeriennummerHolen().WeitereInformationen["Seriennummer"]);
                this.LogDaten.LogDatenHinzufuegen(spAllgemein.seriennummer + ": " + FeatureManager.Instanz.SeriennummerHolen().WeitereInformationen["Seriennummer"]);
                return lizenzenBool;
            }

            // On failure the status object is still returned, and ReadLicence decides from it and
            // _isLastCheckedLicenceNetwork what happens next.
            this.LogDaten.LogDatenHinzufuegen(spCraneBee.lizenzKeine);
            this.LogDaten.LogDatenHinzufuegen(spCraneBee.lizenzReparieren);
            Log.Warning("Die Lizenzdatei konnte nicht geöffnet werden - sie muss zuerst repariert werden");
            return lizenzenBool;
        }

        private static string CheckForCranebeeInstallation()
        {
            // Registry.GetValue returns null when the key or the "Path" value does not exist,
            // which this method reports as no installation.
            var regValue = Registry.GetValue(CM6_Helper.BeeAdminRegistryPath, "Path", null);
            if (regValue == null)
            {
                return null;
            }

            // The cast expects a string value; the file name is then appended with the platform
            // separator.
            var path = (string)regValue;
            var file = path + Path.DirectorySeparatorChar + "paths.config";
            if (!File.Exists(file))
            {
                return null;
            }

            return file;
        }

        private void LogBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Scrolls on every text change so the newest log entry stays in view.
            this.LogArea.ScrollToEnd();
        }

        private void update_onClick(object sender, RoutedEventArgs e)
        {
            // Collects the names of the selected packages of all modules, e.g. "basic.cranebee"
            // and "obb-main.obb".
            var packeges = this.GetPackageFilenamesOfPakcagesToUpdate();
            var args = new List<object> { this, packeges };
            // CanExecute receives the same argument list as Execute; when it refuses, nothing is
            // updated and the user is told to close the interfering programs.
            if (this.ModuleAktualisieren.CanExecute(args))
            {
                this.ModuleAktualisieren.Execute(args);
                // After the command has run, every module is deselected so the next update starts
                // from an empty choice.
                this.reset_onClick(sender, e);
            }
            else
            {
                this.LogDaten.LogDatenHinzufuegen(spCraneBee.InterferringProgramsRunning);

                Log.Information("CRANEbee or another product of the suite is open. It need to be closed first");
                MessageBox.Show(
                                spCraneBee.InterferringProgramsRunning + Environment.NewLine + spCraneBee.pruefungOffen,
                                spCraneBee.InterferringProgramsManualCloseHeading,
                                MessageBoxButton.OK,
                                MessageBoxImage.Warning);
            }
        }

        private List<string> GetPackageFilenamesOfPakcagesToUpdate()
        {
            return this.ModulesInLicence.SelectMany(module => module.Scope)
                .Where(package => package.IsSelected)
                .Select(package => package.Name).ToList();
        }

        private void reset_onClick(object sender, RoutedEventArgs e)
        {
            foreach (var module in this.ModulesInLicence)
            {
                // Works on module level; how this reaches the individual packages depends on
                // LicenceModule.
                module.IsSelected = false;
            }
        }

        private void fixLicenceOptional_onClick(object sender, RoutedEventArgs e)
        {
            var result = MessageBox.Show(
                                spCraneBee.adminReallyResetLicenceFile + Environment.NewLine + spCraneBee.adminLicenceFileResetHint + Environment.NewLine + spCraneBee.adminLicenceFileResetSureToReset,
                                spCraneBee.adminResetLicenceOptionlHeading ?? "",
                                MessageBoxButton.YesNo,
                                MessageBoxImage.Warning);

            // Only an explicit Yes leads into the repair; the same repair runs without this
            // question from fixLicence_onClick.
            if (result == MessageBoxResult.Yes)
            {
                this.fixLicence_onClick(sender, e);
            }
        }

        private void fixLicence_onClick(object sender, RoutedEventArgs e)
        {
            // Disabled first so the repair cannot be started twice; ReadLicence enables it again
            // only after a licence has been opened.
            this.FixLicenceButtonEnabled = false;
            try
            {
                // CreateDirectory also creates any missing parent directories; a failure here,
                // such as an unreachable network path, ends the application.
                if (!Directory.Exists(this._licencePath))
                {
                    Directory.CreateDirectory(this._licencePath);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Lizenzpfad kann nicht erreicht werden");
                MessageBox.Show(
                    spCraneBee.adminNoLicPath + Environment.NewLine + spCraneBee.adminRestarteBeeFix,
                    spCraneBee.adminNoLicPathHeading ?? "",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                Application.Current.Shutdown();
                return;
            }

            // Lizenzdatei löschen, neu schreiben und erneut einlesen
            File.Delete(Path.Combine(this._licencePath, LicFileName));
            // The new licence file is the byte content of the embedded CbNet resource, written
            // under the fixed name.
            File.WriteAllBytes(Path.Combine(this._licencePath, LicFileName), global::beeFix.Resources.CbNet);
            // Reading again on a background task refreshes the panels and the module tree from the
            // freshly written file.
            Task.Run(this.ReadLicence);
        }

        /// <summary>
        /// Collects the processes for each name in the list; a name that matches several running
        /// instances adds all of them.
        /// </summary>
        private static List<Process> GetActiveProcessInterferringWithUpdate(IEnumerable<string> listOfProcessesToSearch)
        {
            var processes = new List<Process>();
            foreach (var search in listOfProcessesToSearch)
            {
                processes.AddRange(Process.GetProcessesByName(search));
            }

            return processes;
        }
        /// <summary>
        /// Returns false at once when none of the listed programs is running; otherwise it returns
        /// whether any of them is still running after the optional attempt to close them.
        /// </summary>
        public bool CheckForInterferringProcesses()
        {
            var foundProcesses = GetActiveProcessInterferringWithUpdate(CM6_Helper.ProgramsToBeStoppedBeforeUpdate);
            if (foundProcesses.Count <= 0)
            {
                return false;
            }

            // Es gibt aktive Prozesse.  ABfrage, ob deie Prozesse runtergefahren werden sollen
            if (MessageBox.Show(
                    spCraneBee.prozessNeustart + ":" + Environment.NewLine + string.Join(Environment.NewLine, foundProcesses.Select(process => " - " + process.ProcessName)) + Environment.NewLine + " Should I try to close those processes?",
                    spCraneBee.ProcessesMustBeClosed,
                    MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                Log.Information("Ein Prozess wird gestoppt:");
                foundProcesses.ForEach(
                    process =>
                        {
                            // CloseMainWindow only asks the program to close its main window and
                            // does not end the process; the one-second wait per process blocks the
                            // calling thread.
                            process.CloseMainWindow();
                            Log.Information("    {ProcessName}", process.ProcessName);
                            this.LogDaten.LogDatenHinzufuegen(spCraneBee.prozessSchliesen + ": " + process.ProcessName);
                            Task.Delay(1000).Wait();
                        });
            }
            else
            {
                Log.Warning("Die störenden Prozesse müssen zuerst geschlossen werden");
                this.LogDaten.LogDatenHinzufuegen(spCraneBee.prozessStoerend);
            }

            // The first set of processes is disposed of and the search is run again, so the result
            // reflects what is still running after the close attempts.
            foundProcesses.ForEach(process => process.Dispose());
            foundProcesses = GetActiveProcessInterferringWithUpdate(CM6_Helper.ProgramsToBeStoppedBeforeUpdate);
            foundProcesses.ForEach(process => process.Dispose());

            // Count is read from the list, so it is still valid after the processes in it have
            // been disposed of.
            return foundProcesses.Count > 0;
        }
    }
}
