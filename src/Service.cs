/*
 * Handles spell-check calls sent as a JSON body and answers with JSON. The body is read,
 * deserialized into RequestObject, and its language code picks an .aff and .dic pair under the
 * module folder; a pair that resolves outside that folder is rejected. A "checkWords" call returns
 * the words Hunspell rejects, and any other call returns suggestions for the single word in the
 * second parameter. Each request opens and disposes its own Hunspell instance, and the only state
 * shared between requests is the static flag for the native DLL path.
 */
#region " Imports "

using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Services;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using NHunspell;

#endregion

namespace EPiServer.Research.Plugins.NHunspell
{
    [WebService(Namespace = "http://tempuri.org/"),
     WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class rpc : IHttpHandler
    {
        /// <summary>
        /// Shared by every request, so Hunspell.NativeDllPath is assigned only once after the
        /// application loads.
        /// </summary>
        private static bool IsPathSet;

        public void ProcessRequest(HttpContext context)
        {
            // The whole body is read with one Read call sized to the stream length, then decoded
            // as UTF-8.
            byte[] buffer = new byte[context.Request.InputStream.Length];
            context.Request.InputStream.Read(buffer, 0, (int)context.Request.InputStream.Length);
            string requestString = Encoding.UTF8.GetString(buffer);
            
            context.Response.ContentType = "text/plain";
            JavaScriptSerializer js = new JavaScriptSerializer();
            // The body is expected to hold id, method and params, where params[0] is the language
            // code and params[1] is either an array of words or one word.
            RequestObject request = js.Deserialize<RequestObject>(requestString);

            string language = request.Language;

            string baseFolder = context.Server.MapPath("~/modules/nhunspellchecker/");
            // For example, language "en_US" maps to ~/modules/nhunspellchecker/en_US/en_US.aff,
            // with the .dic beside it.
            string affix = context.Server.MapPath("~/modules/nhunspellchecker/" + language + "/" + language + ".aff");
            string dic = context.Server.MapPath("~/modules/nhunspellchecker/" + language + "/" + language + ".dic");

            // The language comes from the client, so a value such as "../x" could point elsewhere;
            // comparing the normalized full paths catches this and answers HTTP 400.
            if (!IsUnderFolder(baseFolder, affix) || !IsUnderFolder(baseFolder, dic))
            {
                throw new HttpException(400, "Invalid language.");
            }

            if (!IsPathSet)
            {
                Hunspell.NativeDllPath = baseFolder;
                IsPathSet = true;
            }

            // Misspelled words are collected in input order with duplicates kept, and this
            // response always carries a null id.
            if (request.method == "checkWords")
            {

                var errors = new List<string>();

                // The dictionary is loaded for each request and released when the using block
                // ends.
                using (Hunspell hunspell = new Hunspell(affix, dic))
                {
                    foreach (var word in request.Words)
                    {
                        if (!hunspell.Spell(word))
                            errors.Add(word);
                    }
                }

                ResponseObject response = new ResponseObject();

                response.id = null;
                response.result = errors.ToArray();
                response.error = null;

                context.Response.Write(js.Serialize(response));

                return;
            }

                // Any method other than checkWords reaches this point; if params[1] is not a
                // string, nothing is written and the reply is an empty text/plain body.
                string word1 = request.@params[1] as string;
                if (word1 != null)
                {
                    using (var hunspell = new Hunspell(affix, dic))
                    {
                        List<string> suggestions = hunspell.Suggest(word1);

                        SpellResponse spellResponse = new SpellResponse();

                        // Unlike the checkWords reply, this one echoes the caller's id.
                        spellResponse.id = request.id;
                        spellResponse.error = null;
                        spellResponse.result = suggestions.ToArray();

                        context.Response.Write(js.Serialize(spellResponse));
                    }
                }

        }

        /// <summary>
        /// Returning false makes ASP.NET create a new handler for each request.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The trailing separator stops a sibling folder with a longer name, such as
        /// "nhunspellcheckerX", from passing as inside the root; the comparison ignores case.
        /// </summary>
        private static bool IsUnderFolder(string folder, string path)
        {
            string root = Path.GetFullPath(folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }

#region Not static objecs

    public class MyKeyPair
    {
        public string key { get; set; }
        public string[] items { get; set; }
    }

    public class SpellRequest
    {
        public string id { get; set; }
        public string method { get; set; }
        public string[] @params { get; set; }
    }

    /// <summary>
    /// Serializes as {"id":...,"result":[...],"error":null}, the same shape as ResponseObject.
    /// </summary>
    public class SpellResponse
    {
        public string id { get; set; }
        public string[] result { get; set; }
        public string error { get; set; }
    }


    public class ResponseObject
    {
        public string id { get; set; }
        public string[] result { get; set; }
        public string error { get; set; }
    }

    public class RequestObject
    {
        public string id { get; set; }
        public string method { get; set; }
        /// <summary>
        /// Typed as object[] so the first item can be a string and the second either a string or an
        /// array.
        /// </summary>
        public object[] @params { get; set; }

        public string Language
        {
            get
            {
                // A first parameter that is not a string gives null.
                return @params[0] as string;
            }
        }

        public string[] Words
        {
            get
            {
                // The serializer yields JSON arrays as object[], or as an ArrayList under Mono;
                // non-string items become null entries.
                System.Collections.IList words = @params[1] as System.Collections.IList;
                var result = new List<string>();

                foreach (var word in words)
                {
                    result.Add(word as string);
                }

                return result.ToArray();
            }
        }
    }

#endregion
}
