// Stand-in for the maker's admin-tool library (CB.beeAdmin): only the tool interface that the
// window implements and the update command uses.
namespace CB.beeAdmin
{
    using CM.GeneralClasses;

    using Newtonsoft.Json.Linq;

    /// <summary>
    /// A tool window that the admin-tool commands work on.
    /// </summary>
    public interface IAdminToolBase
    {
        /// <summary>
        /// The log that the commands write to.
        /// </summary>
        LogDaten LogDaten { get; }

        /// <summary>
        /// The configuration JSON; "cmOptionen"."Dateitypausschluss" names the file type that an
        /// update leaves alone.
        /// </summary>
        JObject CraneBeeConfig { get; }

        /// <summary>
        /// True while a command works.
        /// </summary>
        bool IsBusy { get; set; }

        /// <summary>
        /// Returns true while a program that blocks the update still runs.
        /// </summary>
        bool CheckForInterferringProcesses();
    }
}
