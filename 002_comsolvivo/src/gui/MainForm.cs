using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using com.solvivo.bean;
using com.solvivo.gui.form;
using com.solvivo.util;
using TalreTo.bean;
using TalreTo.logic;

namespace com.solvivo.gui {
	/// <summary>
	/// The program's main window: opens the DMS, scanner and compression dialogs and applies an
	/// accepted DMS configuration.
	/// </summary>
	public class MainForm : Form, ConfigurationHandler {
		/// <summary>
		/// The app value under which ConfigurationForm uses the scanner language.
		/// </summary>
		const long APP_SCANNER = 3;

		private readonly Dictionary<string, string> languages = new Dictionary<string, string> {
			{"enGB", "English"},
			{"esES", "Español"}
		};
		private ConfigXML configXML;
		private DictionaryHelper dictionary;
		private DocumentLogic documentLogic;
		private ConfigurationForm configurationForm;
		private Button buttonConfiguration;
		private Button buttonScanner;
		private Button buttonCompression;

		public MainForm() {
			configXML = new ConfigXML();
			dictionary = LoadDictionary(configXML.PelroLixLanguage);
			documentLogic = new DocumentLogic(new LDAccount { Uri = configXML.getHost(), ApiKey = configXML.getApiKey() });

			buttonConfiguration = AddButton(12, buttonConfiguration_Click);
			buttonScanner = AddButton(52, buttonScanner_Click);
			buttonCompression = AddButton(92, buttonCompression_Click);
			ClientSize = new System.Drawing.Size(284, 134);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			langRefresh();
		}

		/// <summary>
		/// The dictionary of a language, from lang/LANGUAGE.lang beside the program.
		/// </summary>
		public static DictionaryHelper LoadDictionary(string language) {
			return new DictionaryHelper(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lang", language + ".lang"), Encoding.UTF8);
		}

		private Button AddButton(int top, EventHandler click) {
			Button button = new Button();
			button.SetBounds(12, top, 260, 30);
			button.Click += click;
			Controls.Add(button);
			return button;
		}

		public void langRefresh() {
			Text = Application.ProductName;
			buttonConfiguration.Text = dictionary.getTranslation("form.configuration.name");
			buttonScanner.Text = dictionary.getTranslation("form.configuration.scanner.name");
			buttonCompression.Text = dictionary.getTranslation("compression.form.title");
		}

		/// <summary>
		/// The saved configuration as ConfigurationForm shows it.
		/// </summary>
		private ConfigBean ReadConfigBean() {
			ConfigBean bean = new ConfigBean();
			bean.Host = configXML.getHost();
			bean.ApiKey = configXML.getApiKey();
			bean.Language = configXML.getLanguage();
			bean.Version = int.Parse(configXML.getVersion());
			bean.AddMetadata = configXML.getAddMetadata();
			bean.LDScannerLanguage = configXML.PelroLixLanguage;
			return bean;
		}

		/// <summary>
		/// The dialog hides itself on Accept and Cancel, so it is shown modeless; each opening gets
		/// a new one that loads the saved configuration.
		/// </summary>
		private void buttonConfiguration_Click(object sender, EventArgs e) {
			if (configurationForm != null)
				configurationForm.Dispose();
			configurationForm = new ConfigurationForm(this, dictionary, documentLogic, ReadConfigBean(), languages, APP_SCANNER);
			configurationForm.Show(this);
		}

		private void buttonScanner_Click(object sender, EventArgs e) {
			using (ConfigurationScanner form = new ConfigurationScanner(this, dictionary))
				form.ShowDialog(this);
		}

		private void buttonCompression_Click(object sender, EventArgs e) {
			using (CompressForm form = new CompressForm(dictionary))
				form.ShowDialog(this);
		}

		/// <summary>
		/// Saves the accepted configuration, then speaks its language and uses its account.
		/// </summary>
		public void configurationButtonAccepted(ConfigBean configBean) {
			configXML.setHost(configBean.Host);
			configXML.setApiKey(configBean.ApiKey);
			configXML.setLanguage(configBean.Language);
			configXML.setVersion(configBean.Version.ToString());
			configXML.PelroLixLanguage = configBean.LDScannerLanguage;
			configXML.CreateConfigurationFile();

			dictionary = LoadDictionary(configBean.LDScannerLanguage);
			documentLogic = new DocumentLogic(new LDAccount { Uri = configBean.Host, ApiKey = configBean.ApiKey });
			langRefresh();
		}

		/// <summary>
		/// A cancelled or closed dialog keeps what was saved.
		/// </summary>
		public void configurationButtonCancelled() {
		}
	}
}
