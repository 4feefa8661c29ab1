/*
 * Checks the patient list view against three saved bills: finding patients, opening one to see
 * their bills and the medicines on each, and deleting a bill. WithHistory makes the bills through
 * the billing view using BillingTests' helpers. The tests then read what the list view shows and,
 * after a deletion, what patients.db still holds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class HistoryTests
{
    /// <summary>Asha's bills 1 (Dolo) and 2 (Crocin, Azee) and Ravi's bill 3, then the patient list open.</summary>
    static Session WithHistory()
    {
        // Bill 1 is Asha's 10 Dolo (30) with no payment type. Bill 2 is her 5 Crocin and 1 Azee
        // (10 + 10 = 20), joined to her by picking row 0 in the old-patient search. Bill 3 is
        // Ravi's single Dolo.
        Session s = BillingTests.AtBilling();
        BillingTests.Line(s, 0, 10);
        BillingTests.Patient(s, "Asha", "P1", "555");
        s.Do("click patientAddScript.save_but");
        BillingTests.Line(s, 1, 5);
        BillingTests.Line(s, 2, 1);
        s.Do("click patientAddScript.oldnewPatientDecide");
        s.Do("press patientAddScript.PatientSearchContent/0/8");
        s.Do("set patientAddScript.Payment_Type_Text G-Pay");
        s.Do("click patientAddScript.save_but");
        BillingTests.Line(s, 0, 1);
        BillingTests.Patient(s, "Ravi", "OP2", "777");
        s.Do("click patientAddScript.save_but");
        s.Do("click AppController.patientlistviewbut");
        return s;
    }

    [Fact]
    public void PatientsAreFoundByNameNumberOrPhoneAndShowTheirBillsNewestFirst()
    {
        using Session s = WithHistory();
        // Each search text is tried against name (in any case), patient number and phone. Rows
        // that do not match stay listed but inactive.
        foreach (var (typed, asha, ravi) in new[] { ("as", "active", "inactive"), ("OP", "inactive", "active"), ("55", "active", "inactive") })
        {
            s.Do("set PatientListView.PatientSearch_Text " + typed);
            s.Do("click PatientListView.searchPatientnames");
            Assert.Equal(new[] { $"0 {asha} 1=Asha 2=P1 3=555", $"1 {ravi} 1=Ravi 2=OP2 3=777" }, s.Rows("PatientListView.PatientSearchContent"));
        }

        s.Do("press PatientListView.PatientSearchContent/0/8");
        Assert.Equal(("active", "Asha", "P1", "555"), (s.Do("show PatientListView.popView"), s.Do("show PatientListView.pat_name"), s.Do("show PatientListView.pat_no"), s.Do("show PatientListView.pat_phone")));
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        // Bills are listed newest first. Bill 1 has an empty payment type, which the row text
        // leaves out, so the expected string drops its 7= field. Field 9 is the bill total and
        // field 11 the name of the bill's first medicine.
        Assert.Equal(new[] { $"0 active 1=2 3={today} 5=0 7=G-Pay 9=20 11=Crocin", $"1 active 1=1 3={today} 5=0 7= 9=30 11=Dolo 650" }
            .Select(r => r.Replace(" 7= ", " ")), s.Rows("PatientListView.PatientBillContent"));
        // Under child 11 of each bill row are its medicine lines: name, generic name, tablets,
        // batch and amount.
        Assert.Equal(new[] { "0 active 0=Crocin 1=Paracetamol 2=5 3=CB1 4=10", "1 active 0=Azee 1=Azithromycin 2=1 3=AB1 4=10" }, s.Rows("PatientListView.PatientBillContent/0/11/0/0"));
        Assert.Equal(new[] { "0 active 0=Dolo 650 1=Paracetamol 2=10 3=DB1 4=30" }, s.Rows("PatientListView.PatientBillContent/1/11/0/0"));
        Assert.False(((GameObject)Player.Resolve("PatientListView.PatientBillContent/0/12")).activeSelf);

        // Child 13 opens the detail view, which has one content group for each line of the bill,
        // numbered from 1 with tablets and amount.
        s.Do("press PatientListView.PatientBillContent/0/13");
        Assert.Equal("active", s.Do("show PatientListView.medDetailView"));
        Assert.Equal("0 active 0=1 1=Crocin 2=5 3=10", s.Rows("PatientListView.medDetailContent/0")[0]);
        Assert.Equal("0 active 0=2 1=Azee 2=1 3=10", s.Rows("PatientListView.medDetailContent/1")[0]);
        s.Do("click PatientListView.detailBillClose");
        Assert.Equal("inactive", s.Do("show PatientListView.medDetailView"));
        // Closing the patient pop-up clears the bill rows it filled.
        s.Do("click PatientListView.popViewClose");
        Assert.Empty(s.Rows("PatientListView.PatientBillContent"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void DeletingABillRemovesItAndItsMedicines()
    {
        using Session s = WithHistory();
        s.Do("press PatientListView.PatientSearchContent/0/8");
        // The first click only asks, and deleteBillClose cancels without removing anything.
        s.Do("click PatientListView.DeleteclickBill 0");
        Assert.Equal("active", s.Do("show PatientListView.deleteAlertView"));
        s.Do("click PatientListView.deleteBillClose");
        Assert.Equal("inactive", s.Do("show PatientListView.deleteAlertView"));
        s.Do("click PatientListView.DeleteclickBill 0");
        // With argument 0, the bill removed is number 1, as the remaining numbers 2 and 3 show.
        // Its Dolo line goes with it, while the other bills' medicines stay.
        s.Do("click PatientListView.deleteBillYes");
        using var patients = new SQLite.SQLiteConnection(Path.Combine(s.Persistent, "patients.db"));
        Assert.Equal(new[] { "2", "3" }, patients.Query<Bill_Details2>("SELECT * FROM Bills").Select(b => b.BillNo));
        Assert.Equal(new[] { "Crocin", "Azee", "Dolo 650" }, patients.Query<Patient_Med_Details2>("SELECT * FROM Medicines").Select(m => m.MedicineName));
        // Reopening Asha now lists only bill 2.
        s.Do("press PatientListView.PatientSearchContent/0/8");
        Assert.Single(s.Rows("PatientListView.PatientBillContent"));
        Assert.Empty(s.Errors);
    }
}
