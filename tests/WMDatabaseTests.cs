/*
 * Tests how WinMasterResourceManager chooses a LanguageResource for a requested culture. An exact
 * culture match comes first, then another culture of the same language, then English. With no
 * English resource, a request for another language throws.
 */
using System.Collections.Generic;
using System.Globalization;
using WMDatabase;
using Xunit;

namespace WinMaster.Tests
{
    public class WMDatabaseTests
    {
        /// <summary>
        /// Each resource holds a single "menu_file" entry, so the returned text shows which culture
        /// was chosen.
        /// </summary>
        private static LanguageResource Resource(string culture, string text)
        {
            return new LanguageResource(new CultureInfo(culture), new Dictionary<string, string> { { "menu_file", text } });
        }

        [Fact]
        public void ResourceManagerPicksExactThenSameLanguageThenEnglish()
        {
            WinMasterResourceManager manager = new WinMasterResourceManager();
            manager.LanguageResources.Add(Resource("en-GB", "File"));
            manager.LanguageResources.Add(Resource("de-DE", "Datei"));
            manager.LanguageResources.Add(Resource("de-AT", "Datei (AT)"));

            Assert.Equal("Datei (AT)", manager.GetString("menu_file", new CultureInfo("de-AT")));
            // No de-CH resource exists, so either German resource may be picked, and only the
            // shared "Datei" prefix is asserted.
            Assert.StartsWith("Datei", manager.GetString("menu_file", new CultureInfo("de-CH")));
            Assert.Equal("File", manager.GetString("menu_file", new CultureInfo("fr-FR")));
        }

        [Fact]
        public void ResourceManagerWithoutEnglishFailsForOtherLanguages()
        {
            WinMasterResourceManager manager = new WinMasterResourceManager();
            manager.LanguageResources.Add(Resource("de-DE", "Datei"));

            // French has neither an exact nor a same-language match, and there is no English
            // resource to fall back on.
            Assert.Throws<System.ApplicationException>(() => manager.GetString("menu_file", new CultureInfo("fr-FR")));
        }
    }
}
