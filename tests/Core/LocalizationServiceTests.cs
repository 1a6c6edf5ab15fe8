/*
 * Checks localization lookups with no catalog and with a gettext .mo catalog written during the
 * test. xUnit builds a new instance for each fact, so the constructor binds a fresh service and
 * records every LanguageChangedSignal. Dispose deletes the catalog so the no-catalog fact never
 * finds one left behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Assets.Core;
using Assets.Core.LocalizationService;
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.context.impl;
using UnityEngine;
using Xunit;

namespace Tests.Core
{
    public class LocalizationServiceTests : IDisposable
    {
        private static readonly string MoFile = Path.Combine(AppContext.BaseDirectory, "Resources", "Languages", "Turkish.mo");
        private readonly ILocalizationService _service;
        private readonly List<SystemLanguage> _announced = new List<SystemLanguage>();

        public LocalizationServiceTests()
        {
            PlayerLoop.Reset();
            var context = new SignalContext(new GameObject("Bootstrap").AddComponent<ContextView>());
            LocalizationConfig.Bind(context);
            _service = context.injectionBinder.GetInstance<ILocalizationService>();
            context.injectionBinder.GetInstance<LanguageChangedSignal>().AddListener(_announced.Add);
        }

        public void Dispose()
        {
            if (File.Exists(MoFile)) File.Delete(MoFile);
        }

        [Fact]
        public void WithoutACatalogEveryLookupGivesTheSourceText()
        {
            Assert.Equal(SystemLanguage.Unknown, _service.GetCurrentLanguage());
            Assert.Equal("Play", _service._("Play"));
            // With no catalog, the count only picks the singular or plural text; without format
            // arguments the placeholder stays, so 3 gives "{0} moves".
            Assert.Equal("{0} moves", _service._n("{0} move", "{0} moves", 3));
            Assert.Equal("1 Point", _service._n("{0} Point", "{0} Points", 1, 1));
            Assert.Equal("4 Points", _service._n("{0} Point", "{0} Points", 4, 4));
            Assert.Equal("Day 3", _service._("Day {0}", 3));
            Assert.False(_service.ChangeLanguage(SystemLanguage.Turkish));
        }

        [Fact]
        public void ACatalogFromResourcesTranslates()
        {
            // The empty original is the header that carries the plural rule: n != 1 picks form 0
            // for 1 and form 1 otherwise. A plural original and its two forms are each joined by a
            // NUL.
            WriteMo(MoFile,
                "", "Content-Type: text/plain; charset=UTF-8\nPlural-Forms: nplurals=2; plural=(n != 1);\n",
                "Day {0}", "{0}. Gün",
                "{0} move\0{0} moves", "{0} hamle\0{0} hamleler");

            Assert.True(_service.ChangeLanguage(SystemLanguage.Turkish));

            Assert.Equal(SystemLanguage.Turkish, _service.GetCurrentLanguage());
            Assert.Equal("3. Gün", _service._("Day {0}", 3));
            Assert.Equal("1 hamle", _service._n("{0} move", "{0} moves", 1, 1));
            Assert.Equal("5 hamleler", _service._n("{0} move", "{0} moves", 5, 5));
            Assert.Equal("Untranslated", _service._("Untranslated"));
            Assert.Equal("4 Points", _service._n("{0} Point", "{0} Points", 4, 4));
            // Switching again to the current language returns false, and German fails for lack of
            // a catalog; neither changes the language, and only the first switch is announced.
            Assert.False(_service.ChangeLanguage(SystemLanguage.Turkish));
            Assert.False(_service.ChangeLanguage(SystemLanguage.German));
            Assert.Equal(SystemLanguage.Turkish, _service.GetCurrentLanguage());
            Assert.Equal(new[] { SystemLanguage.Turkish }, _announced);
        }

        // Writes a gettext .mo file of the given (original, translation) pairs, sorted by original.
        private static void WriteMo(string path, params string[] pairs)
        {
            var count = pairs.Length / 2;
            var strings = new MemoryStream();
            // Each pair takes four ints: its length and offset in the originals table (first
            // half), then its length and offset in the translations table (second half).
            var table = new int[count * 4];
            for (var column = 0; column < 2; column++)
            {
                for (var i = 0; i < count; i++)
                {
                    var bytes = Encoding.UTF8.GetBytes(pairs[i * 2 + column]);
                    table[column * count * 2 + i * 2] = bytes.Length;
                    // Strings follow the 28-byte header and two tables of count * 8 bytes each;
                    // with 3 pairs they start at 76, and each offset adds the bytes already
                    // written.
                    table[column * count * 2 + i * 2 + 1] = 28 + count * 16 + (int)strings.Length;
                    strings.Write(bytes, 0, bytes.Length);
                    strings.WriteByte(0);
                }
            }

            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                // Header fields: the .mo magic number, revision 0, the string count, the originals
                // table at 28, the translations table right after it at 28 + count * 8, and a hash
                // table of size 0 at offset 0.
                foreach (var value in new[] { unchecked((int)0x950412de), 0, count, 28, 28 + count * 8, 0, 0 }) writer.Write(value);
                foreach (var value in table) writer.Write(value);
                writer.Write(strings.ToArray());
            }
        }
    }
}
