/*
 * Starts the program through its assembly entry point and calls its private ShowException handler
 * by reflection, both within the shared "Program" collection.
 */
using System;
using System.Linq;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;
using com.solvivo.bean;
using com.solvivo.gui;
using com.solvivo.util;
using Xunit;

namespace Tests {
    [Collection("Program")]
    public class ProgramTests {
        [Fact]
        public void StartOpensTheMainWindowInTheConfiguredLanguage() {
            ConfigXML xml = new ConfigXML();
            xml.PelroLixLanguage = "esES";
            xml.CreateConfigurationFile();
            string[] captions = null;
            // The entry point blocks while the main window runs. This timer finds the window,
            // records its button captions and closes it so that Invoke returns.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) => {
                Form main = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
                if (main == null)
                    return;
                timer.Stop();
                captions = main.Controls.OfType<Button>().Select(b => b.Text).ToArray();
                main.Close();
            };
            timer.Start();
            typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[0]);
            timer.Dispose();
            // With "esES" saved, all three captions come up in Spanish.
            Assert.Equal(new[] { "Configuración del DMS", "Configuración del escáner", "Compresión" }, captions);
        }

        [Fact]
        public void ADialogsExceptionIsShownCaptionedWithTheProductName() {
            MethodInfo show = typeof(MainForm).Assembly.GetType("PelroLix.Program").GetMethod("ShowException", BindingFlags.NonPublic | BindingFlags.Static);
            ThreadExceptionEventArgs error = new ThreadExceptionEventArgs(new LDFormException("load configuration", new Exception("no device")));
            // The box caption is the product name plus " Error", and its text joins the form
            // exception's message and the inner message with ": ".
            Assert.Equal(new[] { TalreTo.config.ConfigManager.GlobalConfiguration.ProductName + " Error|load configuration: no device" },
                ProgramFixture.Boxes(() => show.Invoke(null, new object[] { null, error })));
        }
    }
}
