/*
 * Tests for Settings, an XML-backed store of values addressed by a slash-separated section path
 * and a key. Each test works on settings.xml in its own temporary folder. Most tests write through
 * one Settings object and call Save, then open a new Settings on the same file to check what was
 * stored. Together they cover typed values with fallback defaults, section listing and removal,
 * raw text, change tracking and Undo, read-only mode, copies that get new Guids, XML signing with
 * Licensing keys, and loading from a file Uri.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using NSLicensing;
using Xunit;

namespace TapeLabels.Tests
{
    public class SettingsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Set in the constructor because a field initializer cannot refer to the instance field
        /// folder.
        /// </summary>
        private readonly string fileName;

        public SettingsTests()
        {
            Directory.CreateDirectory(folder);
            fileName = Path.Combine(folder, "settings.xml");
        }

        public void Dispose()
        {
            // Recursive, so the settings files and any copies are deleted with the folder.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TypedValuesSurviveSaveAndReopen()
        {
            DateTime date = new DateTime(2026, 12, 13, 10, 30, 0);
            Settings settings = new Settings(fileName);
            settings.WriteString("A/B", "text", "tape");
            settings.WriteInt("A/B", "count", 26);
            settings.WriteDouble("A/B", "width", 16.9);
            settings.WriteBool("A/B", "border", true);
            settings.WriteDateTime("A/B", "date", date);
            settings.WriteObject("A/B", "list", new List<int> { 1, 2 });
            // Version is not one of the plain types that ReadObject deserializes, so reading it
            // back must give the default.
            settings.WriteObject("A/B", "version", new Version(1, 2));
            // A value that is not a number, boolean or date, so every typed read of it below falls
            // back to the given default.
            settings.WriteString("A/B", "bad", "x");
            settings.Save();

            Settings reopened = new Settings(fileName);
            Assert.Equal("tape", reopened.ReadString("A/B", "text", ""));
            Assert.Equal(26, reopened.ReadInt("A/B", "count", 0));
            // Compared exactly, so 16.9 must be stored without losing precision.
            Assert.Equal(16.9, reopened.ReadDouble("A/B", "width", 0));
            Assert.True(reopened.ReadBool("A/B", "border", false));
            // Exact equality requires the stored date to keep the hours and minutes as well as the
            // day.
            Assert.Equal(date, reopened.ReadDateTime("A/B", "date", DateTime.MinValue));
            Assert.Equal(new List<int> { 1, 2 }, reopened.ReadObject("A/B", "list", null));
            // Only plain values are deserialized; any other type gives the default.
            Assert.Equal("default", reopened.ReadObject("A/B", "version", "default"));

            Assert.Equal(7, reopened.ReadInt("A/B", "missing", 7));
            Assert.Equal(7, reopened.ReadInt("A/B", "bad", 7));
            Assert.Equal(0.5, reopened.ReadDouble("A/B", "bad", 0.5));
            Assert.False(reopened.ReadBool("A/B", "bad", false));
            Assert.Equal(date, reopened.ReadDateTime("A/B", "bad", date));
            Assert.Equal("default", reopened.ReadObject("A/B", "bad", "default"));
        }

        [Fact]
        public void SectionsAreListedClearedAndRemoved()
        {
            Settings settings = new Settings(fileName);
            settings.WriteString("A/B", "one", "1");
            settings.WriteString("A/B", "two", "2");
            settings.WriteString("A/C", "three", "3");
            // Sections are listed by their child names under A, not by full paths, in the order
            // they were written.
            Assert.Equal(new List<string> { "B", "C" }, settings.ReadSections("A"));

            settings.RemoveValue("A/B", "one");
            Assert.Equal("gone", settings.ReadString("A/B", "one", "gone"));
            Assert.Equal("2", settings.ReadString("A/B", "two", ""));

            // ClearSection empties the values but keeps the section, which is why B is still
            // listed after C is removed.
            settings.ClearSection("A/B");
            Assert.Equal("gone", settings.ReadString("A/B", "two", "gone"));

            settings.RemoveSection("A/C");
            Assert.Equal(new List<string> { "B" }, settings.ReadSections("A"));
            settings.RemoveSection("A");
            // An empty path names the root, which has no sections once A is gone.
            Assert.Empty(settings.ReadSections(""));
        }

        [Fact]
        public void TextComesBackAsWritten()
        {
            Settings settings = new Settings(fileName);
            // The ampersand and angle brackets must be escaped in the XML and come back unescaped.
            settings.WriteText("Notes", "a & <b>");
            Assert.Equal("a & <b>", settings.ReadText("Notes", ""));
            Assert.Equal("none", settings.ReadText("Missing", "none"));

            // A hand-written file with CDATA shows that ReadText also takes CDATA content as the
            // section's text.
            File.WriteAllText(fileName, "<Settings><Notes><![CDATA[x < y]]></Notes></Settings>");
            Assert.Equal("x < y", new Settings(fileName).ReadText("Notes", ""));
        }

        [Fact]
        public void ChangesAreTrackedSavedAndUndone()
        {
            Settings settings = new Settings(fileName);
            // An empty section path puts the value directly under the root.
            settings.WriteString("", "name", "saved");
            settings.Save();
            Assert.False(settings.UnsavedChanges);
            Assert.NotEqual("", settings.Guid);

            int changes = 0;
            // Counts raised events, and a single write is expected to raise exactly one.
            settings.SettingsChanged += (sender, e) => changes++;
            settings.WriteString("", "name", "changed");
            Assert.True(settings.UnsavedChanges);
            Assert.Equal(1, changes);

            // Undo goes back to the last saved state and clears UnsavedChanges.
            settings.Undo();
            Assert.Equal("saved", settings.ReadString("", "name", ""));
            Assert.False(settings.UnsavedChanges);
        }

        [Fact]
        public void ReadOnlySettingsChangeNothingButSaveAs()
        {
            Settings settings = new Settings(fileName);
            settings.WriteString("", "name", "first");
            settings.Save();
            string saved = File.ReadAllText(fileName);

            // From here on, writes are ignored and Save leaves the file byte for byte unchanged.
            settings.ReadOnly = true;
            settings.WriteString("", "name", "second");
            settings.Save();
            Assert.Equal("first", settings.ReadString("", "name", ""));
            Assert.Equal(saved, File.ReadAllText(fileName));

            string copyName = Path.Combine(folder, "copy.xml");
            // SaveAs still writes while read-only, producing a new file with the saved values.
            settings.SaveAs(copyName);
            Assert.Equal("first", new Settings(copyName).ReadString("", "name", ""));
        }

        [Fact]
        public void CopiesHoldTheSameValuesUnderNewGuids()
        {
            Settings settings = new Settings(fileName);
            settings.WriteString("A", "name", "value");
            settings.Save();

            // This constructor takes its values from another Settings but gets its own Guid.
            Settings copy = new Settings(Path.Combine(folder, "copy.xml"), settings);
            Assert.Equal("value", copy.ReadString("A", "name", ""));
            Assert.NotEqual(settings.Guid, copy.Guid);

            string copyGuid = copy.Guid;
            string savedAs = Path.Combine(folder, "saved-as.xml");
            copy.SaveAs(savedAs);
            Settings reopened = new Settings(savedAs);
            Assert.Equal("value", reopened.ReadString("A", "name", ""));
            // SaveAs also gives the file a new Guid, different from the copy's.
            Assert.NotEqual(copyGuid, reopened.Guid);
        }

        [Fact]
        public void SignedFilesVerifyUntilAltered()
        {
            string privateKey, publicKey;
            // A Licensing key pair is reused to sign the settings XML.
            Licensing.CreateKeyPairStrings(out privateKey, out publicKey);
            Settings settings = new Settings(fileName);
            settings.WriteString("Licence", "user", "Ada");
            // Passing true with a private key signs the document as it is saved.
            settings.Save(true, privateKey);
            Assert.True(new Settings(fileName).VerifyXml(publicKey));

            // Signing again replaces the signature rather than adding a second one.
            settings.Save(true, privateKey);
            Assert.True(new Settings(fileName).VerifyXml(publicKey));

            // Changing a signed value afterwards makes VerifyXml return false rather than throw.
            File.WriteAllText(fileName, File.ReadAllText(fileName).Replace("Ada", "Eve"));
            Assert.False(new Settings(fileName).VerifyXml(publicKey));

            string unsigned = Path.Combine(folder, "unsigned.xml");
            new Settings(unsigned).Save();
            // With no signature at all, VerifyXml throws CryptographicException instead of
            // returning false.
            Assert.Throws<CryptographicException>(() => new Settings(unsigned).VerifyXml(publicKey));
        }

        [Fact]
        public void LoadsFromAFileUrl()
        {
            Settings settings = new Settings(fileName);
            settings.WriteString("A", "name", "from url");
            settings.Save();

            // Built from an absolute path, this Uri is a file URI that points at the same file
            // just saved.
            Settings loaded = new Settings(new Uri(fileName));
            Assert.Equal("from url", loaded.ReadString("A", "name", ""));
        }
    }
}
