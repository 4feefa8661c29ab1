/*
 * Builds clinic bills and invoices as PDF files with iTextSharp, then hands each finished file to
 * the operating system shell to print or open. Every public Generate method follows the same
 * sequence: it picks a fresh random file name with pathGen, writes the whole document inside a
 * FileStream using block, and only after that block closes does it call PrintFiles, which reads
 * the same shared path field. Each document starts with a centred clinic header read from
 * PlayerPrefs. Receipt-style layouts push the quantity and amount text to the right margin with a
 * VerticalPositionMark. Table layouts build cells with CreateCell, and a row helper must add
 * exactly as many cells as the table has columns. The two sales variants also stamp a signature
 * line on every page through FooterHandler.
 */
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.draw;
using iTextSharp.text;
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System;
using UnityEngine.UI;
using Font = iTextSharp.text.Font;

/// <summary>
/// MonoBehaviour that owns the output file path shared by all generators. The path is replaced on
/// each Generate call, so PrintFiles always acts on the file that was written most recently.
/// </summary>
public class PrintingManager : MonoBehaviour
{
    /// <summary>
    /// Full path of the PDF to write next and then print. It is set in Start and again by pathGen,
    /// and it is read by PrintFiles and PDFOpenFiles.
    /// </summary>
    private string path;
    Font bfntHead;

    /// <summary>
    /// Static handle to the component so other scripts can call it without a reference. It stays
    /// null until Start has run on this instance.
    /// </summary>
    public static PrintingManager mInstance;

    /// <summary>
    /// Receives a list reference through data(). The list is held by reference, so later changes
    /// the caller makes to that list show through here.
    /// </summary>
    private List<PatientMedDetails> medData = new List<PatientMedDetails>();

    private List<PatientMedDetailsSales> medData1 = new List<PatientMedDetailsSales>();
    // Start is called before the first frame update
    void Start()
    {
        // Registers this instance as the static handle. If several PrintingManager components
        // exist, the last one whose Start runs wins.
        mInstance = this;
        // Unity's integer Random.Range excludes the upper bound, so the number falls between 1 and
        // 999,999,999.
        int randomNumber = UnityEngine.Random.Range(1,1000000000);
        // Application.dataPath is the Assets folder in the editor and the player's data folder in
        // a build, so the PDFs accumulate there, one per call.
        path = Application.dataPath + "/"+ randomNumber.ToString()+".pdf"; 
    }

    #region pathGeneration
    /// <summary>
    /// Gives each generated document its own random file name under Application.dataPath. Two calls
    /// in a row therefore do not write to the same file unless the random numbers collide.
    /// </summary>
    private void pathGen()
    {
        int randomNumber = UnityEngine.Random.Range(1, 1000000000);
        path = Application.dataPath + "/" + randomNumber.ToString() + ".pdf";
    }

    #endregion
    /// <summary>
    /// Writes a small A6 receipt. It lists numbered medicine lines, then gross amount, discount,
    /// optional GST and net amount, and finally sends the file to the default printer via the shell
    /// "Print" verb. totalAmount is the final payable amount as text, and tax is shown only when
    /// GST is not marked as included.
    /// </summary>
    public void GenerateFile(List<PatientMedDetails> details, string totalAmount, float tax)
    {

        // A new path must be chosen before the stream opens, because PrintFiles later reads this
        // same field.
        pathGen();
        // Removes a leftover file when the random name collides with an earlier output.
        // FileMode.Create below would truncate it anyway.
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        // Everything the document writes must happen inside this block. The stream is released at
        // its end, before the shell opens the file.
        using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
        {

            // Page margins are left 0, right 5, top 10 and bottom 0 points, which suits a narrow
            // receipt layout.
            iTextSharp.text.Document document = new iTextSharp.text.Document(PageSize.A6, 0, 5, 10, 0);

            // The writer has to be attached before document.Open, otherwise nothing added is
            // written to the stream.
            PdfWriter writer = PdfWriter.GetInstance(document, fs);

            document.Open();
            document.NewPage();

            // Built-in Helvetica Bold with Windows-1252 encoding, not embedded. Characters outside
            // that code page will not render.
            BaseFont bfHelvetica = BaseFont.CreateFont(BaseFont.HELVETICA_BOLD, BaseFont.CP1252, false);
            // Create a custom font with larger size
            Font f = FontFactory.GetFont("Arial", 18, Font.BOLD);

            // PlayerPrefs.GetString returns an empty string for a missing key, so an unconfigured
            // clinic produces a blank heading rather than an error.
            Paragraph head = new Paragraph(PlayerPrefs.GetString("ClinicName"), f);
            head.Alignment = Element.ALIGN_CENTER;
            document.Add(head);
            Font f1 = FontFactory.GetFont("Arial", 12, Font.ITALIC);

            Paragraph head1 = new Paragraph(PlayerPrefs.GetString("ClinicAddress")+ " | Phone: "+ PlayerPrefs.GetString("ClinicPhone") , f1);
            head1.Alignment = Element.ALIGN_CENTER;
            document.Add(head1);

            Paragraph n1 = new Paragraph("\n");
            n1.Alignment = Element.ALIGN_CENTER;
            document.Add(n1);
            // Body text for column labels, item lines and totals. It is normal style, but the base
            // font is the bold Helvetica face.
            Font fonttoUse = new Font(bfHelvetica, 11f, Font.NORMAL, BaseColor.Black);

            Paragraph p = new Paragraph();
            // A chunk holding a VerticalPositionMark acts as flexible glue. Text before it stays
            // at the left margin and text after it is pushed to the right margin on the same line.
            Chunk c = new Chunk(new VerticalPositionMark());
            var phrase = new Phrase();
            phrase.Add(new Chunk("PRODUCT NAME", fonttoUse));
            phrase.Add(c);
            phrase.Add(new Chunk("QUANTITY     RATE", fonttoUse));

            p.Add(phrase);
            document.Add(p);

            // A dashed rule under the column labels. Its width depends on the character count, not
            // on the page width.
            n1 = new Paragraph(string.Format($"----------------------------------------------------------"));
            n1.Alignment = Element.ALIGN_CENTER;
            document.Add(n1);

            float amt = 0;
            // An empty details list prints no item lines, and the gross amount shows as 0.
            for (int i = 0; i < details.Count; i++)
            {
                Paragraph p1 = new Paragraph();
                Chunk c1 = new Chunk(new VerticalPositionMark());
                var phrase1 = new Phrase();
                // Numbers lines from 1. For example, the third item called Paracetamol prints as
                // "3. Paracetamol", with its quantity and amount pushed to the right edge.
                phrase1.Add(new Chunk(string.Format($"{1 + i}" + ". {0}", details[i].P_Med_Name), fonttoUse));
                phrase1.Add(c1);
                phrase1.Add(new Chunk(string.Format($"x {details[i].P_Quantity}                    {details[i].P_Amount}"), fonttoUse));
                // Gross is the float sum of each line's P_Amount as received. Quantity is not
                // multiplied in here.
                amt += details[i].P_Amount;

                p1.Add(phrase1);

                document.Add(p1);
            }

            n1 = new Paragraph(string.Format($"______________________________________"));
            n1.Alignment = Element.ALIGN_CENTER;
            document.Add(n1);
            Paragraph p2 = new Paragraph();
            Chunk c2 = new Chunk(new VerticalPositionMark());
            var phrase2 = new Phrase();
            // The glue comes first with nothing before it, so the whole totals line is
            // right-aligned.
            phrase2.Add(c2);
            phrase2.Add(new Chunk(string.Format($"Gross Amount       {amt} INR"), fonttoUse));

            p2.Add(phrase2);

            document.Add(p2);

            Paragraph p3 = new Paragraph();
            Chunk c3 = new Chunk(new VerticalPositionMark());
            var phrase3 = new Phrase();
            var discount = 0f;

            // If totalAmount cannot be parsed, TryParse leaves discount at 0, and the printed
            // discount becomes minus the gross amount.
            float.TryParse(totalAmount, out discount);
            // The discount is derived as payable minus gross. With items of 300 and 200 and
            // totalAmount "450", it is 450 − 500 = −50, so a reduction shows as a negative figure.
            discount = discount - amt;

            // The float widens to double for Math.Round to two decimals. A value such as −12.345
            // prints as −12.35 or −12.34 depending on its binary representation.
            var disc = System.Math.Round(discount, 2);
            phrase3.Add(c3);
            phrase3.Add(new Chunk(string.Format($"Discount        {disc} INR"), fonttoUse));

            p3.Add(phrase3);

            document.Add(p3);

            // GetInt returns 0 for a missing key, so the GST line appears unless the "GSTInclude"
            // preference has been set to a non-zero value.
            if (PlayerPrefs.GetInt("GSTInclude") == 0)
            {
                Paragraph p4 = new Paragraph();
                var phrase4 = new Phrase();
                var gst = System.Math.Round(tax, 2);
                // The same glue chunk c3 is reused in each totals paragraph to right-align it.
                // Chunks are added by reference, so changing c3 affects every one of these lines.
                phrase4.Add(c3);
                phrase4.Add(new Chunk(string.Format($"GST/Tax        {gst} INR"), fonttoUse));

                p4.Add(phrase4);

                document.Add(p4);
            }

            Paragraph p5 = new Paragraph();
            var phrase5 = new Phrase();
            phrase5.Add(c3);
            // Net amount is printed exactly as the caller passed the text, not recomputed from
            // gross, discount and tax.
            phrase5.Add(new Chunk(string.Format($"Net Amount         {totalAmount} INR"), fonttoUse));

            p5.Add(phrase5);

            document.Add(p5);

            // The document must be closed to finish the PDF structure before the stream is
            // disposed. A file cut off before this point would not open.
            document.Close();

            writer.Close();
        }

        // Printing starts only after the using block has released the file, so the shell handler
        // can read the complete PDF.
        PrintFiles("Print");
    }

    /// <summary>
    /// A4 version of the receipt. It adds the clinic licence line when one is set, and a four-cell
    /// bordered label row above the same glue-aligned labels, items and totals as GenerateFile.
    /// </summary>
    public void GenerateFile1(List<PatientMedDetails> details, string totalAmount, float tax)
    {

        pathGen();
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
        {

            // Same margins as the A6 receipt, but on an A4 page.
            iTextSharp.text.Document document = new iTextSharp.text.Document(PageSize.A4, 0, 5, 10, 0);

            PdfWriter writer = PdfWriter.GetInstance(document, fs);

            document.Open();
            document.NewPage();

            BaseFont bfHelvetica = BaseFont.CreateFont(BaseFont.HELVETICA_BOLD, BaseFont.CP1252, false);
            // Create a custom font with larger size
            Font f = FontFactory.GetFont("Arial", 18, Font.BOLD);

            Paragraph head = new Paragraph(PlayerPrefs.GetString("ClinicName"), f);
            head.Alignment = Element.ALIGN_CENTER;
            document.Add(head);
            Font f1 = FontFactory.GetFont("Arial", 12, Font.ITALIC);

            Paragraph head1 = new Paragraph(PlayerPrefs.GetString("ClinicAddress") + " | Phone: " + PlayerPrefs.GetString("ClinicPhone"), f1);
            head1.Alignment = Element.ALIGN_CENTER;
            document.Add(head1);

            Paragraph head2 = new Paragraph(PlayerPrefs.GetString("ClinicDLNum"), f1);
            head2.Alignment = Element.ALIGN_CENTER;
            // The licence line is added only when its preference is non-empty. A missing key reads
            // as empty and is skipped.
            if (PlayerPrefs.GetString("ClinicDLNum") != "")
            {
                document.Add(head2);
            }
            Paragraph n1 = new Paragraph("\n");
            n1.Alignment = Element.ALIGN_CENTER;
            document.Add(n1);
            Font fonttoUse = new Font(bfHelvetica, 11f, Font.NORMAL, BaseColor.Black);
            // A four-column table filled with one row of plain-text cells using the default font
            // and widths.
            PdfPTable table = new PdfPTable(4);
            table.AddCell("PRODUCT NAME");
            table.AddCell("QUANTITY");
            table.AddCell("BATCH NO");
            table.AddCell("RATE");

            // The table is added on its own, and the paragraph labels that follow still print, so
            // both label rows appear.
            document.Add(table);

            Paragraph p = new Paragraph();
            Chunk c = new Chunk(new VerticalPositionMark());
            var phrase = new Phrase();
            phrase.Add(new Chunk("PRODUCT NAME", fonttoUse));
            phrase.Add(c);
            phrase.Add(new Chunk("QUANTITY     RATE", fonttoUse));
            p.Add(phrase);
            document.Add(p);

            n1 = new Paragraph(string.Format($"----------------------------------------------------------"));
            n1.Alignment = Element.ALIGN_CENTER;
            document.Add(n1);

            float amt = 0;
            for (int i = 0; i < details.Count; i++)
            {

                Paragraph p1 = new Paragraph();
                Chunk c1 = new Chunk(new VerticalPositionMark());
                var phrase1 = new Phrase();
                phrase1.Add(new Chunk(string.Format($"{1 + i}" + ". {0}", details[i].P_Med_Name), fonttoUse));
                phrase1.Add(c1);
                phrase1.Add(new Chunk(string.Format($"x {details[i].P_Quantity}                    {details[i].P_Amount}"), fonttoUse));
                amt += details[i].P_Amount;

                p1.Add(phrase1);

                document.Add(p1);
            }

            n1 = new Paragraph(string.Format($"______________________________________"));
            n1.Alignment = Element.ALIGN_CENTER;
            document.Add(n1);

            Paragraph p2 = new Paragraph();
            Chunk c2 = new Chunk(new VerticalPositionMark());
            var phrase2 = new Phrase();
            phrase2.Add(c2);
            phrase2.Add(new Chunk(string.Format($"Gross Amount       {amt} INR"), fonttoUse));

            p2.Add(phrase2);

            document.Add(p2);

            Paragraph p3 = new Paragraph();
            Chunk c3 = new Chunk(new VerticalPositionMark());
            var phrase3 = new Phrase();
            var discount = 0f;

            float.TryParse(totalAmount, out discount);
            discount = discount - amt;

            var disc = System.Math.Round(discount, 2);
            phrase3.Add(c3);
            phrase3.Add(new Chunk(string.Format($"Discount        {disc} INR"), fonttoUse));

            p3.Add(phrase3);

            document.Add(p3);

            if (PlayerPrefs.GetInt("GSTInclude") == 0)
            {
                Paragraph p4 = new Paragraph();
                var phrase4 = new Phrase();
                var gst = System.Math.Round(tax, 2);
                phrase4.Add(c3);
                phrase4.Add(new Chunk(string.Format($"GST/Tax        {gst} INR"), fonttoUse));

                p4.Add(phrase4);

                document.Add(p4);
            }

            Paragraph p5 = new Paragraph();
            var phrase5 = new Phrase();

            phrase5.Add(c3);
            phrase5.Add(new Chunk(string.Format($"Net Amount         {totalAmount} INR"), fonttoUse));

            p5.Add(phrase5);

            document.Add(p5);

            document.Close();

            writer.Close();
        }

        PrintFiles("Print");
    }

    /// <summary>
    /// Full A4 invoice with a clinic header, an "INVOICE" title, the date, optional patient details
    /// and an eleven-column item table. It then prints discount, optional GST and the bill amount,
    /// followed by a closing note, and sends the file to print.
    /// </summary>
    public void GenerateBill(List<PatientMedDetails> details, string totalAmount, float tax, string docname ,  string patientname , string paAdr , string paPhone , string paBillNo )
    {

        pathGen();
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
        {

            // Margins of 50 points left and right and 25 top and bottom frame the table, which
            // fills the width between them.
            iTextSharp.text.Document document = new iTextSharp.text.Document(PageSize.A4, 50, 50, 25, 25); // Adjusted margins

            PdfWriter writer = PdfWriter.GetInstance(document, fs);

            // No NewPage call follows Open, because content starts on the first page anyway.
            document.Open();

            // Create a custom font with larger size

            Font f = FontFactory.GetFont("Arial", 18, Font.BOLD);

            Paragraph head = new Paragraph(PlayerPrefs.GetString("ClinicName"), f);
            head.Alignment = Element.ALIGN_CENTER;
            document.Add(head);

            Font f1 = FontFactory.GetFont("Arial", 12, Font.ITALIC);

            Paragraph head1 = new Paragraph(PlayerPrefs.GetString("ClinicAddress") + " | Phone: " + PlayerPrefs.GetString("ClinicPhone"), f1);
            head1.Alignment = Element.ALIGN_CENTER;
            document.Add(head1);

            Paragraph head2 = new Paragraph(PlayerPrefs.GetString("ClinicDLNum"), f1);
            head2.Alignment = Element.ALIGN_CENTER;
            if (PlayerPrefs.GetString("ClinicDLNum") != "")
            {
                document.Add(head2);
            }
            // Heading
            document.Add(new Paragraph("\n"));
            Font headingFont = FontFactory.GetFont("Arial", 16, Font.BOLD);

            Paragraph heading = new Paragraph("INVOICE", headingFont);

            heading.Alignment = Element.ALIGN_CENTER;
            document.Add(heading);
            document.Add(new Paragraph("\n"));

            // Date
            document.Add(new Paragraph("Date: " + DateTime.Now.ToString("dd MMMM yyyy")));
            // Each detail line is skipped only for an exactly empty string. A null argument passes
            // the check, and string concatenation then prints the label with nothing after it.
            if(docname != "")
            {
                document.Add(new Paragraph("Doctor Name : " + docname));
            }
            if (patientname != "")
            {
                document.Add(new Paragraph("Patient Name : " + patientname));
            }
            if (paAdr != "")
            {
                document.Add(new Paragraph("Address : " + paAdr));
            }
            if (paPhone != "")
            {
                document.Add(new Paragraph("Phone : " + paPhone));
            }
            if (paBillNo != "")
            {
                document.Add(new Paragraph("Patient Bill No : " + paBillNo));
            }
            document.Add(new Paragraph("\n"));

            // The table has eleven columns. Each row helper call below must add exactly eleven
            // cells so that the values line up under their headers.
            PdfPTable table = new PdfPTable(11);
            table.WidthPercentage = 100;
            // Widths are relative shares of the full table width. They sum to 520, so "S.No" gets
            // 20/520, about 3.8%, and "Medicine Name" gets 80/520, about 15.4%.
            float[] widths = new float[] { 20f, 80f, 40f, 80f, 50f, 40f, 40f, 40f, 40f, 40f, 50f };
            table.SetWidths(widths);
            table.AddCell(CreateCell("S.No", FontFactory.GetFont("Arial", 10, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Medicine Name", FontFactory.GetFont("Arial", 10, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Batch", FontFactory.GetFont("Arial", 10, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Manufacture", FontFactory.GetFont("Arial", 10, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Expiry", FontFactory.GetFont("Arial", 10, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("HSN", FontFactory.GetFont("Arial", 10, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Qty", FontFactory.GetFont("Arial", 10, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Rate", FontFactory.GetFont("Arial", 10, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("MRP", FontFactory.GetFont("Arial", 10, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Disc", FontFactory.GetFont("Arial", 10, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Amount", FontFactory.GetFont("Arial", 10, Font.BOLD), Element.ALIGN_CENTER));
            // Bill Items
            float amt = 0;
            // Each detail becomes one table row numbered from 1. Meanwhile the gross is summed for
            // the discount calculation below, although gross itself is not printed on this bill.
            for (int i = 0; i < details.Count; i++)
            {
                AddItemToTable(table, i + 1, details[i].P_Med_Name, details[i].P_Batch_no, details[i].P_ManufactureName, details[i].P_Expiry, details[i].P_HSN, details[i].P_Quantity, details[i].P_Amount, details[i].MRP, details[i].Discount1, details[i].P_Amount);
                amt += details[i].P_Amount;
            }

            // The table is added only after all rows exist. iText then lays it out, splitting it
            // across pages when it is long.
            document.Add(table);

            document.Add(new Paragraph("\n")); // Adding empty space

            // Total
            Font fonttoUse = new Font(BaseFont.CreateFont(BaseFont.HELVETICA_BOLD, BaseFont.CP1252, false),
                            10f, Font.NORMAL, BaseColor.Black);
            Paragraph p3 = new Paragraph();
            Chunk c3 = new Chunk(new VerticalPositionMark());
            var phrase3 = new Phrase();
            var discount = 0f;

            float.TryParse(totalAmount, out discount);
            // The discount is computed the same way as on the receipts: parsed totalAmount minus
            // the summed P_Amount, giving 0 − gross when parsing fails.
            discount = discount - amt;

            var disc = System.Math.Round(discount, 2);
            phrase3.Add(c3);
            phrase3.Add(new Chunk(string.Format($"Discount        {disc} INR"), fonttoUse));
            p3.Add(phrase3);
            document.Add(p3);

            if (PlayerPrefs.GetInt("GSTInclude") == 0)
            {
                Paragraph p4 = new Paragraph();
                var phrase4 = new Phrase();
                var gst = System.Math.Round(tax, 2);
                phrase4.Add(c3);
                phrase4.Add(new Chunk(string.Format($"GST/Tax        {gst} INR"), fonttoUse));
                p4.Add(phrase4);
                document.Add(p4);
            }


            Paragraph p5 = new Paragraph();
            var phrase5 = new Phrase();
            phrase5.Add(c3);
            // The bill amount is the caller's totalAmount text, printed unchanged.
            phrase5.Add(new Chunk(string.Format($"Bill Amount         {totalAmount} INR"), fonttoUse));
            p5.Add(phrase5);
            document.Add(p5);

            // The clinic name is lower-cased in the thank-you line, so a name stored as "City
            // Care" prints as "city care".
            document.Add(new Paragraph("\nThank you for choosing " + PlayerPrefs.GetString("ClinicName").ToLower()+ " !"));
            document.Add(new Paragraph("Please retain this bill for your records."));


            document.Close();

            writer.Close();
            Console.WriteLine("Bill PDF generated successfully!");
        }

        PrintFiles("Print");
    }
    /// <summary>
    /// Appends one eleven-cell invoice row in header order, each cell in 8-point Arial and centred.
    /// Numbers are formatted by string interpolation with the current culture and no fixed number
    /// of decimals.
    /// </summary>
    void AddItemToTable(PdfPTable table, int sno, string medname, string batch, string mft, string expiry, string hsn,
        int qty, float rate, string  mrp, float disc, float total)
    {
        // A font is fetched for every cell. Changing the size here changes it for that column
        // only.
        table.AddCell(CreateCell($"{sno}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{medname}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{batch}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{mft}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{expiry}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{hsn}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{qty}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{rate}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{mrp}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{disc}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{total}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
    }



    /// <summary>
    /// Appends one twelve-cell sales row in the order S.No, medicine, doctor, batch, manufacturer,
    /// expiry, HSN, quantity, MRP, discount, GST and amount. All values arrive as strings and are
    /// printed as given.
    /// </summary>
    void AddItemToTable1(PdfPTable table, int sno, string medname, string doccname, string batch, string mft, string expiry, string hsn,
    string qty,  string mrp, string dic, string  gst1, string total)
    {
        table.AddCell(CreateCell($"{sno}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{medname}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{doccname}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{batch}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{mft}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        // Expiry uses 7 points instead of 8, which helps longer date text fit in its narrower
        // column.
        table.AddCell(CreateCell($"{expiry}", FontFactory.GetFont("Arial", 7), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{hsn}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{qty}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{mrp}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        // A percent sign is appended to the discount and GST values, so "5" prints as "5%". A
        // value that already carries one would show "%%".
        table.AddCell(CreateCell($"{dic}"+ "%", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{gst1}" +"%", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{total}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
    }

    /// <summary>
    /// Appends one twelve-cell register row: serial number, patient, medicine, doctor, clinic,
    /// batch, manufacturer, expiry, HSN, quantity, amount and a signature cell.
    /// </summary>
    void AddItemToTable1PatientName(PdfPTable table, int sno, string patientname, string medname, string doccname, string cliniccname, string batch, string mft, string expiry, string hsn,
    string qty, string total , string sign)
    {
        table.AddCell(CreateCell($"{sno}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{patientname}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{medname}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{doccname}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{cliniccname}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{batch}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{mft}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{expiry}", FontFactory.GetFont("Arial", 7), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{hsn}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{qty}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        table.AddCell(CreateCell($"{total}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
        // The signature cell prints whatever text is passed. The only caller passes an empty
        // string, leaving a bordered box to sign by hand.
        table.AddCell(CreateCell($"{sign}", FontFactory.GetFont("Arial", 8), Element.ALIGN_CENTER));
    }

    /// <summary>
    /// Builds a bordered cell, vertically centred with 2 points of padding. The 20-point minimum
    /// height keeps rows even, and longer text makes the cell grow taller.
    /// </summary>
    PdfPCell CreateCell(string text, Font font, int alignment)
    {
        PdfPCell cell = new PdfPCell(new Phrase(text, font));
        cell.HorizontalAlignment = alignment;
        cell.VerticalAlignment = Element.ALIGN_MIDDLE;
        cell.Padding = 2;
        cell.BorderWidth = 1;
        cell.MinimumHeight = 20; // Adjusted height
        return cell;
    }

    /// <summary>
    /// Identical to CreateCell except for the 10-point minimum height, which allows more compact
    /// rows.
    /// </summary>
    PdfPCell CreateCell1(string text, Font font, int alignment)
    {
        PdfPCell cell = new PdfPCell(new Phrase(text, font));
        cell.HorizontalAlignment = alignment;
        cell.VerticalAlignment = Element.ALIGN_MIDDLE;
        cell.Padding = 2;
        cell.BorderWidth = 1;
        cell.MinimumHeight = 10; // Adjusted height
        return cell;
    }

    /// <summary>
    /// Writes a sales invoice: a header, an "INVOICE" title, the date and a twelve-column item
    /// table, with a signature footer on every page. It has no totals section. The act value
    /// becomes the shell verb passed to PrintFiles.
    /// </summary>
    public void GenerateBillInSales(List<PatientMedDetailsSales> details1, string act)
    {
        pathGen();
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
        {

            // Narrow 10-point side margins give the twelve columns more width, and the 25-point
            // bottom margin leaves room for the footer text.
            iTextSharp.text.Document document = new iTextSharp.text.Document(PageSize.A4, 10, 10, 25, 25); // Adjusted margins

            PdfWriter writer = PdfWriter.GetInstance(document, fs);

            // The page event is attached before Open so that OnEndPage runs for every page,
            // including the last one, which is finished by Close.
            writer.PageEvent = new FooterHandler();

            document.Open();

            // Create a custom font with larger size

            Font f = FontFactory.GetFont("Arial", 18, Font.BOLD);

            Paragraph head = new Paragraph(PlayerPrefs.GetString("ClinicName"), f);
            head.Alignment = Element.ALIGN_CENTER;
            document.Add(head);

            Font f1 = FontFactory.GetFont("Arial", 12, Font.ITALIC);

            Paragraph head1 = new Paragraph(PlayerPrefs.GetString("ClinicAddress") + " | Phone: " + PlayerPrefs.GetString("ClinicPhone"), f1);
            head1.Alignment = Element.ALIGN_CENTER;
            document.Add(head1);


            Paragraph head2 = new Paragraph(PlayerPrefs.GetString("ClinicDLNum"), f1);
            head2.Alignment = Element.ALIGN_CENTER;
            if (PlayerPrefs.GetString("ClinicDLNum") != "")
            {
                document.Add(head2);
            }
            // Heading
            document.Add(new Paragraph("\n"));
            Font headingFont = FontFactory.GetFont("Arial", 16, Font.BOLD);

            Paragraph heading = new Paragraph("INVOICE", headingFont);

            heading.Alignment = Element.ALIGN_CENTER;
            document.Add(heading);
            document.Add(new Paragraph("\n"));

            // Date
            document.Add(new Paragraph("Date: " + DateTime.Now.ToString("dd MMMM yyyy")));

            document.Add(new Paragraph("\n"));

            // Twelve columns must match the twelve cells that AddItemToTable1 adds for each row.
            PdfPTable table = new PdfPTable(12);
            table.WidthPercentage = 100;
            // Relative widths sum to 560. The medicine and manufacturer columns each get 80/560,
            // about 14%, of the width inside the margins.
            float[] widths = new float[] { 30f, 80f, 70f, 40f, 80f, 50f, 40f, 40f, 40f, 40f, 40f,50f };
            table.SetWidths(widths);
            table.AddCell(CreateCell("S.No", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Medicine Name", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Doctor Name", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Batch", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Manufacture", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Expiry", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("HSN", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Qty", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("MRP", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Disc", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Gst", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Amount", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));

            // Bill Items
            for (int i = 0; i < details1.Count; i++)
            {
                // Arguments follow the header order exactly. Reordering either side would put
                // values under the wrong headings without any error.
                AddItemToTable1(table, i + 1, 
                    details1[i].P_Med_Name, 
                    details1[i].Doctorname, 
                    details1[i].P_Batch_no,
                    details1[i].P_ManufactureName, 
                    details1[i].P_Expiry, 
                    details1[i].P_HSN,
                    details1[i].P_Quantity,
                    details1[i].MRP,
                    details1[i].Discount1,
                    details1[i].TaxPer,
                    details1[i].P_Amount
                   );
            }

            document.Add(table);

            document.Add(new Paragraph("\n")); // Adding empty space

            document.Close();

            writer.Close();
            Console.WriteLine("Bill PDF generated successfully!");
        }

        // The file is handed to the shell with the caller's verb instead of a fixed "Print".
        PrintFiles(act);
       
    }

    /// <summary>
    /// Same layout as GenerateBillInSales, but the table is a patient register with patient, doctor
    /// and clinic columns and a signature column instead of MRP, discount and GST.
    /// </summary>
    public void GenerateBillInSalesWithPaitientName(List<PatientMedDetailsSales> details1, string act)
    {
        pathGen();
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
        {

            iTextSharp.text.Document document = new iTextSharp.text.Document(PageSize.A4, 10, 10, 25, 25); // Adjusted margins

            PdfWriter writer = PdfWriter.GetInstance(document, fs);

            writer.PageEvent = new FooterHandler();

            document.Open();

            // Create a custom font with larger size

            Font f = FontFactory.GetFont("Arial", 18, Font.BOLD);

            Paragraph head = new Paragraph(PlayerPrefs.GetString("ClinicName"), f);
            head.Alignment = Element.ALIGN_CENTER;
            document.Add(head);

            Font f1 = FontFactory.GetFont("Arial", 12, Font.ITALIC);

            Paragraph head1 = new Paragraph(PlayerPrefs.GetString("ClinicAddress") + " | Phone: " + PlayerPrefs.GetString("ClinicPhone"), f1);
            head1.Alignment = Element.ALIGN_CENTER;
            document.Add(head1);


            Paragraph head2 = new Paragraph(PlayerPrefs.GetString("ClinicDLNum"), f1);
            head2.Alignment = Element.ALIGN_CENTER;
            if (PlayerPrefs.GetString("ClinicDLNum") != "")
            {
                document.Add(head2);
            }
            // Heading
            document.Add(new Paragraph("\n"));
            Font headingFont = FontFactory.GetFont("Arial", 16, Font.BOLD);

            Paragraph heading = new Paragraph("INVOICE", headingFont);

            heading.Alignment = Element.ALIGN_CENTER;
            document.Add(heading);
            document.Add(new Paragraph("\n"));

            // Date
            document.Add(new Paragraph("Date: " + DateTime.Now.ToString("dd MMMM yyyy")));
            document.Add(new Paragraph("\n"));

            PdfPTable table = new PdfPTable(12);
            table.WidthPercentage = 100;
            // Relative widths sum to 710. Here the manufacturer column gets 80 and the batch
            // column gets 50, which differs from the sales invoice.
            float[] widths = new float[] { 30f, 80f, 80f, 70f, 80f, 50f, 80f, 50f, 40f, 40f, 50f , 60f };
            table.SetWidths(widths);
            table.AddCell(CreateCell("S.No", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Patient Name", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Medicine Name", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Doctor Name", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Clinic Name", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Batch", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Manufacture", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Expiry", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("HSN", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Qty", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Amount", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));
            table.AddCell(CreateCell("Pharmacist's Signature", FontFactory.GetFont("Arial", 8, Font.BOLD), Element.ALIGN_CENTER));

            // Bill Items
            for (int i = 0; i < details1.Count; i++)
            {
                // The last argument fills the signature column with an empty string, so each row
                // has a blank cell for a handwritten signature.
                AddItemToTable1PatientName(table, i + 1,
                    details1[i].Patientname,
                    details1[i].P_Med_Name,
                    details1[i].Doctorname,
                    details1[i].Clinicname,
                    details1[i].P_Batch_no,
                    details1[i].P_ManufactureName,
                    details1[i].P_Expiry,
                    details1[i].P_HSN,
                    details1[i].P_Quantity,
                    details1[i].P_Amount,
                    ""
                   );
            }

            document.Add(table);

            document.Add(new Paragraph("\n")); // Adding empty space

            document.Close();

            writer.Close();
            Console.WriteLine("Bill PDF generated successfully!");
        }

        PrintFiles(act);

    }
    /// <summary>
    /// Page event handler that writes "Pharmacist's Signature" near the bottom right of every page.
    /// It draws on the direct content layer, so it does not use any of the document's flowing
    /// space.
    /// </summary>
    private class FooterHandler : PdfPageEventHelper
    {
        /// <summary>
        /// iText calls this once as each page finishes, both when content overflows to a new page
        /// and when the document closes.
        /// </summary>
        public override void OnEndPage(PdfWriter writer, iTextSharp.text.Document document)
        {
            // Text on DirectContent is drawn at absolute page coordinates, on top of the normal
            // content, and is not affected by margins.
            PdfContentByte cb = writer.DirectContent;
            string footerText = "Pharmacist's Signature";

            // Font settings
            BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
            cb.SetFontAndSize(bf, 10);

            // Get the width of the text
            float textWidth = bf.GetWidthPoint(footerText, 10);

            // Set the position
            float x = document.Right - textWidth; // Right-aligned horizontally
            // document.Bottom is the bottom margin line. With the 25-point bottom margin used by
            // both sales documents, y = 25 − 20 = 5 points above the page edge.
            float y = document.Bottom - 20; // Adjust this value as needed to ensure it's within the bottom margin

            // Add the footer text
            cb.BeginText();
            // The x value is computed from the measured text width, so left-aligning at x makes
            // the text end exactly on the right margin. For example, if the text measures 110
            // points and Right is 585, drawing starts at 475.
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, footerText, x, y, 0);
            cb.EndText();
        }
    }
    /// <summary>
    /// Stores the caller's list reference without copying it.
    /// </summary>
    public void data(List<PatientMedDetails> details)
    {
        medData = details;
    }

    /// <summary>
    /// Stores the caller's sales list reference without copying it.
    /// </summary>
    public void data1(List<PatientMedDetailsSales>details1)
    {
        medData1 = details1;
    }

    /// <summary>
    /// Opens the most recently generated PDF through the shell using the given verb, such as
    /// "Print". It logs the path and returns without doing anything if the path is null or no file
    /// exists there.
    /// </summary>
    void PrintFiles(string act1)
    {
        print(path);

       
        // The path is null only before Start has assigned it and before any Generate call.
        if (path == null)
        {
            return;
        }


        if (File.Exists(path))
        {
            print("file found");
        }
        else
        {
            print("file not found");
            return;
        }
        // Disposing the Process object releases its handle only. The launched PDF application
        // keeps running.
        using (var p = new Process())
        {
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            // Shell execution is required for file-association verbs, and with it enabled, .NET
            // ignores CreateNoWindow.
            p.StartInfo.UseShellExecute = true;
            p.StartInfo.FileName = path;
            // Only Windows has shell verbs; elsewhere .NET refuses any but "open" and hands the
            // file to xdg-open, which opens it in the PDF handler to print from.
            p.StartInfo.Verb = Environment.OSVersion.Platform == PlatformID.Win32NT ? act1 : "";
            // This throws if no application is registered for PDFs, or if no handler supports the
            // chosen verb.
            p.Start();
        }
    }

    /// <summary>
    /// Opens the most recent PDF in its default viewer instead of printing it. It uses the same
    /// null and existence checks as PrintFiles.
    /// </summary>
    void PDFOpenFiles()
    {
        print(path);


        if (path == null)
        {
           
            return;
        }


        if (File.Exists(path))
        {
            print("file found");
        }
        else
        {
            print("file not found");
            return;
        }
        using (var p = new Process())
        {
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            p.StartInfo.UseShellExecute = true;
            p.StartInfo.FileName = path;
            p.StartInfo.Verb = "Open";
            p.Start();
        }
    }


    /// <summary>
    /// Starts the named executable twice with one ProcessStartInfo object.
    /// </summary>
    void OpenWithStartInfo()
    {
        ProcessStartInfo processStartInfo = new ProcessStartInfo("IExplore.exe");
        processStartInfo.WindowStyle = ProcessWindowStyle.Minimized;
        Process.Start(processStartInfo);
        // Arguments is assigned after the first Start, so only the second process receives it.
        processStartInfo.Arguments = "www.google.com";
        Process.Start(processStartInfo);
    }
    public  void PrinterFuntionNotepad()
    {
    }
}
