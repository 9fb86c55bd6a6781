/*
 * Keeps a list of tape labels in a ListView and turns it into a PDF of label sheets. Each row
 * carries the drawing options chosen when it was added. The constructor restores the controls from
 * the settings store, and the closing handler writes them back, so they carry over between runs.
 * Saving copies each row into an LTOBarcodeLabel with colours read from the colour-scheme file. It
 * then sets the static list, template, offsets and start slot on LTOBarcodePDF before generating
 * the document, and shows the resulting Labels and Pages counts in the status bar.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LTOBarcodePDF;
using PdfSharp;

namespace TapeLabels
{
    /// <summary>
    /// The main window: a list of tape labels, the options they are drawn with, and the PDF sheet
    /// made from them.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>The characters a Code 39 label may hold.</summary>
        private const string code39characters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

        /// <summary>
        /// Holds the window options and the Template section; values are written back only in
        /// Form1_FormClosing.
        /// </summary>
        private Settings settings;
        /// <summary>
        /// A second store over Colorscheme.xml beside the executable; this one object is put on
        /// every added row, and its colours are looked up only when saving.
        /// </summary>
        private Settings colorscheme;

        public Form1()
        {
            // Must run first, since every line below sets a control that it creates.
            InitializeComponent();
            Text = Program.Name + " " + Program.Version;
            Icon = Resources.Resources.icon;

            settings = new Settings();
            colorscheme = new Settings(Program.ExePathName + "Colorscheme.xml");
            // Each control falls back to the default shown when its key is missing; the keys match
            // the ones written in Form1_FormClosing.
            comboBoxAlignment.Text = settings.ReadString("", "Alignment", "0");
            checkBoxAntialiasing.Checked = settings.ReadBool("", "Antialiasing", true);
            checkBoxBorder.Checked = settings.ReadBool("", "Border", false);
            checkBoxChecksum.Checked = settings.ReadBool("", "Checksum", false);
            // The offset boxes accept -100 to 100 with one decimal place, and NumericUpDown throws
            // ArgumentOutOfRangeException when a stored value lies outside that range.
            numericUpDownOffsetX.Value = (decimal)settings.ReadDouble("", "OffsetX", 0);
            numericUpDownOffsetY.Value = (decimal)settings.ReadDouble("", "OffsetY", 0);
            // Start position accepts 0 to 1000; the int converts implicitly to decimal.
            numericUpDownStartPosition.Value = settings.ReadInt("", "StartPosition", 0);
        }

        /// <summary>
        /// Adds the label, upper-cased, with the options chosen now. Returns false and adds nothing
        /// when the label is shorter than 8 characters or holds a character outside Code 39.
        /// </summary>
        internal bool addLabel(string label, string customText)
        {
            // Upper-casing comes before the check because the table holds only capital letters, so
            // "abc123l6" passes and is stored as "ABC123L6"; a null label throws here.
            label = label.ToUpper();
            // Length is checked first, so "ABC12" (5 characters) fails without a table scan;
            // "ABC123L*" fails because '*' is not in the table, while a space is accepted.
            if (label.Length < 8 || label.Any(c => code39characters.IndexOf(c) < 0))
            {
                return false;
            }
            // Column 0 (item.Text) holds the label and sub-item 1 holds the custom text; savePdf
            // reads them back by these positions.
            ListViewItem item = new ListViewItem(new string[] { label, customText });
            // The options are captured now, so changing a checkbox later does not alter rows
            // already in the list.
            item.Tag = new ListViewLabel
            {
                Colorscheme = colorscheme,
                Alignment = comboBoxAlignment.Text,
                Antialiasing = checkBoxAntialiasing.Checked,
                Border = checkBoxBorder.Checked,
                Checksum = checkBoxChecksum.Checked
            };
            listViewLabels.Items.Add(item);
            return true;
        }

        /// <summary>
        /// Draws every label of the list on the template's sheets and saves them to fileName.
        /// Returns false and writes nothing when the list is empty.
        /// </summary>
        internal bool savePdf(string fileName)
        {
            // Checked here as well as in the button handler, so a direct caller with an empty list
            // gets false and no file is created.
            if (listViewLabels.Items.Count == 0)
            {
                return false;
            }
            List<LTOBarcodeLabel> labels = new List<LTOBarcodeLabel>();
            foreach (ListViewItem item in listViewLabels.Items)
            {
                // Every row comes from addLabel, so each Tag is a ListViewLabel.
                ListViewLabel options = (ListViewLabel)item.Tag;
                // The text colour defaults to black when the scheme has no Textcolor entry.
                labels.Add(new LTOBarcodeLabel
                {
                    Label = item.Text,
                    CustomText = item.SubItems[1].Text,
                    Colors = readColors(options.Colorscheme),
                    Textcolor = ColorTranslator.FromHtml(options.Colorscheme.ReadString("", "Textcolor", "Black")),
                    Alignment = options.Alignment,
                    Antialiasing = options.Antialiasing,
                    Border = options.Border,
                    Checksum = options.Checksum
                });
            }

            // LTOBarcodePDF is set up through static members, so each save replaces whatever the
            // previous caller left there; the list is set before the template, the same order the
            // tests use.
            LTOBarcodePDF.LTOBarcodePDF.TapeLabelList = labels;
            LTOBarcodePDF.LTOBarcodePDF.Template = readTemplate();
            // The decimal-to-double cast keeps the millimetre value as entered, e.g. 1.5 stays
            // 1.5.
            LTOBarcodePDF.LTOBarcodePDF.OffsetX = (double)numericUpDownOffsetX.Value;
            LTOBarcodePDF.LTOBarcodePDF.OffsetY = (double)numericUpDownOffsetY.Value;
            LTOBarcodePDF.LTOBarcodePDF.StartPosition = (int)numericUpDownStartPosition.Value;
            // No exception is caught here, so a failure to generate or write the file reaches the
            // caller and the status text keeps its old value.
            LTOBarcodePDF.LTOBarcodePDF.generateDocument(Program.Name).Save(fileName);
            // Labels and Pages are read after generation, so they describe the sheet just written.
            toolStripStatusLabel.Text = LTOBarcodePDF.LTOBarcodePDF.Labels + " labels on " + LTOBarcodePDF.LTOBarcodePDF.Pages + " pages";
            return true;
        }

        /// <summary>
        /// The colours of a scheme under the keys that vibrantcolor reads: "0".."9", "A".."Z"
        /// (stored as Color0..ColorZ) and "digit1".."digit6".
        /// </summary>
        private static Dictionary<string, Color> readColors(Settings scheme)
        {
            // Only keys that have a non-empty value are added; a missing key leaves no entry, and
            // the tests show that vibrantcolor then falls back to white.
            Dictionary<string, Color> colors = new Dictionary<string, Color>();
            // The first 36 table characters are 0-9 (10) and A-Z (26), leaving out - . space $ / +
            // %; Range(1, 6) adds "digit1" through "digit6", 42 keys in all.
            IEnumerable<string> keys = code39characters.Substring(0, 36).Select(c => c.ToString()).Concat(Enumerable.Range(1, 6).Select(digit => "digit" + digit));
            foreach (string key in keys)
            {
                // Single-character keys are stored with a "Color" prefix, so "A" is read from
                // "ColorA", while "digit3" is read as is; the dictionary keeps the short key.
                string value = scheme.ReadString("", key.Length == 1 ? "Color" + key : key, "");
                if (value != "")
                {
                    colors[key] = ColorTranslator.FromHtml(value);
                }
            }
            return colors;
        }

        /// <summary>
        /// The label sheet from the settings' Template section, one A4 sheet of 26 labels unless
        /// set otherwise.
        /// </summary>
        private LTOBarcodeTemplate readTemplate()
        {
            // Each value falls back to its default when missing, e.g. two columns 92 mm apart,
            // starting 20 mm from the left and 15 mm from the top; Enum.Parse throws
            // ArgumentException for a page size name that PageSize lacks.
            return new LTOBarcodeTemplate
            {
                overalloffsetxmm = settings.ReadDouble("Template", "overalloffsetxmm", 20),
                overalloffsetymm = settings.ReadDouble("Template", "overalloffsetymm", 15),
                offsetnextcolumnmm = settings.ReadDouble("Template", "offsetnextcolumnmm", 92),
                bmpwidthmm = settings.ReadDouble("Template", "bmpwidthmm", 78),
                bmpheightmm = settings.ReadDouble("Template", "bmpheightmm", 16.9),
                maxcolumns = settings.ReadInt("Template", "maxcolumns", 2),
                maxlabelsperpage = settings.ReadInt("Template", "maxlabelsperpage", 26),
                bmpoffsetymm = settings.ReadDouble("Template", "bmpoffsetymm", 3.5),
                quietzonefactor = settings.ReadDouble("Template", "quietzonefactor", 5),
                fpagesize = (PageSize)Enum.Parse(typeof(PageSize), settings.ReadString("Template", "fpagesize", "A4")),
                barcodeheightfactor = settings.ReadDouble("Template", "barcodeheightfactor", 2.5),
                prefixfontsize = settings.ReadDouble("Template", "prefixfontsize", 12),
                suffixfontsize = settings.ReadDouble("Template", "suffixfontsize", 10)
            };
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // A false result covers both the length and the character check, so one message
            // explains both rules.
            if (!addLabel(textBoxLabel.Text, textBoxCustomText.Text))
            {
                MessageBox.Show("A label needs at least 8 characters, all from the Code 39 table (0-9, A-Z, - . space $ / + %).", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // Always removes the first selected item, because removing shrinks SelectedItems, and
            // a foreach loop over a collection that changes would throw.
            while (listViewLabels.SelectedItems.Count > 0)
            {
                listViewLabels.SelectedItems[0].Remove();
            }
        }

        private void buttonSavePdf_Click(object sender, EventArgs e)
        {
            // Checked before the dialog opens, so the user is not asked for a file name that would
            // never be written.
            if (listViewLabels.Items.Count == 0)
            {
                MessageBox.Show("Add a label first.", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // DefaultExt appends ".pdf" when the typed name has no extension; the using block
            // disposes the dialog.
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "PDF files (*.pdf)|*.pdf", DefaultExt = "pdf" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The result is ignored because the list was just checked to be non-empty.
                    savePdf(dialog.FileName);
                }
            }
        }

        private void buttonAbout_Click(object sender, EventArgs e)
        {
            string license = Program.licensed ? "Licensed to " + Program.licenseduser : "Unlicensed";
            MessageBox.Show(Program.Name + "\n" + Program.Version + "\n" + Program.Copyright + "\n" + Program.Website + "\n\n" + license, "About " + Program.Name);
        }

        private void buttonExit_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, so Exit saves the options the same way the window's close
            // box does.
            Close();
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close and writes each option under the key the constructor reads;
            // nothing is stored until settings.Save at the end.
            settings.WriteString("", "Alignment", comboBoxAlignment.Text);
            settings.WriteBool("", "Antialiasing", checkBoxAntialiasing.Checked);
            settings.WriteBool("", "Border", checkBoxBorder.Checked);
            settings.WriteBool("", "Checksum", checkBoxChecksum.Checked);
            settings.WriteDouble("", "OffsetX", (double)numericUpDownOffsetX.Value);
            settings.WriteDouble("", "OffsetY", (double)numericUpDownOffsetY.Value);
            settings.WriteInt("", "StartPosition", (int)numericUpDownStartPosition.Value);
            settings.Save();
        }
    }
}
