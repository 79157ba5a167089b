using System.Collections.Generic;
using System.Linq;
using DorriRo.Control;
using Xunit;

namespace DorriRo.Tests
{
    public class IconFactoryTests
    {
        [Fact]
        public void MaterialAndModernHoldTheSameKeysSoStatusIconsWorkWithEither()
        {
            Assert.Equal(IconFactory.Material.Keys.OrderBy(k => k), IconFactory.Modern.Keys.OrderBy(k => k));
            Assert.Contains("Blocked", IconFactory.Modern.Keys);
        }

        [Fact]
        public void SimpleLacksCompareSoItsLookupThrows()
        {
            Assert.Throws<KeyNotFoundException>(() => IconFactory.Simple["Compare"]);
            Assert.True(IconFactory.Octicons.ContainsKey("Images"));
        }
    }
}
