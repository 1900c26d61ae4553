/*
 * Supplies the TinyMCE spellchecker button's dynamic options. The language list is built from the
 * enabled EPiServer language branches, with the editor's preferred language marked, and the RPC
 * URL points the plugin at the handler that performs the checks.
 */
using System.Collections.Generic;
using System.Text;
using EPiServer.Editor.TinyMCE;
using System.Web.UI;
using EPiServer;
using System.Web;

namespace EPiServer.Research.Plugins.NHunspell
{
    [EPiServer.Editor.TinyMCE.TinyMCEPluginButton(
                                    PlugInName = "spellchecker",
                                    LanguagePath = "/admin/tinymce/plugins/mce_spellchecker/mce_spellchecker",
                                    GroupName = "misc",
                                    ButtonSortIndex = 0,
                                    ButtonName = "spellchecker",
                                    IconUrl = "NHunspellChecker/SpellCheck.GIF",
                                    DynamicConfigurationOptionsHandler = typeof(SpellCheckerPlugin))]
    public class SpellCheckerPlugin : IDynamicConfigurationOptions
    {
        #region IDynamicConfigurationOptions Members

        public IDictionary<string, object> GetConfigurationOptions()
        {
            var options = new Dictionary<string, object>();

            StringBuilder sb = new StringBuilder();
            var languages = EPiServer.DataAbstraction.LanguageBranch.ListEnabled();

            foreach (EPiServer.DataAbstraction.LanguageBranch lang in languages)
            {
                // Only the two-letter culture name is compared, so a branch with ID "en" matches a
                // preferred culture of en-GB; the "+" prefix marks that entry as TinyMCE's
                // default.
                if (lang.LanguageID == EPiServer.Globalization.ContentLanguage.PreferredCulture.TwoLetterISOLanguageName) { sb.Append("+"); }
                // Each branch adds an entry such as "English=en,".
                sb.Append(lang.Name + "=" + lang.LanguageID + ",");
            }
            // This drops the trailing comma; with no enabled branches the length is 0, and
            // Remove(-1, 1) throws.
            sb.Remove(sb.Length - 1, 1);

            options.Add("spellchecker_languages", sb.ToString());
            // The language IDs in the list above are what the plugin later sends to this handler
            // as params[0].
            options.Add("spellchecker_rpc_url", UriSupport.ResolveUrlBySettings("~/modules/nhunspellchecker/rpc.ashx"));

            return options;
        }

        #endregion
    }
}
