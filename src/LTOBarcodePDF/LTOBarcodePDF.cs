/*
 * Lays out LTO tape labels as PDF pages with PDFsharp. Depending on each label's Alignment, a
 * label gets a Code 39 barcode plus six coloured character boxes and a two-character suffix box,
 * bars alone, or bars under a text line. Callers set Template, OffsetX, OffsetY, StartPosition and
 * TapeLabelList; each setter runs updateValues, which recomputes the millimetre sizes and the page
 * count. generateDocument then adds pages and has RenderPage place labels in a grid, using
 * DrawBarcode39 for the bars and vibrantcolor for the box fills. All state is static, so settings
 * stay in force for every later document until changed.
 */
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace LTOBarcodePDF
{
    /// <summary>
    /// Holds every setting in static fields and has no per-instance state, so values set for one
    /// document carry over to the next.
    /// </summary>
    public class LTOBarcodePDF
    {
        /// <summary>
        /// Nominal Code 39 element widths in mm. DrawBarcode39 keeps only their ratio, 1.188 /
        /// 0.432 = 2.75, and takes the scale from the barcode span it is given.
        /// </summary>
        private static double narrowelementwidthmm = 0.432; //mm
        private static double wideelementwidthmm = 1.188; //mm
        /// <summary>
        /// Last template set. updateValues copies each of its fields into the statics below, so
        /// those statics are never edited directly.
        /// </summary>
        private static LTOBarcodeTemplate btemplate;
        private static double foffsetx_parsed;
        private static double foffsety_parsed;
        /// <summary>
        /// Page count, derived only in updateValues. It changes when a setter runs, not when the
        /// label list's contents change.
        /// </summary>
        private static int pages;
        private static List<LTOBarcodeLabel> ftapelabels = new List<LTOBarcodeLabel>();
        private static double quietzonefactor;
        private static double overalloffsetxmm;
        private static double overalloffsetymm;
        private static double offsetnextcolumnmm;
        private static double bmpwidthmm;
        private static double bmpheightmm;
        private static double bmpoffsetymm;
        private static int maxcolumns;
        private static int maxlabelsperpage;
        /// <summary>
        /// Number of grid slots left blank before the first label. It adds to the page count and
        /// shifts every label that many positions later.
        /// </summary>
        private static int fstartposition = 0;
        private static double barcodeheightfactor;

        private static double prefixfontsize;
        private static double suffixfontsize;

        /// <summary>
        /// Derived millimetre sizes, recomputed from bmpwidthmm, bmpheightmm and the template
        /// factors on every updateValues call.
        /// </summary>
        private static double quietzonelengthmm;
        private static double barcodewidthmm;
        private static double barcodeleftmm;

        private static double boxwidthmm;
        private static double boxheightmm;
        private static double boxleftmm;

        private static PageSize fpagesize;

        /// <summary>
        /// PDFsharp finds no system font outside Windows, so its fail-safe resolver is set once,
        /// before any font is made, for every caller.
        /// </summary>
        static LTOBarcodePDF()
        {
            PdfSharp.Fonts.GlobalFontSettings.FontResolver = new PdfSharp.Snippets.Font.FailsafeFontResolver();
        }

        /// <summary>
        /// Setting a template copies all of its fields and recomputes. OffsetX and OffsetY are
        /// added on top afterwards, so they still apply after a template change.
        /// </summary>
        public static LTOBarcodeTemplate Template
        {
            get => btemplate;
            set
            {
                btemplate = value;
                updateValues();
            }
        }

        /// <summary>
        /// Extra horizontal shift in mm, added to the template's overalloffsetxmm each time
        /// updateValues runs. Because the sum always starts again from the template value, repeated
        /// setter calls do not stack the shift.
        /// </summary>
        public static double OffsetX
        {
            get => foffsetx_parsed;
            set
            {
                foffsetx_parsed = value;
                updateValues();
            }
        }
        public static double OffsetY
        {
            get => foffsety_parsed;
            set
            {
                foffsety_parsed = value;
                updateValues();
            }
        }

        public static int Pages => pages;
        public static int Labels
        {
            get
            {
                return ftapelabels.Count;
            }
        }

        /// <summary>
        /// Setting this also recomputes Pages, because blank leading slots take up page space.
        /// </summary>
        public static int StartPosition
        {
            get => fstartposition;
            set
            {
                fstartposition = value;
                updateValues();
            }
        }


        public static int LabelsPerPage => maxlabelsperpage;

        public static PageSize PageSize => fpagesize;

        /// <summary>
        /// Keeps the list reference itself. Adding labels to it later leaves Pages unchanged until
        /// some setter runs again.
        /// </summary>
        public static List<LTOBarcodeLabel> TapeLabelList
        {
            get => ftapelabels;
            set
            {
                ftapelabels = value;
                updateValues();
            }
        }

        /// <summary>
        /// Copies every template field into statics and rebuilds the derived sizes. Each setter
        /// calls this; the list starts empty, so Template may be set before TapeLabelList.
        /// </summary>
        private static void updateValues()
        {
            overalloffsetxmm = btemplate.overalloffsetxmm;
            overalloffsetymm = btemplate.overalloffsetymm;
            offsetnextcolumnmm = btemplate.offsetnextcolumnmm;
            bmpwidthmm = btemplate.bmpwidthmm;
            bmpheightmm = btemplate.bmpheightmm;
            maxcolumns = btemplate.maxcolumns;
            maxlabelsperpage = btemplate.maxlabelsperpage;
            bmpoffsetymm = btemplate.bmpoffsetymm;
            quietzonefactor = btemplate.quietzonefactor;
            fpagesize = btemplate.fpagesize;
            barcodeheightfactor = btemplate.barcodeheightfactor;
            prefixfontsize = btemplate.prefixfontsize;
            suffixfontsize = btemplate.suffixfontsize;

            // Blank leading slots count like labels. Example: 25 labels, StartPosition 3 and 20
            // per page give ceil(28 / 20) = 2 pages.
            pages = (int)Math.Ceiling(Convert.ToDouble(ftapelabels.Count + fstartposition) / Convert.ToDouble(maxlabelsperpage));
            overalloffsetxmm = overalloffsetxmm + foffsetx_parsed;
            overalloffsetymm = overalloffsetymm + foffsety_parsed;
            // Example: a 79 mm wide label with quietzonefactor 3 gives a 3 mm quiet zone. The bar
            // span is then 0.93782 × 79 − 6 ≈ 68.09 mm, and the bars start (79 − 68.09) / 2 + 0.4
            // ≈ 5.86 mm from the label's left edge.
            quietzonelengthmm = quietzonefactor / 79 * bmpwidthmm;
            barcodewidthmm = 0.9378227848101265 * bmpwidthmm - 2 * quietzonelengthmm;
            barcodeleftmm = (bmpwidthmm - barcodewidthmm) / 2 + 0.4;

            // Seven boxes, each one eighth of the label width, centred horizontally. For a 79 mm
            // label each box is 9.875 mm wide and the row starts 4.9375 mm in.
            boxwidthmm = bmpwidthmm / 8;
            boxheightmm = bmpheightmm / barcodeheightfactor;
            boxleftmm = (bmpwidthmm - boxwidthmm * 7) / 2;
        }

        /// <summary>
        /// Draws whatever state the setters last computed. With a positive maxlabelsperpage, an
        /// empty list and StartPosition 0 give zero pages, so the document has no pages.
        /// </summary>
        public static PdfDocument generateDocument(string title)
        {
            PdfDocument document = new PdfDocument();
            document.Info.Title = title;
            for (int i = 0; i < pages; i++)
            {
                PdfPage page = document.AddPage();
                // The size is assigned before XGraphics is created for the page, so drawing works
                // on the final page dimensions.
                page.Size = fpagesize;
                XGraphics graph = XGraphics.FromPdfPage(page);
                RenderPage(i, graph);
            }
            return document;
        }

        /// <summary>
        /// Returns the Code 39 mod 43 check character: the sum of each character's index in the
        /// table, modulo 43. Example: "AB" gives 10 + 11 = 21, which is "L". Lower case counts as
        /// upper case, as DrawBarcode39 encodes it. A character outside the table adds -1 to the
        /// sum, and a sum that ends up negative makes Substring throw.
        /// </summary>
        public static string ValidateMod43(string barcode)
        {
            const string CHARACTER_ARRAY = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

            int ValueCounter = 0;
            foreach (char c in barcode)
            {
                ValueCounter += CHARACTER_ARRAY.IndexOf(char.ToUpper(c));
            }
            return CHARACTER_ARRAY.Substring(ValueCounter % 43, 1);
        }

        /// <summary>
        /// Walks the global slot indices that belong to this page, from page × maxlabelsperpage up
        /// to the last slot that holds a label. Slots are laid out row by row, starting at the
        /// overall offsets.
        /// </summary>
        public static void RenderPage(int page, XGraphics objGraphics)
        {
            double offsetmmx = overalloffsetxmm;
            double offsetmmy = overalloffsetymm;
            int startposition = page * maxlabelsperpage;
            // Example: 20 per page, StartPosition 3 and 25 labels. Page 0 covers slots 0..19
            // (labels 0..16), and page 1 covers slots 20..27 (labels 17..24).
            int endposition = Math.Min((page + 1) * maxlabelsperpage - 1, ftapelabels.Count - 1 + fstartposition);

            XUnit offsetxmm = XUnit.FromMillimeter(offsetmmx);
            XUnit offsetymm = XUnit.FromMillimeter(offsetmmy);

            XUnit boxwidth = XUnit.FromMillimeter(boxwidthmm);
            XUnit boxheight = XUnit.FromMillimeter(boxheightmm);
            int counter = 0;

            // Both fonts are bold Arial, resolved through the resolver set in the static
            // constructor.
            XFont prefixfont = new XFont("Arial", prefixfontsize, XFontStyleEx.Bold);
            XFont suffixfont = new XFont("Arial", suffixfontsize, XFontStyleEx.Bold);

            XPen forceblackpen = new XPen(XColors.Black);
            // Every slot index maps to label i − fstartposition.
            for (int i = startposition; i <= endposition; i++)
            {
                // Slots before fstartposition draw nothing but still fall through to the grid step
                // below, so they occupy space on the page.
                if (i >= fstartposition)
                {

                    LTOBarcodeLabel labelrow = ftapelabels[i - fstartposition];
                    string barcode = labelrow.Label;

                    string encodedbarcode = barcode;
                    string CustomText = labelrow.CustomText;
                    // The label's System.Drawing text colour is carried over to PDFsharp through
                    // its ARGB value.
                    XSolidBrush textbrush = new XSolidBrush(XColor.FromArgb(labelrow.Textcolor.ToArgb()));
                    if (labelrow.Checksum)
                    {
                        // The check character goes into the bars only; the printed characters come
                        // from the unmodified label.
                        encodedbarcode = encodedbarcode + ValidateMod43(barcode);
                    }
                    // The label needs at least eight characters, or Substring throws. Characters
                    // past the eighth appear only in the bars.
                    string firstpart = barcode.Substring(0, 6);
                    string secondpart = barcode.Substring(6, 2);

                    // The label area is filled white first, so the optional border and all later
                    // content sit on an opaque background.
                    objGraphics.DrawRectangle(new XSolidBrush(XColors.White), offsetxmm, offsetymm, XUnit.FromMillimeter(bmpwidthmm), XUnit.FromMillimeter(bmpheightmm));

                    if (labelrow.Border)
                    {
                        objGraphics.DrawRoundedRectangle(forceblackpen, offsetxmm, offsetymm, XUnit.FromMillimeter(bmpwidthmm), XUnit.FromMillimeter(bmpheightmm), 7, 7);
                    }
                    // Alignment is compared as a string. Any value other than "0" to "5" leaves
                    // only the white area and optional border in this slot.
                    if (labelrow.Alignment == "0")
                    {
                        // The boxes form a row at the top. The bars start under them and end at
                        // the label's bottom edge, since boxheight + (bmpheight − boxheight) =
                        // bmpheight.
                        DrawBarcode39(objGraphics, encodedbarcode, barcodeleftmm + offsetmmx, boxheightmm + offsetmmy, barcodewidthmm, bmpheightmm - boxheightmm, narrowelementwidthmm, wideelementwidthmm, labelrow.Antialiasing);
                        for (int ii = 0; ii < firstpart.Length; ii++)
                        {
                            XRect numberrectangle = new XRect(XUnit.FromMillimeter(boxleftmm + boxwidthmm * ii + offsetmmx), offsetymm, boxwidth, boxheight);
                            // Each of the six boxes is filled with vibrantcolor for its position
                            // 0..5 and character, then outlined in black.
                            objGraphics.DrawRectangle(new XSolidBrush(XColor.FromArgb(vibrantcolor(ii, barcode[ii], labelrow.Colors).ToArgb())), numberrectangle);
                            objGraphics.DrawRectangle(forceblackpen, numberrectangle);
                            // A zero-height rectangle serves only as a text anchor, nudged about a
                            // third across and two thirds down inside the box.
                            numberrectangle = new XRect(numberrectangle.Left + boxwidth / 3 + 2, numberrectangle.Top + 2 * boxheight / 3 + 1, boxwidth, 0);
                            objGraphics.DrawString(firstpart[ii].ToString(), prefixfont, textbrush, numberrectangle);
                        }
                        // The seventh box, at index 6, holds the two suffix characters and is
                        // outlined but not filled.
                        XRect suffixrectangle = new XRect(XUnit.FromMillimeter(boxleftmm + boxwidthmm * 6 + offsetmmx), offsetymm, boxwidth, boxheight);
                        objGraphics.DrawRectangle(forceblackpen, suffixrectangle);
                        suffixrectangle = new XRect(suffixrectangle.Left + boxwidth / 3, suffixrectangle.Top + 2 * boxheight / 3, boxwidth, 0);
                        objGraphics.DrawString(secondpart, suffixfont, textbrush, suffixrectangle);
                    }
                    else if (labelrow.Alignment == "1")
                    {
                        // Mirror of alignment "0": the bars are at the top and the box row sits on
                        // the label's bottom edge.
                        DrawBarcode39(objGraphics, encodedbarcode, barcodeleftmm + offsetmmx, offsetmmy, barcodewidthmm, bmpheightmm - boxheightmm, narrowelementwidthmm, wideelementwidthmm, labelrow.Antialiasing);
                        for (int ii = 0; ii < firstpart.Length; ii++)
                        {
                            XRect numberrectangle = new XRect(XUnit.FromMillimeter(boxleftmm + boxwidthmm * ii + offsetmmx), XUnit.FromMillimeter(bmpheightmm - boxheightmm + offsetmmy), boxwidth, boxheight);
                            objGraphics.DrawRectangle(new XSolidBrush(XColor.FromArgb(vibrantcolor(ii, barcode[ii], labelrow.Colors).ToArgb())), numberrectangle);
                            objGraphics.DrawRectangle(forceblackpen, numberrectangle);
                            numberrectangle = new XRect(numberrectangle.Left + boxwidth / 3 + 2, numberrectangle.Top + 2 * boxheight / 3 + 1, boxwidth, 0);
                            objGraphics.DrawString(firstpart[ii].ToString(), prefixfont, textbrush, numberrectangle);
                        }
                        XRect suffixrectangle = new XRect(XUnit.FromMillimeter(boxleftmm + boxwidthmm * 6 + offsetmmx), XUnit.FromMillimeter(bmpheightmm - boxheightmm + offsetmmy), boxwidth, boxheight);
                        objGraphics.DrawRectangle(forceblackpen, suffixrectangle);
                        suffixrectangle = new XRect(suffixrectangle.Left + boxwidth / 3, suffixrectangle.Top + 2 * boxheight / 3, boxwidth, 0);
                        objGraphics.DrawString(secondpart, suffixfont, textbrush, suffixrectangle);
                    }
                    else if (labelrow.Alignment == "2")
                    {
                        // Rotated layout: the six characters are reversed so that, once turned 90
                        // degrees, they read in order. The suffix box takes the leftmost position.
                        firstpart = Reversestring(firstpart);
                        DrawBarcode39(objGraphics, encodedbarcode, barcodeleftmm + offsetmmx, boxheightmm + offsetmmy, barcodewidthmm, bmpheightmm - boxheightmm, narrowelementwidthmm, wideelementwidthmm, labelrow.Antialiasing);

                        // Boxes occupy positions 1..6, and ii is passed as the position.
                        // Per-position colour keys are therefore digit2 to digit7, counted by box
                        // from the left.
                        for (int ii = 1; ii <= firstpart.Length; ii++)
                        {
                            XRect numberrectangle = new XRect(XUnit.FromMillimeter(boxleftmm + boxwidthmm * ii + offsetmmx), offsetymm, boxwidth, boxheight);
                            objGraphics.DrawRectangle(new XSolidBrush(XColor.FromArgb(vibrantcolor(ii, firstpart[ii - 1], labelrow.Colors).ToArgb())), numberrectangle);
                            objGraphics.DrawRectangle(forceblackpen, numberrectangle);
                            // Saving and restoring the graphics state limits each 90-degree
                            // rotation to one character, so the next box is drawn unrotated.
                            XGraphicsState state = objGraphics.Save();
                            numberrectangle = new XRect(numberrectangle.Left + boxwidth / 3 + 1, numberrectangle.Top + boxheight / 3, 10, 0);
                            objGraphics.RotateAtTransform(90, new XPoint(numberrectangle.Left, numberrectangle.Top));
                            objGraphics.DrawString(firstpart[ii - 1].ToString(), prefixfont, textbrush, numberrectangle);
                            objGraphics.Restore(state);

                        }
                        // The suffix box sits at position 0, left of the reversed characters, with
                        // its text rotated the same way.
                        XRect suffixrectangle = new XRect(XUnit.FromMillimeter(boxleftmm + offsetmmx), offsetymm, boxwidth, boxheight);
                        objGraphics.DrawRectangle(forceblackpen, suffixrectangle);
                        XGraphicsState suffixstate = objGraphics.Save();
                        suffixrectangle = new XRect(suffixrectangle.Left + boxwidth / 3 + 1, suffixrectangle.Top + boxheight / 3 - 1, 10, 0);
                        objGraphics.RotateAtTransform(90, new XPoint(suffixrectangle.Left, suffixrectangle.Top));
                        objGraphics.DrawString(secondpart, suffixfont, textbrush, suffixrectangle);
                        objGraphics.Restore(suffixstate);
                    }
                    else if (labelrow.Alignment == "3")
                    {
                        firstpart = Reversestring(firstpart);
                        // Like alignment "2", but with the bars at the top and the rotated box row
                        // on the bottom edge. The text nudges differ slightly.
                        DrawBarcode39(objGraphics, encodedbarcode, barcodeleftmm + offsetmmx, offsetmmy, barcodewidthmm, bmpheightmm - boxheightmm, narrowelementwidthmm, wideelementwidthmm, labelrow.Antialiasing);

                        for (int ii = 1; ii <= firstpart.Length; ii++)
                        {
                            XRect numberrectangle = new XRect(XUnit.FromMillimeter(boxleftmm + boxwidthmm * ii + offsetmmx), XUnit.FromMillimeter(bmpheightmm - boxheightmm + offsetmmy), boxwidth, boxheight);
                            objGraphics.DrawRectangle(new XSolidBrush(XColor.FromArgb(vibrantcolor(ii, firstpart[ii - 1], labelrow.Colors).ToArgb())), numberrectangle);
                            objGraphics.DrawRectangle(forceblackpen, numberrectangle);
                            XGraphicsState state = objGraphics.Save();
                            numberrectangle = new XRect(numberrectangle.Left + boxwidth / 3 + 1, numberrectangle.Top + boxheight / 3 - 1, 10, 0);
                            objGraphics.RotateAtTransform(90, new XPoint(numberrectangle.Left, numberrectangle.Top));
                            objGraphics.DrawString(firstpart[ii - 1].ToString(), prefixfont, textbrush, numberrectangle);
                            objGraphics.Restore(state);

                        }
                        XRect suffixrectangle = new XRect(XUnit.FromMillimeter(boxleftmm + offsetmmx), XUnit.FromMillimeter(bmpheightmm - boxheightmm + offsetmmy), boxwidth, boxheight);
                        objGraphics.DrawRectangle(forceblackpen, suffixrectangle);
                        XGraphicsState suffixstate = objGraphics.Save();
                        suffixrectangle = new XRect(suffixrectangle.Left + boxwidth / 3 + 1, suffixrectangle.Top + boxheight / 3 - 2, 10, 0);
                        objGraphics.RotateAtTransform(90, new XPoint(suffixrectangle.Left, suffixrectangle.Top));
                        objGraphics.DrawString(secondpart, suffixfont, textbrush, suffixrectangle);
                        objGraphics.Restore(suffixstate);
                    }
                    else if (labelrow.Alignment == "4")
                    {
                        // Bars only, spanning the full label height.
                        DrawBarcode39(objGraphics, encodedbarcode, barcodeleftmm + offsetmmx, offsetmmy, barcodewidthmm, bmpheightmm, narrowelementwidthmm, wideelementwidthmm, labelrow.Antialiasing);
                    }
                    else if (labelrow.Alignment == "5")
                    {
                        // A null custom text becomes empty, so MeasureString and DrawString
                        // receive a string.
                        if (string.IsNullOrEmpty(CustomText))
                        {
                            CustomText = "";
                        }

                        // The prefix and suffix fonts are one size larger than the box fonts; the
                        // middle text uses the regular weight at the suffix size.
                        XFont cprefixfont = new XFont("Arial", prefixfontsize + 1, XFontStyleEx.Bold);
                        XFont csuffixfont = new XFont("Arial", suffixfontsize + 1, XFontStyleEx.Bold);
                        XFont cmiddlefont = new XFont("Arial", suffixfontsize);

                        XSize cprefixsize = objGraphics.MeasureString(firstpart, cprefixfont);
                        XSize csuffixsize = objGraphics.MeasureString(secondpart, csuffixfont);
                        XSize cmiddlesize = objGraphics.MeasureString(CustomText, cmiddlefont);
                        XUnit cmiddleunit = XUnit.FromMillimeter(barcodeleftmm + offsetmmx);
                        // The prefix is right-aligned so that it ends 4 units before the bar
                        // span's right end, minus the suffix width. The suffix ends 3 units before
                        // that end, leaving one unit between the two.
                        XUnit cprefixunit = XUnit.FromMillimeter(barcodeleftmm + offsetmmx + barcodewidthmm) - cprefixsize.Width - csuffixsize.Width - 4;
                        cmiddlesize.Width = Math.Min(cmiddlesize.Width, cprefixunit - cmiddleunit); // align with right position of prefix - suffix


                        // All three texts share a baseline-like anchor one unit below the prefix
                        // height, measured from the label top.
                        XRect numberrectangle = new XRect(cprefixunit, offsetymm + cprefixsize.Height + 1, cprefixsize.Width, 0);
                        objGraphics.DrawString(firstpart, cprefixfont, textbrush, numberrectangle);

                        numberrectangle = new XRect(XUnit.FromMillimeter(barcodeleftmm + offsetmmx + barcodewidthmm) - csuffixsize.Width - 3, offsetymm + cprefixsize.Height + 1, csuffixsize.Width, 0);
                        objGraphics.DrawString(secondpart, csuffixfont, textbrush, numberrectangle);

                        numberrectangle = new XRect(cmiddleunit, offsetymm + cprefixsize.Height + 1, cmiddlesize.Width, 0);
                        objGraphics.DrawString(CustomText, cmiddlefont, textbrush, numberrectangle);

                        // The bars start 1 mm lower than in alignment "0" and are 1 mm shorter, so
                        // they still end on the label's bottom edge.
                        DrawBarcode39(objGraphics, encodedbarcode, barcodeleftmm + offsetmmx, boxheightmm + offsetmmy + 1, barcodewidthmm, bmpheightmm - boxheightmm - 1, narrowelementwidthmm, wideelementwidthmm, labelrow.Antialiasing);
                    }
                }

                // Grid step: after maxcolumns slots the position drops one row and returns to the
                // left offset; otherwise it moves right by offsetnextcolumnmm.
                counter++;
                if (counter == maxcolumns)
                {
                    counter = 0;
                    // Example: 16.5 mm labels with 2 mm between rows move each new row 18.5 mm
                    // down.
                    offsetmmy = offsetmmy + bmpheightmm + bmpoffsetymm;
                    offsetymm = XUnit.FromMillimeter(offsetmmy);
                    offsetmmx = overalloffsetxmm;
                    offsetxmm = XUnit.FromMillimeter(offsetmmx);
                }
                else
                {
                    offsetmmx = offsetmmx + offsetnextcolumnmm;
                    offsetxmm = XUnit.FromMillimeter(offsetmmx);
                }
            }
        }

        /// <summary>
        /// Draws text as Code 39 bars inside a box given in mm. Each character takes nine elements,
        /// with bars at even positions and spaces at odd ones, and a narrow gap follows each
        /// character.
        /// </summary>
        private static void DrawBarcode39(XGraphics insGraphics, string text, double x, double y, double width, double height, double NarrowElementWidthmm, double WideElementWidthmm, bool antialiasing)
        {
            // The smoothing mode stays set on the shared XGraphics after this call, so it also
            // affects later drawing on the page.
            insGraphics.SmoothingMode = antialiasing ? XSmoothingMode.AntiAlias : XSmoothingMode.None;
            // The table is rebuilt on every call. In each row, a 1 marks a wide element and a 0 a
            // narrow one.
            Dictionary<string, byte[]> chartoline = new Dictionary<string, byte[]>();
            XUnit NarrowElementWidth = XUnit.FromMillimeter(NarrowElementWidthmm);
            XUnit WideElementWidth = XUnit.FromMillimeter(WideElementWidthmm);

            chartoline.Clear();
            chartoline.Add("1", new byte[] { 1, 0, 0, 1, 0, 0, 0, 0, 1 });
            chartoline.Add("2", new byte[] { 0, 0, 1, 1, 0, 0, 0, 0, 1 });
            chartoline.Add("3", new byte[] { 1, 0, 1, 1, 0, 0, 0, 0, 0 });
            chartoline.Add("4", new byte[] { 0, 0, 0, 1, 1, 0, 0, 0, 1 });
            chartoline.Add("5", new byte[] { 1, 0, 0, 1, 1, 0, 0, 0, 0 });
            chartoline.Add("6", new byte[] { 0, 0, 1, 1, 1, 0, 0, 0, 0 });
            chartoline.Add("7", new byte[] { 0, 0, 0, 1, 0, 0, 1, 0, 1 });
            chartoline.Add("8", new byte[] { 1, 0, 0, 1, 0, 0, 1, 0, 0 });
            chartoline.Add("9", new byte[] { 0, 0, 1, 1, 0, 0, 1, 0, 0 });
            chartoline.Add("0", new byte[] { 0, 0, 0, 1, 1, 0, 1, 0, 0 });
            chartoline.Add("A", new byte[] { 1, 0, 0, 0, 0, 1, 0, 0, 1 });
            chartoline.Add("B", new byte[] { 0, 0, 1, 0, 0, 1, 0, 0, 1 });
            chartoline.Add("C", new byte[] { 1, 0, 1, 0, 0, 1, 0, 0, 0 });
            chartoline.Add("D", new byte[] { 0, 0, 0, 0, 1, 1, 0, 0, 1 });
            chartoline.Add("E", new byte[] { 1, 0, 0, 0, 1, 1, 0, 0, 0 });
            chartoline.Add("F", new byte[] { 0, 0, 1, 0, 1, 1, 0, 0, 0 });
            chartoline.Add("G", new byte[] { 0, 0, 0, 0, 0, 1, 1, 0, 1 });
            chartoline.Add("H", new byte[] { 1, 0, 0, 0, 0, 1, 1, 0, 0 });
            chartoline.Add("I", new byte[] { 0, 0, 1, 0, 0, 1, 1, 0, 0 });
            chartoline.Add("J", new byte[] { 0, 0, 0, 0, 1, 1, 1, 0, 0 });
            chartoline.Add("K", new byte[] { 1, 0, 0, 0, 0, 0, 0, 1, 1 });
            chartoline.Add("L", new byte[] { 0, 0, 1, 0, 0, 0, 0, 1, 1 });
            chartoline.Add("M", new byte[] { 1, 0, 1, 0, 0, 0, 0, 1, 0 });
            chartoline.Add("N", new byte[] { 0, 0, 0, 0, 1, 0, 0, 1, 1 });
            chartoline.Add("O", new byte[] { 1, 0, 0, 0, 1, 0, 0, 1, 0 });
            chartoline.Add("P", new byte[] { 0, 0, 1, 0, 1, 0, 0, 1, 0 });
            chartoline.Add("Q", new byte[] { 0, 0, 0, 0, 0, 0, 1, 1, 1 });
            chartoline.Add("R", new byte[] { 1, 0, 0, 0, 0, 0, 1, 1, 0 });
            chartoline.Add("S", new byte[] { 0, 0, 1, 0, 0, 0, 1, 1, 0 });
            chartoline.Add("T", new byte[] { 0, 0, 0, 0, 1, 0, 1, 1, 0 });
            chartoline.Add("U", new byte[] { 1, 1, 0, 0, 0, 0, 0, 0, 1 });
            chartoline.Add("V", new byte[] { 0, 1, 1, 0, 0, 0, 0, 0, 1 });
            chartoline.Add("W", new byte[] { 1, 1, 1, 0, 0, 0, 0, 0, 0 });
            chartoline.Add("X", new byte[] { 0, 1, 0, 0, 1, 0, 0, 0, 1 });
            chartoline.Add("Y", new byte[] { 1, 1, 0, 0, 1, 0, 0, 0, 0 });
            chartoline.Add("Z", new byte[] { 0, 1, 1, 0, 1, 0, 0, 0, 0 });
            chartoline.Add("-", new byte[] { 0, 1, 0, 0, 0, 0, 1, 0, 1 });
            chartoline.Add(".", new byte[] { 1, 1, 0, 0, 0, 0, 1, 0, 0 });
            chartoline.Add(" ", new byte[] { 0, 1, 1, 0, 0, 0, 1, 0, 0 });
            chartoline.Add("*", new byte[] { 0, 1, 0, 0, 1, 0, 1, 0, 0 });
            chartoline.Add("$", new byte[] { 0, 1, 0, 1, 0, 1, 0, 0, 0 });
            chartoline.Add("/", new byte[] { 0, 1, 0, 1, 0, 0, 0, 1, 0 });
            chartoline.Add("+", new byte[] { 0, 1, 0, 0, 0, 1, 0, 1, 0 });
            chartoline.Add("%", new byte[] { 0, 0, 0, 1, 0, 1, 0, 1, 0 });

            // Lower case is encoded as upper case. A start and stop star is added where missing,
            // so text already wrapped in stars is not wrapped twice.
            text = text.ToUpper();

            if (!text.StartsWith("*"))
            {
                text = "*" + text;
            }
            if (!text.EndsWith("*"))
            {
                text = text + "*";
            }
            int numberofwideelements = 0;
            int numberofnarrowelements = 0;
            // Stays zero, so its term drops out of the width formula below.
            int numberofspaces = 0;
            for (int i = 0; i < text.Length; i++)
            {
                // A character missing from the table makes the dictionary indexer throw
                // KeyNotFoundException.
                byte[] bytes = chartoline[text.Substring(i, 1)];
                foreach (byte b in bytes)
                {
                    if (b == 1)
                    {
                        numberofwideelements++;
                    }
                    else
                    {
                        numberofnarrowelements++;
                    }
                }
            }

            double NarrowElementRealWidthmm;
            double WideElementRealWidthmm;
            double startX = x;

            //recalculate everything
            WideElementWidth = WideElementWidthmm;
            NarrowElementWidth = NarrowElementWidthmm;
            // The nominal widths cancel out, leaving narrow = width / (2.5 × nominal sum), with
            // wide kept 2.75 times narrow. Example: a 60 mm nominal sum and a 68 mm span give a
            // 0.4533 mm narrow and a 1.2467 mm wide element. The elements then total width / 1.08
            // before the gaps between characters.
            NarrowElementRealWidthmm = width / (numberofwideelements * WideElementWidth + numberofnarrowelements * NarrowElementWidth + numberofspaces * NarrowElementWidth) / 2.5;
            WideElementRealWidthmm = WideElementWidth / NarrowElementWidth * NarrowElementRealWidthmm;

            startX = x;
            for (int i = 0; i < text.Length; i++)
            {
                byte[] bytes = chartoline[text.Substring(i, 1)];
                int counter = 0;
                foreach (byte b in bytes)
                {
                    // Only even positions are painted, and black; odd positions just advance by
                    // their width, leaving white space.
                    if (counter % 2 == 0)
                    {
                        XRect qRect = new XRect(XUnit.FromMillimeter(startX), XUnit.FromMillimeter(y), XUnit.FromMillimeter(b == 1 ? WideElementRealWidthmm : NarrowElementRealWidthmm), XUnit.FromMillimeter(height));
                        insGraphics.DrawRectangle(XBrushes.Black, qRect);
                    }
                    startX = startX + (b == 1 ? WideElementRealWidthmm : NarrowElementRealWidthmm);
                    counter++;
                }
                // The gap between characters is one narrow width and is not part of the element
                // count used for scaling.
                startX = startX + NarrowElementRealWidthmm;
            }
        }

        /// <summary>
        /// Looks up a per-position key first, then a per-character key, and falls back to white.
        /// Example: position 0 and '5' try "digit1" and then "5".
        /// </summary>
        public static Color vibrantcolor(int position, char c, Dictionary<string, System.Drawing.Color> colors)
        {
            if (colors.ContainsKey("digit" + (position + 1).ToString()))
            {
                return colors["digit" + (position + 1).ToString()];
            }
            else if (colors.ContainsKey(c.ToString()))
            {
                return colors[c.ToString()];
            }
            return Color.White;
        }

        /// <summary>
        /// Reverses the string's UTF-16 units; used for the six characters of a rotated box row.
        /// </summary>
        public static string Reversestring(string s)
        {
            char[] charArray = s.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);

        }
        /// <summary>
        /// Returns the first codec from ImageCodecInfo.GetImageDecoders whose FormatID equals the
        /// format's Guid, or null when none matches.
        /// </summary>
        private static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageDecoders())
            {
                if (codec.FormatID == format.Guid)
                {
                    return (codec);
                }
            }
            return null;
        }
    }

    /// <summary>
    /// One label to print. Label needs at least eight characters; Colors is keyed by "digitN" or by
    /// a single character; Alignment holds "0" to "5".
    /// </summary>
    public struct LTOBarcodeLabel
    {
        public string Label;
        public Dictionary<string, System.Drawing.Color> Colors;
        public string Alignment;
        public Color Textcolor;
        public bool Antialiasing;
        public bool Border;
        public bool Checksum;
        public string CustomText;
    }

    /// <summary>
    /// Page layout values in millimetres, copied whole into LTOBarcodePDF's statics by
    /// updateValues. The font sizes are passed directly to XFont.
    /// </summary>
    public struct LTOBarcodeTemplate
    {
        public double overalloffsetxmm;
        public double overalloffsetymm;
        public double offsetnextcolumnmm;
        public double bmpwidthmm;
        public double bmpheightmm;
        public int maxcolumns;
        public int maxlabelsperpage;
        public double bmpoffsetymm;
        public double quietzonefactor;
        public PageSize fpagesize;
        public double barcodeheightfactor;
        public double prefixfontsize;
        public double suffixfontsize;
    }
}
