// The editor's part: enables the languages given, finds the spell-check button and prints its options.
// Usage: EditorOptions.exe <preferred culture> <Name=ID>...
using System;
using System.Globalization;
using System.Linq;
using EPiServer.DataAbstraction;
using EPiServer.Editor.TinyMCE;
using EPiServer.Research.Plugins.NHunspell;

namespace EditorOptions
{
    /// <summary>
    /// Sets the UI culture and enabled languages from the command line, then prints the spell-check
    /// button's name and each option its handler returns.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The first argument becomes CurrentUICulture, which ContentLanguage.PreferredCulture
            // reads back as the preferred culture.
            CultureInfo.CurrentUICulture = new CultureInfo(args[0]);
            foreach (string pair in args.Skip(1))
            {
                string[] parts = pair.Split('=');
                // Each later argument splits at '=' into name and ID, so "Svenska=sv" gives Name
                // "Svenska" and LanguageID "sv"; the shared static list keeps it for the handler
                // below.
                LanguageBranch.ListEnabled().Add(new LanguageBranch { Name = parts[0], LanguageID = parts[1] });
            }

            var button = (TinyMCEPluginButtonAttribute)Attribute.GetCustomAttribute(typeof(SpellCheckerPlugin), typeof(TinyMCEPluginButtonAttribute));
            // The handler type named on the attribute is created through its parameterless
            // constructor.
            var handler = (IDynamicConfigurationOptions)Activator.CreateInstance(button.DynamicConfigurationOptionsHandler);

            Console.WriteLine("button = " + button.ButtonName);
            foreach (var option in handler.GetConfigurationOptions())
            {
                Console.WriteLine(option.Key + " = " + option.Value);
            }
        }
    }
}
