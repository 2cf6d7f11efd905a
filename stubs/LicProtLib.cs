// Stand-in for the maker's licence library (LicProtLib). It refuses every licence: no call, file,
// setting or date gets past it, so the window stops at the licence and offers "Fix licence".
namespace LicProtLib
{
    using System.Collections.Generic;

    using CM.GeneralClasses;

    /// <summary>
    /// A licensed module.
    /// </summary>
    public class ModulBeschreibung
    {
        public string ModulName { get; set; }

        public string ModulID { get; set; }

        public string TagWert { get; set; }
    }

    /// <summary>
    /// The licence library; this stand-in refuses every licence.
    /// </summary>
    public class FeatureManager
    {
        public static FeatureManager Instanz { get; } = new FeatureManager();

        /// <summary>
        /// Always false: no licence is borrowed.
        /// </summary>
        public bool LeihLizenz => false;

        /// <summary>
        /// Refuses the licence of the given kind ("netzwerk" or "leih").
        /// </summary>
        public RueckgabeStatus LizenzOeffnenOhneValidierung(string art)
        {
            return new RueckgabeStatus { Status = false };
        }

        /// <summary>
        /// Refuses the licence.
        /// </summary>
        public RueckgabeStatus HoleUndPruefeLizenz()
        {
            return new RueckgabeStatus { Status = false };
        }

        /// <summary>
        /// Always false: no licence is activated.
        /// </summary>
        public bool IstAktiveLizenzAktiviert()
        {
            return false;
        }

        /// <summary>
        /// Refused: no customer name.
        /// </summary>
        public RueckgabeStatus KundenNameHolen()
        {
            return new RueckgabeStatus { Status = false };
        }

        /// <summary>
        /// Refused: no serial number.
        /// </summary>
        public RueckgabeStatus SeriennummerHolen()
        {
            return new RueckgabeStatus { Status = false };
        }

        /// <summary>
        /// No licence: always null.
        /// </summary>
        public object HoleLizenz(string name)
        {
            return null;
        }

        /// <summary>
        /// No modules: an empty dictionary from module key to description.
        /// </summary>
        public Dictionary<string, ModulBeschreibung> HoleModulBeschreibungen(object lizenz, bool nurLizenzierte)
        {
            return new Dictionary<string, ModulBeschreibung>();
        }
    }
}
