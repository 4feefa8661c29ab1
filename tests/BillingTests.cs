/*
 * Drives the billing view through text commands on a Session and checks what it shows, what the
 * databases hold afterwards and which settings PlayerPrefs keeps. AtBilling builds the shared
 * starting stock on top of the purchase-view setup from PurchaseTests and StockTests. Line and
 * Patient are the steps the tests repeat: pick a medicine row, give a tablet count and add it,
 * then fill in the patient. Money is compared after Shown rounds the displayed text to two places.
 * Saved rows are read back through separate sqlite-net connections opened on the session's
 * persistent folder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BillingTests
{
    /// <summary>
    /// Stock bought through the purchase view (Dolo sold at 3 a tablet, bought at 2, 12% tax; Crocin
    /// at 2, bought at 1, 5%, both paracetamol; Azee at 10, bought at 5; an expired paracetamol),
    /// then the billing view open.
    /// </summary>
    internal static Session AtBilling(Action prepare = null)
    {
        // The stock counts the view later lists (100, 50, 20) are ten times the first number
        // passed to Purchase. The per-tablet prices in the summary come from the other two
        // numbers: Dolo 200 / 100 = 2 bought and 30 / 10 = 3 sold.
        Session s = PurchaseTests.AtPurchaseView(prepare);
        StockTests.Purchase(s, "Dolo 650", 10, 200, 30, "DB1", "2027-12-31", "12", "Paracetamol");
        StockTests.Purchase(s, "Crocin", 5, 50, 20, "CB1", "2027-06-30", "5", "Paracetamol");
        StockTests.Purchase(s, "Azee", 2, 100, 100, "AB1", "2027-09-30", "12", "Azithromycin");
        // Calpol's batch expired five days ago, so it stays out of the medicine lists below, even
        // for a search on its generic name.
        StockTests.Purchase(s, "Calpol", 1, 50, 10, "OLD", StockTests.Day(-5), "0", "Paracetamol");
        s.Do("click productAddView.save");
        s.Do("click AppController.patientaddviewbut");
        return s;
    }

    /// <summary>
    /// Child 0/1 of a medicine row is the control that picks it. The quantity is set afterwards,
    /// and AddMed turns the two into one bill line. An empty count adds no line, as the first test
    /// shows.
    /// </summary>
    internal static void Line(Session s, int row, int tablets)
    {
        s.Do($"press patientAddScript.meditemContent/{row}/0/1");
        s.Do("set patientAddScript.Quantity_text " + tablets);
        s.Do("click patientAddScript.AddMed");
    }

    internal static void Patient(Session s, string name, string number, string phone)
    {
        s.Do("set patientAddScript.Patient_Name_Text " + name);
        s.Do("set patientAddScript.Patient_No_Text " + number);
        s.Do("set patientAddScript.Phone_No_Text " + phone);
    }

    /// <summary>
    /// Rounds to two places so that floating-point totals such as 27 - 27 / 1.12 compare equal to
    /// the expected sum.
    /// </summary>
    static double Shown(Session s, string target) => Math.Round(double.Parse(s.Do("show " + target)), 2);

    /// <summary>
    /// Each call opens a new connection that the caller must dispose.
    /// </summary>
    static SQLite.SQLiteConnection Db(Session s, string name) => new SQLite.SQLiteConnection(Path.Combine(s.Persistent, name));

    [Fact]
    public void ABillIsBuiltFromTheStockLeft()
    {
        using Session s = AtBilling();
        // The search matches the generic name in any case: PARA finds both paracetamol batches
        // still in date, but not Azee and not the expired Calpol. Each row ends with the tablets
        // left.
        s.Do("set patientAddScript.medName_text PARA");
        s.Do("click patientAddScript.medicinenameValue1");
        Assert.Equal(new[] { "0 active 0=Dolo 650   (Paracetamol)  100", "1 active 0=Crocin   (Paracetamol)  50" }, s.Rows("patientAddScript.meditemContent"));

        // With the default common discount, 10% comes off the whole bill: (30 + 10) × 0.9 = 36.
        // Tax is included in each price, so a line's tax is its discounted amount less that amount
        // divided by 1 + rate: 27 - 27 / 1.12 for Dolo and 9 - 9 / 1.05 for Crocin.
        s.Do("set patientAddScript.Discount_Text 10");
        Line(s, 0, 10);
        Line(s, 1, 5);
        // In each bill row, field 3 is the tablet count, field 4 the strip price and field 5 the
        // amount, here 10 × 3 = 30 and 5 × 2 = 10.
        Assert.Equal(new[] { "0 active 0=1 1=Dolo 650 2=2027-12-31 3=10 4=30 5=30", "1 active 0=2 1=Crocin 2=2027-06-30 3=5 4=20 5=10" }, s.Rows("patientAddScript.AddbillContent"));
        Assert.Equal(36, Shown(s, "patientAddScript.Total_rate"));
        Assert.Equal(Math.Round(27 - 27 / 1.12 + 9 - 9 / 1.05, 2), Shown(s, "patientAddScript.TotalTaxText"));

        // Child 7 starts editing a line's amount, child 8 takes the new value and 8/1 confirms it.
        // Crocin's 10 becomes 12, so the total is (30 + 12) × 0.9 = 37.8.
        s.Do("press patientAddScript.AddbillContent/1/7");
        s.Do("set patientAddScript.AddbillContent/1/8 12");
        s.Do("press patientAddScript.AddbillContent/1/8/1");
        Assert.Equal("12", s.Do("show patientAddScript.AddbillContent/1/5/0"));
        Assert.Equal(37.8, Shown(s, "patientAddScript.Total_rate"));

        // Child 6 removes the Dolo line. The Crocin line moves up to row 0 and is renumbered 1,
        // and the total and tax are worked out again from 12 × 0.9 = 10.8.
        s.Do("press patientAddScript.AddbillContent/0/6");
        Assert.Equal(new[] { "0 active 0=1 1=Crocin 2=2027-06-30 3=5 4=20 5=12" }, s.Rows("patientAddScript.AddbillContent"));
        Assert.Equal(10.8, Shown(s, "patientAddScript.Total_rate"));
        Assert.Equal(Math.Round(10.8 - 10.8 / 1.05, 2), Shown(s, "patientAddScript.TotalTaxText"));

        // Neither of these two AddMed clicks adds a line: the first follows no new pick, and the
        // second has an empty count.
        s.Do("set patientAddScript.Quantity_text 3");
        s.Do("click patientAddScript.AddMed");
        s.Do("press patientAddScript.meditemContent/0/0/1");
        s.Do("set patientAddScript.Quantity_text ");
        s.Do("click patientAddScript.AddMed");
        Assert.Single(s.Rows("patientAddScript.AddbillContent"));

        // A cleared discount counts as 0; a fractional one applies to the total.
        s.Do("set patientAddScript.Discount_Text ");
        Line(s, 0, 2);
        // The new Dolo line is 2 × 3 = 6, and the loading view is not left open once the line is
        // added.
        Assert.Equal(("1 active 0=2 1=Dolo 650 2=2027-12-31 3=2 4=30 5=6", "inactive"), (s.Rows("patientAddScript.AddbillContent")[1], s.Do("show patientAddScript.LoadingView")));
        s.Do("set patientAddScript.Discount_Text 12.5");
        // discountcalc applies the new rate to the whole bill: (12 + 6) × 0.875 = 15.75.
        s.Do("click patientAddScript.discountcalc");
        Assert.Equal(15.75, Shown(s, "patientAddScript.Total_rate"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void EachLineKeepsItsOwnDiscountWhenDiscountsAreIndividual()
    {
        using Session s = AtBilling();
        // DiscountType switches to per-line discounts, so each line keeps the rate typed before it
        // was added: 30 × 0.9 + 10 × 0.5 = 27 + 5 = 32.
        s.Do("click patientAddScript.DiscountType");
        s.Do("set patientAddScript.Discount_Text 10");
        Line(s, 0, 10);
        s.Do("set patientAddScript.Discount_Text 50");
        Line(s, 1, 5);
        Assert.Equal(32, Shown(s, "patientAddScript.Total_rate"));
    }

    [Fact]
    public void SavingABillRecordsThePatientTheBillAndTheTabletsSold()
    {
        using Session s = AtBilling();
        Line(s, 0, 10);
        // Dolo's amount is edited from 30 to 25, which marks it YES in EditedOrNot. No discount is
        // typed, so the bill total is 25 + 10 = 35.
        s.Do("press patientAddScript.AddbillContent/0/7");
        s.Do("set patientAddScript.AddbillContent/0/8 25");
        s.Do("press patientAddScript.AddbillContent/0/8/1");
        Line(s, 1, 5);
        Patient(s, "asha", "P1", "555");
        s.Do("set patientAddScript.Payment_Type_Text Cash");
        s.Do("click patientAddScript.save_but");

        // After saving, the view shows the next bill number and clears the bill lines.
        Assert.Equal("2", s.Do("show patientAddScript.Bill_No_Text"));
        Assert.Empty(s.Rows("patientAddScript.AddbillContent"));
        using (var patients = Db(s, "patients.db"))
        {
            Patients patient = patients.Query<Patients>("SELECT * FROM Patients").Single();
            Bill_Details2 bill = patients.Query<Bill_Details2>("SELECT * FROM Bills").Single();
            var lines = patients.Query<Patient_Med_Details2>("SELECT * FROM Medicines WHERE BillId = ?", bill.BillId);
            // The patient's added date is stored as yyyyMMdd, while the bill date uses yyyy-MM-dd.
            Assert.Equal(("asha", "P1", "555", DateTime.Now.ToString("yyyyMMdd")), (patient.Name, patient.PatientNo, patient.PhoneNo, patient.AddedDate));
            Assert.Equal((patient.PatientId, "1", DateTime.Now.ToString("yyyy-MM-dd"), 35f, "Cash"), (bill.PatientId, bill.BillNo, bill.BillDate, bill.TotalAmount, bill.PaymentType));
            // Each sold line keeps the supplier and the per-tablet sell and buy prices of the
            // batch it came from.
            Assert.Equal(new[] { "Dolo 650 10 25 YES Medline 3 2", "Crocin 5 10 NO Medline 2 1" },
                lines.Select(l => $"{l.MedicineName} {l.Quantity} {l.Amount} {l.EditedOrNot} {l.SupplierName} {l.TabletSellPrice} {l.TabletBuyPrice}"));
        }
        // The list now shows every batch still in date, with the tablets sold taken off: 100 - 10
        // = 90 and 50 - 5 = 45.
        Assert.Equal(new[] { "0 active 0=Dolo 650   (Paracetamol)  90", "1 active 0=Crocin   (Paracetamol)  45", "2 active 0=Azee   (Azithromycin)  20" }, s.Rows("patientAddScript.meditemContent"));

        // More tablets than the batch has left: the line is not sold.
        Line(s, 0, 95);
        Patient(s, "Ravi", "P2", "777");
        s.Do("click patientAddScript.save_but");
        // Sold_Tablet per batch in insert order: Dolo 10 and Crocin 5 from the first bill, and
        // none for Azee or Calpol.
        using (var supplier = Db(s, "supplier.db"))
            Assert.Equal(new[] { 10, 5, 0, 0 }, supplier.Query<SupplierData_Medicines_Detail>("SELECT * FROM SupplierData_Medicines_Detail").Select(m => m.Sold_Tablet));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void ABillForAnOldPatientJoinsThatPatient()
    {
        using Session s = AtBilling();
        // Asha gets bill 1 and Ravi bill 2, each as a new patient.
        Line(s, 0, 2);
        Patient(s, "Asha", "P1", "555");
        s.Do("click patientAddScript.save_but");
        Line(s, 2, 1);
        Patient(s, "Ravi", "OP2", "777");
        s.Do("click patientAddScript.save_but");

        Line(s, 1, 4);
        // oldnewPatientDecide opens the patient search, and its caption then offers the way back
        // to a new patient.
        s.Do("click patientAddScript.oldnewPatientDecide");
        Assert.Equal(("active", "New Patient"), (s.Do("show patientAddScript.PatientSearchView"), s.Do("show patientAddScript.NewOldPAtient_Text")));
        s.Do("set patientAddScript.PatientSearch_Text 77");
        s.Do("click patientAddScript.searchPatientnames");
        // The search hides rows that do not match rather than removing them: 77 matches only
        // Ravi's phone number, and OP only his patient number.
        Assert.Equal(new[] { "0 inactive 1=Asha 2=P1 3=555", "1 active 1=Ravi 2=OP2 3=777" }, s.Rows("patientAddScript.PatientSearchContent"));
        s.Do("set patientAddScript.PatientSearch_Text OP");
        s.Do("click patientAddScript.searchPatientnames");
        Assert.Equal("1 active 1=Ravi 2=OP2 3=777", s.Rows("patientAddScript.PatientSearchContent")[1]);
        // Child 8 picks the patient, fills in name and number and closes the search.
        s.Do("press patientAddScript.PatientSearchContent/1/8");
        Assert.Equal(("Ravi", "OP2", "inactive"), (s.Do("show patientAddScript.Patient_Name_Text"), s.Do("show patientAddScript.Patient_No_Text"), s.Do("show patientAddScript.PatientSearchView")));
        s.Do("click patientAddScript.save_but");

        using var patients = Db(s, "patients.db");
        Assert.Equal(2, patients.ExecuteScalar<int>("SELECT COUNT(*) FROM Patients"));
        // Each pair is a patient id and a bill number: Ravi's second bill reuses patient 2 instead
        // of adding a third patient.
        Assert.Equal(new[] { "1 1", "2 2", "2 3" }, patients.Query<Bill_Details2>("SELECT * FROM Bills").Select(b => b.PatientId + " " + b.BillNo));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void WithPatientsTurnedOffBillsGoToTheDefaultPatient()
    {
        using Session s = AtBilling();
        // Turning patients off hides the name field and shows the off tick. Bills saved after that
        // need no patient details.
        s.Do("click patientAddScript.PaitentOff");
        Assert.Equal(("active", "inactive"), (s.Do("show patientAddScript.patientOff_img"), s.Do("show patientAddScript.Pa_Name")));
        Line(s, 0, 2);
        s.Do("click patientAddScript.save_but");
        Line(s, 1, 2);
        s.Do("click patientAddScript.save_but");
        using var patients = Db(s, "patients.db");
        Patients patient = patients.Query<Patients>("SELECT * FROM Patients").Single();
        Assert.Equal("Default", patient.Name);
        // Both bills are linked to one Default patient, so it is created once and reused.
        Assert.Equal(new[] { patient.PatientId, patient.PatientId }, patients.Query<Bill_Details2>("SELECT * FROM Bills").Select(b => b.PatientId));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void ABadDateOrAMissingDetailShowsWhyAndSavesNothing()
    {
        using Session s = AtBilling();
        Line(s, 0, 2);
        Patient(s, "Asha", "P1", "555");
        // The bill date must be in yyyy-MM-dd form, so a day-month-year date is refused before
        // anything is saved.
        s.Do("set patientAddScript.Bill_Date_Text 13-12-2026");
        s.Do("click patientAddScript.save_but");
        Assert.Equal(("active", "Please check the Bill Date Format"), (s.Do("show patientAddScript.alertView"), s.Do("show patientAddScript.alertText")));
        s.Do("click patientAddScript.alertclose");
        Assert.Equal("inactive", s.Do("show patientAddScript.alertView"));

        s.Do("set patientAddScript.Bill_Date_Text 2026-12-13");
        var missing = new[] { ("Patient_Name_Text", "Please Fill Patient Name"), ("Patient_No_Text", "Please Fill Patient Number"), ("Phone_No_Text", "Please Fill Phone Number") };
        // Each pass refills all three fields and clears one, so each message is checked on its
        // own.
        foreach (var (field, message) in missing)
        {
            Patient(s, "Asha", "P1", "555");
            s.Do($"set patientAddScript.{field} ");
            s.Do("click patientAddScript.save_but");
            Assert.Equal(message, s.Do("show patientAddScript.alertText"));
        }
        using var patients = Db(s, "patients.db");
        // No bill is stored, and the line stays on the bill, ready to save once the details are
        // right.
        Assert.Equal(0, patients.ExecuteScalar<int>("SELECT COUNT(*) FROM Bills"));
        Assert.Single(s.Rows("patientAddScript.AddbillContent"));
    }

    [Fact]
    public void SettingsAreKeptAndShownByTheirTicks()
    {
        using Session s = AtBilling();
        // Defaults: printing off, GST included, and one discount for the whole bill.
        Assert.Equal(("inactive", "active", "inactive"), (s.Do("show patientAddScript.printONOFF_img"), s.Do("show patientAddScript.GSTtickImg"), s.Do("show patientAddScript.discountType_img")));
        s.Do("click patientAddScript.PrintOnOrOff");
        s.Do("click patientAddScript.GSTOnOrOff");
        s.Do("click patientAddScript.DiscountType");
        s.Do("click patientAddScript.PaitentOff");
        s.Do("click patientAddScript.bill_Model_Open");
        Assert.Equal(("active", "active", "inactive"), (s.Do("show patientAddScript.Bill_ModelOBJ"), s.Do("show patientAddScript.printm1Tick"), s.Do("show patientAddScript.printm2tick")));
        // Choosing model 1 ticks it, and PrintModel stores it as 2.
        s.Do("click patientAddScript.PrintBillModel 1");
        s.Do("click patientAddScript.bill_Model_Close");
        Assert.Equal("inactive", s.Do("show patientAddScript.Bill_ModelOBJ"));
        // Each toggle is written to PlayerPrefs at once, so the values survive the reload below.
        Assert.Equal((1, 1, "IndividualStock", 1, "2"), (PlayerPrefs.GetInt("PrintOn"), PlayerPrefs.GetInt("GSTInclude"), PlayerPrefs.GetString("DiscountType"), PlayerPrefs.GetInt("PaitentOff"), PlayerPrefs.GetString("PrintModel")));

        // After the scene reloads, the ticks are set from PlayerPrefs. With GST off the tax text
        // is hidden, and with patients off the phone field is hidden too.
        s.Do("scene 1");
        Assert.Equal(("active", "inactive", "inactive", "active", "inactive"),
            (s.Do("show patientAddScript.printONOFF_img"), s.Do("show patientAddScript.GSTtickImg"), s.Do("show patientAddScript.TaxtextObj"), s.Do("show patientAddScript.discountType_img"), s.Do("show patientAddScript.Pa_Pho")));
    }
}
