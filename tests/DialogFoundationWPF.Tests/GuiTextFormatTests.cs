/*
 * Tests GuiTextFormat's two ways of turning a PascalCase identifier into display text. TitleCaps
 * splits at each capital and keeps every word capitalised, while SentenceCaps lowers all words but
 * the first. Both write acronyms in capitals and hand null or empty text back unchanged.
 */
using torneTec.SystemDesk.DialogFoundationWPF.DialogBase.Helper;
using Xunit;

namespace torneTec.SystemDesk.DialogFoundationWPF.Tests
{
    public class GuiTextFormatTests
    {
        [Fact]
        public void TitleCapsSplitsWordsAndUpperCasesAcronyms()
        {
            Assert.Equal("Display Component Name", GuiTextFormat.TitleCaps("DisplayComponentName"));
            // Swc and Api come out in capitals, while a run of capitals such as HTML is kept as
            // one word and split from the following With.
            Assert.Equal("Open SWC API File", GuiTextFormat.TitleCaps("OpenSwcApiFile"));
            Assert.Equal("Display HTML With Acronyms", GuiTextFormat.TitleCaps("DisplayHTMLWithAcronyms"));
        }

        [Fact]
        public void SentenceCapsLowersAllButTheFirstWordAndAcronyms()
        {
            Assert.Equal("Display component name", GuiTextFormat.SentenceCaps("DisplayComponentName"));
            Assert.Equal("Open SWC API file", GuiTextFormat.SentenceCaps("OpenSwcApiFile"));
        }

        [Fact]
        public void NullOrEmptyTextIsHandedBack()
        {
            Assert.Null(GuiTextFormat.TitleCaps(null));
            Assert.Equal(string.Empty, GuiTextFormat.TitleCaps(string.Empty));
            Assert.Null(GuiTextFormat.SentenceCaps(null));
            Assert.Equal(string.Empty, GuiTextFormat.SentenceCaps(string.Empty));
        }
    }
}
