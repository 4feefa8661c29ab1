/*
 * Drives the purchase view: entering stock lines, the invoice amount and tax they add up to, the
 * draft kept between scenes, saving into supplier.db, name suggestions and the supplier invoice
 * list. AtPurchaseView logs in, opens the view and fills the invoice header. AddLine fills every
 * field of one line and clicks add, so each test builds on the same entry path. Results are read
 * from the view's shown texts, its list rows and the SQLite files under the persistent data
 * folder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PurchaseTests
{
    /// <summary>A start at the purchase view with the invoice header filled.</summary>
    internal static Session AtPurchaseView(Action prepare = null)
    {
        var s = new Session(prepare).Login();
        s.Do("click AppController.productaddviewbut");
        s.Do("set productAddView.supplierName Medline");
        s.Do("set productAddView.invoice_No_text INV-1");
        // The payment date is the 2nd of the current month, so this invoice lands in the supplier
        // list's this-month view that is checked later.
        s.Do("set productAddView.pay_received_date_text " + DateTime.Now.ToString("yyyy-MM-02"));
        return s;
    }

    /// <summary>
    /// Tax defaults to 0 and the generic name to empty, and the manufacturer is fixed for every
    /// line.
    /// </summary>
    internal static void AddLine(Session s, string name, string quantity, string netCost, string mrp, string batch, string expiry, string tax = "0", string generic = "")
    {
        s.Do("set productAddView.ProductName_Text " + name);
        s.Do("set productAddView.Quantity " + quantity);
        s.Do("set productAddView.stripe_text 10");
        s.Do("set productAddView.netCost_text " + netCost);
        s.Do("set productAddView.mrp " + mrp);
        // Strips hold 10 tablets here, so the per-tablet sell price is mrp / 10 and the per-tablet
        // cost is netCost / quantity: mrp 30 and cost 1120 for 100 give 3 and 11.2.
        s.Do("set productAddView.perTabSellPrice_text " + (float.Parse(mrp) / 10));
        s.Do("set productAddView.perTabPrice_text " + (float.Parse(netCost) / float.Parse(quantity)));
        s.Do("set productAddView.batchno " + batch);
        s.Do("set productAddView.expdate " + expiry);
        s.Do("set productAddView.tax_Percent_text " + tax);
        s.Do("set productAddView.genericName " + generic);
        s.Do("set productAddView.manufactureName Micro Labs");
        s.Do("click productAddView.add");
    }

    [Fact]
    public void AddingALineListsItAndComputesTheInvoiceInBothTaxModes()
    {
        using Session s = AtPurchaseView();
        s.Do("set productAddView.Discount_Text 10");
        AddLine(s, "Dolo 650", "100", "1120", "30", "B1", "2027-12-31", "12", "Paracetamol");
        // Each row string reads as its index, its active state and child-index=text pairs; 23=3 is
        // the per-tablet sell price, 30 / 10.
        Assert.Equal(new[] { "0 active 12=Dolo 650 13=100 15=30 16=B1 17=2027-12-31 19=Micro Labs 21=10 22=1120 23=3" }, s.Rows("productAddView.listitemsContent"));
        // 1120 less the 10 percent discount is 1008, and the tax shown is 1008 × 12 / 112 = 108.
        Assert.Equal("1008", s.Do("show productAddView.invoice_Amount"));
        Assert.Equal(108.0, Math.Round(double.Parse(s.Do("show productAddView.TotalTax_text")), 2));
        // A successful add clears the entry fields and enables the save button.
        Assert.Equal("", s.Do("show productAddView.ProductName_Text"));
        Assert.Equal("active", s.Do("show productAddView.saveBut"));

        s.Do("click productAddView.includeSupTaxBut");
        AddLine(s, "Crocin", "50", "500", "20", "C1", "2027-06-30", "5");
        Assert.Equal("1458", s.Do("show productAddView.invoice_Amount"));
        Assert.Equal(143.46, Math.Round(double.Parse(s.Do("show productAddView.TotalTax_text")), 2));
        // After the tax mode button, the draft keeps the second line's tax as 25, which is 5
        // percent of its 500 cost.
        Assert.Equal(25f, FileHandler.ReadListFromJSON<Item_details>("TempProductAutoSave.json")[1].TaxAmount);
        // Deleting row 1 recomputes the total with the new 2.5 percent discount: 1120 × 0.975 =
        // 1092, with one row left.
        s.Do("set productAddView.Discount_Text 2.5");
        s.Do("press productAddView.listitemsContent/1/24");
        Assert.Equal(("1092", 1), (s.Do("show productAddView.invoice_Amount"), s.Rows("productAddView.listitemsContent").Length));

        using var medicines = new SQLite.SQLiteConnection(Path.Combine(s.Persistent, "medicines.db"));
        // Adding a line also stores the medicine in the catalogue, with an empty generic name when
        // none was typed.
        Assert.Equal(new[] { "Dolo 650 Micro Labs Paracetamol", "Crocin Micro Labs " }, medicines.Table<Medicine>().ToList().Select(m => m.Name + " " + m.Manufacturer_Name + " " + m.Short_Composition1));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void AnEmptyRequiredFieldOnlyShowsTheAlert()
    {
        using Session s = AtPurchaseView();
        // The batch number is empty, so the add stops at the alert and no row is listed.
        AddLine(s, "Dolo 650", "100", "1000", "30", "", "2027-12-31");
        Assert.Equal("active", s.Do("show productAddView.alertView"));
        Assert.Empty(s.Rows("productAddView.listitemsContent"));
        s.Do("click productAddView.alertView1");
        Assert.Equal("inactive", s.Do("show productAddView.alertView"));
    }

    [Fact]
    public void StripsAndBoxesGiveTheTabletCountAndPerTabletPrices()
    {
        using Session s = AtPurchaseView();
        s.Do("set productAddView.tablet_text 10");
        s.Do("set productAddView.stripe_text 3");
        s.Do("set productAddView.box_text 2");
        s.Do("set productAddView.freeStripes 1");
        s.Do("set productAddView.netCost_text 700");
        s.Do("set productAddView.mrp 50");
        // Quantity counts tablets: 10 per strip × (3 strips × 2 boxes + 1 free strip) = 70. The
        // cost per tablet is 700 / 70 = 10, and the sell price per tablet is mrp 50 over 10
        // tablets = 5.
        s.Do("click productAddView.StripOrBoxNameValueChange");
        Assert.Equal("70", s.Do("show productAddView.Quantity"));
        Assert.Equal("10", s.Do("show productAddView.perTabPrice_text"));
        Assert.Equal("5", s.Do("show productAddView.perTabSellPrice_text"));
    }

    [Fact]
    public void TheDraftComesBackAndDeletingALineSavesItAgain()
    {
        using Session s = AtPurchaseView();
        AddLine(s, "Dolo 650", "100", "1000", "30", "B1", "2027-12-31");
        AddLine(s, "Crocin", "50", "500", "20", "C1", "2027-06-30");
        // Reloading scene 1 brings back the header, both lines and their 1500 total from the
        // draft.
        s.Do("scene 1");
        Assert.Equal("Medline", s.Do("show productAddView.supplierName"));
        Assert.Equal("1500", s.Do("show productAddView.invoice_Amount"));
        Assert.Equal(2, s.Rows("productAddView.listitemsContent").Length);

        // Deleting row 0 saves the draft again, so after the next reload only the second line and
        // its 500 remain.
        s.Do("press productAddView.listitemsContent/0/24");
        s.Do("scene 1");
        Assert.Equal(new[] { "0 active 12=Crocin 13=50 15=20 16=C1 17=2027-06-30 19=Micro Labs 21=10 22=500 23=2" }, s.Rows("productAddView.listitemsContent"));
        Assert.Equal("500", s.Do("show productAddView.invoice_Amount"));
    }

    [Fact]
    public void SavingWritesTheInvoiceClearsTheDraftAndStocksTheLines()
    {
        using Session s = AtPurchaseView();
        AddLine(s, "Dolo 650", "100", "1000", "30", "B1", "2027-12-31", "12");
        string supplierDb = Path.Combine(s.Persistent, "supplier.db");
        // Refuse runs raw SQL on its own short-lived connection to supplier.db, alongside the
        // program's connections.
        void Refuse(string sql) { using var c = new SQLite.SQLiteConnection(supplierDb); c.Execute(sql); }
        // The database refuses the line, as a failing insert would: nothing is kept, and the draft stays.
        Refuse("CREATE TRIGGER refuse BEFORE INSERT ON SupplierData_Medicines_Detail BEGIN SELECT RAISE(ABORT, 'refused'); END");
        s.Do("click productAddView.save");
        Assert.Equal(("Not Saved, Please Try Again", 1), (s.Do("show productAddView.debuglog1"), s.Rows("productAddView.listitemsContent").Length));
        using (var c = new SQLite.SQLiteConnection(supplierDb))
            Assert.Empty(c.Table<SupplierData_Detail>().ToList());
        // With the trigger gone, the same draft saves on the next click, and both the list and the
        // header fields clear.
        Refuse("DROP TRIGGER refuse");
        s.Do("click productAddView.save");
        Assert.Empty(s.Rows("productAddView.listitemsContent"));
        Assert.Equal("", s.Do("show productAddView.supplierName"));

        using var supplier = new SQLite.SQLiteConnection(supplierDb);
        SupplierData_Detail invoice = supplier.Table<SupplierData_Detail>().Single();
        Assert.Equal("Medline INV-1 1000", invoice.supplier_Name + " " + invoice.invoiceNo + " " + invoice.invoice_Amount);
        SupplierData_Medicines_Detail line = supplier.Query<SupplierData_Medicines_Detail>("SELECT * FROM SupplierData_Medicines_Detail").Single();
        // The stored line points at its invoice through PatientId and keeps the per-tablet sell
        // price 3 as text and the tax percent 12.
        Assert.Equal((invoice.id, "Dolo 650", "100", "3", 12f), (line.PatientId, line.Medicene_Name, line.Quantity, line.perTabSPrice, line.TaxPercent));

        // The saved stock then shows in the product list and in the billing view's medicine list.
        s.Do("click AppController.productlistviewbut");
        Assert.Equal(new[] { "0 active 2=Dolo 650 4=100 5=30 6=B1 7=2027-12-31" }, s.Rows("ProductListView.listitemsContent"));
        s.Do("click AppController.patientaddviewbut");
        Assert.Equal(new[] { "0 active 0=Dolo 650   ()  100" }, s.Rows("patientAddScript.meditemContent"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void CatalogueSuggestionsFillTheNames()
    {
        using Session s = AtPurchaseView();
        AddLine(s, "Dolo 650", "100", "1000", "30", "B1", "2027-12-31", "0", "Paracetamol");
        AddLine(s, "Crocin", "50", "500", "20", "C1", "2027-06-30", "0", "Paracetamol+Caffeine");
        s.Do("set productAddView.ProductName_Text dol");
        // The lowercase prefix dol matches only the first stored medicine. Choosing it fills the
        // name, manufacturer and generic fields and closes the dropdown.
        s.Do("click productAddView.StaticMedNames");
        Assert.Equal(new[] { "0 active 0=Dolo 650 2=Micro Labs 3=Paracetamol" }, s.Rows("productAddView.listtempmedContent"));
        s.Do("press productAddView.listtempmedContent/0/1");
        Assert.Equal(("Dolo 650", "Micro Labs", "Paracetamol"), (s.Do("show productAddView.ProductName_Text"), s.Do("show productAddView.manufactureName"), s.Do("show productAddView.genericName")));
        Assert.Equal("inactive", s.Do("show productAddView.MedicinedropDownList"));

        s.Do("set productAddView.genericName caff");
        // caff matches text inside the stored generic name, not only at its start.
        s.Do("click productAddView.StaticGenericNames");
        Assert.Equal(new[] { "0 active 0=Paracetamol+Caffeine" }, s.Rows("productAddView.listtempgenericContent"));
        s.Do("click productAddView.clickGenericAdd 0");
        Assert.Equal("Paracetamol+Caffeine", s.Do("show productAddView.genericName"));

        s.Do("set productAddView.ProductName_Text dOLO");
        s.Do("click productAddView.productNameValueChange");
        // productNameValueChange rewrites the name with its first letter upper and the rest lower:
        // dOLO → Dolo.
        Assert.Equal("Dolo", s.Do("show productAddView.ProductName_Text"));
    }

    [Fact]
    public void NameListsFromNumberedFilesFilterAndFill()
    {
        using Session s = AtPurchaseView(() =>
        {
            // Before the first scene, prepare writes the numbered name files under the data folder
            // and sets the PlayerPrefs counts, each count matching the number of files of its
            // kind.
            Directory.CreateDirectory(Path.Combine(Application.dataPath, "SupplierName"));
            Directory.CreateDirectory(Path.Combine(Application.dataPath, "GenericName"));
            Directory.CreateDirectory(Path.Combine(Application.dataPath, "ManufactureName"));
            File.WriteAllText(Path.Combine(Application.dataPath, "product0.json"), "{\"ProductName\":\"Azee 500\"}");
            File.WriteAllText(Path.Combine(Application.dataPath, "SupplierName", "Supplier0.json"), "{\"SupplierName1\":\"Medline\"}");
            File.WriteAllText(Path.Combine(Application.dataPath, "SupplierName", "Supplier1.json"), "{\"SupplierName1\":\"Apex\"}");
            File.WriteAllText(Path.Combine(Application.dataPath, "ManufactureName", "Manufacture0.json"), "{\"ManufactureName1\":\"Cipla\"}");
            File.WriteAllText(Path.Combine(Application.dataPath, "GenericName", "Generic0.json"), "{\"GenericName1\":\"Paracetamol\"}");
            File.WriteAllText(Path.Combine(Application.dataPath, "GenericName", "Generic1.json"), "{\"GenericName1\":\"Pantoprazole\"}");
            PlayerPrefs.SetInt("ProductNameNo", 1);
            PlayerPrefs.SetInt("SupplierNo", 2);
            PlayerPrefs.SetInt("ManuNo", 1);
            PlayerPrefs.SetInt("GenricNo", 2);
        });
        s.Do("click productAddView.LoadFromJson");
        Assert.Equal(new[] { "0 active 1=Azee 500" }, s.Rows("productAddView.listitemsContent"));
        s.Do("click productAddView.onselectProductName");
        Assert.Equal("active", s.Do("show productAddView.productScroller"));
        s.Do("press productAddView.listitemsContent/0/2");
        Assert.Equal("Azee 500", s.Do("show productAddView.ProductName_Text"));
        Assert.Equal("inactive", s.Do("show productAddView.productScroller"));

        s.Do("click productAddView.LoadFromJsonSupplier");
        // Loading twice still gives one row per file, as the two rows below show.
        s.Do("click productAddView.LoadFromJsonSupplier");
        s.Do("set productAddView.supplierName Ap");
        // Filtering hides rows that don't match the typed text instead of removing them, so the
        // first supplier stays listed as inactive row 0.
        s.Do("click productAddView.SupplierNameValueChange");
        Assert.Equal(new[] { "0 inactive 1=Medline", "1 active 1=Apex" }, s.Rows("productAddView.SupplieritemContent"));
        s.Do("press productAddView.SupplieritemContent/1/2");
        Assert.Equal(("Apex", "inactive"), (s.Do("show productAddView.supplierName"), s.Do("show productAddView.SupplierScroller")));

        s.Do("click productAddView.LoadFromJsonManufacture");
        s.Do("click productAddView.LoadFromJsonManufacture");
        s.Do("set productAddView.manufactureName Ci");
        s.Do("click productAddView.ManufactureNameValueChange");
        Assert.Equal(new[] { "0 active 1=Cipla" }, s.Rows("productAddView.ManufactureitemContent"));
        s.Do("press productAddView.ManufactureitemContent/0/2");
        Assert.Equal(("Cipla", "inactive"), (s.Do("show productAddView.manufactureName"), s.Do("show productAddView.ManufactureScroller")));

        s.Do("click productAddView.LoadFromJsonGeneric");
        s.Do("click productAddView.LoadFromJsonGeneric");
        // pAN matches Pantoprazole but not Paracetamol, ignoring case.
        s.Do("set productAddView.genericName pAN");
        s.Do("click productAddView.GenericNameValueChange");
        Assert.Equal(new[] { "0 inactive 1=Paracetamol", "1 active 1=Pantoprazole" }, s.Rows("productAddView.genericitemContent"));
        s.Do("click productAddView.onselectGenericName");
        Assert.Equal("active", s.Do("show productAddView.genericScroller"));
        s.Do("press productAddView.genericitemContent/1/2");
        Assert.Equal("Pantoprazole", s.Do("show productAddView.genericName"));
        Assert.Equal("inactive", s.Do("show productAddView.genericScroller"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void EachNameListOpensOnlyWhenItsOwnCountIsSet()
    {
        using Session s = AtPurchaseView(() => PlayerPrefs.SetInt("GenricNo", 1));
        // Only the generic count is set, so after each list is closed, only the generic scroller
        // opens when all four are selected again.
        foreach (string list in new[] { "ProductName", "GenericName", "SupplierName", "ManufactureName" })
            s.Do("click productAddView.onDeselect" + list);
        foreach (string list in new[] { "ProductName", "GenericName", "SupplierName", "ManufatureName" })
            s.Do("click productAddView.onselect" + list);
        Assert.Equal(("inactive", "active", "inactive", "inactive"), (s.Do("show productAddView.productScroller"), s.Do("show productAddView.genericScroller"),
            s.Do("show productAddView.SupplierScroller"), s.Do("show productAddView.ManufactureScroller")));
    }

    [Fact]
    public void SupplierInvoicesForThisMonthForDatesAndBySupplier()
    {
        using Session s = AtPurchaseView();
        AddLine(s, "Dolo 650", "100", "1000", "30", "B1", "2027-12-31");
        s.Do("click productAddView.save");
        s.Do("set productAddView.supplierName Apex Pharma");
        s.Do("set productAddView.invoice_No_text INV-2");
        s.Do("set productAddView.pay_received_date_text 2026-01-15");
        AddLine(s, "Crocin", "50", "500", "20", "C1", "2027-06-30");
        s.Do("click productAddView.save");

        s.Do("click AppController.SupliierListBut");
        // The list opens on this month's invoices, so only the first invoice, dated the 2nd of
        // this month, appears.
        string thisMonth = "0 active 2=1 3=Medline 4=INV-1 5=" + DateTime.Now.ToString("yyyy-MM-02") + " 6=1000";
        Assert.Equal(new[] { thisMonth }, s.Rows("SupplierListView.listitemsContent"));

        ((GameObject)Player.Resolve("SupplierListView.specificDate")).SetActive(false);
        s.Do("set SupplierListView.Suppdropdown 1");
        Assert.Equal("active", s.Do("show SupplierListView.specificDate"));
        s.Do("set SupplierListView.SpecificDate_text 2026-01-01");
        s.Do("set SupplierListView.ToSpecificDate_text 2026-01-31");
        s.Do("click SupplierListView.goBut");
        // A range covering only the second invoice's fixed date lists just that invoice.
        Assert.Equal(new[] { "0 active 2=1 3=Apex Pharma 4=INV-2 5=2026-01-15 6=500" }, s.Rows("SupplierListView.listitemsContent"));

        s.Do("set SupplierListView.ToSpecificDate_text 2099-12-31");
        s.Do("click SupplierListView.goBut");
        s.Do("set SupplierListView.SupplierName_Text APEX");
        // With the range stretched far ahead both invoices are listed, and the name search,
        // ignoring case, leaves only the matching one active.
        s.Do("click SupplierListView.sup_Name_search");
        Assert.Equal(new[] { thisMonth.Replace("0 active", "0 inactive"), "1 active 2=2 3=Apex Pharma 4=INV-2 5=2026-01-15 6=500" }, s.Rows("SupplierListView.listitemsContent"));
        Assert.Empty(s.Errors);
    }
}
