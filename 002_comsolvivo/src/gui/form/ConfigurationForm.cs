/*
 * Shows a dialog where the user enters a server host, an API key and a language, then checks them
 * against the server before handing them back. On load, the app value decides whether the language
 * box edits the scanner language or the general one, and the stored ConfigBean fills the controls.
 * Accept and Test both read the fields through getConfigurationBean, build an account from host
 * and key, test the connection and check the scanner feature. Only Accept passes the new bean to
 * the ConfigurationHandler and hides the form. Closing the window reports a cancel to the handler,
 * while the Cancel button only hides it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TalreTo.logic;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace com.solvivo.gui.form {
	/// <summary>
	/// Implementation of configuration Form.
	/// </summary>
	public class ConfigurationForm: System.Windows.Forms.Form {
		/// <summary>
		/// Feature key sent to the server by checkFeatureEnabled; if the server reports it
		/// disabled, both Accept and Test stop there.
		/// </summary>
		const string FEATURE_SCANNER = "Feature_106";
		
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label labelHost;
		private System.Windows.Forms.Label labelApiKey;
		private System.Windows.Forms.TextBox textBoxApiKey;
		private System.Windows.Forms.TextBox textBoxHost;
		private System.Windows.Forms.Label labelLanguage;
		private System.Windows.Forms.ComboBox languageComboBox;
		private System.Windows.Forms.Button buttonAccept;
		private util.DictionaryHelper dictionary;
		private DocumentLogic documentLogic;
		private com.solvivo.bean.ConfigBean configBean;
		private ConfigurationHandler configurationHandler;
		private System.Collections.Generic.Dictionary<string, string> languages;
		private Button buttonTest;
		/// <summary>
		/// Copied from the loaded bean on Load and written unchanged into every bean that
		/// getConfigurationBean builds; it stays 0 if Load never ran.
		/// </summary>
		private int version;
		private Panel panelMoveOption;
		/// <summary>
		/// Chooses the loading path in ConfigurationForm_Load; only the value 3 sets ldScanner to
		/// true.
		/// </summary>
		private long app;
		/// <summary>
		/// When true, the language box shows and edits LDScannerLanguage instead of Language. Load
		/// sets it for app values 1 to 5; for any other value it keeps whatever a caller set.
		/// </summary>
		public bool ldScanner { get; set; }
		public ConfigurationForm(ConfigurationHandler configurationHandler, util.DictionaryHelper dictionary, DocumentLogic documentLogic, bean.ConfigBean configBean, Dictionary<string, string> languages,long app) {
			this.app = app;
			this.configurationHandler = configurationHandler;
			this.dictionary = dictionary;
			this.documentLogic = documentLogic;
			this.configBean = configBean;
			this.languages = languages;
			// langRefresh needs the controls created here and the dictionary assigned above, so
			// this order must stay.
			InitializeComponent();

			// Closing the window tells the handler the dialog was cancelled; the Cancel button
			// hides the form without making that call.
			this.FormClosed += ConfigurationForm_FormClosed;
			langRefresh();
		}

		private void buttonAccept_Click(object sender, System.EventArgs e) {
			try {

				bean.ConfigBean configBean = getConfigurationBean();

				if (configBean != null) {					
					// Builds a fresh DocumentLogic from the entered host and key, not the stored
					// documentLogic, so the new values are checked before anything is saved.
					TalreTo.logic.DocumentLogic documentLogic = new TalreTo.logic.DocumentLogic(CalculateAccount(configBean));
					if (!documentLogic.testConnection()) {
						MessageBox.Show(dictionary.getTranslation("form.configuration.test.error"),
											dictionary.getTranslation("message.error.title"),
											MessageBoxButtons.OK,
											MessageBoxIcon.Warning);
						return;
					}
					
					if (!checkFeatureEnabled(documentLogic))
						return;
											
					// Only after both checks pass is the new bean stored and given to the handler;
					// on any failure the form stays open and keeps the old bean.
					this.configBean = configBean;
					configurationHandler.configurationButtonAccepted(this.configBean);
					Hide();
				}				
			} catch (Exception ex) {
				// Any exception from the checks, such as testConnection throwing, is wrapped and
				// rethrown here, whereas Test shows a message instead.
				throw new bean.LDFormException("load configuration", ex);
			}
		}

		/// <summary>
		/// Returns true only when the server reports FEATURE_SCANNER enabled. A disabled result and
		/// an exception both show a warning and return false, so callers just return on false.
		/// </summary>
		private bool checkFeatureEnabled(DocumentLogic dl) {
 			try {
				bool enabled = dl.isFeatureEnabled(FEATURE_SCANNER);
				if(!enabled) {
					MessageBox.Show(dictionary.getTranslation("form.configuration.feature.disabled"),
											"Error",
											MessageBoxButtons.OK,
											MessageBoxIcon.Warning);
					return false;
				} else	
					return true;
 			} catch (Exception) {
 				MessageBox.Show(dictionary.getTranslation("form.configuration.test.error"),
											"Caption",
											MessageBoxButtons.OK,
											MessageBoxIcon.Warning);
 				return false;
 			}
		}
		
		private void buttonCancel_Click(object sender, System.EventArgs e) {
			Hide();
		}

		private void buttonTest_Click(object sender, EventArgs e) {
			TestConfiguration();
		}

		private void ConfigurationForm_FormClosed(object sender, FormClosedEventArgs e) {
			configurationHandler.configurationButtonCancelled();
			Hide();
		}

		private void ConfigurationForm_Load(object sender, System.EventArgs e) {
			CenterToParent();
			try {
				// Values 1, 2, 4 and 5 load identically; 3 makes the box edit the scanner
				// language; any other value goes to OldConfiguration, which leaves ldScanner
				// unchanged.
				switch (this.app)
				{
					case 1:
						{
							ldScanner = false;
							LoadConfigValues();
							langRefresh();
							break;
						}
					case 2:
						{
							ldScanner = false;
							LoadConfigValues();
							langRefresh();
							break;
						}
					case 3:
						{
							ldScanner = true;
							LoadConfigValues();
							langRefresh();
							break;
						}
					case 4:
						{
							ldScanner = false;
							LoadConfigValues();
							langRefresh();
							break;
						}
					case 5:
						{
							ldScanner = false;
							LoadConfigValues();
							langRefresh();
							break;
						}

					default:
                        {
							OldConfiguration();
						}
						break;
				}

				System.Console.WriteLine();					
			} catch (Exception ex) {
				throw new bean.LDFormException("load configuration", ex);
			}
		}
		/// <summary>
		/// Reads the information on key based of current configurationForm.
		/// </summary>
		private bean.ConfigBean getConfigurationBean() {
			// The stored this.configBean supplies the language that is not being edited, so it
			// must have been set through the constructor, Reload or SetConfiguration.
			bean.ConfigBean configBean = new bean.ConfigBean();
			bool error = false;
			string message = "";
			// Both fields are checked before returning, so one message lists every empty field:
			// with both empty it holds two formatted lines and the method returns null, which
			// callers treat as doing nothing. Only an exactly empty string fails; whitespace
			// passes.
			if (textBoxApiKey.Text.Equals("")) {
				error = true;
				message += string.Format(dictionary.getTranslation("form.configuration.error.msg"), dictionary.getTranslation("form.configuration.apiKey")) + "\n"; ;
			}
			if (textBoxHost.Text.Equals("")) {
				error = true;
				message += string.Format(dictionary.getTranslation("form.configuration.error.msg"), dictionary.getTranslation("form.configuration.host")) + "\n";
			}
			if (error) {
				MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return null;
			} else {
				configBean.Host = this.textBoxHost.Text;
				configBean.ApiKey = this.textBoxApiKey.Text;
				// ValueMember is "Value", so this is the language key of the selected item, or
				// null when nothing is selected. It goes to the field that LoadConfigValues showed;
				// the other keeps its saved value.
				string key = (string)languageComboBox.SelectedValue;
				configBean.Language = ldScanner ? this.configBean.Language : key;
				configBean.Version = version;
				configBean.LDScannerLanguage = ldScanner ? key : this.configBean.LDScannerLanguage;
				return configBean;
			}
		}

		/// <summary>
		/// The input controls sit inside panelMoveOption while their labels belong to the form
		/// itself. The API key box masks input with '*', and the Load handler wired here is what
		/// fills the controls when the form is first shown.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationForm));
			this.buttonAccept = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.labelHost = new System.Windows.Forms.Label();
			this.labelApiKey = new System.Windows.Forms.Label();
			this.textBoxApiKey = new System.Windows.Forms.TextBox();
			this.textBoxHost = new System.Windows.Forms.TextBox();
			this.labelLanguage = new System.Windows.Forms.Label();
			this.languageComboBox = new System.Windows.Forms.ComboBox();
			this.buttonTest = new System.Windows.Forms.Button();
			this.panelMoveOption = new System.Windows.Forms.Panel();
			this.panelMoveOption.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonAccept
			// 
			this.buttonAccept.Location = new System.Drawing.Point(280, 171);
			this.buttonAccept.Name = "buttonAccept";
			this.buttonAccept.Size = new System.Drawing.Size(75, 23);
			this.buttonAccept.TabIndex = 0;
			this.buttonAccept.Text = "Accept";
			this.buttonAccept.UseVisualStyleBackColor = true;
			this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(378, 171);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// labelHost
			// 
			this.labelHost.AutoSize = true;
			this.labelHost.BackColor = System.Drawing.Color.Transparent;
			this.labelHost.Location = new System.Drawing.Point(161, 103);
			this.labelHost.Name = "labelHost";
			this.labelHost.Size = new System.Drawing.Size(36, 16);
			this.labelHost.TabIndex = 2;
			this.labelHost.Text = "Host";
			// 
			// labelApiKey
			// 
			this.labelApiKey.AutoSize = true;
			this.labelApiKey.BackColor = System.Drawing.Color.Transparent;
			this.labelApiKey.Location = new System.Drawing.Point(161, 75);
			this.labelApiKey.Name = "labelApiKey";
			this.labelApiKey.Size = new System.Drawing.Size(55, 16);
			this.labelApiKey.TabIndex = 3;
			this.labelApiKey.Text = "API Key";
			// 
			// textBoxApiKey
			// 
			this.textBoxApiKey.Location = new System.Drawing.Point(3, 65);
			this.textBoxApiKey.Name = "textBoxApiKey";
			this.textBoxApiKey.PasswordChar = '*';
			this.textBoxApiKey.Size = new System.Drawing.Size(165, 22);
			this.textBoxApiKey.TabIndex = 6;
			// 
			// textBoxHost
			// 
			this.textBoxHost.Location = new System.Drawing.Point(3, 93);
			this.textBoxHost.Name = "textBoxHost";
			this.textBoxHost.Size = new System.Drawing.Size(273, 22);
			this.textBoxHost.TabIndex = 7;
			// 
			// labelLanguage
			// 
			this.labelLanguage.AutoSize = true;
			this.labelLanguage.Location = new System.Drawing.Point(159, 15);
			this.labelLanguage.Name = "labelLanguage";
			this.labelLanguage.Size = new System.Drawing.Size(65, 16);
			this.labelLanguage.TabIndex = 10;
			this.labelLanguage.Text = "language";
			// 
			// languageComboBox
			// 
			this.languageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.languageComboBox.FormattingEnabled = true;
			this.languageComboBox.Location = new System.Drawing.Point(3, 5);
			this.languageComboBox.Name = "languageComboBox";
			this.languageComboBox.Size = new System.Drawing.Size(104, 24);
			this.languageComboBox.TabIndex = 11;
			// 
			// buttonTest
			// 
			this.buttonTest.Location = new System.Drawing.Point(478, 171);
			this.buttonTest.Name = "buttonTest";
			this.buttonTest.Size = new System.Drawing.Size(75, 23);
			this.buttonTest.TabIndex = 12;
			this.buttonTest.Text = "Test";
			this.buttonTest.UseVisualStyleBackColor = true;
			this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
			// 
			// panelMoveOption
			// 
			this.panelMoveOption.Controls.Add(this.languageComboBox);
			this.panelMoveOption.Controls.Add(this.textBoxApiKey);
			this.panelMoveOption.Controls.Add(this.textBoxHost);
			this.panelMoveOption.Location = new System.Drawing.Point(280, 7);
			this.panelMoveOption.Name = "panelMoveOption";
			this.panelMoveOption.Size = new System.Drawing.Size(290, 140);
			this.panelMoveOption.TabIndex = 22;
			// 
			// ConfigurationForm
			// 
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.ClientSize = new System.Drawing.Size(614, 220);
			this.Controls.Add(this.panelMoveOption);
			this.Controls.Add(this.buttonTest);
			this.Controls.Add(this.labelLanguage);
			this.Controls.Add(this.labelApiKey);
			this.Controls.Add(this.labelHost);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonAccept);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConfigurationForm";
			this.ShowIcon = false;
			this.Load += new System.EventHandler(this.ConfigurationForm_Load);
			this.panelMoveOption.ResumeLayout(false);
			this.panelMoveOption.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		/// <summary>
		/// Refreshes all language dependent captions.
		/// </summary>
		public void langRefresh() {
			// Reads every caption from the current dictionary; it runs in the constructor and
			// again on Load, and after Reload swaps the dictionary a call picks up the new texts.
			this.Text = dictionary.getTranslation("form.configuration.name");
			this.labelLanguage.Text = dictionary.getTranslation("form.configuration.language");
			this.labelApiKey.Text = dictionary.getTranslation("form.configuration.apiKey");
			this.labelHost.Text = dictionary.getTranslation("form.configuration.host");
			this.buttonAccept.Text = dictionary.getTranslation("form.configuration.button.accept");
			this.buttonCancel.Text = dictionary.getTranslation("form.configuration.button.cancel");
			this.buttonTest.Text = dictionary.getTranslation("form.configuration.button.test");
		}

		private void LoadConfigValues() {
			version = configBean.Version;


			// Items follow the enumeration order of languages, and the selection loop below walks
			// the same dictionary, so its counter matches the combo index: a key found third gives
			// SelectedIndex 2.
			List<bean.ComboboxItem> languagesList = new List<bean.ComboboxItem>();
			foreach (KeyValuePair<string, string> language in languages) {
				bean.ComboboxItem cbi = new bean.ComboboxItem();
				cbi.Text = language.Value;
				cbi.Value = language.Key;
				languagesList.Add(cbi);
			}
			Dictionary<int, string> intercepted = new Dictionary<int, string> {
				{0, dictionary.getTranslation("form.configuration.option.never")},
								{1, dictionary.getTranslation("form.configuration.option.ask")},
								{2, dictionary.getTranslation("form.configuration.option.always")}
							};
			List<bean.ComboboxItem> interceptedList = new List<bean.ComboboxItem>();
			foreach (KeyValuePair<int, string> interceptObj in intercepted) {
				bean.ComboboxItem cbi = new bean.ComboboxItem();
				cbi.Text = interceptObj.Value;
				int intType = interceptObj.Key;
				cbi.Value = intType.ToString();
				interceptedList.Add(cbi);
			}
			// The list is bound before the selection is set, because binding replaces the items.
			languageComboBox.DataSource = languagesList;
			languageComboBox.DisplayMember = "Text";
			languageComboBox.ValueMember = "Value";
			textBoxHost.Text = configBean.Host;
			textBoxApiKey.Text = configBean.ApiKey;

			// If no language key matches, SelectedIndex stays where the binding left it.
			string key = ldScanner ? configBean.LDScannerLanguage : configBean.Language;
			int i = 0;
			foreach (KeyValuePair<string, string> lan in languages) {
				if (lan.Key.Equals(key)) {
					languageComboBox.SelectedIndex = i;
					break;
				}
				i++;
			}

			int interceptKey = configBean.Intercept;
			int j = 0;
			foreach (KeyValuePair<int, string> intercept in intercepted) {
				if (intercept.Key.Equals(interceptKey)) {
					break;
				}
				j++;
			}
		}

		/// <summary>
		/// Loads exactly as LoadConfigValues does, used for app values outside 1 to 5, and ends
		/// with its own caption refresh.
		/// </summary>
		private void OldConfiguration() {
			version = configBean.Version;


			List<bean.ComboboxItem> languagesList = new List<bean.ComboboxItem>();
			foreach (KeyValuePair<string, string> language in languages) {
				bean.ComboboxItem cbi = new bean.ComboboxItem();
				cbi.Text = language.Value;
				cbi.Value = language.Key;
				languagesList.Add(cbi);
			}
			Dictionary<int, string> intercepted = new Dictionary<int, string> {
				{0, dictionary.getTranslation("form.configuration.option.never")},
								{1, dictionary.getTranslation("form.configuration.option.ask")},
								{2, dictionary.getTranslation("form.configuration.option.always")}
							};
			List<bean.ComboboxItem> interceptedList = new List<bean.ComboboxItem>();
			foreach (KeyValuePair<int, string> interceptObj in intercepted) {
				bean.ComboboxItem cbi = new bean.ComboboxItem();
				cbi.Text = interceptObj.Value;
				int intType = interceptObj.Key;
				cbi.Value = intType.ToString();
				interceptedList.Add(cbi);
			}
			languageComboBox.DataSource = languagesList;
			languageComboBox.DisplayMember = "Text";
			languageComboBox.ValueMember = "Value";
			textBoxHost.Text = configBean.Host;
			textBoxApiKey.Text = configBean.ApiKey;

			//set language setting
			
			string key = ldScanner ? configBean.LDScannerLanguage : configBean.Language;
			int i = 0;
			foreach (KeyValuePair<string, string> lan in languages) {
				if (lan.Key.Equals(key)) {
					languageComboBox.SelectedIndex = i;
					break;
				}
				i++;
			}

			int interceptKey = configBean.Intercept;
			int j = 0;
			foreach (KeyValuePair<int, string> intercept in intercepted) {
				if (intercept.Key.Equals(interceptKey)) {
					break;
				}
				j++;
			}

			langRefresh();
		}
		/// <summary>
		/// Re-init the form with new values of original settings.
		/// </summary>
		public void Reload(ConfigurationHandler configurationHandler, util.DictionaryHelper dictionary, DocumentLogic documentLogic, bean.ConfigBean configBean, Dictionary<string, string> languages) {
			// Only swaps references: the controls are not refilled and app and version keep their
			// values, so the new bean shows only when a load method runs again.
			this.configurationHandler = configurationHandler;
			this.dictionary = dictionary;
			this.documentLogic = documentLogic;
			this.configBean = configBean;
			this.languages = languages;
		}

		public void SetConfiguration(bean.ConfigBean configBean) {
			// Replaces the bean that loading reads and that getConfigurationBean uses for the
			// language not being edited.
			this.configBean = configBean;
		}
		/// <summary>
		/// Executes check connection and key validation function.
		/// </summary>
		private void TestConfiguration() {
			try {
				bean.ConfigBean configBean = getConfigurationBean();
				if (configBean != null) {					
					// Runs the same checks in the same order as Accept, but only reports the
					// result and stores nothing; on success the message adds the server release
					// from GetSystemInfo.
					TalreTo.logic.DocumentLogic tdl = new TalreTo.logic.DocumentLogic(CalculateAccount(configBean));
					if (tdl.testConnection()) {
						if (!checkFeatureEnabled(tdl))
							return;
						
						TalreTo.LDSystem.WSSystemInfo systemInfo = tdl.GetSystemInfo();
						string server = "SolviVo " + systemInfo.release;
						string nl = Environment.NewLine;
						MessageBox.Show(dictionary.getTranslation("form.configuration.test.ok") + nl + nl + server);
					} else {
						MessageBox.Show(dictionary.getTranslation("form.configuration.test.error"),
											dictionary.getTranslation("message.error.title"),
											MessageBoxButtons.OK,
											MessageBoxIcon.Warning);
					}
				}
			} catch (Exception) {
				// Exceptions here, including from GetSystemInfo, end in this warning instead of
				// the LDFormException that Accept throws.
				MessageBox.Show(dictionary.getTranslation("form.configuration.test.error"),
									"Exception",
									MessageBoxButtons.OK,
									MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Copies only the host, as Uri, and the API key; language and version do not go into the
		/// account.
		/// </summary>
		private TalreTo.bean.LDAccount CalculateAccount(bean.ConfigBean bean) {
			TalreTo.bean.LDAccount account = new TalreTo.bean.LDAccount();
			account.Uri = bean.Host;
			account.ApiKey = bean.ApiKey;
			return account;
		}
	}
}
