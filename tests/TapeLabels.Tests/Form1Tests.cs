/*
 * Drives Form1 through its internal addLabel and savePdf methods and through its named controls.
 * The tests check label validation, the PDF that is written, and that options survive closing and
 * reopening the window. Parallel runs are turned off because savePdf and the LTOBarcodePDF tests
 * write the same static members of LTOBarcodePDF.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LTOBarcodePDF;
using PdfSharp.Pdf.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TapeLabels.Tests
{
    public class Form1Tests
    {
        private static string tempFile(string extension)
        {
            // A random name in the temp folder keeps runs from reusing an old file.
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + extension);
        }

        [Fact]
        public void AddedLabelsAreSavedAsAPdfSheet()
        {
            string fileName = tempFile(".pdf");
            using (Form1 form = new Form1())
            {
                // Lower case is accepted because addLabel upper-cases first; the 5-character label
                // is refused and never added.
                Assert.True(form.addLabel("abc123l6", "first"));
                Assert.True(form.addLabel("DEF456L6", ""));
                Assert.True(form.addLabel("GHI789L7", "third"));
                Assert.False(form.addLabel("ABC12", "too short"));

                Assert.True(form.savePdf(fileName));
            }

            // The static state still holds the last save after the form is disposed; 3 counts only
            // the accepted labels.
            Assert.Equal(3, LTOBarcodePDF.LTOBarcodePDF.Labels);
            LTOBarcodeLabel first = LTOBarcodePDF.LTOBarcodePDF.TapeLabelList[0];
            Assert.Equal("ABC123L6", first.Label);
            // Colours come from the shipped Colorscheme.xml under the keys vibrantcolor reads.
            Assert.Equal(ColorTranslator.FromHtml("#FDD835"), first.Colors["1"]);
            Assert.Equal(Color.Black.ToArgb(), first.Textcolor.ToArgb());
            using (var document = PdfReader.Open(fileName, PdfDocumentOpenMode.Import))
            {
                // Pages must match what the saved file really contains.
                Assert.Equal(LTOBarcodePDF.LTOBarcodePDF.Pages, document.PageCount);
            }
            File.Delete(fileName);
        }

        [Fact]
        public void RefusesLabelsOutsideCode39AndSavesNoEmptySheet()
        {
            string fileName = tempFile(".pdf");
            using (Form1 form = new Form1())
            {
                // '*' is outside the table, so the list stays empty and savePdf returns false
                // before creating the file.
                Assert.False(form.addLabel("ABC123L*", ""));
                Assert.False(form.savePdf(fileName));
            }
            Assert.False(File.Exists(fileName));
        }

        [Fact]
        public void OptionsAreKeptWhenTheWindowCloses()
        {
            using (Form1 form = new Form1())
            {
                // Controls are found by Name because the designer adds each one directly to the
                // form.
                form.Show();
                ((ComboBox)form.Controls["comboBoxAlignment"]).Text = "3";
                ((CheckBox)form.Controls["checkBoxBorder"]).Checked = true;
                ((NumericUpDown)form.Controls["numericUpDownOffsetX"]).Value = 1.5m;
                // Close raises FormClosing, whose handler writes the options; the second form
                // reads them back in its constructor.
                form.Close();
            }
            using (Form1 form = new Form1())
            {
                Assert.Equal("3", ((ComboBox)form.Controls["comboBoxAlignment"]).Text);
                Assert.True(((CheckBox)form.Controls["checkBoxBorder"]).Checked);
                Assert.Equal(1.5m, ((NumericUpDown)form.Controls["numericUpDownOffsetX"]).Value);
            }
        }
    }
}
