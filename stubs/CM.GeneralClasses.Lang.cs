// Stand-in for the maker's language resources (CM.GeneralClasses.Lang): the texts the window
// reads, each in German and English, picked by the current UI culture that
// Funktionen.setzeSprache sets.
namespace CM.GeneralClasses.Lang
{
    using System.Globalization;

    /// <summary>
    /// Holds the chosen language.
    /// </summary>
    public class Sprachhandler
    {
        public Sprachhandler(Funktionen.SprachNamen sprache)
        {
            this.aktuelleSprache = sprache;
        }

        public Funktionen.SprachNamen aktuelleSprache { get; }

        /// <summary>
        /// The German text when the current UI culture is German, else the English one.
        /// </summary>
        internal static string Text(string deutsch, string englisch)
        {
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de" ? deutsch : englisch;
        }
    }

    /// <summary>
    /// General texts.
    /// </summary>
    public static class spAllgemein
    {
        public static string cmKonfigFehlt => Sprachhandler.Text("Die Konfiguration wurde nicht gefunden.", "The configuration was not found.");

        public static string cmKonfigFehlt2 => Sprachhandler.Text("Bitte installieren Sie das Programm neu.", "Please install the program again.");

        public static string cmKonfigFehlt3 => Sprachhandler.Text("Die Aktualisierung läuft mit Standardwerten.", "The update runs with default settings.");

        public static string cmKonfigFehltKurz => Sprachhandler.Text("Konfiguration fehlt", "Configuration missing");

        public static string cmKonfigProtection => Sprachhandler.Text("Veränderte DWG-Zeichnungen werden geschützt.", "Changed DWG drawings are protected.");

        public static string kranDb => Sprachhandler.Text("Kran-Datenbank", "Crane database");

        public static string obbDateien => Sprachhandler.Text("OBB-Dateien", "OBB files");

        public static string seriennummer => Sprachhandler.Text("Seriennummer", "Serial number");

        public static string zeichnungCAD => Sprachhandler.Text("CAD-Zeichnungen", "CAD drawings");

        public static string zeichnungenKonfigBild => Sprachhandler.Text("Konfigurationsbilder", "Configuration pictures");

        public static string zeichnungenOBJ => Sprachhandler.Text("Zeichnungen", "Drawings");
    }

    /// <summary>
    /// Component texts.
    /// </summary>
    public static class spBauteile
    {
        public static string anschlagMittel => Sprachhandler.Text("Anschlagmittel", "Lifting accessories");
    }

    /// <summary>
    /// Texts of the main program and its admin tools.
    /// </summary>
    public static class spCraneBee
    {
        public static string InterferringProgramsManualCloseHeading => Sprachhandler.Text("Programme schließen", "Close programs");

        public static string InterferringProgramsRunning => Sprachhandler.Text("Programme, die die Aktualisierung stören, laufen noch.", "Programs that interfere with the update are still running.");

        public static string ProcessesMustBeClosed => Sprachhandler.Text("Prozesse müssen geschlossen werden", "Processes must be closed");

        public static string adminAppWillBeClosed => Sprachhandler.Text("Das Programm wird geschlossen.", "The program will be closed.");

        public static string adminAppWillStop => Sprachhandler.Text("Das Programm wird beendet.", "The program will stop.");

        public static string adminDamagedBorrowedLicence => Sprachhandler.Text("Die ausgeliehene Lizenz ist beschädigt", "The borrowed licence is damaged");

        public static string adminLicenceFileResetHint => Sprachhandler.Text("Die Lizenzdatei wird durch eine neue Netzwerklizenzdatei ersetzt.", "The licence file is replaced by a fresh network licence file.");

        public static string adminLicenceFileResetSureToReset => Sprachhandler.Text("Wirklich zurücksetzen?", "Reset it now?");

        public static string adminNoLicPath => Sprachhandler.Text("Der Lizenzpfad fehlt oder ist nicht erreichbar.", "The licence path is missing or cannot be reached.");

        public static string adminNoLicPathHeading => Sprachhandler.Text("Kein Lizenzpfad", "No licence path");

        public static string adminProblemLoadingLicence => Sprachhandler.Text("Lizenz konnte nicht geladen werden", "Problem loading the licence");

        public static string adminReallyResetLicenceFile => Sprachhandler.Text("Soll die Lizenzdatei zurückgesetzt werden?", "Do you really want to reset the licence file?");

        public static string adminResetLicenceOptionlHeading => Sprachhandler.Text("Lizenz zurücksetzen", "Reset licence");

        public static string adminRestarteBeeFix => Sprachhandler.Text("Bitte starten Sie beeFix neu.", "Please restart beeFix.");

        public static string datenHaupt => Sprachhandler.Text("Hauptprogramm", "Main program");

        public static string lizenzGeladen => Sprachhandler.Text("Lizenz geladen", "Licence loaded");

        public static string lizenzInhaber => Sprachhandler.Text("Lizenzinhaber", "Licence holder");

        public static string lizenzKeine => Sprachhandler.Text("Keine gültige Lizenz gefunden", "No valid licence found");

        public static string lizenzOeffnen => Sprachhandler.Text("Öffne Lizenz", "Opening licence");

        public static string lizenzReparieren => Sprachhandler.Text("Bitte reparieren Sie die Lizenzdatei.", "Please fix the licence file.");

        public static string lizenzStatus => Sprachhandler.Text("Lizenzstatus", "Licence status");

        public static string lizenzStatusAusgeliehen => Sprachhandler.Text("ausgeliehen", "borrowed");

        public static string lizenzStatusLokal => Sprachhandler.Text("lokal", "local");

        public static string lizenzStatusServer => Sprachhandler.Text("Server", "server");

        public static string lizenzdateiKeine => Sprachhandler.Text("Keine Lizenzdatei gefunden", "No licence file found");

        public static string modulListeBereinigenPfruefen => Sprachhandler.Text("Modulliste bereinigen und prüfen ", "Cleaning and checking the module list ");

        public static string modulListeLesen => Sprachhandler.Text("Lese Modulliste ", "Reading the module list ");

        public static string obbBibliothek => Sprachhandler.Text("OBB-Bibliothek", "OBB library");

        public static string prozessNeustart => Sprachhandler.Text("Diese Prozesse müssen beendet werden", "These processes have to be closed");

        public static string prozessSchliesen => Sprachhandler.Text("Schließe Prozess", "Closing process");

        public static string prozessStoerend => Sprachhandler.Text("Störende Prozesse müssen zuerst geschlossen werden.", "Interfering processes have to be closed first.");

        public static string pruefungOffen => Sprachhandler.Text("Bitte schließen Sie sie und versuchen Sie es erneut.", "Please close them and try again.");

        public static string rhlAnschlagmittelBibliothek => Sprachhandler.Text("RHL-Anschlagmittelbibliothek", "RHL lifting accessories library");

        public static string rhlBibliothek => Sprachhandler.Text("RHL-Bibliothek", "RHL library");
    }
}
