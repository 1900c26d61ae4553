/*
 * xUnit tests that post JSON-RPC bodies to the spell-checker handler through one Host shared by
 * the class fixture and compare the response text exactly.
 */
using System;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;
using EPiServer.DataAbstraction;
using EPiServer.Editor.TinyMCE;
using EPiServer.Research.Plugins.NHunspell;
using Xunit;

namespace Tests
{
    public class SpellCheckerTests : IClassFixture<Host>
    {
        private const string Url = "/modules/nhunspellchecker/rpc.ashx";
        private const string CheckWords = "{\"id\":\"c0\",\"method\":\"checkWords\",\"params\":[\"en\",[\"hello\",\"wrold\",\"spel\"]]}";
        /// <summary>
        /// The expected reply carries a null id although the request sends "c0", while the
        /// suggestion test expects its id echoed back.
        /// </summary>
        private const string Misspelled = "{\"id\":null,\"result\":[\"wrold\",\"spel\"],\"error\":null}";
        private readonly Host host;

        public SpellCheckerTests(Host host)
        {
            this.host = host;
        }

        [Fact]
        public void CheckWordsGivesTheMisspelledWords()
        {
            Assert.Equal(Misspelled, host.Body(Url, CheckWords));
        }

        [Fact]
        public void OtherMethodsGiveSuggestionsForOneWord()
        {
            Assert.Equal("{\"id\":\"c1\",\"result\":[\"world\"],\"error\":null}", host.Body(Url, "{\"id\":\"c1\",\"method\":\"getSuggestions\",\"params\":[\"en\",\"wrold\"]}"));
            // A number in place of the word expects an empty body rather than a JSON error.
            Assert.Equal("", host.Body(Url, "{\"id\":\"c2\",\"method\":\"getSuggestions\",\"params\":[\"en\",5]}"));
        }

        [Fact]
        public async Task LanguageLeadingOutOfTheModuleFolderIsRejected()
        {
            // "../../x" points outside the module folder, so the reply must be 400 with that
            // message.
            var response = host.Post(Url, "{\"id\":\"c3\",\"method\":\"checkWords\",\"params\":[\"../../x\",[\"hello\"]]}");
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.Contains("Invalid language.", await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public void EditorOptionsMarkThePreferredLanguageAndReachTheHandler()
        {
            CultureInfo.CurrentUICulture = new CultureInfo("sv");
            // The enabled-language list is static, so these entries stay for the rest of the run.
            LanguageBranch.ListEnabled().Add(new LanguageBranch { Name = "English", LanguageID = "en" });
            LanguageBranch.ListEnabled().Add(new LanguageBranch { Name = "Svenska", LanguageID = "sv" });
            var button = (TinyMCEPluginButtonAttribute)Attribute.GetCustomAttribute(typeof(SpellCheckerPlugin), typeof(TinyMCEPluginButtonAttribute));
            var options = ((IDynamicConfigurationOptions)Activator.CreateInstance(button.DynamicConfigurationOptionsHandler)).GetConfigurationOptions();

            // With Swedish preferred, its entry gains a leading "+", while English keeps its list
            // position.
            Assert.Equal("English=en,+Svenska=sv", options["spellchecker_languages"]);
            // The returned RPC URL is posted as-is, so it must resolve to the path the host
            // serves.
            Assert.Equal(Misspelled, host.Body((string)options["spellchecker_rpc_url"], CheckWords));
        }
    }
}
