/*
 * Saves a bill with printing switched on and reads back the PDF the program writes, checking its
 * page size and every printed line for the two bill models. WithClinic fills and saves the clinic
 * header and turns printing on. SaveAndRead then adds one discounted line and a patient, can make
 * the first print attempt fail, saves, and returns the only PDF in the data folder. The last test
 * edits a saved patient through the search list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PrintTests
{
    static Session WithClinic()
    {
        Session s = BillingTests.AtBilling();
        s.Do("set AppController.clinic_name City Care");
        s.Do("set AppController.Clinic_Phone 0471 222");
        s.Do("set AppController.Clinic_Address 4 Main Road");
        s.Do("set AppController.DLnumber DL-99");
        s.Do("click AppController.clinic_save_but");
        s.Do("click patientAddScript.PrintOnOrOff");
        return s;
    }

    /// <summary>
    /// One line of 10 tablets costing 30 with a 10 percent discount gives 30 − 3 = 27, the
    /// TotalAmount checked below.
    /// </summary>
    static (string text, float width, float height) SaveAndRead(Session s, bool noPrintServiceAtFirst = false)
    {
        s.Do("set patientAddScript.Discount_Text 10");
        BillingTests.Line(s, 0, 10);
        BillingTests.Patient(s, "Asha", "P1", "555");
        s.Do("set patientAddScript.doctorName Dr Rao");
        if (noPrintServiceAtFirst)
        {
            // Printing fails: no tablet is sold and Save can be pressed again.
            string path = Environment.GetEnvironmentVariable("PATH");
            // With PATH pointing at the session's own folder, a program the print step looks up on
            // PATH is not found there; finally puts the old value back even if the click throws.
            Environment.SetEnvironmentVariable("PATH", s.Dir);
            try { s.Do("click patientAddScript.save_but"); }
            finally { Environment.SetEnvironmentVariable("PATH", path); }
            Assert.Equal(("active", 0), (s.Do("show patientAddScript.saveBut"), SoldTablets(s)));
            // PDFs left by the failed attempt are removed so the Single() at the end sees only the
            // retry's file.
            foreach (string pdf in Pdf.In(s.Data))
                File.Delete(pdf);
        }
        s.Do("click patientAddScript.save_but");
        // When the first attempt failed, a single stored bill after two save clicks shows that
        // attempt kept no bill.
        using (var patients = new SQLite.SQLiteConnection(Path.Combine(s.Persistent, "patients.db")))
            Assert.Equal(27f, patients.Query<Bill_Details2>("SELECT * FROM Bills").Single().TotalAmount);
        Assert.Empty(s.Errors);
        return Pdf.Read(Pdf.In(s.Data).Single());
    }

    static int SoldTablets(Session s)
    {
        using var supplier = new SQLite.SQLiteConnection(Path.Combine(s.Persistent, "supplier.db"));
        return supplier.ExecuteScalar<int>("SELECT SUM(Sold_Tablet) FROM SupplierData_Medicines_Detail");
    }

    [Fact]
    public void BillModelOnePrintsAReceipt()
    {
        using Session s = WithClinic();
        var (text, width, height) = SaveAndRead(s, noPrintServiceAtFirst: true);
        Assert.Equal(10, SoldTablets(s));
        // 297 by 420 points is the A6 page size; the invoice below uses the 595-point A4 width.
        Assert.Equal((297f, 420f), (width, height));
        Assert.Equal("City Care\n4 Main Road | Phone: 0471 222\n \nPRODUCT NAME\nQUANTITY     RATE\n----------------------------------------------------------\n1. Dolo 650\nx 10                    30\n"
            + "______________________________________\nGross Amount       30 INR\nDiscount        -3 INR\nGST/Tax        2.89 INR\nNet Amount         27 INR", text);
    }

    [Fact]
    public void BillModelTwoPrintsAnInvoice()
    {
        using Session s = WithClinic();
        // Choosing index 1 of the bill model gives the invoice layout, which adds the DL number
        // and the patient details to the header.
        s.Do("click patientAddScript.PrintBillModel 1");
        var (text, width, _) = SaveAndRead(s);
        Assert.Equal(595f, width);
        Assert.StartsWith("City Care\n4 Main Road | Phone: 0471 222\nDL-99\n \nINVOICE\n", text);
        Assert.Contains("Doctor Name : Dr Rao\nPatient Name : Asha\nPhone : 555\nPatient Bill No : P1", text);
        Assert.Contains("Discount        -3 INR\nGST/Tax        2.89 INR\nBill Amount         27 INR", text);
        Assert.EndsWith("Amount\n1\nDolo 650\nDB1\n2027-12-31\n10\n30\n30\n10\n30", text);
    }

    [Fact]
    public void TheA4ReceiptLeavesOutTheTaxWhenGstIsOff()
    {
        using Session s = WithClinic();
        s.Do("click patientAddScript.GSTOnOrOff");
        // GenerateFile1 is called directly with one hand-built line, the net amount as text and
        // the tax, without going through Save.
        var lines = new List<PatientMedDetails> { new PatientMedDetails("Dolo 650", "DB1", "", 10, 30, "Paracetamol", "Micro Labs", "30", "2027-12-31", "Medline", "2026-12-01", "3", "1", "NO", 12, 2.89f, 10, 3) };
        PrintingManager.mInstance.GenerateFile1(lines, "27", 2.89f);
        var (text, width, _) = Pdf.Read(Pdf.In(s.Data).Single());
        Assert.Equal(595f, width);
        Assert.StartsWith("City Care\n4 Main Road | Phone: 0471 222\nDL-99\n", text);
        Assert.Contains("1. Dolo 650\nx 10                    30\n______________________________________\nGross Amount       30 INR\nDiscount        -3 INR\nNet Amount         27 INR", text);
        Assert.DoesNotContain("GST", text);
    }

    [Fact]
    public void EditingThePatientChangesTheRowAndTheBill()
    {
        using Session s = BillingTests.AtBilling();
        BillingTests.Line(s, 0, 2);
        BillingTests.Patient(s, "Asha", "P1", "555");
        s.Do("click patientAddScript.save_but");
        s.Do("click patientAddScript.oldnewPatientDecide");
        s.Do("press patientAddScript.PatientSearchContent/0/8");
        s.Do("click patientAddScript.edit_PatientView_Open");
        Assert.Equal(("Asha", "P1", "555"), (s.Do("show patientAddScript.edit_PatientName"), s.Do("show patientAddScript.edit_PatientNo"), s.Do("show patientAddScript.edit_PhoneNum")));
        s.Do("set patientAddScript.edit_PatientName asha k");
        s.Do("set patientAddScript.edit_PhoneNum 999");
        s.Do("set patientAddScript.edit_Age 41");
        s.Do("click patientAddScript.Edit_Patient_Save");
        // The edited name comes back with only its first letter raised, asha k → Asha k, and the
        // edit view is closed.
        Assert.Equal(("Asha k", "999", "inactive"), (s.Do("show patientAddScript.Patient_Name_Text"), s.Do("show patientAddScript.Phone_No_Text"), s.Do("show patientAddScript.PatienteditView")));
        using var patients = new SQLite.SQLiteConnection(Path.Combine(s.Persistent, "patients.db"));
        Patients patient = patients.Query<Patients>("SELECT * FROM Patients").Single();
        // Single() shows the edit rewrote the stored patient instead of adding one, and the
        // patient number stayed the same.
        Assert.Equal(("Asha k", "P1", "999", "41"), (patient.Name, patient.PatientNo, patient.PhoneNo, patient.Age));
        Assert.Empty(s.Errors);
    }
}
