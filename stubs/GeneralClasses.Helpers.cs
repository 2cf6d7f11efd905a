// Stand-in for the maker's shared helpers (GeneralClasses.Helpers): the package types that make
// the package names.
namespace GeneralClasses.Helpers
{
    /// <summary>
    /// The type part of a package name, as in "12345.crane".
    /// </summary>
    public enum ModuleType
    {
        amrhl,
        crane,
        drawing,
        cad,
        cranebee,
        obb,
        rhl
    }
}
