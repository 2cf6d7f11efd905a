// Stand-in for the maker's general classes (CM.GeneralClasses): the log, the observable
// collection, the options, the language switch and the status that the window uses.
namespace CM.GeneralClasses
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Threading;

    using CM.GeneralClasses.Lang;

    /// <summary>
    /// A log text that may be written from any thread.
    /// </summary>
    public class LogDaten : INotifyPropertyChanged
    {
        private readonly object _sperre = new object();

        private string _logText;

        /// <param name="anfangsText">The text the log starts with; null for none.</param>
        public LogDaten(string anfangsText)
        {
            this._logText = anfangsText ?? string.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The whole log.
        /// </summary>
        public string LogText
        {
            get
            {
                lock (this._sperre)
                {
                    return this._logText;
                }
            }
        }

        /// <summary>
        /// Appends the text and a line break.
        /// </summary>
        public void LogDatenHinzufuegen(string text)
        {
            this.LogDatenHinzufuegenOhneZeilenUmbruch(text + Environment.NewLine);
        }

        /// <summary>
        /// Appends the text without a line break.
        /// </summary>
        public void LogDatenHinzufuegenOhneZeilenUmbruch(string text)
        {
            lock (this._sperre)
            {
                this._logText += text;
            }

            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.LogText)));
        }
    }

    /// <summary>
    /// An observable collection filled from the start.
    /// </summary>
    public class ExternObservableCollection<T> : ObservableCollection<T>
    {
        public ExternObservableCollection(IEnumerable<T> items)
            : base(items)
        {
        }
    }

    /// <summary>
    /// The program's options.
    /// </summary>
    public class CMOptionen
    {
        public static CMOptionen Instanz { get; } = new CMOptionen();

        /// <summary>
        /// Keep changed DWG drawings on an update.
        /// </summary>
        public bool updateKeepDwgs { get; set; }

        /// <summary>
        /// The file type an update leaves out: "dwg" while <see cref="updateKeepDwgs"/> is set.
        /// </summary>
        public string Dateitypausschluss => this.updateKeepDwgs ? "dwg" : string.Empty;
    }

    /// <summary>
    /// Language functions.
    /// </summary>
    public static class Funktionen
    {
        public static Sprachhandler sprachHandler;

        public static SprachNamen sprache;

        public enum SprachNamen
        {
            Deutsch,
            Englisch
        }

        /// <summary>
        /// German when the system's UI language is German, else English.
        /// </summary>
        public static SprachNamen HoleStandardSprache()
        {
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de" ? SprachNamen.Deutsch : SprachNamen.Englisch;
        }

        /// <summary>
        /// Sets the UI culture of this thread and of every thread started later.
        /// </summary>
        public static void setzeSprache(SprachNamen lang)
        {
            var kultur = new CultureInfo(lang == SprachNamen.Deutsch ? "de-DE" : "en-US");
            CultureInfo.DefaultThreadCurrentUICulture = kultur;
            Thread.CurrentThread.CurrentUICulture = kultur;
        }
    }

    /// <summary>
    /// The result of a call: success and further information by name.
    /// </summary>
    public class RueckgabeStatus
    {
        public bool Status { get; set; }

        public Dictionary<string, string> WeitereInformationen { get; set; } = new Dictionary<string, string>();
    }
}
