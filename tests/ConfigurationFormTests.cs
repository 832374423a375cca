/*
 * Tests the DMS configuration dialog by opening it from a live MainForm and setting its private
 * controls through reflection. Before each test, the constructor writes a known configuration file
 * that points at the shared server with key "saved-key" and English, then opens a main window that
 * Dispose disposes. Dialog fills in host, key and language, clicks one button and returns the
 * "caption|text" of every message box Drive closed, while Saved reads the configuration back for
 * comparison.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using com.solvivo.gui;
using com.solvivo.gui.form;
using com.solvivo.util;
using Xunit;
using static Tests.ProgramFixture;

namespace Tests {
    /// <summary>
    /// The "Program" collection gives these tests one shared ProgramFixture, and xUnit runs a
    /// collection's tests one after another, so the tests never touch the configuration file at the
    /// same time.
    /// </summary>
    [Collection("Program")]
    public class ConfigurationFormTests : IDisposable {
        readonly ProgramFixture dms;
        readonly MainForm main;

        public ConfigurationFormTests(ProgramFixture dms) {
            this.dms = dms;
            // Rewrites the baseline every time so that values saved by an earlier test, such as
            // "good-key", do not reach the next one.
            ConfigXML xml = new ConfigXML();
            xml.setHost(dms.Uri);
            xml.setApiKey("saved-key");
            xml.setLanguage("enGB");
            xml.PelroLixLanguage = "enGB";
            xml.setAddMetadata(true);
            xml.CreateConfigurationFile();
            main = new MainForm();
            main.Show();
        }

        public void Dispose() {
            main.Dispose();
        }

        /// <summary>Opens the DMS dialog from the main window, types into it and clicks a button.</summary>
        System.Collections.Generic.List<string> Dialog(string host, string key, string button, int language = 0) {
            ConfigurationForm form = null;
            return Drive<ConfigurationForm>(() => Click(main, "buttonConfiguration"), f => {
                form = f;
                Field<TextBox>(f, "textBoxHost").Text = host;
                Field<TextBox>(f, "textBoxApiKey").Text = key;
                // Index 1 is the choice the tests expect to be saved as "esES".
                Field<ComboBox>(f, "languageComboBox").SelectedIndex = language;
                Click(f, button);
                // If the click left the dialog showing, hiding it ends its display so that the
                // open action in Drive can return.
                if (f.Visible)
                    f.Hide();
            });
        }

        static ConfigXML Saved() {
            return new ConfigXML();
        }

        [Fact]
        public void AcceptSavesTheConfigurationAndAppliesTheLanguage() {
            Assert.Empty(Dialog(dms.Uri + "/", "good-key", "buttonAccept", 1));
            ConfigXML saved = Saved();
            // getLanguage stays "enGB" while PelroLixLanguage takes the chosen "esES", and the
            // host keeps its trailing slash as typed.
            Assert.Equal(new object[] { dms.Uri + "/", "good-key", "enGB", "esES", "2", true },
                new object[] { saved.getHost(), saved.getApiKey(), saved.getLanguage(), saved.PelroLixLanguage, saved.getVersion(), saved.getAddMetadata() });
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SolviVo", "SolviVo Scanner", "solvivo.xml");
            // The key must not appear in the file as typed.
            Assert.DoesNotContain("good-key", File.ReadAllText(file));
            // Accepting also relabels the main window in Spanish at once, and the dialog object
            // kept by the main window still holds the typed key.
            Assert.Equal("Configuración del DMS", Field<Button>(main, "buttonConfiguration").Text);
            Assert.Equal("good-key", Field<TextBox>(Field<ConfigurationForm>(main, "configurationForm"), "textBoxApiKey").Text);
            string shown = null;
            Drive<ConfigurationForm>(() => Click(main, "buttonConfiguration"), f => {
                shown = Field<TextBox>(f, "textBoxApiKey").Text + " " + f.Text;
                f.Hide();
            });
            Assert.Equal("good-key Configuración del DMS", shown);
        }

        [Fact]
        public void EnterInTheLanguageBoxKeepsTheChosenLanguage() {
            Assert.Empty(Drive<ConfigurationForm>(() => Click(main, "buttonConfiguration"), f => {
                ComboBox language = Field<ComboBox>(f, "languageComboBox");
                language.SelectedIndex = 1;
                // Character 13 is Enter, sent as a WM_CHAR message. WndProc is protected, so
                // reflection delivers it to the combo box directly.
                Message enter = Message.Create(language.Handle, 0x0102 /* WM_CHAR */, (IntPtr)13, IntPtr.Zero);
                typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(language, new object[] { enter });
                Field<TextBox>(f, "textBoxApiKey").Text = "good-key";
                Click(f, "buttonAccept");
            }));
            Assert.Equal("esES", Saved().PelroLixLanguage);
        }

        [Fact]
        public void AMalformedSavedKeyShowsAnEmptyKey() {
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SolviVo", "SolviVo Scanner", "solvivo.xml");
            // Swaps the stored key for text that is not valid Base64. The pattern matches within
            // one line only.
            File.WriteAllText(file, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(file), "<apikey>.*</apikey>", "<apikey>not-base64!</apikey>"));
            string shown = null;
            using (MainForm reopened = new MainForm()) {
                reopened.Show();
                Drive<ConfigurationForm>(() => Click(reopened, "buttonConfiguration"), f => {
                    shown = Field<TextBox>(f, "textBoxApiKey").Text;
                    f.Hide();
                });
            }
            // A key that cannot be decoded shows as an empty field.
            Assert.Equal("", shown);
        }

        [Fact]
        public void TestShowsTheServersRelease() {
            // Success gives an uncaptioned box that ends with the release "9.2.1" given to the
            // fixture's server.
            Assert.Equal(new[] { "|Connection successful" + Environment.NewLine + Environment.NewLine + "SolviVo 9.2.1" },
                Dialog(dms.Uri, "good-key", "buttonTest"));
        }

        [Fact]
        public void EmptyFieldsWrongKeyAndMissingFeatureSaveNothing() {
            // Both missing fields are listed in one box, API Key first, with each line ended by
            // "\n".
            Assert.Equal(new[] { "Error|The field API Key is empty\nThe field Host is empty\n" }, Dialog("", "", "buttonAccept"));
            Assert.Equal(new[] { "Error|Could not connect to the DMS with this host and API key" }, Dialog(dms.Uri, "wrong-key", "buttonAccept"));
            // A second server with no features turns down Accept and Test alike. The finally block
            // stops it even if an assertion fails.
            DmsFixture bare = new DmsFixture(new string[0]);
            try {
                Assert.Equal(new[] { "Error|The scanner feature is not enabled on the server" }, Dialog(bare.Uri, "good-key", "buttonAccept"));
                Assert.Equal(new[] { "Error|The scanner feature is not enabled on the server" }, Dialog(bare.Uri, "good-key", "buttonTest"));
            } finally {
                bare.Dispose();
            }
            Assert.Equal(new[] { "Error|Could not connect to the DMS with this host and API key" }, Dialog(dms.Uri, "wrong-key", "buttonTest"));
            Assert.Empty(Dialog(dms.Uri, "typed-key", "buttonCancel"));
            Assert.Equal("saved-key", Saved().getApiKey());
            string shown = null;
            Drive<ConfigurationForm>(() => Click(main, "buttonConfiguration"), f => {
                shown = Field<TextBox>(f, "textBoxApiKey").Text;
                // Closing instead of hiding also ends the dialog. Reopening shows the saved key,
                // not the one typed before Cancel.
                f.Close();
            });
            Assert.Equal("saved-key", shown);
            Assert.Equal("saved-key", Saved().getApiKey());
        }

        [Fact]
        public void DictionaryNeedsItsFileAndKeepsUnknownKeys() {
            // Assert.Throws needs the exact type, so a missing dictionary file must raise a plain
            // Exception.
            Assert.Throws<Exception>(() => new DictionaryHelper("no-such.lang", Encoding.UTF8));
            DictionaryHelper dictionary = MainForm.LoadDictionary("enGB");
            Assert.Equal("Host", dictionary.getTranslation("form.configuration.host"));
            // An unknown key comes back unchanged.
            Assert.Equal("no.such.key", dictionary.getTranslation("no.such.key"));
            string twice = Path.GetTempFileName();
            File.WriteAllLines(twice, new[] { "form.configuration.host=Host", "form.configuration.host=Server" });
            // When a key is repeated, the later line wins.
            Assert.Equal("Server", new DictionaryHelper(twice, Encoding.UTF8).getTranslation("form.configuration.host"));
            File.Delete(twice);
        }
    }
}
