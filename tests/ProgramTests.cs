using System.Linq;
using System.Reflection;
using System.Windows.Forms;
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
            Timer timer = new Timer { Interval = 100 };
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
            Assert.Equal(new[] { "Configuración del DMS", "Configuración del escáner", "Compresión" }, captions);
        }
    }
}
