/*
 * Stocked gives each test the same stock. PurchaseTests.AtPurchaseView opens the purchase view,
 * Purchase enters six lines that one save files together, and Sell bills ten tablets each of Alpha
 * and Zeta. The tests then open the stock list or the admin list and compare rows, filters, sorts,
 * name searches and totals with numbers worked out from those purchases. They read names through
 * Names and expired or sold-out marks through Red. Edits and deletions are also checked in
 * supplier.db and after a restart, and the passcode helper takes a script name so one check fits
 * any view with passView and passCheckText.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class StockTests
{
    /// <summary>
    /// Formats a day relative to today the way expiry dates appear in the rows; Day(-10) is ten
    /// days ago, and Day(200) is beyond the 20, 50 and 80 days the near-expiry filters separate.
    /// </summary>
    internal static string Day(int fromToday) => DateTime.Now.AddDays(fromToday).ToString("yyyy-MM-dd");

    /// <summary>A purchase line as the user enters it: strips of ten tablets, the net cost and the MRP of a strip.</summary>
    internal static void Purchase(Session s, string name, int strips, int netCost, int mrp, string batch, string expiry, string tax = "0", string generic = "")
    {
        // One box of the given strips at ten tablets each, so Alpha's 10 strips make 100 tablets.
        // The admin list shows net cost and MRP per tablet, so Alpha's 1000 and 30 become 10 and
        // 3.
        s.Do("set productAddView.ProductName_Text " + name);
        s.Do("set productAddView.genericName " + generic);
        s.Do("set productAddView.box_text 1");
        s.Do("set productAddView.stripe_text " + strips);
        s.Do("set productAddView.tablet_text 10");
        s.Do("set productAddView.netCost_text " + netCost);
        s.Do("set productAddView.mrp " + mrp);
        s.Do("click productAddView.StripOrBoxNameValueChange");
        s.Do("set productAddView.batchno " + batch);
        s.Do("set productAddView.expdate " + expiry);
        s.Do("set productAddView.tax_Percent_text " + tax);
        s.Do("click productAddView.add");
    }

    /// <summary>Bills the listed stock rows (index in the billing list, tablets) to a new patient.</summary>
    internal static void Sell(Session s, string patient, params (int row, int tablets)[] lines)
    {
        s.Do("click AppController.patientaddviewbut");
        // Each pair selects a billing row through its child 0/1 and adds that many tablets; the
        // patient's name, number and phone are filled only after all lines, then saved.
        foreach (var (row, tablets) in lines)
        {
            s.Do($"press patientAddScript.meditemContent/{row}/0/1");
            s.Do("set patientAddScript.Quantity_text " + tablets);
            s.Do("click patientAddScript.AddMed");
        }
        s.Do("set patientAddScript.Patient_Name_Text " + patient);
        s.Do("set patientAddScript.Patient_No_Text P-" + patient);
        s.Do("set patientAddScript.Phone_No_Text 555");
        s.Do("click patientAddScript.save_but");
    }

    /// <summary>
    /// Six stock lines bought on one invoice: Alpha (100 tablets, 10 of them sold), Beta, Gamma and
    /// Delta expiring in 20, 50 and 80 days, Eps expired ten days ago, Zeta sold out.
    /// </summary>
    internal static Session Stocked(Action prepare = null)
    {
        // prepare is handed to PurchaseTests.AtPurchaseView; callers pass ImportUndatedLine or the
        // EnableEdit preference through it.
        Session s = PurchaseTests.AtPurchaseView(prepare);
        Purchase(s, "Alpha", 10, 1000, 30, "A1", Day(200));
        Purchase(s, "Beta", 4, 200, 20, "B1", Day(20));
        Purchase(s, "Gamma", 3, 300, 40, "G1", Day(50), generic: "Cetirizine");
        Purchase(s, "Delta", 2, 100, 10, "D1", Day(80));
        Purchase(s, "Eps", 1, 50, 10, "E1", Day(-10));
        Purchase(s, "Zeta", 1, 100, 20, "Z1", Day(200));
        // One save after all six Purchase calls files them on the same invoice.
        s.Do("click productAddView.save");
        // The rows asserted below show billing row 0 is Alpha and row 4 is Zeta, so Alpha keeps 90
        // of its 100 tablets and all 10 of Zeta's are sold.
        Sell(s, "Asha", (0, 10), (4, 10));
        return s;
    }

    /// <summary>A supplier line imported at start with no expiry date, which every stock filter leaves out.</summary>
    static void ImportUndatedLine()
    {
        // Writes PotionData.json under SupplierName in Application.dataPath with one supplier and
        // a Theta line of 26 tablets in batch T1 and no expiry field; tests that use it still find
        // no Theta row and the same totals as without it.
        Directory.CreateDirectory(Path.Combine(Application.dataPath, "SupplierName"));
        File.WriteAllText(Path.Combine(Application.dataPath, "SupplierName", "PotionData.json"), @"{""Items"":[{""supplier_Name"":""Apex"",""invoiceNo"":""INV-9"",""item_detail"":[{""Medicene_Name"":""Theta"",""Quantity"":""26"",""BatchNo"":""T1""}]}]}");
    }

    /// <summary>
    /// Pure Color.red on a child's TMP_Text is what these tests take as the mark of an expired or
    /// sold-out line.
    /// </summary>
    static bool Red(string rowChild) => ((GameObject)Player.Resolve(rowChild)).GetComponent<TMP_Text>().color.Equals(Color.red);

    /// <summary>
    /// Keeps the active rows and takes each row's third space-separated token, the first child
    /// pair, dropping its two-character "2=" prefix; with no active row it returns an empty string.
    /// </summary>
    static string Names(Session s, string content, int nameChild = 2) =>
        string.Join(" ", s.Rows(content).Where(r => r.Contains(" active")).Select(r => r.Split(' ')[2].Substring(2)));

    [Fact]
    public void StockListShowsWhatIsLeftInRedWhenExpiredAndFilters()
    {
        using Session s = Stocked(ImportUndatedLine);
        s.Do("click AppController.productlistviewbut");
        // Zeta, sold out, is not listed, and child 4 is what is left: Alpha's 100 tablets less 10
        // sold is 90. Only Gamma has child 3, its generic name.
        Assert.Equal(new[]
        {
            "0 active 2=Alpha 4=90 5=30 6=A1 7=" + Day(200),
            "1 active 2=Beta 4=40 5=20 6=B1 7=" + Day(20),
            "2 active 2=Gamma 3=Cetirizine 4=30 5=40 6=G1 7=" + Day(50),
            "3 active 2=Delta 4=20 5=10 6=D1 7=" + Day(80),
            "4 active 2=Eps 4=10 5=10 6=E1 7=" + Day(-10),
        }, s.Rows("ProductListView.listitemsContent"));
        // 90 + 40 + 30 + 20 + 10 = 190 tablets left in the listed rows.
        Assert.Equal("190", s.Do("show ProductListView.totalqty_text"));
        // Alpha's child 4 text is not red; that of Eps, ten days past expiry, is.
        Assert.False(Red("ProductListView.listitemsContent/0/4"));
        Assert.True(Red("ProductListView.listitemsContent/4/4"));

        // Filter 1 keeps the expired Eps and 2 the lines still in date. Filters 3, 4 and 5 take
        // in, one more each time, the lines expiring in 20, 50 and 80 days, and 6 keeps the
        // sold-out Zeta. Totals sum what is left; filter 4, for example, gives Beta 40 + Gamma 30
        // = 70.
        var expected = new[] { ("1", "Eps", "10"), ("2", "Alpha Beta Gamma Delta", "180"), ("3", "Beta", "40"), ("4", "Beta Gamma", "70"), ("5", "Beta Gamma Delta", "90"), ("6", "Zeta", "0") };
        foreach (var (filter, names, total) in expected)
        {
            s.Do("set ProductListView.Meddropdown " + filter);
            Assert.Equal((names, total), (Names(s, "ProductListView.listitemsContent"), s.Do("show ProductListView.totalqty_text")));
        }
        // The loop ends on filter 6, so row 0 is Zeta and its name, child 2, is red.
        Assert.True(Red("ProductListView.listitemsContent/0/2"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void StockListSortsAndSearchesBrandAndGenericNames()
    {
        using Session s = Stocked();
        s.Do("click AppController.productlistviewbut");
        // Sort 1 orders by name ascending and 2 by name descending. Sort 3 orders by tablets left
        // ascending (Eps 10, Delta 20, Gamma 30, Beta 40, Alpha 90), and 4 keeps purchase order.
        var expected = new[] { ("1", "Alpha Beta Delta Eps Gamma"), ("2", "Gamma Eps Delta Beta Alpha"), ("3", "Eps Delta Gamma Beta Alpha"), ("4", "Alpha Beta Gamma Delta Eps") };
        foreach (var (sort, names) in expected)
        {
            s.Do("set ProductListView.SortBy " + sort);
            Assert.Equal(names, Names(s, "ProductListView.listitemsContent"));
        }
        // Going through 0 back to 1 restores name order without changing the total.
        s.Do("set ProductListView.SortBy 0");
        s.Do("set ProductListView.SortBy 1");
        Assert.Equal("Alpha Beta Delta Eps Gamma", Names(s, "ProductListView.listitemsContent"));
        Assert.Equal("190", s.Do("show ProductListView.totalqty_text"));
        // The search matches any part of the name regardless of case: "tA" finds Beta and Delta,
        // 40 + 20 = 60, but not Alpha.
        s.Do("set ProductListView.ProductName_Text tA");
        s.Do("click ProductListView.productNameValueChange");
        Assert.Equal(("Beta Delta", "60"), (Names(s, "ProductListView.listitemsContent"), s.Do("show ProductListView.totalqty_text")));
        // The search also covers the generic name, so "cetir" finds Gamma through Cetirizine.
        s.Do("set ProductListView.ProductName_Text cetir");
        s.Do("click ProductListView.productNameValueChange");
        Assert.Equal(("Gamma", "30"), (Names(s, "ProductListView.listitemsContent"), s.Do("show ProductListView.totalqty_text")));
        s.Do("set ProductListView.ProductName_Text xyz");
        s.Do("click ProductListView.productNameValueChange");
        // No match gives an empty list and a total of 0.
        Assert.Equal(("", "0"), (Names(s, "ProductListView.listitemsContent"), s.Do("show ProductListView.totalqty_text")));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void AdminListShowsReceivedSoldPricesAndTotals()
    {
        using Session s = Stocked(ImportUndatedLine);
        s.Do("click AppController.Adminproductlistviewbut");
        // Child 4 here is the tablets received, not left, so Alpha shows 100; 5 and 6 are MRP and
        // net cost per tablet, 8 the tablets sold, and 10 the expiry.
        Assert.Equal(new[]
        {
            "0 active 2=Alpha 4=100 5=3 6=10 7=A1 8=10 10=" + Day(200),
            "1 active 2=Beta 4=40 5=2 6=5 7=B1 8=0 10=" + Day(20),
            "2 active 2=Gamma 3=Cetirizine 4=30 5=4 6=10 7=G1 8=0 10=" + Day(50),
            "3 active 2=Delta 4=20 5=1 6=5 7=D1 8=0 10=" + Day(80),
            "4 active 2=Eps 4=10 5=1 6=5 7=E1 8=0 10=" + Day(-10),
        }, s.Rows("AdminProductListView.listitemsContent"));
        // 200 is the tablets received in the listed rows; 1550 is what is left valued at net cost:
        // 90 × 10 + 40 × 5 + 30 × 10 + 20 × 5 + 10 × 5.
        Assert.Equal(("200", "1550"), (s.Do("show AdminProductListView.totalqty_text"), s.Do("show AdminProductListView.total_AmountValue")));
        // Child 11, which AdminEditsAndDeletesAStockLine presses to edit, stays hidden here
        // without the EnableEdit preference.
        Assert.False(((GameObject)Player.Resolve("AdminProductListView.listitemsContent/0/11")).activeSelf);

        // Each filter totals received tablets and the value left. Filter 2 gives 100 + 40 + 30 +
        // 20 = 190 and 900 + 200 + 300 + 100 = 1500; Zeta's 10 received, all sold, give 10 and 0.
        var expected = new[] { ("1", "Eps", "10", "50"), ("2", "Alpha Beta Gamma Delta", "190", "1500"), ("5", "Beta Gamma Delta", "90", "600"), ("6", "Zeta", "10", "0") };
        foreach (var (filter, names, quantity, value) in expected)
        {
            s.Do("set AdminProductListView.Meddropdown " + filter);
            Assert.Equal((names, quantity, value), (Names(s, "AdminProductListView.listitemsContent"), s.Do("show AdminProductListView.totalqty_text"), s.Do("show AdminProductListView.total_AmountValue")));
        }

        s.Do("set AdminProductListView.Meddropdown 0");
        // Sorting does not bring back the hidden child 11.
        s.Do("set AdminProductListView.SortBy 2");
        Assert.Equal("Gamma Eps Delta Beta Alpha", Names(s, "AdminProductListView.listitemsContent"));
        Assert.False(((GameObject)Player.Resolve("AdminProductListView.listitemsContent/0/11")).activeSelf);
        s.Do("set AdminProductListView.SortBy 0");
        // Admin sort 3 orders by tablets received, so Alpha's 100 comes last and the total stays
        // 200.
        s.Do("set AdminProductListView.SortBy 3");
        Assert.Equal(("Eps Delta Gamma Beta Alpha", "200"), (Names(s, "AdminProductListView.listitemsContent"), s.Do("show AdminProductListView.totalqty_text")));
        // "lph" finds only Alpha, with its 100 received tablets.
        s.Do("set AdminProductListView.ProductName_Text lph");
        s.Do("click AdminProductListView.productNameValueChange");
        Assert.Equal(("Alpha", "100"), (Names(s, "AdminProductListView.listitemsContent"), s.Do("show AdminProductListView.totalqty_text")));
        s.Do("set AdminProductListView.ProductName_Text xyz");
        s.Do("click AdminProductListView.productNameValueChange");
        Assert.Equal(("", "0"), (Names(s, "AdminProductListView.listitemsContent"), s.Do("show AdminProductListView.totalqty_text")));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void AdminEditsAndDeletesAStockLine()
    {
        using Session s = Stocked(() => PlayerPrefs.SetString("EnableEdit", "yes"));
        s.Do("click AppController.Adminproductlistviewbut");
        // Name order puts Beta at row 1, and its child 11 opens the edit view with 40 received and
        // a buy price of 5.
        s.Do("set AdminProductListView.SortBy 1");
        s.Do("press AdminProductListView.listitemsContent/1/11");
        Assert.Equal("active", s.Do("show AdminProductListView.editMedView"));
        Assert.Equal(("Beta", "40", "5"), (s.Do("show AdminProductListView.edit_medname"), s.Do("show AdminProductListView.edit_Qty"), s.Do("show AdminProductListView.edit_Buyprice")));
        s.Do("set AdminProductListView.edit_Qty 45");
        s.Do("set AdminProductListView.edit_soldout 5");
        s.Do("set AdminProductListView.edit_mrp 25");
        s.Do("click AdminProductListView.edit_save_but");
        Assert.Equal("inactive", s.Do("show AdminProductListView.editMedView"));
        // The row shows Beta's new 45 received and 5 sold.
        Assert.Equal("1 active 2=Beta 4=45 5=2 6=5 7=B1 8=5 10=" + Day(20), s.Rows("AdminProductListView.listitemsContent")[1]);
        // supplier.db in the session's persistent folder is opened directly to see what the save
        // stored: Quantity and Mrp as strings, Sold_Tablet as a number.
        string supplierDb = Path.Combine(s.Persistent, "supplier.db");
        using (var db = new SQLite.SQLiteConnection(supplierDb))
        {
            var beta = db.Query<SupplierData_Medicines_Detail>("SELECT * FROM SupplierData_Medicines_Detail WHERE BatchNo = 'B1'").Single();
            Assert.Equal(("45", 5, "25"), (beta.Quantity, beta.Sold_Tablet, beta.Mrp));
        }

        // Purchase order puts Alpha at row 0, where child 12 asks to delete it; OK removes the row
        // and its A1 line from supplier.db.
        s.Do("set AdminProductListView.SortBy 4");
        s.Do("press AdminProductListView.listitemsContent/0/12");
        Assert.Equal("active", s.Do("show AdminProductListView.deletealertView"));
        s.Do("click AdminProductListView.DeleteOkBut");
        Assert.Equal("inactive", s.Do("show AdminProductListView.deletealertView"));
        Assert.Equal("Beta Gamma Delta Eps", Names(s, "AdminProductListView.listitemsContent"));
        using (var db = new SQLite.SQLiteConnection(supplierDb))
            Assert.Empty(db.Query<SupplierData_Medicines_Detail>("SELECT * FROM SupplierData_Medicines_Detail WHERE BatchNo = 'A1'"));

        // DeleteclickProduct and EditclickProduct are called here with row index 1 directly;
        // DeleteCancelBut and edit_save_but_close leave their views closed.
        s.Do("click AdminProductListView.DeleteclickProduct 1");
        s.Do("click AdminProductListView.DeleteCancelBut");
        Assert.Equal("inactive", s.Do("show AdminProductListView.deletealertView"));
        s.Do("click AdminProductListView.EditclickProduct 1");
        s.Do("click AdminProductListView.edit_save_but_close");
        Assert.Equal("inactive", s.Do("show AdminProductListView.editMedView"));

        // With Eps deleted, the expired filter keeps no row in either list.
        s.Do("set AdminProductListView.Meddropdown 1");
        // After Alpha's deletion the purchase order is Beta Gamma Delta Eps, where Eps stands at
        // index 3.
        s.Do("click AdminProductListView.DeleteclickProduct 3");
        s.Do("click AdminProductListView.DeleteOkBut");
        Assert.Equal(("", "0"), (Names(s, "AdminProductListView.listitemsContent"), s.Do("show AdminProductListView.totalqty_text")));
        // Restarting and logging in again checks that the non-admin list also reflects the
        // deletions.
        s.Restart();
        s.Login().Do("click AppController.productlistviewbut");
        s.Do("set ProductListView.Meddropdown 1");
        Assert.Equal(("", "0"), (Names(s, "ProductListView.listitemsContent"), s.Do("show ProductListView.totalqty_text")));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void ThePasscodeOverlayOnTheOwnersDeviceOpensOnlyForItsCode()
    {
        // The session starts as a registered device for the admin list, and its passcode overlay
        // is checked after login.
        using var s = new Session(Session.RegisteredDevice("SAMPLEOWNERDEVICE", "AdminProductListView"));
        AssertPasscodeOpensOnlyForItsCode(s.Login(), "AdminProductListView");
    }

    /// <summary>The passcode view is open at start; a wrong code with Return leaves it, the code as written closes it.</summary>
    internal static void AssertPasscodeOpensOnlyForItsCode(Session s, string script)
    {
        Assert.Equal("active", s.Do($"show {script}.passView"));
        s.Do($"set {script}.passCheckText 111111");
        // Return submits the typed code; a wrong one leaves the overlay open.
        s.Do("key Return");
        Assert.Equal("active", s.Do($"show {script}.passView"));
        s.Do($"set {script}.passCheckText 628653");
        s.Do("key Return");
        Assert.Equal("inactive", s.Do($"show {script}.passView"));
    }
}
