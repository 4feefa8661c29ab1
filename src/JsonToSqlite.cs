/*
 * Loads JSON exports from the SupplierName folder under the data path into three SQLite databases
 * kept in the persistent data path, copying each database from StreamingAssets the first time it
 * is needed. Start first resolves the three database paths into fields that the import methods
 * read. It then runs a medicine-catalog pass and an invoice pass over the same supplier file, then
 * a patient import, and last a schema check. Each import opens its own connection and wraps its
 * batch in one transaction. The invoice and patient imports insert parent rows and read
 * last_insert_rowid() to tag their child rows.
 */
using UnityEngine;
using SQLite4Unity3d;   
using System.IO;

/// <summary>
/// Runs as a single scene component: Awake keeps the first instance in Instance and destroys the
/// GameObject of any later one.
/// </summary>
public class JsonToSqlite : MonoBehaviour
{
    /// <summary>
    /// Full path of medicines.db, the catalog the Medicine rows go into; set in Start and null
    /// until then, so no import can run before Start.
    /// </summary>
    private string dbPath;
    /// <summary>
    /// Full path of supplier.db, holding invoice headers and their medicine lines.
    /// </summary>
    private string supplier_dbPath;
    /// <summary>
    /// Full path of patients.db, holding patients, their bills and billed medicines.
    /// </summary>
    private string Patient_dbPath;
   
    
    
    /// <summary>
    /// Set by the first instance to run Awake; a later instance destroys its own GameObject and
    /// leaves this pointing at the first.
    /// </summary>
    public static JsonToSqlite Instance { get; private set; }
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
           
        }
        else
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// The three databasePath calls come first because each import below reads these fields. The
    /// column check runs last, after the invoice import may have created SupplierData_Detail.
    /// </summary>
    void Start()
    {

        dbPath = databasePath("medicines.db");
        supplier_dbPath = databasePath("supplier.db");
        Patient_dbPath = databasePath("patients.db");
       

        // The same PotionData.json is read twice. This first pass takes only the medicine names
        // for the catalog, and the second pass below deletes the file once it commits, so this
        // pass must stay first.
        string supplierjsonPath = Path.Combine(Application.dataPath + "/SupplierName/", "PotionData.json");

        if (File.Exists(supplierjsonPath))
        {
            string jsonData = File.ReadAllText(supplierjsonPath);
            // JsonUtility ignores fields the target class lacks, so the same file parses as the
            // nested catalog shape here and as the full invoice shape in the second pass.
            ItemList1 items = JsonUtility.FromJson<ItemList1>(jsonData);
            CreateExitsJsonSupplierData(items, supplierjsonPath);
        }
        else
        {
            Debug.Log("File does not exist: " + supplierjsonPath);
        }



        string supplierjsonPathsecond = Path.Combine(Application.dataPath + "/SupplierName/", "PotionData.json");

        if (File.Exists(supplierjsonPathsecond))
        {
            Debug.Log("File exists: " + supplierjsonPathsecond);
            string jsonData = File.ReadAllText(supplierjsonPathsecond);
            // Supplier_Item_Json reads each invoice's header and all of its line fields.
            Supplier_Item_Json items = JsonUtility.FromJson<Supplier_Item_Json>(jsonData);
            CreateAndPopulateSupplier_DatabaseWithTransaction(items, supplierjsonPathsecond);
        }
        else
        {
            Debug.Log("File does not exist: " + supplierjsonPathsecond);
        }





        // Patient data sits in the same folder; a missing file only logs, and the schema check
        // below still runs.
        string PatientJsonPath = Path.Combine(Application.dataPath + "/SupplierName/", "PatientsData.json");
        if (File.Exists(PatientJsonPath))
        {
            Debug.Log("File exists: " + PatientJsonPath);
            string jsonData = File.ReadAllText(PatientJsonPath);
            PatientsDetails items = JsonUtility.FromJson<PatientsDetails>(jsonData);
            ImportPatientDataIntoDatabase(items, PatientJsonPath);
        }
        else
        {
            Debug.Log("File does not exist: " + PatientJsonPath);
        }




        // Payment_Type is compared case-insensitively, so a table created from
        // SupplierData_Detail, whose payment_type property becomes a column, already matches and
        // no ALTER runs.
        AddColumnIfMissing("SupplierData_Detail", "Payment_Type", "TEXT");





    }

    /// <summary>
    /// Returns persistentDataPath/DatabaseName, first copying the file from the StreamingAssets
    /// folder under dataPath when it isn't there; "supplier.db" becomes
    /// &lt;persistentDataPath&gt;/supplier.db. An existing file is never overwritten, so data from
    /// earlier runs survives. File.Copy throws if the StreamingAssets copy is missing, which ends
    /// Start before any import.
    /// </summary>
    public string databasePath(string DatabaseName) {


        string filepath = string.Format("{0}/{1}", Application.persistentDataPath, DatabaseName);
        // Check if the file exists; if not, copy it from StreamingAssets

        if (!File.Exists(filepath))
        {
            Debug.Log("Database not in Persistent path");
            // Define source path in StreamingAssets
            string sourcePath = Application.dataPath + "/StreamingAssets/" + DatabaseName;
            System.IO.File.Copy(sourcePath, filepath);

            Debug.Log("Database written");
        }
        // Opening with Create and closing at once leaves a database file at the path; no tables
        // are made here.
        var conn = new SQLiteConnection(filepath, SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite);
        conn.Close();
        Debug.Log("Final PATH: " + filepath);
        return filepath;
        }
        
      

    /// <summary>
    /// Fills the catalog from the flat ItemList shape, one Insert per item with no transaction, so
    /// each row commits on its own and a failure midway keeps the rows already written. Rows are
    /// appended with no duplicate check.
    /// </summary>
    void CreateAndPopulateDatabase(ItemList items)
    {
        // Create the SQLite database
        SQLiteConnection connection = new SQLiteConnection(dbPath, SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite);


        Debug.Log("Database Path: " + dbPath);
        //// Create a table for medicine data
        connection.CreateTable<Medicine>();

        // Insert medicine data into the database
        foreach (Item item in items.Items)
        {
            connection.Insert(new Medicine
            {
                Name = item.name,
                Manufacturer_Name = item.manufacturer_name,
                Short_Composition1 = item.short_composition1,
                Short_Composition2 = item.short_composition2
            });
        }

        Debug.Log("Database created and populated successfully.");
    }


    /// <summary>
    /// Same mapping as CreateAndPopulateDatabase, but all items go in under one transaction: any
    /// exception rolls back every row of this batch, and the error is logged, not thrown.
    /// </summary>
    void CreateAndPopulateDatabaseWithTransaction(ItemList items)
    {


        SQLiteConnection connection = new SQLiteConnection(dbPath, SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite);

        // Create the SQLite database and table

        connection.CreateTable<Medicine>();

        // Start a transaction
        try
        {
            connection.BeginTransaction();

            // Bulk insert data
            foreach (Item item in items.Items)
            {
                connection.Insert(new Medicine
                {
                    Name = item.name,
                    Manufacturer_Name = item.manufacturer_name,
                    Short_Composition1 = item.short_composition1,
                    Short_Composition2 = item.short_composition2
                });

            }

            // Commit the transaction
            connection.Commit();
            Debug.Log("Data inserted successfully using transactions.");
        }       
        catch (System.Exception ex)
        {
            connection.Rollback();
            Debug.LogError("Error during transaction: " + ex.Message);
        }
        finally
        {
            connection.Close();

        }
    }





    /// <summary>
    /// Adds each item_detail entry of every Item1 to the Medicine table unless a row with the same
    /// name, manufacturer and generic name exists. The generic name goes to Short_Composition1 and
    /// Short_Composition2 gets an empty string. The check runs inside the transaction, so two
    /// identical entries in one file give one row: the first inserts, the second finds it. A null
    /// in any of the three fields never matches under =, so such an entry is inserted again on each
    /// pass that reads it. The file is left in place.
    /// </summary>
    void CreateExitsJsonSupplierData(ItemList1 items, string supplierpath)
    {


        SQLiteConnection connection = new SQLiteConnection(dbPath, SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite);


        //// Create a table for medicine data
        connection.CreateTable<Medicine>();        
        
        try
        {
            connection.BeginTransaction();
            // Insert medicine data into the database
            foreach (Item1 item in items.Items)
            {
                foreach (Item1_Detail item_detail in item.item_detail)
                {
                    // Check if the medicine already exists
                    bool exists = connection.ExecuteScalar<int>(
                        "SELECT EXISTS(SELECT 1 FROM Medicine WHERE Name = ? AND Manufacturer_Name = ? AND Short_Composition1 = ?)",
                        item_detail.Medicene_Name,
                        item_detail.ManufactureName,
                        item_detail.GenericName
                    ) != 0;

                    if (!exists)
                    {
                        // Insert if it doesn't exist
                        connection.Insert(new Medicine
                        {
                            Name = item_detail.Medicene_Name,
                            Manufacturer_Name = item_detail.ManufactureName,
                            Short_Composition1 = item_detail.GenericName,
                            Short_Composition2 = ""
                        });
                    }
                }
            }


            // Commit the transaction
            connection.Commit();
            Debug.Log("Data inserted successfully using transactions.");
        }
        catch (System.Exception ex)
        {
            connection.Rollback();
            Debug.LogError("Error during transaction: " + ex.Message);
        }
        finally
        {
            connection.Close();

        }
    }







    ////supplier work {start}


    void CreateTables()
    {
        // Makes the tables of supplier.db and patients.db. Each CREATE uses IF NOT EXISTS and
        // CreateTable adds missing tables only, so calling this again keeps existing rows. Bills
        // point at Patients through PatientId and Medicines at Bills through BillId, the ids
        // ImportPatientDataIntoDatabase reads back.
        SQLiteConnection connection = new SQLiteConnection(supplier_dbPath, SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite);

        connection.CreateTable<SupplierData_Detail>();


        // PatientId here holds the SupplierData_Detail id of the invoice the line belongs to.
        connection.Execute(@"
        CREATE TABLE IF NOT EXISTS SupplierData_Medicines_Detail (
            id INTEGER PRIMARY KEY AUTOINCREMENT,
            PatientId INTEGER NOT NULL,
            Medicene_Name TEXT NOT NULL,
            Quantity TEXT,
            Price TEXT,
            Mrp TEXT,BatchNo TEXT,HsnNo TEXT,exDate TEXT,entryDate TEXT,StripNo TEXT,BoxNo TEXT,TabletNo TEXT,FreeStrip TEXT,netCost TEXT,perTabCost TEXT,perTabSPrice TEXT,GenericName TEXT,ManufactureName TEXT,Sold_Tablet INTEGER,TaxPercent REAL,TaxAmount REAL,AfterDiscTaxAmount REAL,AfterDiscNetAmount REAL,
            FOREIGN KEY (PatientId) REFERENCES SupplierData_Detail(id)
        )
    ");


        ////////patient

        SQLiteConnection patientConnection = new SQLiteConnection(Patient_dbPath, SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite);

        patientConnection.Execute(@"
        CREATE TABLE IF NOT EXISTS Patients (
    PatientId INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    PatientNo TEXT,
    AddedDate TEXT,
    PhoneNo TEXT,
    Address TEXT,
    Age INTEGER
)
    ");
        patientConnection.Execute(@"
            CREATE TABLE IF NOT EXISTS Bills (
    BillId INTEGER PRIMARY KEY AUTOINCREMENT,
    PatientId INTEGER,
    BillNo TEXT,
    BillDate TEXT,
    TotalAmount REAL,
    Discount REAL,
    DiscountAmount REAL,
    DiscountType TEXT,
    PaymentType TEXT,
    TotalBill1 REAL,
    DoctorName TEXT,
    ClinicName TEXT,
    FOREIGN KEY(PatientId) REFERENCES Patients(PatientId)
)
        ");
        patientConnection.Execute(@"
            CREATE TABLE IF NOT EXISTS Medicines (
    MedicineId INTEGER PRIMARY KEY AUTOINCREMENT,
    BillId INTEGER,
    MedicineName TEXT,
    BatchNo TEXT,
    HSN TEXT,
    Quantity INTEGER,
    Amount REAL,
    GenericName TEXT,
    ManufactureName TEXT,
    MRP TEXT,
    Expiry TEXT,
    SupplierName TEXT,
    SupplierReceiveDate TEXT,
    TabletSellPrice TEXT,
    TabletBuyPrice TEXT,
    EditedOrNot TEXT,
    TaxPer REAL,
    TaxAmount REAL,
    Discount1 REAL,
    DiscountAmount1 REAL,
    FOREIGN KEY(BillId) REFERENCES Bills(BillId)
)
        ");



    }

    /// <summary>
    /// Imports every invoice in the file into supplier.db in one transaction: each header is
    /// inserted, its new id read back, and its lines inserted under that id. Example: with two
    /// invoices and 4 as the last id handed out, they get ids 5 and 6 and their lines carry
    /// PatientId 5 and 6. Any exception rolls back every invoice of the file, logs the message and
    /// leaves the file on disk.
    /// </summary>
    void CreateAndPopulateSupplier_DatabaseWithTransaction(Supplier_Item_Json items, string supplierJsonpath)
    {


        SQLiteConnection connection = new SQLiteConnection(supplier_dbPath, SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite);

        // Create the SQLite database and table

        connection.CreateTable<SupplierData_Detail>();


        // Repeats the table definition from CreateTables so the import works on a database where
        // that method never ran; IF NOT EXISTS leaves an existing table alone.
        connection.Execute(@"
        CREATE TABLE IF NOT EXISTS SupplierData_Medicines_Detail (
            id INTEGER PRIMARY KEY AUTOINCREMENT,
            PatientId INTEGER NOT NULL,
            Medicene_Name TEXT NOT NULL,
            Quantity TEXT,
            Price TEXT,
            Mrp TEXT,BatchNo TEXT,HsnNo TEXT,exDate TEXT,entryDate TEXT,StripNo TEXT,BoxNo TEXT,TabletNo TEXT,FreeStrip TEXT,netCost TEXT,perTabCost TEXT,perTabSPrice TEXT,GenericName TEXT,ManufactureName TEXT,Sold_Tablet INTEGER,TaxPercent REAL,TaxAmount REAL,AfterDiscTaxAmount REAL,AfterDiscNetAmount REAL,
            FOREIGN KEY (PatientId) REFERENCES SupplierData_Detail(id)
        )
    ");



        // Start a transaction
        try
        {
            connection.BeginTransaction();
            // Bulk insert data
            foreach (Supplier_Json item in items.Items)
            {
                // Add the invoice
                int patientId = AddSupplierInvoice(connection, item.supplier_Name, item.invoiceNo, item.Supplier_recei_date, item.invoice_date, item.invoice_Amount);

                // Add the invoice's medicines
                AddMedicinesForInvoice(connection, patientId, item);
            }

            // Commit the transaction
            connection.Commit();
            // The JSON file is deleted only once the import committed. A rolled-back invoice file
            // stays, and is read again on the next start.
            File.Delete(supplierJsonpath);
            Debug.Log("Data inserted successfully using transactions.");
        }
        catch (System.Exception ex)
        {
            connection.Rollback();
            Debug.LogError("Error during transaction: " + ex.Message);
        }
        finally
        {
            connection.Close();
        }
    }


    /////
    int AddSupplierInvoice(SQLiteConnection connection, string su_name, string su_invoiceNo, string su_Supplier_recei_date, string su_invoice_date, string su_invoice_Amount)
    {

        // Inserts one invoice header and returns its row id. payment_type is not set, so it is
        // stored as null. last_insert_rowid() is per connection, so the caller must pass the
        // connection holding its open transaction for the id to be this row's.
        connection.Insert(new SupplierData_Detail
        {
            supplier_Name = su_name,
            invoiceNo = su_invoiceNo,
            Supplier_recei_date = su_Supplier_recei_date,
            invoice_date = su_invoice_date,
            invoice_Amount = su_invoice_Amount

        });

        int id = connection.ExecuteScalar<int>("SELECT last_insert_rowid()");

        Debug.Log($"Added Patient: {name}, ID: {id}");
        return id;
    }

    /// <summary>
    /// Inserts one SupplierData_Medicines_Detail row per item_detail entry, each tagged with
    /// patientId, the invoice id from AddSupplierInvoice.
    /// </summary>
    void AddMedicinesForInvoice(SQLiteConnection connection, int patientId, Supplier_Json invoice)
    {
        // The invoice's lines go in on the caller's connection, inside its transaction. A failure
        // is thrown on, so the caller rolls back the whole import.
        try
        {
            foreach (Supplier_med_json item in invoice.item_detail)
            {
                Debug.Log("Medicines added for Patient ID test");
                string Medicene_Name = nullchecker(item.Medicene_Name);
                Debug.Log("Medicines added for Patient ID test");
                string Quantity = nullchecker(item.Quantity);
                Debug.Log("Medicines added for Patient ID test");
                string Price = nullchecker(item.Price);
                Debug.Log("Medicines added for Patient ID test");
                string Mrp = nullchecker(item.Mrp);
                Debug.Log("Medicines added for Patient ID test");
                string BatchNo = nullchecker(item.BatchNo);
                Debug.Log("Medicines added for Patient ID test");
                string HsnNo = nullchecker(item.HsnNo);
                Debug.Log("Medicines added for Patient ID test");
                string exDate = nullchecker(item.exDate);
                Debug.Log("Medicines added for Patient ID test");
                string entryDate = nullchecker(item.entryDate);
                Debug.Log("Medicines added for Patient ID test");
                string StripNo = nullchecker(item.StripNo);
                Debug.Log("Medicines added for Patient ID test");
                string BoxNo = nullchecker(item.BoxNo);
                Debug.Log("Medicines added for Patient ID test");
                string TabletNo = nullchecker(item.TabletNo);
                Debug.Log("Medicines added for Patient ID test");
                string FreeStrip = nullchecker(item.FreeStrip);
                Debug.Log("Medicines added for Patient ID test");
                string netCost = nullchecker(item.netCost);
                Debug.Log("Medicines added for Patient ID test");
                string perTabCost = nullchecker(item.perTabCost);
                Debug.Log("Medicines added for Patient ID test");
                string perTabSPrice = nullchecker(item.perTabSPrice);
                Debug.Log("Medicines added for Patient ID test");
                int Sold_Tablet = nullcheckerInt(item.Sold_Tablet);
                Debug.Log("Medicines added for Patient ID test");
                float TaxPercent = nullcheckerfloat(item.TaxPercent);
                Debug.Log("Medicines added for Patient ID test");
                float TaxAmount = nullcheckerfloat(item.TaxAmount);
                Debug.Log("Medicines added for Patient ID test");
                string GenericName = nullchecker(item.GenericName);
                Debug.Log("Medicines added for Patient ID test");
                string ManufactureName = nullchecker(item.ManufactureName);
                Debug.Log("Medicines added for Patient ID test");
                float AfterDiscTaxAmount = nullcheckerfloat(item.AfterDiscTaxAmount);
                Debug.Log("Medicines added for Patient ID test");
                float AfterDiscNetAmount = nullcheckerfloat(item.AfterDiscNetAmount);
                Debug.Log("Medicines added for Patient ID test");


                // The 23 values follow the column list in order, not the table's own column order,
                // so a new column needs a placeholder and an argument at the same position.
                // Strings pass through nullchecker, so Medicene_Name's NOT NULL holds even when
                // the JSON field is null. The JSON id is not written; the row gets its own
                // AUTOINCREMENT id.
                connection.Execute("INSERT INTO SupplierData_Medicines_Detail (PatientId, Medicene_Name, Quantity, Price, Mrp, BatchNo, HsnNo, exDate, entryDate, StripNo, BoxNo, TabletNo, FreeStrip, netCost, perTabCost, perTabSPrice, Sold_Tablet, TaxPercent, TaxAmount, GenericName, ManufactureName, AfterDiscTaxAmount, AfterDiscNetAmount) VALUES (?, ?, ?, ?,?, ?, ?, ?,?, ?, ?, ?,?, ?, ?, ?,?, ?, ?, ?,?, ?, ?)", patientId, Medicene_Name, Quantity, Price, Mrp, BatchNo, HsnNo, exDate, entryDate, StripNo, BoxNo, TabletNo, FreeStrip, netCost, perTabCost, perTabSPrice, Sold_Tablet, TaxPercent, TaxAmount, GenericName, ManufactureName, AfterDiscTaxAmount, AfterDiscNetAmount);
            }

            Debug.Log($"Medicines added for Patient ID: {patientId}");
        }
        catch
        {
            Debug.LogError("Failed to add medicines for the patient.");
            throw;
        }
    }

    /// <summary>
    /// Maps null to an empty string and returns any other value as given: null becomes "", while ""
    /// and "abc" come back unchanged. This keeps NOT NULL text columns from receiving nulls.
    /// </summary>
    string nullchecker(string str) {

        if (string.IsNullOrEmpty(str))
        {
            str = "";
        }


       
        return str;
    }

    /// <summary>
    /// Returns the value unchanged; an int from JsonUtility can't be null, so there is nothing to
    /// replace.
    /// </summary>
    int nullcheckerInt(int value)
    {
        return value;
    }

    /// <summary>
    /// Replaces NaN with 0 and returns every other value unchanged, infinities included: NaN gives
    /// 0, 12.5 gives 12.5.
    /// </summary>
    float nullcheckerfloat(float value)
    {

        
        if (float.IsNaN(value))
        {
            value = 0;
        }



        return value;
    }



    /// <summary>
    /// Flat catalog entry read by the two CreateAndPopulateDatabase methods; the four fields map
    /// one-to-one onto Medicine.
    /// </summary>
    [System.Serializable]
    public class Item
    {
        public string name;
        public string manufacturer_name;
        public string short_composition1;
        public string short_composition2;
    }

    /// <summary>
    /// Root of the flat catalog file; JsonUtility needs an object at the top, with Items as its
    /// key.
    /// </summary>
    [System.Serializable]
    public class ItemList
    {
        public Item[] Items;
    }





    /// <summary>
    /// Nested catalog shape: each top-level entry holds a list of medicines.
    /// </summary>
    [System.Serializable]
    public class Item1
    {
        public Item1_Detail[] item_detail;
    }

    /// <summary>
    /// Only these three fields are read from each medicine entry; they also form the duplicate key
    /// in CreateExitsJsonSupplierData.
    /// </summary>
    [System.Serializable]
    public class Item1_Detail
    {
        public string Medicene_Name;
        public string ManufactureName;
        public string GenericName;
    }

    /// <summary>
    /// Root for the first pass over the supplier file; the same Items key is read as
    /// Supplier_Item_Json in the second pass.
    /// </summary>
    [System.Serializable]
    public class ItemList1
    {
        public Item1[] Items;
    }





    /// <summary>
    /// Root of the invoice file; each entry becomes one SupplierData_Detail row.
    /// </summary>
    [System.Serializable]
    public class Supplier_Item_Json
    {
        public Supplier_Json[] Items;
    }

    /// <summary>
    /// One invoice: the five header strings go to SupplierData_Detail and item_detail to its lines.
    /// </summary>
    [System.Serializable]
    public class Supplier_Json
    {
        public string supplier_Name;
        public string invoiceNo;
        public string Supplier_recei_date;
        public string invoice_date;
        public string  invoice_Amount;
        public int dummyid;
        public Supplier_med_json[] item_detail;
    }

    /// <summary>
    /// One invoice line. Text fields go through nullchecker and float fields through
    /// nullcheckerfloat before the insert.
    /// </summary>
    [System.Serializable]
    public class Supplier_med_json
    {
        public int id;
        public string Medicene_Name;
        public string Quantity;
        public string Price;
        public string Mrp;
        public string BatchNo;
        public string HsnNo;
        public string exDate;
        public string entryDate;
        public string StripNo;
        public string BoxNo;
        public string TabletNo;
        public string FreeStrip;
        public string netCost;
        public string perTabCost;
        public string perTabSPrice;

        /// <summary>
        /// Sold_Tablet and the float fields are value types, so a key absent from the JSON reads as
        /// 0.
        /// </summary>
        public int Sold_Tablet;
        public float TaxPercent;
        public float TaxAmount;

        public string GenericName;
        public string ManufactureName;
        public float AfterDiscTaxAmount;
        public float AfterDiscNetAmount;

    }




    ////supplier work {End}




    /////////patientswork{start}




   

    [System.Serializable]
    public class PatientsDetails
    {
        /// <summary>
        /// Root of the patient file, one entry per patient.
        /// </summary>
        public PatientsData_Add[] Items;
    }

    /// <summary>
    /// One patient row plus its bills. Age is text but goes into an INTEGER column without
    /// nullchecker; SQLite's INTEGER affinity stores numeric text such as "42" as the integer 42.
    /// </summary>
    [System.Serializable]
    public class PatientsData_Add
    {
      
        public string Patient_Name;
        public string Patient_No;
        public string Added_date;
        public string Phone_No;
        public string Patient_Address;
        public string Age;
        
        public Bill_Details1[] Bill_detail;
    }

    /// <summary>
    /// One bill of a patient; the floats become REAL columns and the strings go through
    /// nullchecker.
    /// </summary>
    [System.Serializable]
    public class Bill_Details1
    {
        
        public string Bill_No;
        public string Bill_Date;
        public float Total_Amount;
        public float Discount;
        public float DiscountAmount;
        public string Discount_Type;
        public string Payment_Type;
        public float TotalBill1;
        public string DoctorName;
        public string ClinicName;
        public Bill_med_Details[] P_Med_detail;
    }

    /// <summary>
    /// One billed medicine, inserted into Medicines under its bill's id.
    /// </summary>
    [System.Serializable]
    public class Bill_med_Details
    {
        
        public string P_Med_Name;
        public string P_Batch_no;
        public string P_HSN;
        public int P_Quantity;
        public float P_Amount;
        public string P_Med_GenericName;
        public string P_ManufactureName;
        public string MRP;
        public string P_Expiry;
        public string P_SupplierName;
        public string P_Supplier_RecieveDate;
        public string P_tabletSellPrice;
        public string P_tabletBuyPrice;
        public string editedOrNot;
        public float TaxPer;
        public float TaxAmount;
        public float Discount1;
        public float DiscountAmount1;
    }


    /// <summary>
    /// Writes every patient, then each of their bills, then each bill's medicines into patients.db
    /// under one transaction. The tables must already exist, since nothing here creates them; if
    /// they don't, the first INSERT throws, everything rolls back and the file stays. Example: a
    /// patient stored as row 7 with bills stored as 20 and 21 gives both Bills rows PatientId 7,
    /// and the first bill's medicines carry BillId 20. A null Bill_detail or P_Med_detail throws at
    /// its foreach and also rolls back the whole file.
    /// </summary>
    public void ImportPatientDataIntoDatabase(PatientsDetails items , string patientjsonPath1)
    {


        SQLiteConnection connection = new SQLiteConnection(Patient_dbPath, SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite);
       
        try
        {
            connection.BeginTransaction();
            // Bulk insert PatientsData_Add objects
            foreach ( PatientsData_Add patientsData_Add in items.Items)
            {
                // Insert PatientsData_Add object into the database
                connection.Execute("INSERT INTO Patients (Name, PatientNo, AddedDate, PhoneNo, Address, Age) VALUES (?, ?, ?, ?, ?, ?)",nullchecker( patientsData_Add.Patient_Name),nullchecker(patientsData_Add.Patient_No), nullchecker(patientsData_Add.Added_date), nullchecker(patientsData_Add.Phone_No), nullchecker(patientsData_Add.Patient_Address),patientsData_Add.Age);

                // Get the generated ID of the inserted PatientsData_Add object
                int patientsDataId = connection.ExecuteScalar<int>("SELECT last_insert_rowid()");

                // Insert associated Bill_Details1 objects
                foreach (var bill in patientsData_Add.Bill_detail)
                {
                    // The bill id is read right after this insert, before any medicine insert
                    // moves last_insert_rowid() on.
                    connection.Execute("INSERT INTO Bills (PatientId, BillNo, BillDate, TotalAmount, Discount, DiscountAmount, DiscountType, PaymentType, TotalBill1, DoctorName, ClinicName) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", patientsDataId, nullchecker(bill.Bill_No), nullchecker(bill.Bill_Date), bill.Total_Amount, bill.Discount, bill.DiscountAmount, nullchecker( bill.Discount_Type), nullchecker(bill.Payment_Type), bill.TotalBill1, nullchecker(bill.DoctorName), nullchecker(bill.ClinicName));

                    // Get the generated ID of the inserted Bill_Details1 object
                    int billDetailsId = connection.ExecuteScalar<int>("SELECT last_insert_rowid()");

                    // Insert associated Bill_med_Details objects
                    foreach (var medDetail in bill.P_Med_detail)
                    {
                        connection.Execute("INSERT INTO Medicines (BillId, MedicineName, BatchNo, HSN, Quantity, Amount, GenericName, ManufactureName, MRP, Expiry, SupplierName, SupplierReceiveDate, TabletSellPrice, TabletBuyPrice, EditedOrNot, TaxPer, TaxAmount, Discount1, DiscountAmount1) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", billDetailsId, nullchecker(medDetail.P_Med_Name), nullchecker(medDetail.P_Batch_no), nullchecker(medDetail.P_HSN), medDetail.P_Quantity, medDetail.P_Amount, nullchecker(medDetail.P_Med_GenericName), nullchecker(medDetail.P_ManufactureName), nullchecker(medDetail.MRP), nullchecker(medDetail.P_Expiry), nullchecker(medDetail.P_SupplierName), nullchecker(medDetail.P_Supplier_RecieveDate), nullchecker(medDetail.P_tabletSellPrice), nullchecker(medDetail.P_tabletBuyPrice), nullchecker(medDetail.editedOrNot), medDetail.TaxPer, medDetail.TaxAmount, medDetail.Discount1, medDetail.DiscountAmount1);
                    }
                }
            }
            connection.Commit();
            // As with the supplier file, the patient JSON is deleted only when the inserts committed.
            File.Delete(patientjsonPath1);
            Debug.Log("Data imported successfully.");
        }
        catch (System.Exception ex)
        {
            connection.Rollback();
            Debug.LogError("Failed to add medicines for the patient: " + ex.Message);
        }
        finally
        {
            connection.Close();
        }
    }




    //////patient work {End}




    private void AddColumnIfMissing(string tableName, string columnName, string columnType)
    {
        string setValue = "";
        using (SQLiteConnection connection = new SQLiteConnection(supplier_dbPath, SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite))
        {
            bool columnExists = false;

            // Check if the column already exists
            foreach (var column in connection.Query<TableInfo>(
                "PRAGMA table_info(" + tableName + ");"))
            {
                // SQLite treats column names case-insensitively, so the comparison does too.
                if (string.Equals(column.name, columnName, System.StringComparison.OrdinalIgnoreCase))
                {
                    columnExists = true;
                    break;
                }
            }

            // Add column if it doesn't exist
            if (!columnExists)
            {
                try
                {
                    connection.Execute("ALTER TABLE " + tableName + " ADD COLUMN " + columnName + " " + columnType + ";");
                    Debug.Log("Column '" + columnName + "' added successfully to table '" + tableName + "'.");

                    // Set a default value for the new column (optional)
                    connection.Execute("UPDATE " + tableName + " SET " + columnName + " = '" + setValue + "' WHERE " + columnName + " IS NULL;");
                }
                catch (SQLiteException e)
                {
                    Debug.LogError("Failed to add column: " + e.Message);
                }
            }
            else
            {
                Debug.Log("Column '" + columnName + "' already exists in table '" + tableName + "'.");
            }
        }
    }



}

public class TableInfo
{
    public string name { get; set; }
}

/// <summary>
/// Catalog row in medicines.db; CreateTable&lt;Medicine&gt; builds the table from these properties,
/// and Id is assigned by the database on insert.
/// </summary>
public class Medicine
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public string Name { get; set; }
    public string Manufacturer_Name { get; set; }
    public string Short_Composition1 { get; set; }
    public string Short_Composition2 { get; set; }

    /// <summary>
    /// Shows only Id and Name, for example [Medicine: Id=3, Name=abc].
    /// </summary>
    public override string ToString()
    {
        return string.Format("[Medicine: Id={0}, Name={1}]", Id, Name);
    }
}


/// <summary>
/// Invoice header in supplier.db, whose table CreateTable builds from these properties.
/// </summary>
public class SupplierData_Detail
{


    /// <summary>
    /// The auto-incremented id is the value AddSupplierInvoice reads back and stores as PatientId
    /// in SupplierData_Medicines_Detail.
    /// </summary>
    [PrimaryKey, AutoIncrement]
    public int id { get; set; }

    public string supplier_Name { get; set; }
    public string invoiceNo { get; set; }
    public string Supplier_recei_date { get; set; }
    public string invoice_date { get; set; }
    public string  invoice_Amount { get; set; }

    /// <summary>
    /// Not filled by AddSupplierInvoice; AddColumnIfMissing's Payment_Type check matches this
    /// column case-insensitively.
    /// </summary>
    public string payment_type { get; set; }
}

/// <summary>
/// A table mapping in the same style as Medicine, with a database-assigned Id.
/// </summary>
public class Person
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public string Name { get; set; }
    public string Surname { get; set; }
    public int Age { get; set; }

    /// <summary>
    /// Formats all four fields, for example [Person: Id=1, Name=a,  Surname=b, Age=30].
    /// </summary>
    public override string ToString()
    {
        return string.Format("[Person: Id={0}, Name={1},  Surname={2}, Age={3}]", Id, Name, Surname, Age);
    }
}
