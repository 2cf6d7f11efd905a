/*
 * Checks the three-state tick of a licence module against its packages' ticks. A helper builds a
 * module whose packages point back to it through Parent, and each test sets ticks on one side and
 * asserts on the other. The tests expect true when every package is ticked, false when none is,
 * null when they differ, and true for a module with no packages. Setting the module ticks or
 * clears every package, and ticking one package raises only the module's IsSelected change.
 */
namespace beeFix.Tests
{
    using System.Collections.Generic;
    using System.Linq;

    using beeFix.Models;

    using Xunit;

    /// <summary>
    /// The ticking rules of the module tree, with each package's Parent set to its module as the
    /// window does.
    /// </summary>
    public class LicenceModuleTests
    {
        private static LicenceModule Module(params bool[] ticks)
        {
            var module = new LicenceModule
                             {
                                 ModulId = "12345",
                                 ModulName = "Modul",
                                 Scope = ticks.Select((tick, i) => new ModulePackage { Name = $"12345.p{i}" }).ToList()
                             };
            // Each package gets its Parent before its tick, and names follow the index, so
            // Module(true, false) gives 12345.p0 ticked and 12345.p1 not.
            for (var i = 0; i < ticks.Length; i++)
            {
                module.Scope[i].Parent = module;
                module.Scope[i].IsSelected = ticks[i];
            }

            return module;
        }

        [Fact]
        public void IsSelectedFollowsThePackages()
        {
            Assert.True(Module(true, true).IsSelected);
            Assert.False(Module(false, false).IsSelected);
            Assert.Null(Module(true, false).IsSelected);
            Assert.True(Module().IsSelected);
        }

        [Fact]
        public void SettingTheModuleTicksOrClearsEveryPackage()
        {
            var module = Module(true, false, false);
            module.IsSelected = true;
            Assert.All(module.Scope, package => Assert.True(package.IsSelected));

            module.IsSelected = null;
            Assert.All(module.Scope, package => Assert.False(package.IsSelected));
        }

        [Fact]
        public void TickingOnePackageRaisesTheModuleChange()
        {
            var module = Module(false, false);
            var changed = new List<string>();
            module.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            module.Scope[1].IsSelected = true;

            Assert.Equal(new[] { nameof(LicenceModule.IsSelected) }, changed);
            Assert.Null(module.IsSelected);
        }
    }
}
