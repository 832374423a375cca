/*
 * Drives the scanner and compression dialogs of a fresh main window, which the constructor shows
 * and Dispose disposes, and checks what reaches Settings.Default. Scanner and Compression open a
 * dialog from its main-window button, run the given actions on it and require that no message box
 * appeared. Settings are read back after Reload or by reopening the dialog and reading its
 * controls.
 */
using System;
using System.Windows.Forms;
using com.solvivo.gui;
using com.solvivo.gui.form;
using PelroLix.Properties;
using Xunit;
using static Tests.ProgramFixture;

namespace Tests {
    [Collection("Program")]
    public class ScannerDialogTests : IDisposable {
        readonly MainForm main = new MainForm();

        public ScannerDialogTests() {
            main.Show();
        }

        public void Dispose() {
            main.Dispose();
        }

        void Scanner(Action<ConfigurationScanner> drive) {
            Assert.Empty(Drive(() => Click(main, "buttonScanner"), drive));
        }

        void Compression(Action<CompressForm> drive) {
            Assert.Empty(Drive(() => Click(main, "buttonCompression"), drive));
        }

        static object Value(Form f, string combo) {
            return Field<ComboBox>(f, combo).SelectedValue;
        }

        [Fact]
        public void ScannerAcceptSavesEverySettingAndReopeningShowsIt() {
            Scanner(f => {
                // Choosing WIA and then Change picks the one device that the WIA selection offers,
                // whose id is checked after saving.
                Field<RadioButton>(f, "radioButtonWIA").PerformClick();
                Click(f, "buttonChange");
                Field<ComboBox>(f, "comboBoxResolution").SelectedValue = 600;
                Field<ComboBox>(f, "comboBoxDepth").SelectedValue = 1;
                Field<ComboBox>(f, "comboBoxPage").SelectedValue = 3;
                Field<ComboBox>(f, "comboBoxAlign").SelectedValue = 2;
                Field<ComboBox>(f, "comboBoxSource").SelectedValue = 1;
                Field<ComboBox>(f, "comboBoxScale").SelectedValue = 2;
                Field<ComboBox>(f, "comboBoxImageFormat").SelectedItem = "TIFF";
                // Brightness and contrast are typed as text. After reopening, the track bars must
                // hold 250 and -300.
                Field<TextBox>(f, "textBoxBrightness").Text = "250";
                Field<TextBox>(f, "textBoxContrast").Text = "-300";
                Field<RadioButton>(f, "radioButtonNativeUI").Checked = true;
                Click(f, "buttonAccept");
            });
            // Reload rereads the persisted settings instead of the values held in memory.
            Settings.Default.Reload();
            Assert.Equal(com.solvivo.wia.Scanner.StandInDeviceId, Settings.Default.deviceId);
            object[] shown = null;
            Scanner(f => {
                shown = new object[] { Field<Label>(f, "labelDeviceName").Text, Value(f, "comboBoxResolution"), Value(f, "comboBoxDepth"),
                    Value(f, "comboBoxPage"), Value(f, "comboBoxAlign"), Value(f, "comboBoxSource"), Value(f, "comboBoxScale"),
                    Field<ComboBox>(f, "comboBoxImageFormat").SelectedItem, Field<TrackBar>(f, "trackBarBrightness").Value,
                    Field<TrackBar>(f, "trackBarContrast").Value, Field<RadioButton>(f, "radioButtonNativeUI").Checked,
                    Field<ComboBox>(f, "comboBoxResolution").Enabled };
                Click(f, "buttonCancel");
            });
            // With the native interface chosen, the resolution box comes back disabled.
            Assert.Equal(new object[] { "Stand-in WIA scanner", 600, 1, 3, 2, 1, 2, "TIFF", 250, -300, true, false }, shown);
        }

        [Fact]
        public void ScannerWithoutDeviceSavesNothing() {
            // Saved values that a failed Accept must leave in place.
            Settings.Default.deviceId = "kept";
            Settings.Default.name = "kept";
            Settings.Default.usingWia = true;
            Settings.Default.Save();
            Assert.Equal(new[] { "|Select a scanner device" }, Drive<ConfigurationScanner>(() => Click(main, "buttonScanner"), f => {
                Field<RadioButton>(f, "radioButtonTWAIN").PerformClick();
                // With TWAIN and no source chosen, Accept shows an uncaptioned box and keeps the
                // dialog open, so Cancel closes it.
                Click(f, "buttonAccept");
                Click(f, "buttonCancel");
            }));
            Settings.Default.Reload();
            // Neither the device id nor the WIA choice has changed.
            Assert.Equal(new object[] { "kept", true }, new object[] { Settings.Default.deviceId, Settings.Default.usingWia });
        }

        [Fact]
        public void ResolutionIsTheNearestFromTheDevicesOrTheFixedList() {
            Settings.Default.deviceId = com.solvivo.wia.Scanner.StandInDeviceId;
            Settings.Default.name = "Stand-in WIA scanner";
            Settings.Default.usingWia = true;
            // Set in memory without saving, and the dialog opens with these values.
            Settings.Default.resolution = 250;
            object fromDevice = null, fromFixedList = null;
            Scanner(f => {
                fromDevice = Value(f, "comboBoxResolution");
                Field<RadioButton>(f, "radioButtonTWAIN").PerformClick();
                fromFixedList = Value(f, "comboBoxResolution");
                Click(f, "buttonCancel");
            });
            // Among the device's 75, 150, 240, 300 and 600, the value 250 is nearest to 240 (10
            // away, against 50 for 300). After switching to TWAIN, the fixed list gives 200.
            Assert.Equal(new object[] { 240, 200 }, new[] { fromDevice, fromFixedList });
        }

        [Fact]
        public void CompressionAcceptSavesAndReopeningShowsIt() {
            Compression(f => {
                Field<CheckBox>(f, "checkBoxCompress").Checked = true;
                // Percentage items carry leading spaces, so five is "  5", which is saved as the
                // number 5.
                Field<ComboBox>(f, "comboBoxPercentage").SelectedItem = "  5";
                Field<CheckBox>(f, "checkBoxForceA4").Checked = true;
                Click(f, "buttonAccept");
            });
            object[] shown = null;
            Compression(f => {
                shown = new object[] { Field<CheckBox>(f, "checkBoxCompress").Checked, Field<ComboBox>(f, "comboBoxPercentage").SelectedItem,
                    Field<ComboBox>(f, "comboBoxPercentage").Enabled, Field<CheckBox>(f, "checkBoxForceA4").Checked };
                // Accepting again without changes keeps the saved values, as the later Reload
                // checks.
                Click(f, "buttonAccept");
            });
            Assert.Equal(new object[] { true, "  5", true, true }, shown);
            Settings.Default.Reload();
            Assert.Equal(5, Settings.Default.percentageCompress);
        }

        [Fact]
        public void UncheckingCompressionResetsThePercentage() {
            object[] shown = null;
            Compression(f => {
                CheckBox compress = Field<CheckBox>(f, "checkBoxCompress");
                ComboBox percentage = Field<ComboBox>(f, "comboBoxPercentage");
                compress.Checked = true;
                percentage.SelectedItem = "50";
                // Unchecking resets the percentage to "  0" and disables the box before Accept.
                compress.Checked = false;
                shown = new object[] { percentage.SelectedItem, percentage.Enabled };
                Click(f, "buttonAccept");
            });
            Assert.Equal(new object[] { "  0", false }, shown);
            Settings.Default.Reload();
            // Both the compression flag and the percentage are saved as off.
            Assert.Equal(new object[] { false, 0 }, new object[] { Settings.Default.group4Compress, Settings.Default.percentageCompress });
        }
    }
}
