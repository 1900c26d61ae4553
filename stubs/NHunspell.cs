// Stand-in for NHunspell, which no registry here serves: loads the .aff and .dic and hands
// spelling and suggestions to the NuGet package WeCantSpell.Hunspell.
using System;
using System.Collections.Generic;
using System.Linq;
using WeCantSpell.Hunspell;

namespace NHunspell
{
    public class Hunspell : IDisposable
    {
        // Only settable: WeCantSpell.Hunspell needs no native library.
        public static string NativeDllPath { get; set; }

        private readonly WordList wordList;

        public Hunspell(string affFile, string dictFile)
        {
            wordList = WordList.CreateFromFiles(dictFile, affFile);
        }

        public bool Spell(string word)
        {
            return wordList.Check(word);
        }

        public List<string> Suggest(string word)
        {
            return wordList.Suggest(word).ToList();
        }

        public void Dispose()
        {
        }
    }
}
