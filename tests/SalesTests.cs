/*
 * Builds four saved bills across today, last month and two months ago, then opens the sales view.
 * It checks the listed amounts, total and profit for each period, date range and payment filter,
 * then the printed and saved PDF reports and the passcode view. Bill enters lines, patient, date
 * and payment type, then saves. Listed turns the view into one string of row amounts, total and
 * profit.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SalesTests
{
    static readonly string Today = DateTime.Now.ToString("yyyy-MM-dd");
    /// <summary>
    /// Last month's bill falls on the 2nd and the older one on the 10th, so each sits in its own
    /// month and a range from the older date to the newer takes in both.
    /// </summary>
    static readonly string LastMonth = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-02");
    static readonly string TwoMonthsAgo = DateTime.Now.AddMonths(-2).ToString("yyyy-MM-10");

    static void Bill(Session s, string date, string payment, params (int row, int tablets)[] lines)
    {
        foreach (var (row, tablets) in lines)
            BillingTests.Line(s, row, tablets);
        BillingTests.Patient(s, "Asha", "P1", "555");
        s.Do("set patientAddScript.Bill_Date_Text " + date);
        s.Do("set patientAddScript.Payment_Type_Text " + payment);
        s.Do("click patientAddScript.save_but");
    }

    /// <summary>
    /// Today a cash bill of 30 (profit 10) and a G-Pay bill of 22 with an edited line (profit 12);
    /// last month a cash bill of 15 (profit 5); two months ago a G-Pay bill of 10.
    /// </summary>
    static Session WithSales(Action prepare = null)
    {
        Session s = BillingTests.AtBilling(prepare);
        Bill(s, Today, "Cash", (0, 10));
        BillingTests.Line(s, 1, 5);
        BillingTests.Line(s, 2, 1);
        // Row 1's field 8 is changed to 12 and confirmed through its child button before the
        // second bill is saved; this is the edited line in the summary.
        s.Do("set patientAddScript.AddbillContent/1/8 12");
        s.Do("press patientAddScript.AddbillContent/1/8/1");
        Bill(s, Today, "G-Pay");
        Bill(s, LastMonth, "Cash", (0, 5));
        Bill(s, TwoMonthsAgo, "G-Pay", (2, 1));
        s.Do("click AppController.salesviewbut");
        return s;
    }

    /// <summary>
    /// Takes each row's amount from its 4= pair, then appends the shown total and profit.
    /// </summary>
    static string Listed(Session s) =>
        string.Join(" ", s.Rows("SalesViewScript.PatientDetailsContent").Select(r => r.Split(" 4=")[1].Split(' ')[0]))
        + " / " + s.Do("show SalesViewScript.totalamount_text") + " / " + s.Do("show SalesViewScript.profitText");

    [Fact]
    public void SalesAreListedByDayMonthRangeAndPayment()
    {
        using Session s = WithSales();
        Assert.Equal(new[] { $"0 active 2=1 3=Asha 4=30 5=Cash 11={Today}", $"1 active 2=2 3=Asha 4=22 5=G-Pay 11={Today}" }, s.Rows("SalesViewScript.PatientDetailsContent"));
        // Today's two bills give 30 + 22 = 52 in sales and 10 + 12 = 22 in profit.
        Assert.Equal("30 22 / 52 / 22", Listed(s));
        Assert.True(((GameObject)Player.Resolve("SalesViewScript.PatientDetailsContent/1/10")).activeSelf);

        s.Do("set SalesViewScript.Salesdropdown 2");
        Assert.Equal("15 / 15 / 5", Listed(s));
        s.Do("set SalesViewScript.typeOfSalesDropDown 2");
        s.Do("set SalesViewScript.PayDropDown 1");
        // Sales type option 2 with payment option 1 lists no rows and shows 0 for both totals.
        Assert.Equal(" / 0 / 0", Listed(s));
        s.Do("set SalesViewScript.PayDropDown 0");
        s.Do("set SalesViewScript.Salesdropdown 1");
        Assert.Equal("30 22 / 52 / 22", Listed(s));

        s.Do("set SalesViewScript.typeOfSalesDropDown 1");
        Assert.Equal("active", s.Do("show SalesViewScript.specficsalesOpt"));
        Assert.Equal("inactive", s.Do("show SalesViewScript.MonthSaleOpt"));
        s.Do("set SalesViewScript.SpecificDate_text " + TwoMonthsAgo);
        s.Do("set SalesViewScript.ToSpecificDate_text " + LastMonth);
        s.Do("click SalesViewScript.specificDate 0");
        // The range covers last month's 15 and the oldest 10: 25 in sales and 5 + 5 = 10 in
        // profit.
        Assert.Equal("15 10 / 25 / 10", Listed(s));
        Assert.Equal("Sales Date :" + TwoMonthsAgo, s.Do("show SalesViewScript.saleDate"));

        s.Do("set SalesViewScript.PayDropDown 1");
        // Payment options 1 and 2 split the range into the oldest bill and last month's bill, each
        // with profit 5.
        Assert.Equal("10 / 10 / 5", Listed(s));
        s.Do("set SalesViewScript.PayDropDown 2");
        Assert.Equal("15 / 15 / 5", Listed(s));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void SalesReportsArePrintedAndOpenedAsPdfs()
    {
        using Session s = WithSales();
        s.Do("click SalesViewScript.printSales");
        s.Do("click SalesViewScript.printSalesasReport");
        Assert.Equal("inactive", s.Do("show SalesViewScript.printalertview"));
        string report = Pdf.Read(Pdf.In(s.Data).Single()).text;
        // Printing as a report leaves one PDF in the data folder, listing each sold line with its
        // batch and expiry.
        Assert.EndsWith("Amount\n1\nDolo 650\nDB1\n2027-12-31\n10\n30\n0%\n12%\n30\n2\nCrocin\nCB1\n2027-06-30\n5\n20\n0%\n5%\n10\n3\nAzee\nAB1\n2027-09-30\n1\n100\n0%\n12%\n12\nPharmacist's Signature", report);

        s.Do("click SalesViewScript.printSalesasPhamasign");
        s.Do("click SalesViewScript.pdfSalesasReport");
        s.Do("click SalesViewScript.pdfSalesasPhamasign");
        Assert.Equal("inactive", s.Do("show SalesViewScript.pdfalertView"));
        var pdfs = Pdf.In(s.Data).Select(p => Pdf.Read(p).text).ToList();
        // After the three further actions there are four PDFs: two carry the patient name and two
        // match the first report exactly.
        Assert.Equal(4, pdfs.Count);
        Assert.Equal(2, pdfs.Count(t => t.Contains("Patient Name") && t.EndsWith("3\nAsha\nAzee\nAB1\n2027-09-30\n1\n12\nPharmacist's Signature")));
        Assert.Equal(2, pdfs.Count(t => t == report));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void ThePasscodeViewOnTheNamedDeviceClosesOnlyForItsCode()
    {
        using var s = new Session(Session.RegisteredDevice("ROBINGRAYSTONE", "SalesView"));
        StockTests.AssertPasscodeOpensOnlyForItsCode(s.Login(), "SalesViewScript");
    }
}
