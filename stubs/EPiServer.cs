// Plain stand-in of the CMS host, which is not rebuilt: only the types and members that src/ uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web;

namespace EPiServer
{
    public static class UriSupport
    {
        // Resolves "~/" against the application's virtual path, or "/" outside ASP.NET.
        public static string ResolveUrlBySettings(string url)
        {
            return (HttpRuntime.AppDomainAppVirtualPath ?? "/").TrimEnd('/') + url.Substring(1);
        }
    }
}

namespace EPiServer.DataAbstraction
{
    public class LanguageBranch
    {
        // The host fills this list with the languages it has enabled.
        private static readonly List<LanguageBranch> Enabled = new List<LanguageBranch>();

        public string Name { get; set; }
        public string LanguageID { get; set; }

        public static IList<LanguageBranch> ListEnabled()
        {
            return Enabled;
        }
    }
}

namespace EPiServer.Globalization
{
    public static class ContentLanguage
    {
        public static CultureInfo PreferredCulture
        {
            get { return CultureInfo.CurrentUICulture; }
        }
    }
}

namespace EPiServer.Editor.TinyMCE
{
    public interface IDynamicConfigurationOptions
    {
        IDictionary<string, object> GetConfigurationOptions();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TinyMCEPluginButtonAttribute : Attribute
    {
        public string PlugInName { get; set; }
        public string LanguagePath { get; set; }
        public string GroupName { get; set; }
        public int ButtonSortIndex { get; set; }
        public string ButtonName { get; set; }
        public string IconUrl { get; set; }
        public Type DynamicConfigurationOptionsHandler { get; set; }
    }
}
