/*
 * Runs the main scene after login and checks the app-wide controller: which view and tab are open,
 * clinic details, activation, exit, database upload and the JSON import done at start. Views and
 * tabs are read back through show commands, and state that must outlast a restart or scene reload
 * is checked in PlayerPrefs or on disk. Two tests put a live HTTP endpoint, or a port with nothing
 * listening, behind the upload. The exit test also starts the player as its own process to see
 * that quitting ends it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

public class MainSceneTests
{
    static readonly string[] Views = { "homeView", "productAddView", "productListView", "patientAddDetailsView", "patientListDetailView", "salesView", "AdminproductListView", "SupplierListView" };

    /// <summary>
    /// Exactly one view and the one tab given must be active; every other view in Views and each of
    /// the nine tabs must be inactive.
    /// </summary>
    static void AssertOnlyOpen(Session s, string view, int tab)
    {
        foreach (string v in Views)
            Assert.Equal(v == view ? "active" : "inactive", s.Do("show AppController." + v));
        for (int i = 0; i < 9; i++)
            Assert.Equal(i == tab ? "active" : "inactive", s.Do("show AppController.selectedTab/" + i));
    }

    [Fact]
    public void FirstStartCopiesTheDatabasesAndOpensTheStoredView()
    {
        // The stored View is set before the first start, so the scene opens on sales.
        using var s = new Session(() => PlayerPrefs.SetString("View", "SalesView"));
        s.Login();
        // On a first start the three databases are copied into the persistent folder.
        foreach (string db in new[] { "medicines.db", "supplier.db", "patients.db" })
            Assert.True(File.Exists(Path.Combine(s.Persistent, db)), db);
        Assert.Contains("Payment_Type", s.Log);
        AssertOnlyOpen(s, "salesView", 6);
        // Today's listing has no bills: no total and no profit.
        Assert.Equal(("0", "0"), (s.Do("show SalesViewScript.totalamount_text"), s.Do("show SalesViewScript.profitText")));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void ClinicDetailsAreSavedShownAndKeptForTheNextStart()
    {
        using var s = new Session().Login();
        s.Do("set AppController.clinic_name City Care");
        s.Do("set AppController.Clinic_Phone 0471 222");
        s.Do("set AppController.Clinic_Address 4 Main Road");
        s.Do("set AppController.DLnumber DL-99");
        s.Do("click AppController.clinic_save_but");
        Assert.Equal("inactive", s.Do("show AppController.clinicdetailsEditView"));
        // Saving closes the edit panel and shows each detail with its label.
        Assert.Equal("Phone : 0471 222", s.Do("show AppController.saved_clinic_phone"));

        // After a restart the saved panel is shown straight away, and the edit field is filled
        // from the stored name.
        s.Restart();
        s.Login();
        Assert.Equal("active", s.Do("show AppController.clinicdetailsSavedView"));
        Assert.Equal("inactive", s.Do("show AppController.clinicdetailsEditView"));
        Assert.Equal("Name : City Care", s.Do("show AppController.saved_clinic_name"));
        Assert.Equal("Address : 4 Main Road", s.Do("show AppController.saved_clinic_address"));
        Assert.Equal("DL Number : DL-99", s.Do("show AppController.saved_dlnumber"));
        Assert.Equal("City Care", s.Do("show AppController.clinic_name"));

        s.Do("click AppController.clinic_edit_but");
        Assert.Equal("active", s.Do("show AppController.clinicdetailsEditView"));
        Assert.Equal("inactive", s.Do("show AppController.clinicdetailsSavedView"));
    }

    [Theory]
    [InlineData("SupliierListBut", "SupplierListView", "SupliierListView", 8)]
    [InlineData("productaddviewbut", "productAddView", "ProductAddView", 2)]
    [InlineData("productlistviewbut", "productListView", "ProductListView", 1)]
    [InlineData("homeviewbut", "homeView", "ProductHomeView", 0)]
    [InlineData("patientaddviewbut", "patientAddDetailsView", "PatientAddView", 3)]
    [InlineData("patientlistviewbut", "patientListDetailView", "PatientListView", 4)]
    [InlineData("salesviewbut", "salesView", "SalesView", 6)]
    [InlineData("Adminproductlistviewbut", "AdminproductListView", "AdminProductListView", 5)]
    public void EachMenuButtonKeepsItsViewOpenAfterTheSceneReloads(string button, string view, string stored, int tab)
    {
        using var s = new Session().Login();
        // Each button stores a view name in PlayerPrefs, and the scene reload reads it to open the
        // same view and tab.
        s.Do("click AppController." + button);
        AssertOnlyOpen(s, view, tab);
        Assert.Equal(stored, PlayerPrefs.GetString("View"));
        s.Do("scene 1");
        AssertOnlyOpen(s, view, tab);
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void ActivationWithoutTheLicenceServerAcceptsNoKey()
    {
        using var s = new Session().Login();
        s.Do("set AppController.keyname ANY-KEY");
        // The loading view stays up until the key check ends after wait. With no licence server,
        // the check accepts no key.
        s.Do("click AppController.Activate");
        Assert.Equal("active", s.Do("show AppController.loadingView"));
        s.Do("wait");
        Assert.Equal("inactive", s.Do("show AppController.loadingView"));
        s.Do("set AppController.keyname1 ANY-KEY");
        s.Do("click AppController.Activate1");
        s.Do("wait");
        // Both activation paths leave the app on the trial: Trial is Active, no activation start
        // is stored and the version text says Trial.
        Assert.Equal("Active", PlayerPrefs.GetString("Trial"));
        Assert.Equal("", PlayerPrefs.GetString("ActiveBegin"));
        Assert.Equal("Version: Trial", s.Do("show AppController.versionText"));
    }

    [Fact]
    public void ATrialOverTenDaysOldShowsTheKeyScreen()
    {
        using var s = new Session(() =>
        {
            PlayerPrefs.SetInt("IntitialVal", 1);
            PlayerPrefs.SetString("Trial", "Active");
            // The trial start is stored with DateTime.ToString, in the current culture's format,
            // and eleven days back is past the ten-day trial.
            PlayerPrefs.SetString("TrialDate", DateTime.Now.AddDays(-11).ToString());
        });
        s.Login();
        Assert.Equal("active", s.Do("show AppController.SecurityKeyScreen"));
    }

    [Fact]
    public void ExitAsksFirstAndThenQuits()
    {
        using var s = new Session().Login();
        s.Do("click AppController.exitAlertBut");
        Assert.Equal("active", s.Do("show AppController.exitAlert"));
        s.Do("click AppController.noexit");
        Assert.Equal("inactive", s.Do("show AppController.exitAlert"));
        // Quit is recorded only when exitApp is clicked; noexit just closes the alert.
        Assert.False(s.Player.Quit);
        s.Do("click AppController.exitApp");
        Assert.True(s.Player.Quit);

        // The start itself ends then, with its input still open.
        using var start = Process.Start(new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "player.dll"), Path.Combine(s.Dir, "start") })
            { RedirectStandardInput = true, RedirectStandardError = true });
        start.StandardInput.Write("click login.loginBut\nclick AppController.exitAlertBut\nclick AppController.exitApp\n");
        start.StandardInput.Flush();
        // WaitForExit gives false after 30 seconds, so a player left waiting for more input fails
        // the test.
        Assert.True(start.WaitForExit(30000));
    }

    [Fact]
    public async System.Threading.Tasks.Task UploadSendsBothDatabasesToTheServer()
    {
        using var s = new Session().Login();
        string storage = Path.Combine(s.Dir, "server");
        // Port 0 lets the system pick a free port. After StartAsync, Urls holds the actual address
        // the view posts to.
        WebApplication server = UploadServer.Build(new[] { "--urls", "http://127.0.0.1:0", "--Storage", storage });
        await server.StartAsync();
        try
        {
            s.Do("set AppController.serverUrl " + server.Urls.First() + "/upload.php");
            s.Do("click AppController.UploadDatabase");
            Assert.Equal("Uploading...", s.Do("show AppController.uploadText"));
            s.Do("wait");
            Assert.Equal("Uploaded Successfully", s.Do("show AppController.uploadText"));
            // The server stores files in a folder named by the foldName form field, which matches
            // DeviceNameActivation here. Both databases must arrive byte for byte.
            string folder = Path.Combine(storage, PlayerPrefs.GetString("DeviceNameActivation"));
            Assert.Equal(File.ReadAllBytes(Path.Combine(s.Persistent, "supplier.db")), File.ReadAllBytes(Path.Combine(folder, "supplier.db")));
            Assert.Equal(File.ReadAllBytes(Path.Combine(s.Persistent, "patients.db")), File.ReadAllBytes(Path.Combine(folder, "patients.db")));
        }
        finally
        {
            // Stopping in finally frees the port even when an assertion fails.
            await server.StopAsync();
        }
    }

    [Fact]
    public void UploadWithNoServerSaysItFailed()
    {
        // Binding to port 0 and stopping at once gives a port with nothing listening, so the
        // upload's connection is refused.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        using var s = new Session().Login();
        s.Do("set AppController.serverUrl http://127.0.0.1:" + closedPort + "/upload.php");
        s.Do("click AppController.UploadDatabase");
        s.Do("wait");
        Assert.Equal("Upload failed...", s.Do("show AppController.uploadText"));
    }

    [Fact]
    public void JsonFilesAreImportedAtStartAndDeleted()
    {
        // The working databases refuse one line each, as a failing insert would.
        using var s = new Session().Login();
        string supplierDb = Path.Combine(s.Persistent, "supplier.db"), patientsDb = Path.Combine(s.Persistent, "patients.db");
        void Refuse(string db, string sql) { using var c = new SQLite.SQLiteConnection(db); c.Execute(sql); }
        // The supplier trigger refuses only batch B2, the second line of the invoice, so the
        // invoice and the B1 line must be rolled back with it. The patients trigger refuses every
        // medicine line, taking the patient and bill with it.
        Refuse(supplierDb, "CREATE TRIGGER refuse BEFORE INSERT ON SupplierData_Medicines_Detail WHEN NEW.BatchNo = 'B2' BEGIN SELECT RAISE(ABORT, 'refused'); END");
        Refuse(patientsDb, "CREATE TRIGGER refuse BEFORE INSERT ON Medicines BEGIN SELECT RAISE(ABORT, 'refused'); END");
        // The user's own Data folder holds only the files to import.
        Directory.Delete(s.Data, true);
        {
            string folder = Path.Combine(Application.dataPath, "SupplierName");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "PotionData.json"), @"{""Items"":[{""supplier_Name"":""Medline"",""invoiceNo"":""INV-7"",""Supplier_recei_date"":""2026-12-01"",""invoice_date"":""2026-11-30"",""invoice_Amount"":""1180"",
                ""item_detail"":[{""Medicene_Name"":""Dolo 650"",""Quantity"":""100"",""BatchNo"":""B1"",""exDate"":""2027-12-31"",""TaxPercent"":12,""GenericName"":""Paracetamol"",""ManufactureName"":""Micro Labs"",""Sold_Tablet"":5},
                                 {""Medicene_Name"":""Dolo 650"",""Quantity"":""50"",""BatchNo"":""B2"",""exDate"":""2028-01-31"",""GenericName"":""Paracetamol"",""ManufactureName"":""Micro Labs""}]}]}");
            File.WriteAllText(Path.Combine(folder, "PatientsData.json"), @"{""Items"":[{""Patient_Name"":""Asha"",""Patient_No"":""P1"",""Phone_No"":""555"",""Age"":""40"",
                ""Bill_detail"":[{""Bill_No"":""9"",""Bill_Date"":""2026-12-01"",""Total_Amount"":60,""Payment_Type"":""Cash"",""P_Med_detail"":[{""P_Med_Name"":""Dolo 650"",""P_Quantity"":20,""P_Amount"":60}]}]}]}");
        }
        s.Restart();
        s.Login();
        // A failed import leaves no row behind and keeps its file for the next start.
        Assert.True(File.Exists(Path.Combine(s.Data, "SupplierName", "PotionData.json")));
        Assert.True(File.Exists(Path.Combine(s.Data, "SupplierName", "PatientsData.json")));
        using (var c = new SQLite.SQLiteConnection(supplierDb))
            Assert.Equal(0, c.ExecuteScalar<int>("SELECT (SELECT COUNT(*) FROM SupplierData_Detail) + (SELECT COUNT(*) FROM SupplierData_Medicines_Detail)"));
        using (var c = new SQLite.SQLiteConnection(patientsDb))
            Assert.Equal(0, c.ExecuteScalar<int>("SELECT (SELECT COUNT(*) FROM Patients) + (SELECT COUNT(*) FROM Bills)"));
        // With the triggers gone, the next start imports both files and deletes them.
        Refuse(supplierDb, "DROP TRIGGER refuse");
        Refuse(patientsDb, "DROP TRIGGER refuse");
        s.Restart();
        s.Login();
        Assert.False(File.Exists(Path.Combine(s.Data, "SupplierName", "PotionData.json")));
        Assert.False(File.Exists(Path.Combine(s.Data, "SupplierName", "PatientsData.json")));
        using var medicines = new SQLite.SQLiteConnection(Path.Combine(s.Persistent, "medicines.db"));
        // The invoice adds its medicine to medicines.db once, with manufacturer and generic name,
        // although two batches name it.
        Assert.Equal("Dolo 650|Micro Labs|Paracetamol", string.Join(";", medicines.Table<Medicine>().ToList().Select(m => m.Name + "|" + m.Manufacturer_Name + "|" + m.Short_Composition1)));
        using var supplier = new SQLite.SQLiteConnection(supplierDb);
        SupplierData_Detail invoice = supplier.Table<SupplierData_Detail>().Single();
        Assert.Equal("Medline INV-7 1180", invoice.supplier_Name + " " + invoice.invoiceNo + " " + invoice.invoice_Amount);
        var lines = supplier.Query<SupplierData_Medicines_Detail>("SELECT * FROM SupplierData_Medicines_Detail");
        // Fields missing from the JSON come out as 0: B2 has no Sold_Tablet or TaxPercent.
        Assert.Equal(new[] { "B1 100 5 12", "B2 50 0 0" }, lines.Select(l => l.BatchNo + " " + l.Quantity + " " + l.Sold_Tablet + " " + l.TaxPercent));
        // Each invoice line is tied to its invoice by the PatientId column, which holds the
        // invoice id.
        Assert.All(lines, l => Assert.Equal(invoice.id, l.PatientId));
        using var patients = new SQLite.SQLiteConnection(patientsDb);
        Patients patient = patients.Query<Patients>("SELECT * FROM Patients").Single();
        Bill_Details2 bill = patients.Query<Bill_Details2>("SELECT * FROM Bills").Single();
        Patient_Med_Details2 line = patients.Query<Patient_Med_Details2>("SELECT * FROM Medicines").Single();
        Assert.Equal("Asha 40", patient.Name + " " + patient.Age);
        // The bill keeps the number 9 and total 60 given in the file.
        Assert.Equal((patient.PatientId, "9", 60f, "Cash"), (bill.PatientId, bill.BillNo, bill.TotalAmount, bill.PaymentType));
        Assert.Equal(("Dolo 650", 20), (line.MedicineName, line.Quantity));
        Assert.Empty(s.Errors);
    }
}
