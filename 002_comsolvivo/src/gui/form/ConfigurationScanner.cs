/*
 * A Windows Forms dialog where the user picks a scanning interface (WIA or TWAIN), a device and
 * scan parameters, and saves them to the application settings. On Load, langRefresh translates the
 * texts and refills every combo, then readConfiguration applies the saved values; this order
 * matters because refilling a combo drops its selection. Accept copies every control into
 * Properties.Settings.Default and saves, while Cancel reloads the last saved values. The
 * interfaceChanged flag links the radio buttons' CheckedChanged and Click events so that only a
 * real switch of interface clears the chosen device. The resolution list is rebuilt from whatever
 * the selected WIA device reports.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using com.solvivo.twain;
using com.solvivo.util;
using com.solvivo.wia;
using PelroLix;
using Properties = PelroLix.Properties;
using NLog;
using com.solvivo.bean;

namespace com.solvivo.gui.form {
    /// <summary>
    ///     Class for the scanner configuration form
    /// </summary>
    public class ConfigurationScanner : Form {
        private static Logger log = LogManager.GetCurrentClassLogger();

        private readonly ConfigurationHandler configurationHandler;

        /// <summary>
        /// Supplies the translated text for every label, message and combo entry.
        /// </summary>
        private readonly DictionaryHelper dictionary;

        /// <summary>
        ///     Image format
        /// </summary>
        private string wiaFormat = "JPG";

        private bool useAdf = false;
        /// <summary>
        /// Holds the WIA Scanner created by the last Change click made while WIA was selected.
        /// </summary>
        private Scanner scanner;
        /// <summary>
        /// Identifies the chosen device: the WIA device id, or the source's name under TWAIN. Empty
        /// means no device, and the resolution refresh then keeps its default list.
        /// </summary>
        private string deviceId = "";
        /// <summary>
        /// Set by the WIA radio's CheckedChanged and cleared by either radio's Click, so the Click
        /// can tell a real switch of interface from a click on the interface already selected.
        /// </summary>
        private bool interfaceChanged = false;

        /// <summary>
        ///     Constructor de la ventana de configuración de escaneo.
        /// </summary>
        public ConfigurationScanner(ConfigurationHandler configurationHandler, DictionaryHelper dictionary) {
            this.configurationHandler = configurationHandler;

            this.dictionary = dictionary;
            // Only the layout is built here. Translations and saved values are applied later by
            // the Load handler.
            InitializeComponent();
        }

        /// <summary>
        ///     Aceptar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e) {
            // An empty device label means no device has been chosen, so Accept shows a translated
            // message and leaves the dialog open.
            if (labelDeviceName.Text.Equals("")) {
                MessageBox.Show(dictionary.getTranslation("form.configuration.scanner.device.select"));
            } else {
                Properties.Settings.Default.name = labelDeviceName.Text;

                // WIA saves the real device id. TWAIN saves the displayed name, which is also what
                // the Change handler stores as deviceId for TWAIN.
                Properties.Settings.Default.deviceId = radioButtonWIA.Checked ? deviceId : labelDeviceName.Text;

                Properties.Settings.Default.useAdf = useAdf;
                // Each combo is bound to Item objects with ValueMember "Value", so SelectedValue
                // holds the boxed integer code. Every combo needs a selection here, or the
                // unboxing cast fails. Disabled combos are still saved.
                Properties.Settings.Default.wiaIntent = (int) comboBoxDepth.SelectedValue;
                Properties.Settings.Default.resolution = (int)comboBoxResolution.SelectedValue;
                Properties.Settings.Default.pageSize = (int) comboBoxPage.SelectedValue;
                Properties.Settings.Default.align = (int) comboBoxAlign.SelectedValue;
                Properties.Settings.Default.source = (int) comboBoxSource.SelectedValue;
                Properties.Settings.Default.scale = (int) comboBoxScale.SelectedValue;
                // Keeps the value last picked in the image format combo, or "JPG" if that combo
                // never changed.
                Properties.Settings.Default.imageFormat = wiaFormat;
                Properties.Settings.Default.usingWia = radioButtonWIA.Checked;
                Properties.Settings.Default.contrast = trackBarContrast.Value;
                Properties.Settings.Default.brightness = trackBarBrightness.Value;
                Properties.Settings.Default.useNativeUI = radioButtonNativeUI.Checked;

                Properties.Settings.Default.Save();
                // Reload rereads the stored values, so the in-memory settings match what was just
                // written.
                Properties.Settings.Default.Reload();
                Close();
            }
        }

        /// <summary>
        ///     Cancelar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button2_Click(object sender, EventArgs e) {
            // Drops what the dialog changed in memory (the native UI choice) since the last save.
            Properties.Settings.Default.Reload();
            Close();
        }

        /// <summary>
        /// Handles the Change button. Under WIA, selectScanner returns true once a device is
        /// chosen. Under TWAIN, the selection dialog is tied to this form's window handle.
        /// </summary>
        private void button3_Click(object sender, EventArgs e) {
            if (radioButtonWIA.Checked) {
                scanner = new Scanner();
                if (scanner.selectScanner()) {
                    labelDeviceName.Text = scanner.getDeviceName();
                    deviceId = scanner.getDeviceID();
                    // The supported resolutions depend on the device, so the list is rebuilt for
                    // the new WIA device.
                    comboBoxResolutionRefresh();
                }
            } else {
                Twain twain = new Twain();
                twain.Init(Handle);
                twain.Select();
                // An empty current name means no TWAIN source was chosen; the previous device and
                // label stay as they were.
                if (twain.GetCurrentName().Equals("")) {
                    log.Error("Device not detected.");
                    return;
                }
                labelDeviceName.Text = twain.GetCurrentName();
                deviceId = twain.GetCurrentName();
            }
        }

        /// <summary>
        /// Fills the alignment combo with translated entries coded 0 to 2; these codes are what the
        /// align setting stores. DisplayMember and ValueMember are set before DataSource so the
        /// binding uses them from the start.
        /// </summary>
        public void comboBoxAlignRefresh() {
            List<Item> lst = new List<Item>
            {
                new Item(dictionary.getTranslation("form.configuration.scanner.comboboxAlign.left"), 0),
                new Item(dictionary.getTranslation("form.configuration.scanner.comboboxAlign.center"), 1),
                new Item(dictionary.getTranslation("form.configuration.scanner.comboboxAlign.right"), 2)
            };

            comboBoxAlign.DisplayMember = "Name";
            comboBoxAlign.ValueMember = "Value";

            comboBoxAlign.DataSource = lst;
        }

        /// <summary>
        /// Codes 0 to 2 stand for the three colour modes and are saved as wiaIntent. Replacing
        /// DataSource resets the selection, which readConfiguration sets afterwards.
        /// </summary>
        public void comboBoxDepthRefresh() {
            List<Item> lst = new List<Item>
            {
                new Item(dictionary.getTranslation("form.configuration.scanner.comboboxIntent.color"), 0),
                new Item(dictionary.getTranslation("form.configuration.scanner.comboboxIntent.grayscales"), 1),
                new Item(dictionary.getTranslation("form.configuration.scanner.comboboxIntent.whiteblack"), 2)
            };

            comboBoxDepth.DisplayMember = "Name";
            comboBoxDepth.ValueMember = "Value";

            comboBoxDepth.DataSource = lst;
        }

        /// <summary>
        /// Page size codes 0 to 3 follow this list order and are saved as pageSize.
        /// </summary>
        public void comboBoxPageRefresh() {
            List<Item> lst = new List<Item>
            {
                new Item(dictionary.getTranslation("form.configuration.scanner.comboboxPageSize.A4"), 0),
                new Item(dictionary.getTranslation("form.configuration.scanner.comboboxPageSize.letter"), 1),
                new Item(dictionary.getTranslation("form.configuration.scanner.comboboxPageSize.legal"), 2),
                new Item(dictionary.getTranslation("form.configuration.scanner.comboboxPageSize.A5"), 3)
            };

            comboBoxPage.DisplayMember = "Name";
            comboBoxPage.ValueMember = "Value";

            comboBoxPage.DataSource = lst;
        }

        /// <summary>
        /// Rebuilds the resolution list and selects the entry closest to the current resolution.
        /// For example, a saved 250 with the default list gives 100, then 150, then 200 (distance
        /// 50); 300 is also 50 away but is not strictly closer, so ties keep the earlier value and
        /// 200 wins.
        /// </summary>
        public void comboBoxResolutionRefresh() {
            int currentResolution = Properties.Settings.Default.resolution;
            // The combo's own selection wins only when it holds a bound int. After
            // readConfiguration empties the combo, SelectedValue is null and the saved setting is
            // used.
            if (comboBoxResolution.SelectedValue is int) currentResolution = (int) comboBoxResolution.SelectedValue;

            List<int> resolutions = new List<int> { 100, 150, 200, 300, 400, 600, 800, 1200 };
            if (radioButtonWIA.Checked && !string.IsNullOrEmpty(deviceId))
            {
                // A WIA device that reports no resolutions keeps the default list, so the list is
                // never empty and resolutions[0] is always valid.
                List<int> supportedResolutions = WiaApi.GetSupportedResolutions(deviceId);
                if (supportedResolutions.Count > 0)
                    resolutions = supportedResolutions;
            }

            List<Item> items = new List<Item>();
            int closest = resolutions[0];
            foreach (int resolution in resolutions)
            {
                items.Add(new Item(resolution + " ppp", resolution));
                if (Math.Abs(resolution - currentResolution) < Math.Abs(closest - currentResolution))
                    closest = resolution;
            }

            comboBoxResolution.DisplayMember = "Name";
            comboBoxResolution.ValueMember = "Value";
            comboBoxResolution.DataSource = items;
            // closest is always taken from the list, so this selection always matches an entry.
            comboBoxResolution.SelectedValue = closest;
        }

        /// <summary>
        /// The ratio labels are fixed strings; codes 0 to 3 are what the scale setting stores.
        /// </summary>
        public void comboBoxScaleRefresh() {
            List<Item> lst = new List<Item>
            {
                new Item("1:1", 0),
                new Item("1:2", 1),
                new Item("1:4", 2),
                new Item("1:8", 3)
            };

            comboBoxScale.DisplayMember = "Name";
            comboBoxScale.ValueMember = "Value";

            comboBoxScale.DataSource = lst;
        }

        /// <summary>
        /// Source codes 0 to 2 follow this list order and are saved as source.
        /// </summary>
        public void comboBoxSourceRefresh() {
            List<Item> lst = new List<Item>
            {
                new Item(dictionary.getTranslation("form.configuration.scanner.comboboxSource.glass"), 0),
                new Item(dictionary.getTranslation("form.configuration.scanner.comboboxSource.feeder"), 1),
                new Item(dictionary.getTranslation("form.configuration.scanner.comboboxSource.duplex"), 2)
            };

            comboBoxSource.DisplayMember = "Name";
            comboBoxSource.ValueMember = "Value";

            comboBoxSource.DataSource = lst;
        }

        private void comboBoxWiaFormat_SelectedIndexChanged(object sender, EventArgs e) {
            // The format items are plain strings, so ToString gives the text that Accept saves as
            // imageFormat.
            wiaFormat = comboBoxImageFormat.SelectedItem.ToString();
        }

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }


        /// <summary>
        /// Turns the seven scan-parameter combos on or off together. The contrast and brightness
        /// track bars and text boxes are not touched.
        /// </summary>
        private void enableControls(bool isWia) {
            if (isWia) {
                comboBoxDepth.Enabled = true;
                comboBoxResolution.Enabled = true;
                comboBoxPage.Enabled = true;
                comboBoxAlign.Enabled = true;
                comboBoxSource.Enabled = true;
                comboBoxScale.Enabled = true;
                comboBoxImageFormat.Enabled = true;
            } else {
                comboBoxDepth.Enabled = false;
                comboBoxResolution.Enabled = false;
                comboBoxPage.Enabled = false;
                comboBoxAlign.Enabled = false;
                comboBoxSource.Enabled = false;
                comboBoxScale.Enabled = false;
                comboBoxImageFormat.Enabled = false;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textBoxContrast = new System.Windows.Forms.TextBox();
            this.textBoxBrightness = new System.Windows.Forms.TextBox();
            this.labelContrast = new System.Windows.Forms.Label();
            this.labelBrightness = new System.Windows.Forms.Label();
            this.labelAlign = new System.Windows.Forms.Label();
            this.labelScale = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioButtonPredefined = new System.Windows.Forms.RadioButton();
            this.radioButtonNativeUI = new System.Windows.Forms.RadioButton();
            this.labelPageSize = new System.Windows.Forms.Label();
            this.trackBarContrast = new System.Windows.Forms.TrackBar();
            this.trackBarBrightness = new System.Windows.Forms.TrackBar();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.comboBoxImageFormat = new System.Windows.Forms.ComboBox();
            this.comboBoxScale = new System.Windows.Forms.ComboBox();
            this.comboBoxAlign = new System.Windows.Forms.ComboBox();
            this.comboBoxDepth = new System.Windows.Forms.ComboBox();
            this.comboBoxResolution = new System.Windows.Forms.ComboBox();
            this.comboBoxPage = new System.Windows.Forms.ComboBox();
            this.labelType = new System.Windows.Forms.Label();
            this.labelDeviceName = new System.Windows.Forms.Label();
            this.comboBoxSource = new System.Windows.Forms.ComboBox();
            this.buttonChange = new System.Windows.Forms.Button();
            this.labelResolution = new System.Windows.Forms.Label();
            this.labelIntent = new System.Windows.Forms.Label();
            this.labelOrigen = new System.Windows.Forms.Label();
            this.labelScan = new System.Windows.Forms.Label();
            this.buttonAccept = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.radioButtonWIA = new System.Windows.Forms.RadioButton();
            this.radioButtonTWAIN = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarContrast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarBrightness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textBoxContrast);
            this.groupBox1.Controls.Add(this.textBoxBrightness);
            this.groupBox1.Controls.Add(this.labelContrast);
            this.groupBox1.Controls.Add(this.labelBrightness);
            this.groupBox1.Controls.Add(this.labelAlign);
            this.groupBox1.Controls.Add(this.labelScale);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.labelPageSize);
            this.groupBox1.Controls.Add(this.trackBarContrast);
            this.groupBox1.Controls.Add(this.trackBarBrightness);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.comboBoxImageFormat);
            this.groupBox1.Controls.Add(this.comboBoxScale);
            this.groupBox1.Controls.Add(this.comboBoxAlign);
            this.groupBox1.Controls.Add(this.comboBoxDepth);
            this.groupBox1.Controls.Add(this.comboBoxResolution);
            this.groupBox1.Controls.Add(this.comboBoxPage);
            this.groupBox1.Controls.Add(this.labelType);
            this.groupBox1.Controls.Add(this.labelDeviceName);
            this.groupBox1.Controls.Add(this.comboBoxSource);
            this.groupBox1.Controls.Add(this.buttonChange);
            this.groupBox1.Controls.Add(this.labelResolution);
            this.groupBox1.Controls.Add(this.labelIntent);
            this.groupBox1.Controls.Add(this.labelOrigen);
            this.groupBox1.Controls.Add(this.labelScan);
            this.groupBox1.Location = new System.Drawing.Point(11, 1);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(764, 390);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            // 
            // textBoxContrast
            // 
            this.textBoxContrast.Location = new System.Drawing.Point(689, 325);
            this.textBoxContrast.Margin = new System.Windows.Forms.Padding(4);
            this.textBoxContrast.Name = "textBoxContrast";
            this.textBoxContrast.Size = new System.Drawing.Size(51, 22);
            this.textBoxContrast.TabIndex = 35;
            this.textBoxContrast.TextChanged += new System.EventHandler(this.textBoxContrast_TextChanged);
            // 
            // textBoxBrightness
            // 
            this.textBoxBrightness.Location = new System.Drawing.Point(689, 244);
            this.textBoxBrightness.Margin = new System.Windows.Forms.Padding(4);
            this.textBoxBrightness.Name = "textBoxBrightness";
            this.textBoxBrightness.Size = new System.Drawing.Size(51, 22);
            this.textBoxBrightness.TabIndex = 34;
            this.textBoxBrightness.TextChanged += new System.EventHandler(this.textBoxBrightness_TextChanged);
            // 
            // labelContrast
            // 
            this.labelContrast.AutoSize = true;
            this.labelContrast.Location = new System.Drawing.Point(513, 305);
            this.labelContrast.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelContrast.Name = "labelContrast";
            this.labelContrast.Size = new System.Drawing.Size(61, 17);
            this.labelContrast.TabIndex = 33;
            this.labelContrast.Text = "Contrast";
            // 
            // labelBrightness
            // 
            this.labelBrightness.AutoSize = true;
            this.labelBrightness.Location = new System.Drawing.Point(513, 224);
            this.labelBrightness.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelBrightness.Name = "labelBrightness";
            this.labelBrightness.Size = new System.Drawing.Size(75, 17);
            this.labelBrightness.TabIndex = 32;
            this.labelBrightness.Text = "Brightness";
            // 
            // labelAlign
            // 
            this.labelAlign.AutoSize = true;
            this.labelAlign.Location = new System.Drawing.Point(511, 161);
            this.labelAlign.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelAlign.Name = "labelAlign";
            this.labelAlign.Size = new System.Drawing.Size(110, 17);
            this.labelAlign.TabIndex = 31;
            this.labelAlign.Text = "Horizontal align:";
            // 
            // labelScale
            // 
            this.labelScale.AutoSize = true;
            this.labelScale.Location = new System.Drawing.Point(511, 108);
            this.labelScale.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelScale.Name = "labelScale";
            this.labelScale.Size = new System.Drawing.Size(47, 17);
            this.labelScale.TabIndex = 30;
            this.labelScale.Text = "Scale:";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radioButtonPredefined);
            this.panel1.Controls.Add(this.radioButtonNativeUI);
            this.panel1.Location = new System.Drawing.Point(248, 55);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(493, 33);
            this.panel1.TabIndex = 29;
            // 
            // radioButtonPredefined
            // 
            this.radioButtonPredefined.AutoSize = true;
            this.radioButtonPredefined.Location = new System.Drawing.Point(4, 4);
            this.radioButtonPredefined.Margin = new System.Windows.Forms.Padding(4);
            this.radioButtonPredefined.Name = "radioButtonPredefined";
            this.radioButtonPredefined.Size = new System.Drawing.Size(179, 21);
            this.radioButtonPredefined.TabIndex = 27;
            this.radioButtonPredefined.TabStop = true;
            this.radioButtonPredefined.Text = "Use predefined settings";
            this.radioButtonPredefined.UseVisualStyleBackColor = true;
            // 
            // radioButtonNativeUI
            // 
            this.radioButtonNativeUI.AutoSize = true;
            this.radioButtonNativeUI.Location = new System.Drawing.Point(315, 5);
            this.radioButtonNativeUI.Margin = new System.Windows.Forms.Padding(4);
            this.radioButtonNativeUI.Name = "radioButtonNativeUI";
            this.radioButtonNativeUI.Size = new System.Drawing.Size(113, 21);
            this.radioButtonNativeUI.TabIndex = 28;
            this.radioButtonNativeUI.TabStop = true;
            this.radioButtonNativeUI.Text = "Use native UI";
            this.radioButtonNativeUI.UseVisualStyleBackColor = true;
            this.radioButtonNativeUI.CheckedChanged += new System.EventHandler(this.radioButtonNativeUI_CheckedChanged);
            // 
            // labelPageSize
            // 
            this.labelPageSize.AutoSize = true;
            this.labelPageSize.Location = new System.Drawing.Point(244, 273);
            this.labelPageSize.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelPageSize.Name = "labelPageSize";
            this.labelPageSize.Size = new System.Drawing.Size(74, 17);
            this.labelPageSize.TabIndex = 18;
            this.labelPageSize.Text = "Page size:";
            // 
            // trackBarContrast
            // 
            this.trackBarContrast.Location = new System.Drawing.Point(517, 325);
            this.trackBarContrast.Margin = new System.Windows.Forms.Padding(4);
            this.trackBarContrast.Maximum = 1000;
            this.trackBarContrast.Minimum = -1000;
            this.trackBarContrast.Name = "trackBarContrast";
            this.trackBarContrast.Size = new System.Drawing.Size(168, 56);
            this.trackBarContrast.TabIndex = 25;
            this.trackBarContrast.TickFrequency = 200;
            this.trackBarContrast.Scroll += new System.EventHandler(this.trackBarContrast_Scroll);
            // 
            // trackBarBrightness
            // 
            this.trackBarBrightness.Location = new System.Drawing.Point(515, 244);
            this.trackBarBrightness.Margin = new System.Windows.Forms.Padding(4);
            this.trackBarBrightness.Maximum = 1000;
            this.trackBarBrightness.Minimum = -1000;
            this.trackBarBrightness.Name = "trackBarBrightness";
            this.trackBarBrightness.Size = new System.Drawing.Size(179, 56);
            this.trackBarBrightness.TabIndex = 26;
            this.trackBarBrightness.TickFrequency = 200;
            this.trackBarBrightness.Scroll += new System.EventHandler(this.trackBarBrightness_Scroll);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = global::PelroLix.Properties.Resources.BackgroundImageLogoSolviVo;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox1.Location = new System.Drawing.Point(15, 22);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(201, 181);
            this.pictureBox1.TabIndex = 15;
            this.pictureBox1.TabStop = false;
            // 
            // comboBoxImageFormat
            // 
            this.comboBoxImageFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxImageFormat.FormattingEnabled = true;
            this.comboBoxImageFormat.Items.AddRange(new object[] {
            "PNG",
            "BMP",
            "JPG",
            "TIFF",
            "GIF"});
            this.comboBoxImageFormat.Location = new System.Drawing.Point(248, 346);
            this.comboBoxImageFormat.Margin = new System.Windows.Forms.Padding(4);
            this.comboBoxImageFormat.Name = "comboBoxImageFormat";
            this.comboBoxImageFormat.Size = new System.Drawing.Size(196, 24);
            this.comboBoxImageFormat.TabIndex = 11;
            this.comboBoxImageFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxWiaFormat_SelectedIndexChanged);
            // 
            // comboBoxScale
            // 
            this.comboBoxScale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxScale.FormattingEnabled = true;
            this.comboBoxScale.Location = new System.Drawing.Point(515, 128);
            this.comboBoxScale.Margin = new System.Windows.Forms.Padding(4);
            this.comboBoxScale.Name = "comboBoxScale";
            this.comboBoxScale.Size = new System.Drawing.Size(196, 24);
            this.comboBoxScale.TabIndex = 24;
            // 
            // comboBoxAlign
            // 
            this.comboBoxAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAlign.FormattingEnabled = true;
            this.comboBoxAlign.Location = new System.Drawing.Point(515, 181);
            this.comboBoxAlign.Margin = new System.Windows.Forms.Padding(4);
            this.comboBoxAlign.Name = "comboBoxAlign";
            this.comboBoxAlign.Size = new System.Drawing.Size(196, 24);
            this.comboBoxAlign.TabIndex = 17;
            // 
            // comboBoxDepth
            // 
            this.comboBoxDepth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDepth.FormattingEnabled = true;
            this.comboBoxDepth.Location = new System.Drawing.Point(248, 181);
            this.comboBoxDepth.Margin = new System.Windows.Forms.Padding(4);
            this.comboBoxDepth.Name = "comboBoxDepth";
            this.comboBoxDepth.Size = new System.Drawing.Size(196, 24);
            this.comboBoxDepth.TabIndex = 21;
            // 
            // comboBoxResolution
            // 
            this.comboBoxResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxResolution.FormattingEnabled = true;
            this.comboBoxResolution.Location = new System.Drawing.Point(248, 236);
            this.comboBoxResolution.Margin = new System.Windows.Forms.Padding(4);
            this.comboBoxResolution.Name = "comboBoxResolution";
            this.comboBoxResolution.Size = new System.Drawing.Size(196, 24);
            this.comboBoxResolution.TabIndex = 20;
            // 
            // comboBoxPage
            // 
            this.comboBoxPage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPage.FormattingEnabled = true;
            this.comboBoxPage.Location = new System.Drawing.Point(248, 293);
            this.comboBoxPage.Margin = new System.Windows.Forms.Padding(4);
            this.comboBoxPage.Name = "comboBoxPage";
            this.comboBoxPage.Size = new System.Drawing.Size(196, 24);
            this.comboBoxPage.TabIndex = 19;
            // 
            // labelType
            // 
            this.labelType.AutoSize = true;
            this.labelType.Location = new System.Drawing.Point(244, 326);
            this.labelType.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(44, 17);
            this.labelType.TabIndex = 10;
            this.labelType.Text = "Type:";
            // 
            // labelDeviceName
            // 
            this.labelDeviceName.AutoSize = true;
            this.labelDeviceName.Location = new System.Drawing.Point(340, 26);
            this.labelDeviceName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelDeviceName.Name = "labelDeviceName";
            this.labelDeviceName.Size = new System.Drawing.Size(0, 17);
            this.labelDeviceName.TabIndex = 6;
            // 
            // comboBoxSource
            // 
            this.comboBoxSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSource.FormattingEnabled = true;
            this.comboBoxSource.Location = new System.Drawing.Point(248, 128);
            this.comboBoxSource.Margin = new System.Windows.Forms.Padding(4);
            this.comboBoxSource.Name = "comboBoxSource";
            this.comboBoxSource.Size = new System.Drawing.Size(196, 24);
            this.comboBoxSource.TabIndex = 18;
            // 
            // buttonChange
            // 
            this.buttonChange.Location = new System.Drawing.Point(560, 20);
            this.buttonChange.Margin = new System.Windows.Forms.Padding(4);
            this.buttonChange.Name = "buttonChange";
            this.buttonChange.Size = new System.Drawing.Size(108, 28);
            this.buttonChange.TabIndex = 4;
            this.buttonChange.Text = "Change...";
            this.buttonChange.UseVisualStyleBackColor = true;
            this.buttonChange.Click += new System.EventHandler(this.button3_Click);
            // 
            // labelResolution
            // 
            this.labelResolution.AutoSize = true;
            this.labelResolution.Location = new System.Drawing.Point(244, 217);
            this.labelResolution.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelResolution.Name = "labelResolution";
            this.labelResolution.Size = new System.Drawing.Size(108, 17);
            this.labelResolution.TabIndex = 3;
            this.labelResolution.Text = "Resolution (dpi)";
            // 
            // labelIntent
            // 
            this.labelIntent.AutoSize = true;
            this.labelIntent.Location = new System.Drawing.Point(244, 161);
            this.labelIntent.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelIntent.Name = "labelIntent";
            this.labelIntent.Size = new System.Drawing.Size(89, 17);
            this.labelIntent.TabIndex = 2;
            this.labelIntent.Text = "Color format:";
            // 
            // labelOrigen
            // 
            this.labelOrigen.AutoSize = true;
            this.labelOrigen.Location = new System.Drawing.Point(244, 108);
            this.labelOrigen.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelOrigen.Name = "labelOrigen";
            this.labelOrigen.Size = new System.Drawing.Size(57, 17);
            this.labelOrigen.TabIndex = 1;
            this.labelOrigen.Text = "Source:";
            // 
            // labelScan
            // 
            this.labelScan.AutoSize = true;
            this.labelScan.Location = new System.Drawing.Point(252, 26);
            this.labelScan.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelScan.Name = "labelScan";
            this.labelScan.Size = new System.Drawing.Size(65, 17);
            this.labelScan.TabIndex = 0;
            this.labelScan.Text = "Scanner:";
            // 
            // buttonAccept
            // 
            this.buttonAccept.Location = new System.Drawing.Point(567, 399);
            this.buttonAccept.Margin = new System.Windows.Forms.Padding(4);
            this.buttonAccept.Name = "buttonAccept";
            this.buttonAccept.Size = new System.Drawing.Size(100, 28);
            this.buttonAccept.TabIndex = 13;
            this.buttonAccept.Text = "Accept";
            this.buttonAccept.UseVisualStyleBackColor = true;
            this.buttonAccept.Click += new System.EventHandler(this.button1_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(675, 399);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 28);
            this.buttonCancel.TabIndex = 14;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.button2_Click);
            // 
            // radioButtonWIA
            // 
            this.radioButtonWIA.AutoSize = true;
            this.radioButtonWIA.Location = new System.Drawing.Point(36, 226);
            this.radioButtonWIA.Margin = new System.Windows.Forms.Padding(4);
            this.radioButtonWIA.Name = "radioButtonWIA";
            this.radioButtonWIA.Size = new System.Drawing.Size(54, 21);
            this.radioButtonWIA.TabIndex = 15;
            this.radioButtonWIA.TabStop = true;
            this.radioButtonWIA.Text = "WIA";
            this.radioButtonWIA.UseVisualStyleBackColor = true;
            this.radioButtonWIA.CheckedChanged += new System.EventHandler(this.radioButtonWIA_CheckedChanged);
            this.radioButtonWIA.Click += new System.EventHandler(this.radioButtonWIA_Click);
            // 
            // radioButtonTWAIN
            // 
            this.radioButtonTWAIN.AutoSize = true;
            this.radioButtonTWAIN.Location = new System.Drawing.Point(127, 226);
            this.radioButtonTWAIN.Margin = new System.Windows.Forms.Padding(4);
            this.radioButtonTWAIN.Name = "radioButtonTWAIN";
            this.radioButtonTWAIN.Size = new System.Drawing.Size(73, 21);
            this.radioButtonTWAIN.TabIndex = 16;
            this.radioButtonTWAIN.TabStop = true;
            this.radioButtonTWAIN.Text = "TWAIN";
            this.radioButtonTWAIN.UseVisualStyleBackColor = true;
            this.radioButtonTWAIN.CheckedChanged += new System.EventHandler(this.radioButtonTWAIN_CheckedChanged);
            this.radioButtonTWAIN.Click += new System.EventHandler(this.radioButtonTWAIN_Click);
            // 
            // ConfigurationScanner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 434);
            this.Controls.Add(this.radioButtonTWAIN);
            this.Controls.Add(this.radioButtonWIA);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonAccept);
            this.Controls.Add(this.groupBox1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigurationScanner";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configuration Scanner";
            this.Load += new System.EventHandler(this.ScannerPreferences_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarContrast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarBrightness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Must run before readConfiguration, because refilling the combos clears their selections.
        /// The resolution combo is refreshed last; on first load it has no selection, so the saved
        /// resolution is the starting point.
        /// </summary>
        public void langRefresh() {
            Text = dictionary.getTranslation("form.configuration.scanner.name");

            labelScan.Text = dictionary.getTranslation("form.configuration.scanner.device") + ":";
            labelOrigen.Text = dictionary.getTranslation("form.configuration.scanner.origen") + ":";
            labelIntent.Text = dictionary.getTranslation("form.configuration.scanner.intent") + ":";
            labelResolution.Text = dictionary.getTranslation("form.configuration.scanner.resolution") + ":";
            labelType.Text = dictionary.getTranslation("form.configuration.scanner.type") + ":";
            labelAlign.Text = dictionary.getTranslation("form.configuration.scanner.label.align") + ":";
            labelScale.Text = dictionary.getTranslation("form.configuration.scanner.label.scale") + ":";
            labelContrast.Text = dictionary.getTranslation("form.configuration.scanner.label.contrast") + ":";
            labelBrightness.Text = dictionary.getTranslation("form.configuration.scanner.label.brightness") + ":";

            buttonAccept.Text = dictionary.getTranslation("form.configuration.scanner.button.accept");
            buttonCancel.Text = dictionary.getTranslation("form.configuration.scanner.button.cancel");
            buttonChange.Text = dictionary.getTranslation("form.configuration.scanner.button.change") + "...";

            labelPageSize.Text = dictionary.getTranslation("form.configuration.scanner.label.pageSize");

            radioButtonNativeUI.Text = dictionary.getTranslation("form.configuration.scanner.radioButtonNativeUI");
            radioButtonPredefined.Text = dictionary.getTranslation("form.configuration.scanner.radioButtonPredefined");

            comboBoxAlignRefresh();
            comboBoxDepthRefresh();
            comboBoxSourceRefresh();
            comboBoxPageRefresh();
            comboBoxScaleRefresh();
            comboBoxResolutionRefresh();
        }

        private void radioButtonNativeUI_CheckedChanged(object sender, EventArgs e) {
            if (radioButtonNativeUI.Checked) {
                // With the native UI chosen, the predefined parameter combos are disabled.
                enableControls(false);
                // This changes the in-memory settings at once. Only Save in the Accept handler
                // writes it to disk; Cancel reloads the saved value.
                Properties.Settings.Default.useNativeUI = true;
            } else {
                enableControls(true);
                Properties.Settings.Default.useNativeUI = false;
            }
        }

        private void radioButtonTWAIN_CheckedChanged(object sender, EventArgs e) {
        }

        private void radioButtonTWAIN_Click(object sender, EventArgs e) {
            // Device ids are specific to one interface, so switching interface clears the
            // selection. The resolution list then falls back to the default values. This runs on
            // Click rather than CheckedChanged, so setting Checked in readConfiguration does not
            // wipe the device loaded from settings; a click on the interface already selected
            // keeps it too.
            if (!interfaceChanged) return;
            interfaceChanged = false;
            labelDeviceName.Text = "";
            deviceId = "";
            comboBoxResolutionRefresh();
        }

        private void radioButtonWIA_CheckedChanged(object sender, EventArgs e) {
            // WIA's state changes with every switch of interface, either way.
            interfaceChanged = true;
        }

        /// <summary>
        /// Same logic as the TWAIN Click handler. With deviceId now empty, the resolution list
        /// falls back to the default values.
        /// </summary>
        private void radioButtonWIA_Click(object sender, EventArgs e) {
            if (!interfaceChanged) return;
            interfaceChanged = false;
            labelDeviceName.Text = "";
            deviceId = "";
            comboBoxResolutionRefresh();
        }

        /// <summary>
        /// Setting a radio's Checked state here raises the WIA CheckedChanged, which sets
        /// interfaceChanged; that flag is cleared just after, so the first later click on the
        /// current interface does not wipe the restored device.
        /// </summary>
        private void readConfiguration() {
            if (Properties.Settings.Default.usingWia) {
                radioButtonWIA.Checked = true;
            } else {
                radioButtonTWAIN.Checked = true;
                enableControls(false);
            }
            interfaceChanged = false;

            // The saved device is restored only when a device id was stored; the label shows the
            // saved name.
            if (!Properties.Settings.Default.deviceId.Equals("")) {
                labelDeviceName.Text = Properties.Settings.Default.name;
                deviceId = Properties.Settings.Default.deviceId;
            }

            // Checking the native UI radio raises its CheckedChanged, which writes the same
            // useNativeUI value back to memory. The enabled state chosen in this block replaces
            // the one set above for TWAIN.
            if (Properties.Settings.Default.useNativeUI) {
                radioButtonNativeUI.Checked = true;
                enableControls(false);
            } else {
                radioButtonPredefined.Checked = true;
                enableControls(true);
            }

            // These codes select entries that langRefresh has just bound.
            comboBoxAlign.SelectedValue = Properties.Settings.Default.align;
            comboBoxDepth.SelectedValue = Properties.Settings.Default.wiaIntent;
            comboBoxSource.SelectedValue = Properties.Settings.Default.source;
            comboBoxPage.SelectedValue = Properties.Settings.Default.pageSize;
            comboBoxScale.SelectedValue = Properties.Settings.Default.scale;
            // The combo is emptied first so the refresh below starts from the saved resolution
            // (under Mono, selecting a value the list lacks selects its first entry instead).
            // The refresh then snaps it to the closest value the selected WIA device supports.
            comboBoxResolution.DataSource = null;
            comboBoxResolutionRefresh();

            comboBoxImageFormat.SelectedItem = Properties.Settings.Default.imageFormat;

            // Setting the text raises TextChanged, which already moves the track bar when the
            // value lies within -1000 to 1000. Assigning Value directly with a saved value outside
            // that range throws, and the Load handler wraps the error.
            textBoxContrast.Text = Properties.Settings.Default.contrast.ToString();
            textBoxBrightness.Text = Properties.Settings.Default.brightness.ToString();
            trackBarContrast.Value = Properties.Settings.Default.contrast;
            trackBarBrightness.Value = Properties.Settings.Default.brightness;
        }

        /// <summary>
        /// Any failure while translating or restoring settings is rethrown with the message "load
        /// configuration" and the original error as its inner exception.
        /// </summary>
        private void ScannerPreferences_Load(object sender, EventArgs e) {
            try {
                langRefresh();

                readConfiguration();
            } catch (Exception ex) {
                throw new Exception("load configuration", ex);
            }
        }

        private void textBoxBrightness_TextChanged(object sender, EventArgs e) {
            // Text that doesn't parse or falls outside the track bar's range (for example "1500")
            // leaves the bar where it was; "-20" moves it.
            if (int.TryParse(textBoxBrightness.Text, out int val)) {
                if (val >= trackBarBrightness.Minimum && val <= trackBarBrightness.Maximum)
                    trackBarBrightness.Value = val;
            }
        }

        private void textBoxContrast_TextChanged(object sender, EventArgs e) {
            if (int.TryParse(textBoxContrast.Text, out int val)) {
                if (val >= trackBarContrast.Minimum && val <= trackBarContrast.Maximum)
                    trackBarContrast.Value = val;
            }
        }

        private void trackBarBrightness_Scroll(object sender, EventArgs e) {
            // Scroll fires only for user moves. The TextChanged raised here sets the bar to the
            // value it already has, so the sync does not loop.
            textBoxBrightness.Text = trackBarBrightness.Value.ToString("G");
        }

        private void trackBarContrast_Scroll(object sender, EventArgs e) {
            textBoxContrast.Text = trackBarContrast.Value.ToString("G");
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox comboBoxImageFormat;
        private System.Windows.Forms.Label labelType;
        /// <summary>
        /// Its text doubles as the "device chosen" test in the Accept handler.
        /// </summary>
        private System.Windows.Forms.Label labelDeviceName;
        private System.Windows.Forms.Button buttonChange;
        private System.Windows.Forms.Label labelResolution;
        private System.Windows.Forms.Label labelIntent;
        private System.Windows.Forms.Label labelOrigen;
        private System.Windows.Forms.Label labelScan;
        private System.Windows.Forms.Button buttonAccept;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.RadioButton radioButtonWIA;
        private System.Windows.Forms.RadioButton radioButtonTWAIN;
        private System.Windows.Forms.Label labelPageSize;
        private System.Windows.Forms.ComboBox comboBoxAlign;
        private System.Windows.Forms.ComboBox comboBoxSource;
        private System.Windows.Forms.ComboBox comboBoxPage;
        private System.Windows.Forms.ComboBox comboBoxResolution;
        private System.Windows.Forms.ComboBox comboBoxDepth;
        private System.Windows.Forms.ComboBox comboBoxScale;
        /// <summary>
        /// Both track bars span -1000 to 1000, as set in the designer code, and their values are
        /// saved as contrast and brightness.
        /// </summary>
        private System.Windows.Forms.TrackBar trackBarContrast;
        private System.Windows.Forms.TrackBar trackBarBrightness;
        private System.Windows.Forms.RadioButton radioButtonPredefined;
        private System.Windows.Forms.RadioButton radioButtonNativeUI;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelContrast;
        private System.Windows.Forms.Label labelBrightness;
        private System.Windows.Forms.Label labelAlign;
        private System.Windows.Forms.Label labelScale;
        private System.Windows.Forms.TextBox textBoxContrast;
        private System.Windows.Forms.TextBox textBoxBrightness;
    }
}
