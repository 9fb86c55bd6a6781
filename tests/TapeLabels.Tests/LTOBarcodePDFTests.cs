/*
 * Exercises LTOBarcodePDF directly through its static members. The tests cover the page count for
 * a given start slot, the mod 43 check character, the order of colour lookup, drawing every
 * alignment, and the exception for a short label. Each test first calls setUp, which replaces the
 * shared list, template, offsets and start position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using LTOBarcodePDF;
using PdfSharp;
using PdfSharp.Pdf;
using Xunit;

namespace TapeLabels.Tests
{
    public class LTOBarcodePDFTests
    {
        /// <summary>
        /// Border, checksum and antialiasing are all on, and only the "1" colour is set, so every
        /// drawing branch those flags enable is taken.
        /// </summary>
        private static LTOBarcodeLabel label(string text, string alignment)
        {
            return new LTOBarcodeLabel
            {
                Label = text,
                Alignment = alignment,
                Colors = new Dictionary<string, Color> { { "1", Color.Yellow } },
                Textcolor = Color.Black,
                Antialiasing = true,
                Border = true,
                Checksum = true,
                CustomText = "custom text"
            };
        }

        /// <summary>Sets the list first, then the sheet, as Form1 does.</summary>
        private static void setUp(List<LTOBarcodeLabel> labels, int labelsPerPage, PageSize pageSize, int startPosition)
        {
            // The offsets are reset to zero here, so an earlier test or a Form1 save cannot leave
            // its values behind.
            LTOBarcodePDF.LTOBarcodePDF.TapeLabelList = labels;
            LTOBarcodePDF.LTOBarcodePDF.Template = new LTOBarcodeTemplate
            {
                overalloffsetxmm = 20, overalloffsetymm = 15, offsetnextcolumnmm = 92,
                bmpwidthmm = 78, bmpheightmm = 16.9, maxcolumns = 2, maxlabelsperpage = labelsPerPage,
                bmpoffsetymm = 3.5, quietzonefactor = 5, fpagesize = pageSize,
                barcodeheightfactor = 2.5, prefixfontsize = 12, suffixfontsize = 10
            };
            LTOBarcodePDF.LTOBarcodePDF.OffsetX = 0;
            LTOBarcodePDF.LTOBarcodePDF.OffsetY = 0;
            LTOBarcodePDF.LTOBarcodePDF.StartPosition = startPosition;
        }

        [Fact]
        public void PagesCoverTheSkippedStartSlotsRoundedUp()
        {
            // Ten labels, ABC120L6 to ABC129L6, each 8 characters long.
            List<LTOBarcodeLabel> labels = Enumerable.Range(0, 10).Select(i => label("ABC12" + i + "L6", "0")).ToList();
            setUp(labels, 8, PageSize.A5, 5);
            // With 5 slots skipped and 10 labels, 15 slots at 8 per page round up to 2 pages.
            Assert.Equal(2, LTOBarcodePDF.LTOBarcodePDF.Pages);
            Assert.Equal(10, LTOBarcodePDF.LTOBarcodePDF.Labels);
            Assert.Equal(8, LTOBarcodePDF.LTOBarcodePDF.LabelsPerPage);

            LTOBarcodePDF.LTOBarcodePDF.StartPosition = 7;
            // Moving the start to 7 gives 17 slots, and 17 / 8 rounds up to 3, with no new setUp.
            Assert.Equal(3, LTOBarcodePDF.LTOBarcodePDF.Pages);
            PdfDocument document = LTOBarcodePDF.LTOBarcodePDF.generateDocument("sheet");
            Assert.Equal(3, document.PageCount);
            // The third page keeps the A5 width of 148 mm, to within one millimetre.
            Assert.Equal(148, document.Pages[2].Width.Millimeter, 0);
        }

        [Fact]
        public void CheckCharacterIsTheMod43SumOfTheTableIndexes()
        {
            // A is 10 and B is 11 in the Code 39 table; their sum, 21, is the index of L.
            Assert.Equal("L", LTOBarcodePDF.LTOBarcodePDF.ValidateMod43("AB"));
            // A10 B11 C12 1 2 3 L21 6 = 66, and 66 mod 43 = 23, which is N.
            Assert.Equal("N", LTOBarcodePDF.LTOBarcodePDF.ValidateMod43("ABC123L6"));
        }

        [Fact]
        public void PositionColourComesBeforeCharacterColourThenWhite()
        {
            Dictionary<string, Color> colors = new Dictionary<string, Color> { { "digit1", Color.Red }, { "A", Color.Blue } };
            // Position 0 takes the "digit1" colour even though 'A' has its own colour.
            Assert.Equal(Color.Red, LTOBarcodePDF.LTOBarcodePDF.vibrantcolor(0, 'A', colors));
            // Position 1 has no "digit2" entry, so the character's colour is used.
            Assert.Equal(Color.Blue, LTOBarcodePDF.LTOBarcodePDF.vibrantcolor(1, 'A', colors));
            // Neither a position nor a character colour exists, so the result is white.
            Assert.Equal(Color.White, LTOBarcodePDF.LTOBarcodePDF.vibrantcolor(2, 'Z', colors));
        }

        [Fact]
        public void EveryAlignmentIsDrawnAndAShortLabelThrows()
        {
            // Alignments "0" to "5" match the six entries in the form's alignment list.
            List<LTOBarcodeLabel> labels = Enumerable.Range(0, 6).Select(i => label("CLN00" + i + "L6", i.ToString())).ToList();
            setUp(labels, 26, PageSize.A4, 0);
            string fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            LTOBarcodePDF.LTOBarcodePDF.generateDocument("layouts").Save(fileName);
            Assert.True(new FileInfo(fileName).Length > 0);
            File.Delete(fileName);

            // Form1 would refuse this 5-character label; here it reaches the generator, which
            // throws ArgumentOutOfRangeException.
            setUp(new List<LTOBarcodeLabel> { label("ABC12", "0") }, 26, PageSize.A4, 0);
            Assert.Throws<ArgumentOutOfRangeException>(() => LTOBarcodePDF.LTOBarcodePDF.generateDocument("short"));
        }
    }
}
