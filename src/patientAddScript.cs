/*
 * Builds a pharmacy sale bill on one screen. At Start it loads medicine batches with stock left
 * from supplier.db and the patient list from patients.db, then lets the user filter and pick
 * medicines and patients. The bill lives in parallel lists indexed by row, and every add, delete
 * or amount edit rebuilds the whole bill view through AddBill, which recomputes amounts,
 * discounts, tax and the total. save_but then writes sold counts back to supplier.db, optionally
 * prints through PrintingManager, stores the bill (with a new patient when needed) in patients.db,
 * bumps the BillNo counter and loads scene 1. Screen settings are kept in PlayerPrefs and read
 * again at each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using TMPro;

using System.IO;

using UnityEngine.SceneManagement;
using SQLite4Unity3d; // For the free SQLite plugin



using UnityEngine.Events;
using System.Text;
using static System.Net.Mime.MediaTypeNames;

using UnityEngine.Audio;
using System.Security.Cryptography;
using System.Globalization;

public class patientAddScript : MonoBehaviour
{
    /// <summary>
    /// Discount_Text holds a percent, not an amount. Total_rate shows the bill total written by
    /// AddBill (or discountcalc), and save_but parses that text back into a number when it stores
    /// the bill.
    /// </summary>
    public TMP_InputField medName_text, Quantity_text, Total_rate, Bill_Date_Text, Bill_No_Text, Discount_Text, Patient_Name_Text, Patient_No_Text, Phone_No_Text, PatientSearch_Text, PatientAddress_text, Age_text, TotalTaxText, doctorName, Clinic_Name;
    public TMP_Text Payment_Type_Text, NewOldPAtient_Text, StaticMedNameText, alertText;
    public TMP_Dropdown Meddropdown;
    public GameObject medScroller, medItem, meditemContent, tutAddProduct, savelog;
    public GameObject AddbillItem, AddbillContent, PatientSearchItem, PatientSearchContent, PatientSearchView, saveBut;

    public GameObject printONOFF_img, patientOff_img, Pa_Name, Pa_PaNO, Pa_Addr, Pa_Pho, Pa_OldPabut, Pa_age, TaxtextObj, GSTtickImg, discountType_img;

    public GameObject Bill_ModelOBJ, printm1Tick, printm2tick;

    /// <summary>
    /// Read only by medicinenameValue, which walks it as suppliers holding item_detail lists.
    /// </summary>
    [SerializeField]
    List<SupplierData> _SupplierData = new List<SupplierData>();
    /// <summary>
    /// Lines of the bill being saved, filled by save_but. They are handed to the printer and
    /// wrapped in bill_Details. On a failed print-path save they are cleared so a retry starts
    /// empty.
    /// </summary>
    [SerializeField]
    List<PatientMedDetails> _Temp_Med_Data = new List<PatientMedDetails>();
    /// <summary>
    /// Used only when the bill belongs to a new patient: save_but adds one bill here and wraps it
    /// in one PatientsData for ImportPatientDataIntoDatabase1.
    /// </summary>
    [SerializeField]
    List<bill_Details> _BillData = new List<bill_Details>();
    [SerializeField]
    List<PatientsData> _PatientData = new List<PatientsData>();
    /// <summary>
    /// Each holds the row most recently instantiated by its builder method, not a template.
    /// </summary>
    private GameObject medItemsDefault, AddbillsDefault, PatientSearchItemDefault;

    /// <summary>
    /// Medicine rows created by medlistCreate, which destroys them before building a new list.
    /// </summary>
    List<GameObject> MedAddObj = new List<GameObject>();
    /// <summary>
    /// One row object per bill line, in the same order as the *_Add lists, so BillAddObj[row] is
    /// the view of line row. AddBill destroys and rebuilds all of them on each call.
    /// </summary>
    List<GameObject> BillAddObj = new List<GameObject>();
    /// <summary>
    /// Patient search rows, built once by searchPatientnames; index k matches Patients_Details1[k].
    /// </summary>
    List<GameObject> PatientSearchAddObj = new List<GameObject>();
    /// <summary>
    /// Labels of the current medicine filter; entry i belongs with SupplierArrayNumber[i] and
    /// MedArrayNumber[i], and medlistCreate reads the three together.
    /// </summary>
    List<string> MedAddObj1 = new List<string>();

    /// <summary>
    /// In medicinenameValue1 this gets the medicine row's PatientId, which save_but later passes to
    /// GetSupplierDetails as a supplier id.
    /// </summary>
    List<int> SupplierArrayNumber = new List<int>();
    /// <summary>
    /// In medicinenameValue1 this is the index into med_details; Editclick reads med_details with
    /// it.
    /// </summary>
    List<int> MedArrayNumber = new List<int>();
    /// <summary>
    /// These four lists (supplier, medicine index, quantity, discount percent) grow together in
    /// AddMed and shrink together in DeleteclickPatient, so they keep the same length, one entry
    /// per bill line.
    /// </summary>
    List<int> SupplierArrayNumber_Add = new List<int>();
    List<int> MedArrayNumber_Add = new List<int>();
    List<int> QuantityArrayNumber_Add = new List<int>();
    /// <summary>
    /// Pre-discount amount per line, after any manual override. AddBill clears and refills it on
    /// every call.
    /// </summary>
    List<float> TotalAmountArrayNumber_Add = new List<float>();
    /// <summary>
    /// Discount percent per line, as typed when the line was added. Only the IndividualStock mode
    /// uses it in the maths; save_but stores it per line in either mode.
    /// </summary>
    List<float> DiscountArrayNumber_Add = new List<float>();
    /// <summary>
    /// Money taken off each line by the discount, refilled by AddBill as the amount before discount
    /// minus the amount after it.
    /// </summary>
    List<float> DiscountAmountArrayNumber_Add = new List<float>();
    /// <summary>
    /// "YES" or "NO" per line, marking whether the amount came from a manual edit; saved as the
    /// line's edited flag.
    /// </summary>
    List<string> BillEditedArray = new List<string>();



    /// <summary>
    /// Patients read at Start; EditclickPatient and save_but look patients up here by index or
    /// name.
    /// </summary>
    private List<Patients> Patients_Details1 { get; set; }
    [SerializeField]
    private List<SupplierData_Medicines_Detail> med_details = new List<SupplierData_Medicines_Detail>();

    [SerializeField]
    private List<SupplierData_Detail> Supplier_details = new List<SupplierData_Detail>();

    /// <summary>
    /// Sum of the discounted line amounts from the last AddBill run; discountcalc applies the
    /// shared percent to it once more.
    /// </summary>
    private float total_ratef;
    string BillEdited = "NO";
    /// <summary>
    /// PatientId of the existing patient the bill will be saved under. It is 0 until a patient is
    /// picked or the "Default" patient is found in save_but.
    /// </summary>
    private int indexOldPateint;
    public GameObject LoadingView, alertView;
    /// <summary>
    /// Sum of the tax contained in each discounted line amount, rebuilt by AddBill and saved with
    /// the bill.
    /// </summary>
    private float TotaltaxBill;
    /// <summary>
    /// Manual amount overrides: EditedValues[j] is the text typed for line EditedValuesIndex[j]. A
    /// line edited twice keeps both entries, and AddBill's forward loop leaves the later value in
    /// effect.
    /// </summary>
    List<string> EditedValues = new List<string>();
    List<int> EditedValuesIndex = new List<int>();

    public TMP_InputField edit_PatientName, edit_Age, edit_PhoneNum, edit_PatientAddress, edit_PatientNo;
    public GameObject PatienteditView, patienteditBut;
    /// <summary>
    /// PatientId the edit form saves to, set together with the form fields in EditclickPatient.
    /// </summary>
    private int usedForPatientID;


    /// <summary>
    /// Reads settings, prepares the screen and loads both data sets. FetchMedicines and
    /// FetchPatients must run before medicinenameValue1 and searchPatientnames, which read
    /// med_details and Patients_Details1.
    /// </summary>
    void Start()
    {
        LoadingView.SetActive(false);
        savelog.SetActive(false);
        tutAddProduct.SetActive(false);
        saveBut.SetActive(false);
        // GetInt returns 0 for a missing key, so the first run starts numbering bills at 1.
        if (PlayerPrefs.GetInt("BillNo") == 0)
        {
            PlayerPrefs.SetInt("BillNo", 1);
        }

        if (Discount_Text.text == "")
        {
            Discount_Text.text = "0";
        }


        // A missing PrintOn key reads as 0, meaning printing is off.
        if (PlayerPrefs.GetInt("PrintOn") == 0)
        {
            printONOFF_img.SetActive(false);
        }
        else
        {
            printONOFF_img.SetActive(true);
        }


        // GSTInclude works inverted: 0, the default, shows both the tick and the tax text.
        if (PlayerPrefs.GetInt("GSTInclude") == 0)
        {
            GSTtickImg.SetActive(true);
            TaxtextObj.SetActive(true);
        }
        else
        {
            GSTtickImg.SetActive(false);
            TaxtextObj.SetActive(false);
        }

        Debug.Log("IndiDicorNot: " + PlayerPrefs.GetString("DiscountType"));


        // Any value other than "NonIndividualStock", including a missing key, shows the per-line
        // discount tick.
        if (PlayerPrefs.GetString("DiscountType") == "NonIndividualStock")
        {
            discountType_img.SetActive(false);
        }
        else
        {
            discountType_img.SetActive(true);
        }


        // PaitentOff 1 hides the patient fields; save_but then fills them with "Default".
        if (PlayerPrefs.GetInt("PaitentOff") == 0)
        {
            patientOff_img.SetActive(false);
            Pa_Name.SetActive(true);
            Pa_PaNO.SetActive(true);
            Pa_Addr.SetActive(true);
            Pa_Pho.SetActive(true);
            Pa_age.SetActive(true);
            Pa_OldPabut.SetActive(true);
        }
        else
        {
            patientOff_img.SetActive(true);
            Pa_Name.SetActive(false);
            Pa_PaNO.SetActive(false);
            Pa_Addr.SetActive(false);
            Pa_Pho.SetActive(false);
            Pa_OldPabut.SetActive(false);
            Pa_age.SetActive(false);
        }


        // The result is yyyy-MM-dd, which save_but requires.
        string year, month, day;
        day = DateTime.UtcNow.ToLocalTime().ToString("dd");
        month = DateTime.UtcNow.ToLocalTime().ToString("MM");
        year = DateTime.UtcNow.ToLocalTime().ToString("yyyy");
        Bill_Date_Text.text = year + "-" + month + "-" + day;

        // The shown number is the stored counter; save_but increments it only after a bill is
        // saved.
        Bill_No_Text.text = PlayerPrefs.GetInt("BillNo").ToString();
        // The label names the mode the toggle will switch to, not the current one: the preference
        // is "New" while the label reads "Old Patient". oldnewPatientDecide flips both together.
        NewOldPAtient_Text.text = "Old Patient";
        PlayerPrefs.SetString("NewOldPAtient", "New");
        indexOldPateint = 0;
        // Only batches with a future expiry date and a non-zero remaining count are loaded, so the
        // list is fixed for the life of the screen.
        med_details = FetchMedicines();
        Patients_Details1 = FetchPatients();



        // medName_text is normally empty here, and IndexOf("") returns 0, so every batch with at
        // least one unit left is listed.
        medicinenameValue1();
        searchPatientnames();
    }

    /// <summary>
    /// Keyboard navigation over the form. Enter completes the next missing step or adds the line.
    /// Tab and the arrow keys move focus between the patient fields, medicine, quantity and
    /// discount. Each key has its own if-chain, so only the first matching focused field in a chain
    /// reacts.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            // "Select Medicine" is the placeholder label that AddMed puts back after adding a
            // line, so Enter with no pick returns focus to the medicine search.
            if (StaticMedNameText.text == "Select Medicine")
            {
                medName_text.ActivateInputField();
            }
            else if (Quantity_text.text == "")
            {
                Quantity_text.ActivateInputField();
            }
            else
            {

                // Both a medicine pick and a quantity are present here; AddMed checks them again
                // itself.
                AddMed();
            }



            Debug.Log("Return key was pressed.");
        }
        else if (Input.GetKeyDown(KeyCode.Tab) && Patient_Name_Text.isFocused)
        {

            // Tab cycles Name → Address → Patient No → Phone → medicine → quantity → discount and
            // back to Name.
            PatientAddress_text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.Tab) && PatientAddress_text.isFocused)
        {

            Patient_No_Text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.Tab) && Patient_No_Text.isFocused)
        {

            Phone_No_Text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.Tab) && Phone_No_Text.isFocused)
        {

            medName_text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.Tab) && medName_text.isFocused)
        {

            Quantity_text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.Tab) && Quantity_text.isFocused)
        {

            Discount_Text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.Tab) && Discount_Text.isFocused)
        {

            Patient_Name_Text.ActivateInputField();
        }




        // Down moves in a two-column layout: Name → Patient No, Address → Phone, either of those →
        // medicine, medicine → quantity → discount. From discount it does nothing.
        if (Input.GetKeyDown(KeyCode.DownArrow) && Patient_Name_Text.isFocused)
        {

            Patient_No_Text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow) && Patient_No_Text.isFocused)
        {

            medName_text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow) && medName_text.isFocused)
        {

            Quantity_text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow) && Quantity_text.isFocused)
        {

            Discount_Text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow) && PatientAddress_text.isFocused)
        {

            Phone_No_Text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow) && Phone_No_Text.isFocused)
        {

            medName_text.ActivateInputField();
        }


        // Up is mostly the reverse of Down, and from Name or Address it wraps round to the
        // discount field.
        if (Input.GetKeyDown(KeyCode.UpArrow) && Patient_Name_Text.isFocused)
        {

            Discount_Text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow) && Patient_No_Text.isFocused)
        {

            Patient_Name_Text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow) && medName_text.isFocused)
        {

            Patient_No_Text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow) && Quantity_text.isFocused)
        {

            medName_text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow) && PatientAddress_text.isFocused)
        {

            Discount_Text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow) && Phone_No_Text.isFocused)
        {

            PatientAddress_text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow) && Discount_Text.isFocused)
        {

            Quantity_text.ActivateInputField();
        }


        // Left steps back along the Tab order, for example Phone → Patient No and Name → discount.
        if (Input.GetKeyDown(KeyCode.LeftArrow) && Patient_Name_Text.isFocused)
        {

            Discount_Text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow) && Patient_No_Text.isFocused)
        {

            PatientAddress_text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow) && medName_text.isFocused)
        {

            Phone_No_Text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow) && Quantity_text.isFocused)
        {

            medName_text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow) && PatientAddress_text.isFocused)
        {

            Patient_Name_Text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow) && Phone_No_Text.isFocused)
        {

            Patient_No_Text.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow) && Discount_Text.isFocused)
        {

            Quantity_text.ActivateInputField();
        }


        // Right follows the same order as Tab: Name → Address → Patient No → Phone → medicine →
        // quantity → discount → Name.
        if (Input.GetKeyDown(KeyCode.RightArrow) && Patient_Name_Text.isFocused)
        {

            PatientAddress_text.ActivateInputField();
            return;
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow) && Patient_No_Text.isFocused)
        {

            Phone_No_Text.ActivateInputField();
            return;
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow) && medName_text.isFocused)
        {

            Quantity_text.ActivateInputField();
            return;
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow) && Quantity_text.isFocused)
        {

            Discount_Text.ActivateInputField();
            return;
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow) && PatientAddress_text.isFocused)
        {

            Patient_No_Text.ActivateInputField();
            return;
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow) && Phone_No_Text.isFocused)
        {

            medName_text.ActivateInputField();
            return;
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow) && Discount_Text.isFocused)
        {

            Patient_Name_Text.ActivateInputField();
            return;
        }



    }

    public void patientNameValues()
    {
        // The name is normalised to first letter upper and the rest lower, so "aNNA" becomes
        // "Anna". Patient search compares prefixes whatever the case.
        if (Patient_Name_Text.text.Length >= 1)
        {
            // For a one-letter name Substring(1) is empty, so "a" becomes "A".
            Patient_Name_Text.text = Patient_Name_Text.text.Substring(0, 1).ToUpper() + Patient_Name_Text.text.Substring(1).ToLower();
        }
    }
    /// <summary>
    /// Filters the supplier-grouped data by the text in medName_text and passes the matching labels
    /// to medlistCreate. Here SupplierArrayNumber and MedArrayNumber get the supplier and item
    /// positions i and j. An entry is listed only if at least one unit is left and its expiry lies
    /// in the future.
    /// </summary>
    public void medicinenameValue()
    {
        int t1_Supplier = 0;
        int t1_MedInt = 0;
        MedAddObj1.Clear();
        SupplierArrayNumber.Clear();
        MedArrayNumber.Clear();
        if (_SupplierData.Count == 0)
        {
            tutAddProduct.SetActive(true);
        }
        else
        {
            tutAddProduct.SetActive(false);
        }
        for (int i = 0; i < _SupplierData.Count; i++)
        {
            for (int j = 0; j < _SupplierData[i].item_detail.Count; j++)
            {
                Debug.Log("MedName" + (_SupplierData[i].item_detail[j].Medicene_Name).ToString());
                Debug.Log("Search " + _SupplierData[i].item_detail[j].Medicene_Name.IndexOf(medName_text.text).ToString());
                // Case-insensitive substring match, so "para" matches any name containing "Para"
                // anywhere. Entries that match by brand name take this branch; the generic-name
                // branch is tried only when this one fails.
                if (_SupplierData[i].item_detail[j].Medicene_Name.ToLower().IndexOf(medName_text.text.ToLower()) >= 0)
                {

                    int QtyNum = 0;
                    if (_SupplierData[i].item_detail[j].Quantity != "")
                    {
                        // Quantity is stored as text. Empty counts as 0, and Int32.Parse throws on
                        // anything that is not a whole number.
                        QtyNum = Int32.Parse(_SupplierData[i].item_detail[j].Quantity);
                    }
                    int remaining = QtyNum - _SupplierData[i].item_detail[j].Sold_Tablet;
                    if (remaining >= 1)
                    {
                        DateTime parsedDate = DateTime.Parse(_SupplierData[i].item_detail[j].exDate);
                        // Days left to expiry, rounded to two places. A batch expiring at midnight
                        // of the current day gives a negative value and is skipped; one expiring a
                        // day and a half ahead gives 1.5 and is shown.
                        var diffRes = Math.Round((parsedDate.Subtract(DateTime.Now)).TotalDays, 2);

                        if (diffRes > 0)
                        {
                            MedAddObj1.Add((_SupplierData[i].item_detail[j].Medicene_Name).ToString() + "   (" + (_SupplierData[i].item_detail[j].GenericName).ToString() + ")  " + remaining);
                            SupplierArrayNumber.Add(i);
                            MedArrayNumber.Add(j);
                            t1_Supplier = i;
                            t1_MedInt = j;
                        }
                    }
                }
                else if (_SupplierData[i].item_detail[j].GenericName.ToLower().IndexOf(medName_text.text.ToLower()) >= 0)
                {
                    if (t1_Supplier != i || t1_MedInt != j)
                    {
                        int QtyNum = 0;
                        if (_SupplierData[i].item_detail[j].Quantity != "")
                        {
                            QtyNum = Int32.Parse((_SupplierData[i].item_detail[j].Quantity).ToString());
                        }
                        int remaining = QtyNum - _SupplierData[i].item_detail[j].Sold_Tablet;
                        if (remaining >= 1)
                        {
                            DateTime parsedDate = DateTime.Parse(_SupplierData[i].item_detail[j].exDate);
                            double preday = parsedDate.Subtract(DateTime.Now).TotalDays;
                            Debug.Log("preday" + preday.ToString());
                            var diffRes = Math.Round(preday, 2);

                            if (diffRes > 0)
                            {
                                MedAddObj1.Add((_SupplierData[i].item_detail[j].Medicene_Name).ToString() + "   (" + (_SupplierData[i].item_detail[j].GenericName).ToString() + ")  " + remaining);
                                SupplierArrayNumber.Add(i);
                                MedArrayNumber.Add(j);
                            }
                        }
                    }
                }

            }
        }
        medlistCreate(MedAddObj1);
    }

    /// <summary>
    /// Same filter as medicinenameValue but over the flat med_details list, and this one is used at
    /// Start. The expiry is not checked again because FetchMedicines only loaded batches with a
    /// future expiry. Each label reads "Name   (Generic)  remaining", so Quantity "100" with
    /// Sold_Tablet 40 shows 60.
    /// </summary>
    public void medicinenameValue1()
    {
        int t1_Supplier = 0;
        int t1_MedInt = 0;
        MedAddObj1.Clear();
        SupplierArrayNumber.Clear();
        MedArrayNumber.Clear();
        if (med_details.Count == 0)
        {
            tutAddProduct.SetActive(true);
        }
        else
        {
            tutAddProduct.SetActive(false);
        }

        for (int i = 0; i < med_details.Count; i++)
        {
            // Brand name first, case-insensitive; a row that matches here is not tested against
            // its generic name.
            if (med_details[i].Medicene_Name.ToLower().IndexOf(medName_text.text.ToLower()) >= 0)
            {

                int QtyNum = 0;
                if (med_details[i].Quantity != "")
                {
                    QtyNum = Int32.Parse(med_details[i].Quantity);
                }
                int remaining = QtyNum - med_details[i].Sold_Tablet;
                // FetchMedicines drops only rows where remaining is exactly zero, so rows sold
                // past their quantity are dropped here.
                if (remaining >= 1)
                {
                    MedAddObj1.Add((med_details[i].Medicene_Name).ToString() + "   (" + (med_details[i].GenericName).ToString() + ")  " + remaining);
                    // Stored and later passed to Editclick as supplierIndex, which only keeps it
                    // in PlayerPrefs for AddMed.
                    SupplierArrayNumber.Add(med_details[i].PatientId);
                    MedArrayNumber.Add(i);
                    t1_Supplier = med_details[i].PatientId;
                    t1_MedInt = i;
                }
            }
            else if (med_details[i].GenericName.ToLower().IndexOf(medName_text.text.ToLower()) >= 0)
            {
                if (t1_Supplier != med_details[i].PatientId || t1_MedInt != i)
                {
                    int QtyNum = 0;
                    if (med_details[i].Quantity != "")
                    {
                        QtyNum = Int32.Parse((med_details[i].Quantity).ToString());
                    }
                    int remaining = QtyNum - med_details[i].Sold_Tablet;
                    if (remaining >= 1)
                    {
                        MedAddObj1.Add((med_details[i].Medicene_Name).ToString() + "   (" + (med_details[i].GenericName).ToString() + ")  " + remaining);
                        SupplierArrayNumber.Add(med_details[i].PatientId);
                        MedArrayNumber.Add(i);
                    }
                }
            }

        }
        medlistCreate(MedAddObj1);
    }

    /// <summary>
    /// Rows are built once, from the patients loaded at Start. Later calls only filter them. A row
    /// stays visible if the search text is a prefix of the name, the patient number or the phone
    /// number, whatever the case.
    /// </summary>
    public void searchPatientnames()
    {
        if (PatientSearch_Text.text.Length >= 1)
        {
            // Normalised the same way as patient names; the comparison below lowercases both sides
            // anyway, so this only changes what the field shows.
            PatientSearch_Text.text = PatientSearch_Text.text.Substring(0, 1).ToUpper() + PatientSearch_Text.text.Substring(1).ToLower();

        }
        // Patients saved during this screen do not appear here, because save_but reloads the scene
        // after every successful save.
        if (PatientSearchAddObj.Count == 0)
        {
            for (int i = 0; i < Patients_Details1.Count; i++)
            {
                PatientSearchItemDefault = Instantiate(PatientSearchItem, PatientSearchContent.transform, false);
                PatientSearchItemDefault.transform.localScale = new Vector3(1f, 1f, 1f);
                // Row layout the search relies on: child 1 name, 2 patient number, 3 phone, 10
                // address, and child 8 the select button. Only children 1 to 3 are searched.
                PatientSearchItemDefault.transform.GetChild(1).GetComponentInChildren<TMP_Text>().text = Patients_Details1[i].Name;
                PatientSearchItemDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().text = Patients_Details1[i].PatientNo;
                PatientSearchItemDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().text = Patients_Details1[i].PhoneNo;
                PatientSearchItemDefault.transform.GetChild(10).GetComponentInChildren<TMP_Text>().text = Patients_Details1[i].Address;

                int patientIndex = i;
                // patientIndex is copied per iteration so each listener keeps its own index, rather
                // than sharing the loop variable.
                PatientSearchItemDefault.transform.GetChild(8).GetComponent<Button>().onClick.AddListener(() => EditclickPatient(patientIndex));
                PatientSearchAddObj.Add(PatientSearchItemDefault);


            }
        }
        // With an empty search Substring(0, 0) gives "", which equals the search text, so every
        // row is shown.
        for (int k = 0; k < PatientSearchAddObj.Count; k++)
        {
            Debug.Log("Testda" + PatientSearch_Text.text.Length.ToString());
            string YesNO = "";
            if (PatientSearchAddObj[k].transform.GetChild(1).GetComponentInChildren<TMP_Text>().text != null)
            {
                Debug.Log("Testda" + PatientSearchAddObj[k].transform.GetChild(1).GetComponentInChildren<TMP_Text>().text.Length.ToString());

                // A field shorter than the search text cannot match: searching "Ra" hides a row
                // whose name is "R" unless its number or phone matches.
                if (PatientSearchAddObj[k].transform.GetChild(1).GetComponentInChildren<TMP_Text>().text.Length >= PatientSearch_Text.text.Length)
                {
                    string OutText = PatientSearchAddObj[k].transform.GetChild(1).GetComponentInChildren<TMP_Text>().text.Substring(0, PatientSearch_Text.text.Length);
                    if (PatientSearch_Text.text.ToLower() == OutText.ToLower())
                    {
                        PatientSearchAddObj[k].SetActive(true);
                        YesNO = "yes";
                    }
                    else
                    {
                        PatientSearchAddObj[k].SetActive(false);
                    }
                }
                else
                {
                    PatientSearchAddObj[k].SetActive(false);
                }
                // The patient number is tested only when the name did not match, so a match found
                // earlier is never hidden again by a later field.
                if (YesNO != "yes")
                {
                    if (PatientSearchAddObj[k].transform.GetChild(2).GetComponentInChildren<TMP_Text>().text.Length >= PatientSearch_Text.text.Length)
                    {
                        string OutText = PatientSearchAddObj[k].transform.GetChild(2).GetComponentInChildren<TMP_Text>().text.Substring(0, PatientSearch_Text.text.Length);
                        if (PatientSearch_Text.text.ToLower() == OutText.ToLower())
                        {
                            PatientSearchAddObj[k].SetActive(true);
                            YesNO = "yes";
                        }
                        else
                        {
                            PatientSearchAddObj[k].SetActive(false);
                        }
                    }
                    else
                    {
                        PatientSearchAddObj[k].SetActive(false);
                    }
                }
                if (YesNO != "yes")
                {
                    if (PatientSearchAddObj[k].transform.GetChild(3).GetComponentInChildren<TMP_Text>().text.Length >= PatientSearch_Text.text.Length)
                    {
                        string OutText = PatientSearchAddObj[k].transform.GetChild(3).GetComponentInChildren<TMP_Text>().text.Substring(0, PatientSearch_Text.text.Length);
                        if (PatientSearch_Text.text.ToLower() == OutText.ToLower())
                        {
                            PatientSearchAddObj[k].SetActive(true);
                            YesNO = "yes";
                        }
                        else
                        {
                            PatientSearchAddObj[k].SetActive(false);
                        }
                    }
                    else
                    {
                        PatientSearchAddObj[k].SetActive(false);
                    }
                }
            }

        }

    }
    public void edit_PatientView_Open()
    {
        PatienteditView.SetActive(true);
    }
    public void edit_PatientView_Close()
    {
        PatienteditView.SetActive(false);
    }

    /// <summary>
    /// Fills the bill's patient fields and the edit form from Patients_Details1[y], where y is the
    /// row index. It records the PatientId for saving and for editing. It does not change the
    /// NewOldPAtient preference; the bill is saved under this patient only while that preference is
    /// "Old", which oldnewPatientDecide sets when it opens the search view.
    /// </summary>
    public void EditclickPatient(int y)
    {
        Patient_Name_Text.text = Patients_Details1[y].Name;
        Patient_No_Text.text = Patients_Details1[y].PatientNo;
        Phone_No_Text.text = Patients_Details1[y].PhoneNo;
        PatientAddress_text.text = Patients_Details1[y].Address;
        Age_text.text = Patients_Details1[y].Age;

        indexOldPateint = Patients_Details1[y].PatientId;
        PatientSearchView.SetActive(false);

        edit_PatientName.text = Patients_Details1[y].Name;
        edit_Age.text = Patients_Details1[y].Age;
        edit_PhoneNum.text = Patients_Details1[y].PhoneNo;
        edit_PatientAddress.text = Patients_Details1[y].Address;
        edit_PatientNo.text = Patients_Details1[y].PatientNo;
        usedForPatientID = Patients_Details1[y].PatientId;
        patienteditBut.SetActive(true);
    }
    /// <summary>
    /// Switches between new and existing patient. The preference value decides how save_but stores
    /// the bill, and the search view is open only in the existing-patient mode.
    /// </summary>
    public void oldnewPatientDecide()
    {
        if (PlayerPrefs.GetString("NewOldPAtient") == "Old")
        {
            NewOldPAtient_Text.text = "Old Patient";
            PlayerPrefs.SetString("NewOldPAtient", "New");
            PatientSearchView.SetActive(false);
        }
        else
        {
            NewOldPAtient_Text.text = "New Patient";
            PlayerPrefs.SetString("NewOldPAtient", "Old");
            PatientSearchView.SetActive(true);
        }
    }
    private void DropdownItemSelected(TMP_Dropdown drop)
    {
        int index = drop.value;
    }

    /// <summary>
    /// Rebuilds the medicine list from the labels in c. Entry i of c must line up with
    /// SupplierArrayNumber[i] and MedArrayNumber[i]; both callers pass MedAddObj1, which is filled
    /// in that order. An empty list shows the add-product hint.
    /// </summary>
    public void medlistCreate(List<string> c)
    {

        for (int i = MedAddObj.Count - 1; i >= 0; i--)
        {
            Destroy(MedAddObj[i]);

        }

        if (c.Count == 0)
        {
            tutAddProduct.SetActive(true);
        }
        else
        {
            tutAddProduct.SetActive(false);
        }
        for (int i = 0; i < c.Count; i++)
        {


            medItemsDefault = Instantiate(medItem, meditemContent.transform, false);
            medItemsDefault.transform.localScale = new Vector3(1f, 1f, 1f);

            medItemsDefault.transform.GetChild(0).GetChild(0).GetComponentInChildren<TMP_Text>().text = c[i];
            // Copied into locals so each button's listener keeps its own pair of indexes.
            int supplierIndex = SupplierArrayNumber[i];
            int medIndex = MedArrayNumber[i];
            Debug.Log("  " + SupplierArrayNumber[i].ToString() + "  " + MedArrayNumber[i].ToString());
            medItemsDefault.transform.GetChild(0).GetChild(1).GetComponent<Button>().onClick.AddListener(() => Editclick(supplierIndex, medIndex));
            MedAddObj.Add(medItemsDefault);


        }
    }

    /// <summary>
    /// Picks a medicine for the next line. The choice is kept in PlayerPrefs under SupplierInt and
    /// ItemDetailInt, and AddMed reads it from there. medIndex is an index into med_details, not a
    /// database id.
    /// </summary>
    public void Editclick(int supplierIndex, int medIndex)
    {
        Debug.Log("Everbody  " + supplierIndex.ToString() + " " + medIndex.ToString());
        Debug.Log("Everbody  " + med_details[medIndex].Medicene_Name);


        StaticMedNameText.text = med_details[medIndex].Medicene_Name;
        PlayerPrefs.SetInt("SupplierInt", supplierIndex);
        PlayerPrefs.SetInt("ItemDetailInt", medIndex);

    }
    /// <summary>
    /// Adds the picked medicine as a bill line. It appends one entry to each of the four *_Add
    /// lists, rebuilds the bill with AddBill, then clears the quantity and medicine label for the
    /// next entry. With a missing pick or quantity it only moves focus.
    /// </summary>
    public void AddMed()
    {
        LoadingView.SetActive(true);
        int QuantitySN;
        if (Quantity_text.text == "" || StaticMedNameText.text == "" || StaticMedNameText.text == "Select Medicine")
        {
            if (StaticMedNameText.text == "Select Medicine")
            {
                medName_text.ActivateInputField();
            }
            else if (Quantity_text.text == "")
            {
                Quantity_text.ActivateInputField();
            }
        }

        else
        {
            saveBut.SetActive(true);
            SupplierArrayNumber_Add.Add(PlayerPrefs.GetInt("SupplierInt"));
            MedArrayNumber_Add.Add(PlayerPrefs.GetInt("ItemDetailInt"));
            // Non-numeric text leaves QuantitySN at 0, so such a line is still added with amount
            // 0.
            int.TryParse(Quantity_text.text, out QuantitySN);
            QuantityArrayNumber_Add.Add(QuantitySN);
            // A cleared discount counts as 0, as in AddBill.
            if (Discount_Text.text == "")
            {
                Discount_Text.text = "0";
            }
            // Both modes record the percent typed now. Only IndividualStock uses this stored value
            // in AddBill; the shared mode applies whatever Discount_Text holds at each rebuild.
            if (PlayerPrefs.GetString("DiscountType") != "NonIndividualStock")
            {
                // float.Parse throws on text such as "5%", which would end AddMed before AddBill
                // runs.
                DiscountArrayNumber_Add.Add(float.Parse(Discount_Text.text));
            }
            else
            {
                DiscountArrayNumber_Add.Add(float.Parse(Discount_Text.text));
                DiscountAmountArrayNumber_Add.Add(0);
            }
            AddBill();
            Quantity_text.text = "";
            StaticMedNameText.text = "Select Medicine";
            medName_text.ActivateInputField();

        }
        LoadingView.SetActive(false);

    }
    public void selectmedicingBut()
    {
        medName_text.ActivateInputField();
    }
    /// <summary>
    /// Rebuilds every bill row and the totals from the *_Add lists. Each line's amount is the
    /// per-tablet selling price times quantity, unless a manual override exists for that row. The
    /// discount is then applied and the tax contained in the result is summed. For example, price
    /// "2.5" × 10 = 25; with 10% per-line discount it becomes 22.5 (discount 2.5). At 12% tax the
    /// tax is 22.5 − 22.5/1.12 ≈ 2.41.
    /// </summary>
    public void AddBill()
    {
        if (Discount_Text.text == "")
        {
            Discount_Text.text = "0";
        }
        TotalAmountArrayNumber_Add.Clear();
        BillEditedArray.Clear();
        DiscountAmountArrayNumber_Add.Clear();
        // Iterates over a copy so rows can be removed from BillAddObj inside the loop.
        foreach (var billEntry in BillAddObj.ToArray())
        {
            Destroy(billEntry);
            BillAddObj.Remove(billEntry);
            Destroy(AddbillsDefault.gameObject);
        }
        Debug.Log("Cache issue :" + BillAddObj.Count.ToString() + " ProductNumber :" + SupplierArrayNumber_Add.Count.ToString());

        total_ratef = 0.0f;
        TotaltaxBill = 0.0f;
        for (int i = 0; i < SupplierArrayNumber_Add.Count; i++)
        {
            // Reset for every row, so only the rows whose amount was edited are stored as "YES" in
            // BillEditedArray.
            BillEdited = "NO";
            AddbillsDefault = Instantiate(AddbillItem, AddbillContent.transform, false);
            AddbillsDefault.transform.localScale = new Vector3(1f, 1f, 1f);
            // Row layout: child 0 serial number, 1 name, 2 expiry, 3 quantity, 4 MRP, 5 amount, 6
            // delete button, 7 edit button, 8 edit panel with input and confirm button.
            AddbillsDefault.transform.GetChild(0).GetChild(0).GetComponentInChildren<TMP_Text>().text = (i + 1).ToString();
            AddbillsDefault.transform.GetChild(1).GetChild(0).GetComponentInChildren<TMP_Text>().text = med_details[MedArrayNumber_Add[i]].Medicene_Name;
            AddbillsDefault.transform.GetChild(2).GetChild(0).GetComponentInChildren<TMP_Text>().text = med_details[MedArrayNumber_Add[i]].exDate;
            AddbillsDefault.transform.GetChild(3).GetChild(0).GetComponentInChildren<TMP_Text>().text = QuantityArrayNumber_Add[i].ToString();
            AddbillsDefault.transform.GetChild(4).GetChild(0).GetComponentInChildren<TMP_Text>().text = med_details[MedArrayNumber_Add[i]].Mrp;
            int row = i;
            float dd = 0;
            // A null or empty selling price counts as 0, so the line amount is 0; other text must
            // parse as a float or this throws.
            if (med_details[MedArrayNumber_Add[i]].perTabSPrice != null)
            {
                if (med_details[MedArrayNumber_Add[i]].perTabSPrice == "")
                {
                    dd = 0;
                }
                else
                {
                    dd = float.Parse(med_details[MedArrayNumber_Add[i]].perTabSPrice);
                }
            }


            float total_rate = dd * QuantityArrayNumber_Add[i];
            // An override replaces the computed amount before the discount, so typing 30 for a
            // line under a 10% discount gives 27.
            if (EditedValuesIndex.Count != 0)
            {
                for (int j = 0; j < EditedValuesIndex.Count; j++)
                {
                    if (i == EditedValuesIndex[j])
                    {
                        // An empty override becomes "0" and is written back into EditedValues, so
                        // the line stays at 0 on later rebuilds.
                        if (EditedValues[j] == "")
                        {
                            Debug.Log("UNDA " + EditedValues[j] + " " + j.ToString());
                            EditedValues[j] = "0";
                        }
                        total_rate = float.Parse(EditedValues[j]);
                        Debug.Log("Edited :" + total_rate.ToString());
                        BillEdited = "YES";

                    }
                }
            }
            // Stored before the discount; save_but saves this as the line amount and recomputes
            // the discounted value for tax.
            TotalAmountArrayNumber_Add.Add(total_rate);
            BillEditedArray.Add(BillEdited);
            AddbillsDefault.transform.GetChild(5).GetChild(0).GetComponentInChildren<TMP_Text>().text = total_rate.ToString();
            AddbillsDefault.transform.GetChild(6).GetComponent<Button>().onClick.AddListener(() => DeleteclickPatient(row));
            AddbillsDefault.transform.GetChild(7).GetComponent<Button>().onClick.AddListener(() => Editclickbill(row));
            // The closure captures the field AddbillsDefault, not the row being built. By the time
            // the button is clicked, that field holds the last row created, so the row is
            // identified by row. Confirmclickbill reads the input text again from BillAddObj[row].
            AddbillsDefault.transform.GetChild(8).GetChild(1).GetComponent<Button>().onClick.AddListener(() => Confirmclickbill(AddbillsDefault.transform.GetChild(8).gameObject, AddbillsDefault.transform.GetChild(8).GetComponentInChildren<TMP_InputField>().text, SupplierArrayNumber_Add.Count, AddbillsDefault.transform.GetChild(5).GetChild(0).GetComponentInChildren<TMP_Text>().text, row));


            // IndividualStock uses the line's own stored percent. NonIndividualStock and a missing
            // setting both apply the current Discount_Text percent to each line.
            if (PlayerPrefs.GetString("DiscountType") == "IndividualStock")
            {
                float total_rate1 = total_rate;
                total_rate = discountIndividualcalcReturn(total_rate, DiscountArrayNumber_Add[i]);
                DiscountAmountArrayNumber_Add.Add(total_rate1 - total_rate);
            }
            else if (PlayerPrefs.GetString("DiscountType") == "NonIndividualStock")
            {
                float total_rate1 = total_rate;
                total_rate = discountcalcReturn(TotalAmountArrayNumber_Add[i]);
                DiscountAmountArrayNumber_Add.Add(total_rate1 - total_rate);
            }
            else
            {
                float total_rate1 = total_rate;
                total_rate = discountcalcReturn(TotalAmountArrayNumber_Add[i]);
                DiscountAmountArrayNumber_Add.Add(total_rate1 - total_rate);
            }

            total_ratef = total_rate + total_ratef;
            BillAddObj.Add(AddbillsDefault);
            float TaxPercent = med_details[MedArrayNumber_Add[i]].TaxPercent;
            // Prices are treated as tax-inclusive, so the tax is the part above the pre-tax price:
            // 112 at 12% holds 12 of tax.
            float Taxamount = total_rate - total_rate / (1 + TaxPercent / 100);
            TotaltaxBill = Taxamount + TotaltaxBill;

        }
        // Only the tax display is rounded to two places; Total_rate shows the float sum as it
        // stands.
        TotalTaxText.text = (Math.Round(TotaltaxBill, 2)).ToString();
        // Overwrites any total shown by an earlier discountcalc call.
        Total_rate.text = total_ratef.ToString();

    }
    public void DeleteclickPatient(int d)
    {
        SupplierArrayNumber_Add.RemoveAt(d);
        MedArrayNumber_Add.RemoveAt(d);
        QuantityArrayNumber_Add.RemoveAt(d);
        DiscountArrayNumber_Add.RemoveAt(d);

        for (int i = EditedValuesIndex.Count - 1; i >= 0; i--)
        {
            if (d == EditedValuesIndex[i])
            {

                EditedValuesIndex.RemoveAt(i);
                EditedValues.RemoveAt(i);
            }
            else if (EditedValuesIndex[i] > d)
            {
                EditedValuesIndex[i] = EditedValuesIndex[i] - 1;
                Debug.Log("Index :" + EditedValuesIndex[i].ToString());
                Debug.Log("Index1 :" + EditedValues[i]);
            }

        }
        AddBill();
    }
    /// <summary>
    /// Shows the row's edit panel; AddBill builds it hidden and its rebuild replaces the row.
    /// </summary>
    public void Editclickbill(int d)
    {
        BillAddObj[d].transform.GetChild(8).gameObject.SetActive(true);
    }
    /// <summary>
    /// Records a manual amount for line row. The value is read again from that row's input field
    /// rather than from the arguments, because the listener's captured values can point at another
    /// row. The new text is shown at once and then applied by the AddBill rebuild.
    /// </summary>
    public void Confirmclickbill(GameObject d, string t, int billIndex, string rate, int row)
    {
        rate = BillAddObj[row].transform.GetChild(8).GetComponentInChildren<TMP_InputField>().text;
        Debug.Log("billIndex: " + row.ToString() + "  " + BillAddObj.Count.ToString());
        BillAddObj[row].transform.GetChild(5).GetChild(0).GetComponentInChildren<TMP_Text>().text = rate;
        EditedValues.Add(rate);
        EditedValuesIndex.Add(row);
        AddBill();
    }
    /// <summary>
    /// Exact match with the current culture, so "yyyy-MM-dd" needs two-digit month and day: a month
    /// written with one digit fails.
    /// </summary>
    private bool IsDateFormatValid(string date, string format)
    {
        DateTime dateValue;
        return DateTime.TryParseExact(date, format, null, System.Globalization.DateTimeStyles.None, out dateValue);
    }
    /// <summary>
    /// Saves the bill. It checks the date format and the required fields, then updates stock per
    /// line and builds the line records. Next it prints when printing is on and writes the bill to
    /// patients.db under a new or existing patient. Finally it increments BillNo and reloads scene
    /// 1.
    /// </summary>
    public void save_but()
    {
        string dateText = Bill_Date_Text.text;
        string expectedFormat = "yyyy-MM-dd";
        if (IsDateFormatValid(dateText, expectedFormat))
        {
            Debug.Log($"The string '{dateText}' matches the format '{expectedFormat}'.");
            if (Discount_Text.text == "")
            {
                Discount_Text.text = "0";
            }

            // With patient fields hidden every bill goes to a patient named "Default". On the
            // first such save (DefaultUser 0) that patient is created under the current new/old
            // setting. Later saves find the "Default" patients loaded at Start and save as "Old"
            // under the last one found.
            if (PlayerPrefs.GetInt("PaitentOff") == 1)
            {
                Patient_Name_Text.text = "Default";
                Patient_No_Text.text = "Default";
                Phone_No_Text.text = "Default";
                PatientAddress_text.text = "Default";
                if (PlayerPrefs.GetInt("DefaultUser") == 0)
                {
                    PlayerPrefs.SetInt("DefaultUser", 1);
                }
                else
                {
                    for (int i = 0; i < Patients_Details1.Count; i++)
                    {
                        if (Patients_Details1[i].Name == "Default")
                        {
                            indexOldPateint = Patients_Details1[i].PatientId;
                            PlayerPrefs.SetInt("DefaultUserIndex", i);
                            PlayerPrefs.SetString("NewOldPAtient", "Old");
                        }
                    }
                }
            }
            // Age and address are optional; the other four patient and bill fields must not be
            // empty.
            if (Patient_Name_Text.text != "" && Bill_Date_Text.text != "" && Bill_No_Text.text != "" && Patient_No_Text.text != "" && Phone_No_Text.text != "")
            {

                saveBut.SetActive(false);
                savelog.SetActive(true);
                float totalDiscountAmount = 0;
                List<int> soldLines = new List<int>();
                for (int i = 0; i < SupplierArrayNumber_Add.Count; i++)
                {
                    int itemCount = 0;
                    // Non-numeric stored quantity leaves itemCount at 0, so that line fails the
                    // stock check below.
                    int.TryParse(med_details[MedArrayNumber_Add[i]].Quantity, out itemCount);

                    // A line is saved and its stock decremented only when the batch's remaining
                    // quantity (stored quantity less the tablets already sold) is at least the
                    // quantity billed. Otherwise it is left out of the saved bill, but its amount
                    // stays in Total_rate.
                    if (itemCount - med_details[MedArrayNumber_Add[i]].Sold_Tablet >= QuantityArrayNumber_Add[i])
                    {
                        Debug.Log("hhhh");
                        // Stock is written to supplier.db now, before printing or saving the bill;
                        // the print path undoes it on failure.
                        med_details[MedArrayNumber_Add[i]].Sold_Tablet = QuantityArrayNumber_Add[i] + med_details[MedArrayNumber_Add[i]].Sold_Tablet;
                        MarkMedicineAsSoldOut(med_details[MedArrayNumber_Add[i]].id, med_details[MedArrayNumber_Add[i]].Sold_Tablet);
                        soldLines.Add(i);
                        // The tax stored per line is recomputed here with the discount AddBill
                        // used for the row: its own percent with per-row discounts, else the
                        // shared Discount_Text percent.
                        float total_rate = PlayerPrefs.GetString("DiscountType") == "IndividualStock" ? discountIndividualcalcReturn(TotalAmountArrayNumber_Add[i], DiscountArrayNumber_Add[i]) : discountcalcReturn(TotalAmountArrayNumber_Add[i]);

                        float TaxPercent = med_details[MedArrayNumber_Add[i]].TaxPercent;
                        float Taxamount = total_rate - total_rate / (1 + TaxPercent / 100);

                        // Only saved lines add their discount to the bill's total discount amount.
                        totalDiscountAmount = totalDiscountAmount + DiscountAmountArrayNumber_Add[i];

                        Supplier_details = GetSupplierDetails(med_details[MedArrayNumber_Add[i]].PatientId);
                        // Each saved line carries the amount before discount, the edited flag, the
                        // tax figures computed just above, and the line's discount percent and
                        // amount.
                        _Temp_Med_Data.Add(new PatientMedDetails(med_details[MedArrayNumber_Add[i]].Medicene_Name, med_details[MedArrayNumber_Add[i]].BatchNo, med_details[MedArrayNumber_Add[i]].HsnNo, QuantityArrayNumber_Add[i], TotalAmountArrayNumber_Add[i], med_details[MedArrayNumber_Add[i]].GenericName, med_details[MedArrayNumber_Add[i]].ManufactureName, med_details[MedArrayNumber_Add[i]].Mrp, med_details[MedArrayNumber_Add[i]].exDate, Supplier_details[0].supplier_Name, Supplier_details[0].Supplier_recei_date, med_details[MedArrayNumber_Add[i]].perTabSPrice, med_details[MedArrayNumber_Add[i]].perTabCost, BillEditedArray[i], TaxPercent, Taxamount, DiscountArrayNumber_Add[i], DiscountAmountArrayNumber_Add[i]));
                        Debug.Log(_Temp_Med_Data[0].P_SupplierName);
                    }

                }


                string year, month, day, addedDate;
                day = DateTime.UtcNow.ToLocalTime().ToString("dd");
                month = DateTime.UtcNow.ToLocalTime().ToString("MM");
                year = DateTime.UtcNow.ToLocalTime().ToString("yyyy");
                // AddedDate has no separators (yyyyMMdd), unlike the bill date.
                addedDate = year + month + day;

                if (PlayerPrefs.GetInt("PrintOn") == 1)
                {

                    // On the print path, any exception from printing or saving is logged and keeps
                    // the screen open with Save enabled. The stock counts written above are given
                    // back and the bill's lines dropped, so a retry sells each line once.
                    try
                    {
                        // Model "2" prints with doctor and patient details, "" or "1" uses
                        // GenerateFile, and any other value prints nothing but still saves the
                        // bill.
                        if (PlayerPrefs.GetString("PrintModel") == "2")
                        {
                            PrintingManager.mInstance.GenerateBill(_Temp_Med_Data, Total_rate.text, TotaltaxBill, doctorName.text, Patient_Name_Text.text, PatientAddress_text.text, Phone_No_Text.text, Patient_No_Text.text);
                        }
                        else if (PlayerPrefs.GetString("PrintModel") == "" || PlayerPrefs.GetString("PrintModel") == "1")
                        {

                            PrintingManager.mInstance.GenerateFile(_Temp_Med_Data, Total_rate.text, TotaltaxBill);
                        }

                        if (PlayerPrefs.GetString("NewOldPAtient") == "Old")
                        {
                            List<bill_Details> BillDataold = new List<bill_Details>();
                            // float.Parse throws on a non-numeric total or discount, which lands
                            // in the catch below and undoes the stock changes.
                            BillDataold.Add(new bill_Details(Bill_No_Text.text, Bill_Date_Text.text, float.Parse(Total_rate.text), float.Parse(Discount_Text.text), totalDiscountAmount, PlayerPrefs.GetString("DiscountType"), Payment_Type_Text.text, TotaltaxBill, doctorName.text, Clinic_Name.text, _Temp_Med_Data));
                            ImportPatientDataIntoDatabase2(BillDataold, indexOldPateint);
                        }
                        else
                        {
                            _BillData.Add(new bill_Details(Bill_No_Text.text, Bill_Date_Text.text, float.Parse(Total_rate.text), float.Parse(Discount_Text.text), totalDiscountAmount, PlayerPrefs.GetString("DiscountType"), Payment_Type_Text.text, TotaltaxBill, doctorName.text, Clinic_Name.text, _Temp_Med_Data));
                            _PatientData.Add(new PatientsData(Patient_Name_Text.text, Patient_No_Text.text, addedDate, Phone_No_Text.text, PatientAddress_text.text, Age_text.text, _BillData));
                            ImportPatientDataIntoDatabase1(_PatientData);
                        }
                        // The counter moves only after the bill is stored, so a failed save reuses
                        // the same number.
                        PlayerPrefs.SetInt("BillNo", PlayerPrefs.GetInt("BillNo") + 1);
                        saveBut.SetActive(true);
                        SceneManager.LoadScene(1);

                    }
                    catch (Exception e)
                    {
                        Debug.LogError("Bill not saved: " + e);
                        // Gives back the quantities added above and writes the restored counts to
                        // supplier.db. soldLines lists only the lines that were actually
                        // decremented.
                        foreach (int i in soldLines)
                        {
                            med_details[MedArrayNumber_Add[i]].Sold_Tablet = med_details[MedArrayNumber_Add[i]].Sold_Tablet - QuantityArrayNumber_Add[i];
                            MarkMedicineAsSoldOut(med_details[MedArrayNumber_Add[i]].id, med_details[MedArrayNumber_Add[i]].Sold_Tablet);
                        }
                        _Temp_Med_Data.Clear();
                        _BillData.Clear();
                        _PatientData.Clear();
                        saveBut.SetActive(true);
                    }
                }
                else
                {
                    // Same records as the print path, but the totals use TryParse, so text that is
                    // not a number is saved as 0.
                    if (PlayerPrefs.GetString("NewOldPAtient") == "Old")
                    {
                        List<bill_Details> BillDataold = new List<bill_Details>();
                        float total_rate = 0;
                        float.TryParse(Total_rate.text, out total_rate);
                        float new_discount = 0;
                        float.TryParse(Discount_Text.text, out new_discount);
                        BillDataold.Add(new bill_Details(Bill_No_Text.text, Bill_Date_Text.text, total_rate, new_discount, totalDiscountAmount, PlayerPrefs.GetString("DiscountType"), Payment_Type_Text.text, TotaltaxBill, doctorName.text, Clinic_Name.text, _Temp_Med_Data));
                        ImportPatientDataIntoDatabase2(BillDataold, indexOldPateint);
                    }
                    else
                    {
                        float total_rate = 0;
                        float.TryParse(Total_rate.text, out total_rate);
                        float new_discount = 0;
                        float.TryParse(Discount_Text.text, out new_discount);
                        _BillData.Add(new bill_Details(Bill_No_Text.text, Bill_Date_Text.text, total_rate, new_discount, totalDiscountAmount, PlayerPrefs.GetString("DiscountType"), Payment_Type_Text.text, TotaltaxBill, doctorName.text, Clinic_Name.text, _Temp_Med_Data));
                        _PatientData.Add(new PatientsData(Patient_Name_Text.text, Patient_No_Text.text, addedDate, Phone_No_Text.text, PatientAddress_text.text, Age_text.text, _BillData));
                        ImportPatientDataIntoDatabase1(_PatientData);
                    }
                    PlayerPrefs.SetInt("BillNo", PlayerPrefs.GetInt("BillNo") + 1);
                    saveBut.SetActive(true);
                    SceneManager.LoadScene(1);

                }


            }
            else
            {
                // Reports only the first missing field, in the order of the checks.
                alertView.SetActive(true);
                //patient name, date, BillNumber, Patient No, Phone number and medicine are compulsory.
                if (Patient_Name_Text.text == "")
                {
                    alertText.text = "Please Fill Patient Name";
                }
                else if (Bill_Date_Text.text == "")
                {
                    alertText.text = "Please Fill Bill Date";
                }
                else if (Bill_No_Text.text == "")
                {
                    alertText.text = "Please Fill Bill Number";
                }
                else if (Patient_No_Text.text == "")
                {
                    alertText.text = "Please Fill Patient Number";
                }
                else if (Phone_No_Text.text == "")
                {
                    alertText.text = "Please Fill Phone Number";
                }
            }
        }
        else
        {
            Debug.Log($"The string '{dateText}' does not match the format '{expectedFormat}'.");
            alertView.SetActive(true);
            alertText.text = "Please check the Bill Date Format";
        }
    }
    /// <summary>
    /// Saves the edit form to the chosen patient and copies it into the bill fields. Name and
    /// patient number are required. The age is stored as an integer, 0 when it does not parse,
    /// while Age_text keeps the typed text.
    /// </summary>
    public void Edit_Patient_Save()
    {
        if (edit_PatientName.text != "" && edit_PatientNo.text != "")
        {
            edit_PatientName.text = edit_PatientName.text.Substring(0, 1).ToUpper() + edit_PatientName.text.Substring(1).ToLower();
            Patient_Name_Text.text = edit_PatientName.text;
            Patient_No_Text.text = edit_PatientNo.text;
            Phone_No_Text.text = edit_PhoneNum.text;
            PatientAddress_text.text = edit_PatientAddress.text;
            Age_text.text = edit_Age.text;
            int Age_int = 0;
            int.TryParse(edit_Age.text, out Age_int);
            Save_Patient_Edit(usedForPatientID, edit_PatientName.text, edit_PatientNo.text, edit_PhoneNum.text, edit_PatientAddress.text, Age_int);
            PatienteditView.SetActive(false);
        }
    }
    /// <summary>
    /// Updates one Patients row by PatientId using bound parameters. Patients_Details1 and the
    /// search rows keep the values loaded at Start until the scene is loaded again.
    /// </summary>
    private void Save_Patient_Edit(int patient_id_edit, string Pat_Name, string Pat_patNo, string Pat_Phone, string Pa_PatAdress, int Pa_age)
    {
        // Open connection
        SQLiteConnection db = new SQLiteConnection(JsonToSqlite.Instance.databasePath("patients.db"), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);


        // Update the patient's details for the specified PatientId
        db.Execute("UPDATE Patients SET Name = ?, PatientNo = ?, PhoneNo = ?, Address = ?, Age = ? WHERE PatientId = ?", Pat_Name, Pat_patNo, Pat_Phone, Pa_PatAdress, Pa_age, patient_id_edit);

        Debug.Log(string.Format("Medicine with ID {0} marked as sold out.", patient_id_edit));
    }
    /// <summary>
    /// Writes an absolute Sold_Tablet value for one batch id, not an increment. Callers pass the
    /// new total, and the rollback in save_but passes the restored one.
    /// </summary>
    private void MarkMedicineAsSoldOut(int medicineId, int soldnum)
    {
        // Open connection
        SQLiteConnection db = new SQLiteConnection(JsonToSqlite.Instance.databasePath("supplier.db"), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);


        // Update the Sold_Tablet column for the specified medicine id
        db.Execute("UPDATE SupplierData_Medicines_Detail SET Sold_Tablet = ? WHERE id = ?", soldnum, medicineId);
        db.Close();

        Debug.Log(string.Format("Medicine with ID {0} marked as sold out.", medicineId));
    }

    /// <summary>
    /// Button index 0 selects model "1"; any other value selects model "2".
    /// </summary>
    public void PrintBillModel(int model)
    {
        if (model == 0)
        {
            PlayerPrefs.SetString("PrintModel", "1");
            printm1Tick.SetActive(true);
            printm2tick.SetActive(false);
        }
        else
        {
            PlayerPrefs.SetString("PrintModel", "2");
            printm1Tick.SetActive(false);
            printm2tick.SetActive(true);
        }
    }
    public void alertclose()
    {
        alertView.SetActive(false);
    }
    /// <summary>
    /// This works on the running total and writes the result straight to Total_rate. The percent
    /// may hold a fraction such as "12.5"; an empty field counts as 0.
    /// </summary>
    public void discountcalc()
    {
        // total_ratef 200 with "10" gives 200 / 100 × 10 = 20 off, so 180 is shown. Text that is
        // not a number leaves the percent at 0 and the total unchanged.
        float res = 0;
        res = total_ratef / 100;
        Math.Round(res, 2);
        float percentage = 0.0f;
        float.TryParse(Discount_Text.text, out percentage);
        res = res * percentage;
        Math.Round(res, 2);
        res = total_ratef - res;
        // A percent of exactly 100 forces the total to 0.
        if (percentage == 100)
        {
            res = 0;
        }
        Total_rate.text = res.ToString();
    }
    /// <summary>
    /// Applies the shared Discount_Text percent to one amount: 50 with "12.5" gives 50 − 0.5 × 12.5
    /// = 43.75. An empty field is set to "0" in the UI as a side effect.
    /// </summary>
    public float discountcalcReturn(float total_Amount)
    {
        float res = 0;
        res = total_Amount / 100;
        Math.Round(res, 2);
        if (Discount_Text.text == "")
        {
            Discount_Text.text = "0";
        }

        float percentage = 0.0f;
        float.TryParse(Discount_Text.text, out percentage);
        res = res * percentage;
        Math.Round(res, 2);
        res = total_Amount - res;

        int perseIN = 0;
        // The 100 check parses the text as a whole number, so "100" maps to 0 here; the
        // subtraction above already gives 0 for that case.
        int.TryParse(Discount_Text.text, out perseIN);
        if (perseIN == 100)
        {
            res = 0;
        }
        return res;
    }

    /// <summary>
    /// Same arithmetic as discountcalcReturn but with the line's own percent, so 25 at 10 gives
    /// 22.5. It does not touch the UI.
    /// </summary>
    public float discountIndividualcalcReturn(float rate, float discpercent)
    {
        float res = 0;
        res = rate / 100;
        Math.Round(res, 2);
        res = res * discpercent;
        Math.Round(res, 2);
        res = rate - res;
        if (discpercent == 100)
        {
            res = 0;
        }
        return res;
    }

    /// <summary>
    /// Flips printing between 0 and 1. save_but reads the value at save time, so the switch applies
    /// to the next save.
    /// </summary>
    public void PrintOnOrOff()
    {
        if (PlayerPrefs.GetInt("PrintOn") == 0)
        {
            printONOFF_img.SetActive(true);
            PlayerPrefs.SetInt("PrintOn", 1);
        }
        else
        {
            printONOFF_img.SetActive(false);
            PlayerPrefs.SetInt("PrintOn", 0);
        }
    }

    /// <summary>
    /// A missing setting takes the else branch and becomes "NonIndividualStock". The change affects
    /// the next AddBill rebuild, not the rows already shown.
    /// </summary>
    public void DiscountType()
    {
        if (PlayerPrefs.GetString("DiscountType") == "NonIndividualStock")
        {
            discountType_img.SetActive(true);
            PlayerPrefs.SetString("DiscountType", "IndividualStock");
        }
        else
        {
            discountType_img.SetActive(false);
            PlayerPrefs.SetString("DiscountType", "NonIndividualStock");
        }
    }

    /// <summary>
    /// Shows or hides all patient fields together; save_but checks the same key to decide on the
    /// "Default" patient.
    /// </summary>
    public void PaitentOff()
    {
        if (PlayerPrefs.GetInt("PaitentOff") == 0)
        {
            patientOff_img.SetActive(true);
            PlayerPrefs.SetInt("PaitentOff", 1);  //if =1 hide no pa noAddress name pno pho 

            Pa_Name.SetActive(false);
            Pa_PaNO.SetActive(false);
            Pa_Addr.SetActive(false);
            Pa_Pho.SetActive(false);
            Pa_age.SetActive(false);
            Pa_OldPabut.SetActive(false);
        }
        else
        {
            patientOff_img.SetActive(false);
            PlayerPrefs.SetInt("PaitentOff", 0);
            Pa_Name.SetActive(true);
            Pa_PaNO.SetActive(true);
            Pa_Addr.SetActive(true);
            Pa_Pho.SetActive(true);
            Pa_age.SetActive(true);
            Pa_OldPabut.SetActive(true);
        }
    }

    /// <summary>
    /// Changes only the tick and whether the tax text is shown; AddBill computes TotaltaxBill
    /// either way.
    /// </summary>
    public void GSTOnOrOff()
    {
        if (PlayerPrefs.GetInt("GSTInclude") == 0)
        {
            GSTtickImg.SetActive(false);
            PlayerPrefs.SetInt("GSTInclude", 1);
            TaxtextObj.SetActive(false);
        }
        else
        {
            GSTtickImg.SetActive(true);
            PlayerPrefs.SetInt("GSTInclude", 0);
            TaxtextObj.SetActive(true);
        }
    }

    /// <summary>
    /// A missing model is stored as "1" the first time the chooser opens, matching the default used
    /// in save_but.
    /// </summary>
    public void bill_Model_Open()
    {
        if (PlayerPrefs.GetString("PrintModel") == "" || PlayerPrefs.GetString("PrintModel") == "1")
        {
            printm1Tick.SetActive(true);
            printm2tick.SetActive(false);
            PlayerPrefs.SetString("PrintModel", "1");
        }
        else
        {
            printm1Tick.SetActive(false);
            printm2tick.SetActive(true);
            PlayerPrefs.SetString("PrintModel", "2");
        }

        Bill_ModelOBJ.SetActive(true);
    }
    public void bill_Model_Close()
    {
        Bill_ModelOBJ.SetActive(false);
    }

    /// <summary>
    /// Loads batches that have an expiry date later than today and a remaining count other than
    /// zero. DATE() returns NULL for text SQLite cannot read as a date, and such rows are left out.
    /// </summary>
    private List<SupplierData_Medicines_Detail> FetchMedicines()
    {
        // Open connection


        SQLiteConnection db = new SQLiteConnection(JsonToSqlite.Instance.databasePath("supplier.db"), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);


        // Execute query      
        List<SupplierData_Medicines_Detail> medicines = db.Query<SupplierData_Medicines_Detail>("SELECT * FROM SupplierData_Medicines_Detail WHERE exDate IS NOT NULL AND DATE(exDate) > DATE('now') AND (Quantity - Sold_Tablet) != 0");


        // Display medicines
        foreach (SupplierData_Medicines_Detail med in medicines)
        {
            Debug.Log("Medicine: " + med.Medicene_Name + ", Expiry: " + med.exDate + ", Quantity: " + med.Quantity);
        }
        return medicines;
    }

    /// <summary>
    /// Returns the supplier rows with the given id, or an empty list when none match.
    /// </summary>
    private List<SupplierData_Detail> GetSupplierDetails(int supp_ID)
    {

        SQLiteConnection db = new SQLiteConnection(JsonToSqlite.Instance.databasePath("supplier.db"), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);

        List<SupplierData_Detail> medicines = db.Query<SupplierData_Detail>("SELECT * FROM SupplierData_Detail WHERE id = ?", supp_ID);
        db.Close();
        foreach (SupplierData_Detail med in medicines)
        {
            Debug.Log("Medicine: " + med.supplier_Name);
        }
        return medicines;
    }

    /// <summary>
    /// Any SQLiteException, for instance when the Patients table has not been created yet, is
    /// logged and gives an empty list, so Start still works on a fresh install.
    /// </summary>
    private List<Patients> FetchPatients()
    {
        try
        {
            SQLiteConnection db = new SQLiteConnection(JsonToSqlite.Instance.databasePath("patients.db"), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
            List<Patients> patients = db.Query<Patients>("SELECT * FROM Patients");
            return patients;

        }
        catch (SQLiteException ex)
        {
            Debug.LogError("SQLiteException: " + ex.Message);
            return new List<Patients>();
        }
    }






    /// <summary>
    /// Creates the Patients, Bills and Medicines tables when missing, then inserts each new
    /// patient, each of its bills and each bill's lines. Each child row is linked to the id just
    /// generated for its parent. One patient with one three-line bill takes five INSERT statements,
    /// each run on its own.
    /// </summary>
    public void ImportPatientDataIntoDatabase1(List<PatientsData> items)
    {
        SQLiteConnection db = new SQLiteConnection(JsonToSqlite.Instance.databasePath("patients.db"), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);

        db.Execute(@"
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
        db.Execute(@"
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

        db.Execute(@"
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

        // Insert data
        foreach (var item in items)
        {
            db.Execute("INSERT INTO Patients (Name, PatientNo, AddedDate, PhoneNo, Address, Age) VALUES (?, ?, ?, ?, ?, ?)",
                       nullchecker(item.Patient_Name), nullchecker(item.Patient_No), nullchecker(item.Added_date), nullchecker(item.Phone_No), nullchecker(item.Patient_Address), item.Age);

            // last_insert_rowid is per connection, so it returns the PatientId of the row inserted
            // just above.
            int patientId = db.ExecuteScalar<int>("SELECT last_insert_rowid()");

            foreach (var bill in item.Bill_detail)
            {
                db.Execute("INSERT INTO Bills (PatientId, BillNo, BillDate, TotalAmount, Discount, DiscountAmount, DiscountType, PaymentType, TotalBill1, DoctorName, ClinicName) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                           patientId, nullchecker(bill.Bill_No), nullchecker(bill.Bill_Date), nullcheckerfloat(bill.Total_Amount), nullcheckerfloat(bill.Discount), nullcheckerfloat(bill.DiscountAmount), nullchecker(bill.Discount_Type), nullchecker(bill.Payment_Type), nullcheckerfloat(bill.TotalBill1), nullchecker(bill.DoctorName), nullchecker(bill.ClinicName));

                int billId = db.ExecuteScalar<int>("SELECT last_insert_rowid()");

                foreach (var medDetail in bill.P_Med_detail)
                {
                    db.Execute("INSERT INTO Medicines (BillId, MedicineName, BatchNo, HSN, Quantity, Amount, GenericName, ManufactureName, MRP, Expiry, SupplierName, SupplierReceiveDate, TabletSellPrice, TabletBuyPrice, EditedOrNot, TaxPer, TaxAmount, Discount1, DiscountAmount1) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                               billId, nullchecker(medDetail.P_Med_Name), nullchecker(medDetail.P_Batch_no), nullchecker(medDetail.P_HSN), nullcheckerInt(medDetail.P_Quantity), nullcheckerfloat(medDetail.P_Amount),
                               nullchecker(medDetail.P_Med_GenericName), nullchecker(medDetail.P_ManufactureName), nullchecker(medDetail.MRP), nullchecker(medDetail.P_Expiry), nullchecker(medDetail.P_SupplierName), nullchecker(medDetail.P_Supplier_RecieveDate),
                               nullchecker(medDetail.P_tabletSellPrice), nullchecker(medDetail.P_tabletBuyPrice), nullchecker(medDetail.editedOrNot), nullcheckerfloat(medDetail.TaxPer), nullcheckerfloat(medDetail.TaxAmount), nullcheckerfloat(medDetail.Discount1), nullcheckerfloat(medDetail.DiscountAmount1));
                }
            }
        }

        db.Close();
        Debug.Log("Data imported successfully.");
    }

    /// <summary>
    /// Adds bills and their lines under the existing patient paID. Unlike
    /// ImportPatientDataIntoDatabase1 it does not create the tables, so they must already exist.
    /// </summary>
    public void ImportPatientDataIntoDatabase2(List<bill_Details> items, int paID)
    {
        SQLiteConnection db = new SQLiteConnection(JsonToSqlite.Instance.databasePath("patients.db"), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);


        // Insert data
        foreach (var bill in items)
        {
            db.Execute("INSERT INTO Bills (PatientId, BillNo, BillDate, TotalAmount, Discount, DiscountAmount, DiscountType, PaymentType, TotalBill1, DoctorName, ClinicName) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                       paID, nullchecker(bill.Bill_No), nullchecker(bill.Bill_Date), nullcheckerfloat(bill.Total_Amount), nullcheckerfloat(bill.Discount), nullcheckerfloat(bill.DiscountAmount), nullchecker(bill.Discount_Type), nullchecker(bill.Payment_Type), nullcheckerfloat(bill.TotalBill1), nullchecker(bill.DoctorName), nullchecker(bill.ClinicName));

            int billId = db.ExecuteScalar<int>("SELECT last_insert_rowid()");

            foreach (var medDetail in bill.P_Med_detail)
            {
                db.Execute("INSERT INTO Medicines (BillId, MedicineName, BatchNo, HSN, Quantity, Amount, GenericName, ManufactureName, MRP, Expiry, SupplierName, SupplierReceiveDate, TabletSellPrice, TabletBuyPrice, EditedOrNot, TaxPer, TaxAmount, Discount1, DiscountAmount1) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                           billId, nullchecker(medDetail.P_Med_Name), nullchecker(medDetail.P_Batch_no), nullchecker(medDetail.P_HSN), nullcheckerInt(medDetail.P_Quantity), nullcheckerfloat(medDetail.P_Amount),
                           nullchecker(medDetail.P_Med_GenericName), nullchecker(medDetail.P_ManufactureName), nullchecker(medDetail.MRP), nullchecker(medDetail.P_Expiry), nullchecker(medDetail.P_SupplierName), nullchecker(medDetail.P_Supplier_RecieveDate),
                           nullchecker(medDetail.P_tabletSellPrice), nullchecker(medDetail.P_tabletBuyPrice), nullchecker(medDetail.editedOrNot), nullcheckerfloat(medDetail.TaxPer), nullcheckerfloat(medDetail.TaxAmount), nullcheckerfloat(medDetail.Discount1), nullcheckerfloat(medDetail.DiscountAmount1));
            }
        }



        db.Close();
        Debug.Log("Data imported successfully.");
    }

    /// <summary>
    /// Turns null into "", so the text columns never receive NULL from these inserts.
    /// </summary>
    private string nullchecker(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            str = "";
        }
        return str;
    }

    private int nullcheckerInt(int value)
    {
        return value;
    }

    /// <summary>
    /// NaN is stored as 0; infinities pass through unchanged.
    /// </summary>
    private float nullcheckerfloat(float value)
    {
        if (float.IsNaN(value))
        {
            value = 0;
        }
        return value;
    }


}
