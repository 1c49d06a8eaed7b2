/*
 * Checks that the Font Awesome icon sources map icon names to codepoints, give '\0' for names a
 * source doesn't list, and each carry an embedded font stream.
 */
using System.IO;
using WelbeBex.Icons;
using Xunit;

namespace WelbeBex.Tests
{
    public class IconsTests
    {
        [Fact]
        public void FontAwesome4FindsCatalogueCodepointsAndGivesNulForUnknownNames()
        {
            var icons = new FontAwesome4();

            Assert.Equal('\uf004', icons.CodepointForName("heart"));
            Assert.Equal('\uf015', icons.CodepointForName("home"));
            // An unknown name gives '\0' instead of throwing.
            Assert.Equal('\0', icons.CodepointForName("no-such-icon"));
        }

        [Theory]
        [InlineData(typeof(FontAwesome5Solid), "home", '\uf015')]
        [InlineData(typeof(FontAwesome5Regular), "user", '\uf007')]
        [InlineData(typeof(FontAwesome5Light), "star", '\uf005')]
        [InlineData(typeof(FontAwesome5DuotoneSolid), "heart", '\uf004')]
        [InlineData(typeof(FontAwesome5Brands), "github", '\uf09b')]
        public void FontAwesome5StyleFindsIconsListingIt(System.Type type, string name, char codepoint)
        {
            var icons = (IIconSource)System.Activator.CreateInstance(type);

            Assert.Equal(codepoint, icons.CodepointForName(name));
        }

        [Theory]
        [InlineData(typeof(FontAwesome5Regular), "home")]
        public void FontAwesome5StyleSkipsIconsNotListingIt(System.Type type, string name)
        {
            var icons = (IIconSource)System.Activator.CreateInstance(type);

            Assert.Equal('\0', icons.CodepointForName(name));
        }

        [Theory]
        [InlineData(typeof(FontAwesome4))]
        [InlineData(typeof(FontAwesome5Solid))]
        [InlineData(typeof(FontAwesome5Regular))]
        [InlineData(typeof(FontAwesome5Light))]
        [InlineData(typeof(FontAwesome5DuotoneSolid))]
        [InlineData(typeof(FontAwesome5Brands))]
        public void EachSourceHasItsEmbeddedFontStream(System.Type type)
        {
            // The using block disposes the stream once the check is done.
            using (Stream stream = ((IIconSource)System.Activator.CreateInstance(type)).FontStream)
                Assert.NotNull(stream);
        }
    }
}
