/*
 * Drives the main screen: Start restores the saved clinic details, decides whether the install
 * runs on a ten-day trial or a one-year premium licence, and reopens whichever panel was last
 * chosen. Licence and device state lives in PlayerPrefs keys such as Trial, TrialDate,
 * ActiveBegin, DeviceNameActivation and View. The coroutines write these keys after server
 * replies, and Start reads them on the next load of scene 1. Most navigation buttons store the
 * target panel name in View and reload scene 1, so Start is where panels and tab highlights are
 * finally set. Key activation compares a server reply with the typed key, registers the device as
 * premium and reloads, while UploadDatabase sends two local database files one after the other and
 * reports progress in uploadText.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using TMPro;
using UnityEngine.SceneManagement;
using System;
using System.IO;
public class AppController : MonoBehaviour
{

    /// <summary>
    /// Panels switched as a group: each navigation path turns one of them on and the others off,
    /// and Start does the same from the saved View value.
    /// </summary>
    public GameObject productAddView;
    public GameObject productListView;
    public GameObject homeView;
    public GameObject patientAddDetailsView;
    public GameObject patientListDetailView;
    public GameObject salesView;
    public GameObject AdminproductListView;
    /// <summary>
    /// Shown whenever a licence check fails: trial over, premium year over, daily check not
    /// confirmed, or edit option answered "shut". Successful checks hide it again.
    /// </summary>
    public GameObject SecurityKeyScreen;
    /// <summary>
    /// Overlay turned on by Activate. It is turned off when a key request fails or when the device
    /// has been registered as premium.
    /// </summary>
    public GameObject loadingView;
    public GameObject exitAlert;
    /// <summary>
    /// Key typed on the licence screen. activateKey compares it with the whole server reply.
    /// </summary>
    public TMP_InputField keyname;
    /// <summary>
    /// Key typed in the admin password settings. activateKey1 compares it in the same way.
    /// </summary>
    public TMP_InputField keyname1;
    public TMP_InputField productAddViewSupplierName;
    public TMP_InputField patientName;
    public TMP_InputField clinic_name;
    public TMP_InputField Clinic_Phone;
    public TMP_InputField Clinic_Address;
    public TMP_InputField DLnumber;
    public TMP_Text versionText;
    public TMP_Text versionNameText;
    public TMP_Text preDate;
    public TMP_Text prePlan;
    public GameObject pretextenterObj;
    public TMP_Text saved_clinic_name;
    public TMP_Text saved_clinic_phone;
    public TMP_Text saved_clinic_address;
    public TMP_Text saved_dlnumber;
    public GameObject clinicdetailsEditView;
    public GameObject clinicdetailsSavedView;
    /// <summary>
    /// Tab highlight objects indexed by panel: 0 home, 1 product list, 2 product add, 3 patient
    /// add, 4 patient list, 5 admin product list, 6 sales, 8 supplier list. Start uses indices up
    /// to 8 and patientlistviewbut up to 9, so the list must hold at least ten entries.
    /// </summary>
    public List<GameObject> selectedTab = new List<GameObject>();
    public GameObject SupplierListView;
    public TMP_Text uploadText;
    /// <summary>
    /// Holds the computed trial end date as text, written in the trial branch of Start.
    /// </summary>
    private string debugtext;

    /// <summary>
    /// The attribute applies to Start; Unity still calls it on load, so everything below runs each
    /// time scene 1 is loaded.
    /// </summary>
    [Obsolete]
    void Start()
    {
        Debug.Log(PlayerPrefs.GetString("DeviceNameActivation"));

        // An empty ClinicName, which is also what GetString returns before any save, opens the
        // edit form; otherwise the read-only summary is shown.
        if (PlayerPrefs.GetString("ClinicName") == "")
        {
            clinicdetailsEditView.SetActive(true);
            clinicdetailsSavedView.SetActive(false);
        }
        else
        {
            clinicdetailsEditView.SetActive(false);
            clinicdetailsSavedView.SetActive(true);

        }

        // Both the form inputs and the summary labels are filled, so switching to edit shows the
        // current stored values.
        clinic_name.text = PlayerPrefs.GetString("ClinicName");
        Clinic_Phone.text = PlayerPrefs.GetString("ClinicPhone");
        Clinic_Address.text = PlayerPrefs.GetString("ClinicAddress");
        DLnumber.text = PlayerPrefs.GetString("ClinicDLNum");
        saved_clinic_name.text = "Name : " + PlayerPrefs.GetString("ClinicName");
        saved_clinic_phone.text = "Phone : " + PlayerPrefs.GetString("ClinicPhone");
        saved_clinic_address.text = "Address : " + PlayerPrefs.GetString("ClinicAddress");
        saved_dlnumber.text = "DL Number : " + PlayerPrefs.GetString("ClinicDLNum");
        // IntitialVal is 0 only before the first run, so this block stamps the trial start once
        // and starts registering the device. StartCoroutine runs TrailDeviceName up to its first
        // yield at once, so DeviceNameActivation is already stored before EditOption reads it
        // further down.
        if (PlayerPrefs.GetInt("IntitialVal") == 0)
        {
            StartCoroutine(TrailDeviceName());
            PlayerPrefs.SetString("TrialDate", (System.DateTime.Now).ToString());
            PlayerPrefs.SetString("Trial", "Active");
            PlayerPrefs.SetInt("IntitialVal", 1);


        }
        // A failed registration on an earlier run leaves DeviceName as "NotAdded", and each launch
        // retries. Each retry stores a new random-suffixed DeviceNameActivation.
        if (PlayerPrefs.GetString("DeviceName") == "NotAdded")
        {

            StartCoroutine(TrailDeviceName());

        }
        // Trial stays "Active" until a key is accepted, and dateCheck sets it back to "Active"
        // once the premium year has passed.
        if (PlayerPrefs.GetString("Trial") == "Active")
        {
            versionText.text = "Version: Trial";
            // TrialDate was written with DateTime.ToString, so this parse depends on the same
            // culture date format.
            System.DateTime initalDate = System.DateTime.Parse(PlayerPrefs.GetString("TrialDate"));
            Debug.Log("Trial Start Date  :" + PlayerPrefs.GetString("TrialDate"));

            DateTime d1 = new DateTime();
            d1 = initalDate.AddYears(0);
            d1 = d1.AddMonths(0);
            System.DateTime d = d1;
            DateTime f1 = new DateTime();
            // The trial ends ten days after its start. If it started on day 1 at 09:00, f1 is day
            // 11 at 09:00, and from that moment days is zero or negative, so the key screen
            // appears.
            f1 = d.AddDays(10);
            double diffDatesDay = f1.Subtract(System.DateTime.Now).TotalDays;
            float days = 0;
            debugtext = f1.ToString();
            // The double is turned into text and back into a float; the check below only uses
            // whether it is above zero.
            float.TryParse(((diffDatesDay).ToString()), out days);
            Debug.Log("Days:" + (days).ToString() + "  " + f1.ToString() + "  ");
            if (days <= 0)
            {
                Debug.Log("araaa");
                SecurityKeyScreen.SetActive(true);
            }
        }
        else
        {
            // Premium branch: hides the key-entry prompt, checks the local one-year expiry, then
            // asks the server to confirm the device and to send activation details.
            pretextenterObj.SetActive(false);
            versionText.text = "Version: Premium";
            dateCheck();
            StartCoroutine(DailyChekDeviceName());
            StartCoroutine(PremiumDetails());
            // Expects ActiveBegin to hold a date; activateDeviceName writes it when a key is
            // accepted.
            var predate = System.DateTime.Parse(PlayerPrefs.GetString("ActiveBegin"));
            double diffDatesDay = predate.Subtract(System.DateTime.Now).TotalDays;

            Debug.Log("preday" + (diffDatesDay).ToString());
            // Remaining days are 365 plus the negative time since activation, rounded to two
            // places. Activation 100.25 days ago gives 365 − 100.25 = 264.75 days.
            diffDatesDay = (365) + diffDatesDay;
            diffDatesDay = System.Math.Round(diffDatesDay, 2);
            versionNameText.text="Premium Ends : " + (diffDatesDay).ToString()+" Days";

        }
        // Runs for trial and premium alike, and sets EnableEdit from the server reply.
        StartCoroutine(EditOption());
        // The home tab is highlighted by default; the View branches below override this.
        selectedTab[0].SetActive(true);
        selectedTab[1].SetActive(false);
        selectedTab[2].SetActive(false);
        selectedTab[3].SetActive(false);
        selectedTab[4].SetActive(false);
        selectedTab[5].SetActive(false);
        selectedTab[6].SetActive(false);
        selectedTab[7].SetActive(false);
        selectedTab[8].SetActive(false);
        // The navigation buttons write View before reloading scene 1, and the strings compared
        // here must match those writes exactly, including "SupliierListView". An empty or unknown
        // value leaves the panels as the scene has them.
        if (PlayerPrefs.GetString("View") == "ProductHomeView")
        {
            productAddView.SetActive(false);
            productListView.SetActive(false);
            homeView.SetActive(true);
            patientAddDetailsView.SetActive(false);
            patientListDetailView.SetActive(false);
            salesView.SetActive(false);
            AdminproductListView.SetActive(false);
            SupplierListView.SetActive(false);
            selectedTab[0].SetActive(true);
            selectedTab[1].SetActive(false);
            selectedTab[2].SetActive(false);
            selectedTab[3].SetActive(false);
            selectedTab[4].SetActive(false);
            selectedTab[5].SetActive(false);
            selectedTab[6].SetActive(false);
            selectedTab[7].SetActive(false);
            selectedTab[8].SetActive(false);
        }
        else if (PlayerPrefs.GetString("View") == "ProductAddView")
        {
            productAddView.SetActive(true);
            productListView.SetActive(false);
            homeView.SetActive(false);
            patientAddDetailsView.SetActive(false);
            patientListDetailView.SetActive(false);
            salesView.SetActive(false);
            AdminproductListView.SetActive(false);
            SupplierListView.SetActive(false);
            // Puts focus on the supplier name input so typing can start at once.
            productAddViewSupplierName.ActivateInputField();

            selectedTab[0].SetActive(false);
            selectedTab[1].SetActive(false);
            selectedTab[2].SetActive(true);
            selectedTab[3].SetActive(false);
            selectedTab[4].SetActive(false);
            selectedTab[5].SetActive(false);
            selectedTab[6].SetActive(false);
            selectedTab[7].SetActive(false);
            selectedTab[8].SetActive(false);
        }
        else if (PlayerPrefs.GetString("View") == "ProductListView")
        {
            productAddView.SetActive(false);
            productListView.SetActive(true);
            homeView.SetActive(false);
            patientAddDetailsView.SetActive(false);
            patientListDetailView.SetActive(false);
            salesView.SetActive(false);
            AdminproductListView.SetActive(false);
            SupplierListView.SetActive(false);
            selectedTab[0].SetActive(false);
            selectedTab[1].SetActive(true);
            selectedTab[2].SetActive(false);
            selectedTab[3].SetActive(false);
            selectedTab[4].SetActive(false);
            selectedTab[5].SetActive(false);
            selectedTab[6].SetActive(false);
            selectedTab[7].SetActive(false);
            selectedTab[8].SetActive(false);
        }
        else if (PlayerPrefs.GetString("View") == "PatientAddView")
        {

            productAddView.SetActive(false);
            productListView.SetActive(false);
            homeView.SetActive(false);
            patientAddDetailsView.SetActive(true);
            patientListDetailView.SetActive(false);
            salesView.SetActive(false);
            AdminproductListView.SetActive(false);
            SupplierListView.SetActive(false);
            // Puts focus on the patient name input in the same way.
            patientName.ActivateInputField();
            selectedTab[0].SetActive(false);
            selectedTab[1].SetActive(false);
            selectedTab[2].SetActive(false);
            selectedTab[3].SetActive(true);
            selectedTab[4].SetActive(false);
            selectedTab[5].SetActive(false);
            selectedTab[6].SetActive(false);
            selectedTab[7].SetActive(false);
            selectedTab[8].SetActive(false);
        }
        else if (PlayerPrefs.GetString("View") == "PatientListView")
        {

            productAddView.SetActive(false);
            productListView.SetActive(false);
            homeView.SetActive(false);
            patientAddDetailsView.SetActive(false);
            patientListDetailView.SetActive(true);
            salesView.SetActive(false);
            AdminproductListView.SetActive(false);
            SupplierListView.SetActive(false);
            selectedTab[0].SetActive(false);
            selectedTab[1].SetActive(false);
            selectedTab[2].SetActive(false);
            selectedTab[3].SetActive(false);
            selectedTab[4].SetActive(true);
            selectedTab[5].SetActive(false);
            selectedTab[6].SetActive(false);
            selectedTab[7].SetActive(false);
            selectedTab[8].SetActive(false);
        }
        else if (PlayerPrefs.GetString("View") == "SalesView")
        {
            productAddView.SetActive(false);
            productListView.SetActive(false);
            homeView.SetActive(false);
            patientAddDetailsView.SetActive(false);
            patientListDetailView.SetActive(false);
            salesView.SetActive(true);
            AdminproductListView.SetActive(false);
            SupplierListView.SetActive(false);
            selectedTab[0].SetActive(false);
            selectedTab[1].SetActive(false);
            selectedTab[2].SetActive(false);
            selectedTab[3].SetActive(false);
            selectedTab[4].SetActive(false);
            selectedTab[5].SetActive(false);
            selectedTab[6].SetActive(true);
            selectedTab[7].SetActive(false);
            selectedTab[8].SetActive(false);
        }

        else if (PlayerPrefs.GetString("View") == "AdminProductListView")
        {
            productAddView.SetActive(false);
            productListView.SetActive(false);
            homeView.SetActive(false);
            patientAddDetailsView.SetActive(false);
            patientListDetailView.SetActive(false);
            salesView.SetActive(false);
            AdminproductListView.SetActive(true);
            SupplierListView.SetActive(false);
            selectedTab[0].SetActive(false);
            selectedTab[1].SetActive(false);
            selectedTab[2].SetActive(false);
            selectedTab[3].SetActive(false);
            selectedTab[4].SetActive(false);
            selectedTab[5].SetActive(true);
            selectedTab[6].SetActive(false);
            selectedTab[7].SetActive(false);
            selectedTab[8].SetActive(false);
        }
        
        else if (PlayerPrefs.GetString("View") == "SupliierListView")
        {
            productAddView.SetActive(false);
            productListView.SetActive(false);
            homeView.SetActive(false);
            patientAddDetailsView.SetActive(false);
            patientListDetailView.SetActive(false);
            salesView.SetActive(false);
            AdminproductListView.SetActive(false);
            SupplierListView.SetActive(true);
            selectedTab[0].SetActive(false);
            selectedTab[1].SetActive(false);
            selectedTab[2].SetActive(false);
            selectedTab[3].SetActive(false);
            selectedTab[4].SetActive(false);
            selectedTab[5].SetActive(false);
            selectedTab[6].SetActive(false);
            selectedTab[7].SetActive(false);
            selectedTab[8].SetActive(true);
        }

      
        // Gives DiscountType a default the first time it is found empty, so the key holds a value
        // once Start has run.
        if (PlayerPrefs.GetString("DiscountType") == "")
        {
            PlayerPrefs.SetString("DiscountType", "NonIndividualStock");

        }
            
    }



    void Update()
    {

    }


    #region CLINIC SETTINGS
    //save clinic info

    public void clinic_save_but()
    {
        // Stores the four clinic fields, then swaps to the read-only summary and rebuilds its
        // labels from the stored values.
        PlayerPrefs.SetString("ClinicName", clinic_name.text);
        PlayerPrefs.SetString("ClinicPhone", Clinic_Phone.text);
        PlayerPrefs.SetString("ClinicAddress", Clinic_Address.text);
        PlayerPrefs.SetString("ClinicDLNum", DLnumber.text);
        clinicdetailsEditView.SetActive(false);
        clinicdetailsSavedView.SetActive(true);

        saved_clinic_name.text = "Name : " + PlayerPrefs.GetString("ClinicName");
        saved_clinic_phone.text = "Phone : " + PlayerPrefs.GetString("ClinicPhone");
        saved_clinic_address.text = "Address : " + PlayerPrefs.GetString("ClinicAddress");
        saved_dlnumber.text = "DL Number : " + PlayerPrefs.GetString("ClinicDLNum");
    }
   public void clinic_edit_but()
    {
        // Also writes the current input text before switching back to the edit form, so values
        // typed but not yet saved are kept as well.
        PlayerPrefs.SetString("ClinicName", clinic_name.text);
        PlayerPrefs.SetString("ClinicPhone", Clinic_Phone.text);
        PlayerPrefs.SetString("ClinicAddress", Clinic_Address.text);
        PlayerPrefs.SetString("ClinicDLNum", DLnumber.text);
        clinicdetailsEditView.SetActive(true);
        clinicdetailsSavedView.SetActive(false);
    }
    #endregion

    #region NAVIGATION MENU
    /// <summary>
    /// go to supplier list
    /// </summary>
    public void SupliierListBut()
    {
        // The panel toggling is followed straight away by a scene reload. What carries over is the
        // View value that Start reads after the reload.
        productAddView.SetActive(false);
        productListView.SetActive(false);
        homeView.SetActive(false);
        patientAddDetailsView.SetActive(false);
        patientListDetailView.SetActive(false);
        salesView.SetActive(false);
        AdminproductListView.SetActive(false);
        SupplierListView.SetActive(true);
        PlayerPrefs.SetString("View", "SupliierListView");
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// go to product add view
    /// </summary>
    public void productaddviewbut()
    {
        // Same reload pattern; after the reload, Start also puts focus on the supplier name field.
        productAddView.SetActive(true);
        productListView.SetActive(false);
        homeView.SetActive(false);
        patientAddDetailsView.SetActive(false);
        patientListDetailView.SetActive(false);
        salesView.SetActive(false);
        AdminproductListView.SetActive(false);
        PlayerPrefs.SetString("View", "ProductAddView");
        SceneManager.LoadScene(1);
    }
    /// <summary>
    /// goto product list view
    /// </summary>
    public void productlistviewbut()
    {
        // Switches panels in place without reloading. View is still saved so the next reload
        // reopens this list, and all highlights are cleared before index 1 is set.
        productAddView.SetActive(false);
        productListView.SetActive(true);
        homeView.SetActive(false);
        patientAddDetailsView.SetActive(false);
        patientListDetailView.SetActive(false);
        salesView.SetActive(false);
        AdminproductListView.SetActive(false);
        SupplierListView.SetActive(false);
        PlayerPrefs.SetString("View", "ProductListView");
        selectedTab[0].SetActive(false);
        selectedTab[1].SetActive(false);
        selectedTab[2].SetActive(false);
        selectedTab[3].SetActive(false);
        selectedTab[4].SetActive(false);
        selectedTab[5].SetActive(false);
        selectedTab[6].SetActive(false);
        selectedTab[7].SetActive(false);
        selectedTab[8].SetActive(false);
        selectedTab[1].SetActive(true);
    }
    /// <summary>
    /// go to home view
    /// </summary>
    public void homeviewbut()
    {
        // Reload pattern with View set to "ProductHomeView".
        productAddView.SetActive(false);
        productListView.SetActive(false);
        homeView.SetActive(true);
        patientAddDetailsView.SetActive(false);
        patientListDetailView.SetActive(false);
        salesView.SetActive(false);
        AdminproductListView.SetActive(false);
        PlayerPrefs.SetString("View", "ProductHomeView");
        SceneManager.LoadScene(1);
    }
    /// <summary>
    /// go to patient add view
    /// </summary>
    public void patientaddviewbut()
    {
        // Reload pattern; after the reload, Start focuses the patient name field.
        productAddView.SetActive(false);
        productListView.SetActive(false);
        homeView.SetActive(false);
        patientAddDetailsView.SetActive(true);
        patientListDetailView.SetActive(false);
        salesView.SetActive(false);
        AdminproductListView.SetActive(false);
        PlayerPrefs.SetString("View", "PatientAddView");
        SceneManager.LoadScene(1);
    }
    /// <summary>
    /// goto patient detail view
    /// </summary>
    public void patientlistviewbut()
    {
        // Switches in place like productlistviewbut, and also clears index 9 of selectedTab.
        productAddView.SetActive(false);
        productListView.SetActive(false);
        homeView.SetActive(false);
        patientAddDetailsView.SetActive(false);
        patientListDetailView.SetActive(true);
        salesView.SetActive(false);
        AdminproductListView.SetActive(false);
        SupplierListView.SetActive(false);
        PlayerPrefs.SetString("View", "PatientListView");
        selectedTab[0].SetActive(false);
        selectedTab[1].SetActive(false);
        selectedTab[2].SetActive(false);
        selectedTab[3].SetActive(false);
        selectedTab[4].SetActive(true);
        selectedTab[5].SetActive(false);
        selectedTab[6].SetActive(false);
        selectedTab[7].SetActive(false);
        selectedTab[8].SetActive(false);
        selectedTab[9].SetActive(false);
    }
    /// <summary>
    /// go to sales view
    /// </summary>
    public void salesviewbut()
    {
        // Reload pattern with View set to "SalesView".
        productAddView.SetActive(false);
        productListView.SetActive(false);
        homeView.SetActive(false);
        patientAddDetailsView.SetActive(false);
        patientListDetailView.SetActive(false);
        salesView.SetActive(true);
        AdminproductListView.SetActive(false);
        PlayerPrefs.SetString("View", "SalesView");
        SceneManager.LoadScene(1);
    }
    /// <summary>
    /// go to admin product list view
    /// </summary>
    public void Adminproductlistviewbut()
    {
        // Reload pattern with View set to "AdminProductListView".
        productAddView.SetActive(false);
        productListView.SetActive(false);
        homeView.SetActive(false);
        patientAddDetailsView.SetActive(false);
        patientListDetailView.SetActive(false);
        salesView.SetActive(false);
        AdminproductListView.SetActive(true);
        PlayerPrefs.SetString("View", "AdminProductListView");
        SceneManager.LoadScene(1);
    }
    #endregion

    #region DEVICE NAME START
    [Obsolete]
    //upload the device name to the server
    private IEnumerator DeviceNameUpload()
    {
        // Sends the bare machine name, without the random suffix that TrailDeviceName adds.
        string name = System.Environment.MachineName;

        WWWForm form = new WWWForm();
        form.AddField("DeviceName", name);

        using (UnityWebRequest www = UnityWebRequest.Post("https://medbilling.example/POS/devicename.php", form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
            }
            else
            {

                var text = www.downloadHandler.text;

            }
        }
    }
    #endregion


    #region ADMIN KEY CHECK    
    /// <summary>
    /// settings-->AdminPassword-->check if key is same
    /// </summary>
    public void Activate1()
    {
        // Starts the check without turning on loadingView, unlike Activate.
        StartCoroutine(activateKey1());
    }
/// <summary>
/// check key in the database
/// </summary>
    [Obsolete]
    private IEnumerator activateKey1()
    {

        // The form carries no fields; the server reply itself is the key the input must match.
        WWWForm form = new WWWForm();
        using (UnityWebRequest www = UnityWebRequest.Post("https://medbilling.example/med/php/keycheck.php", form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                loadingView.SetActive(false);
            }
            else
            {
                // Accepted only when the reply equals the typed text exactly, including case and
                // whitespace. On a match the install leaves trial mode and is registered as
                // premium.
                if (www.downloadHandler.text == keyname1.text)
                {
                    PlayerPrefs.SetString("Trial", "Disabled");
                    StartCoroutine(activateDeviceName());


                }
            }
        }
    }

    #endregion



    #region MAIN KEY VALIDATION AND DEVICE NAME UPLOAD
    //login license key validation button
    [Obsolete]
    public void Activate()
    {
        // Shows the loading overlay first; a failed request or activateDeviceName hides it.
        loadingView.SetActive(true);
        StartCoroutine(activateKey());
    }
/// <summary>
/// // check license key for database
/// </summary>
    [Obsolete]
    private IEnumerator activateKey()
    {

        // Same empty form as activateKey1; the reply is the value compared.
        WWWForm form = new WWWForm();
        using (UnityWebRequest www = UnityWebRequest.Post("https://medbilling.example/med/php/keycheck.php", form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                loadingView.SetActive(false);
            }
            else
            {
                // Same exact comparison, here against the licence screen input.
                if (www.downloadHandler.text == keyname.text)
                {
                    PlayerPrefs.SetString("Trial", "Disabled");
                    StartCoroutine(activateDeviceName());


                }
            }
        }
    }

/// <summary>
/// upload device name as premium and store the activation dates
/// </summary>
    [Obsolete]
    private IEnumerator activateDeviceName()
    {
        // Registers under the name that TrailDeviceName created, so the premium record uses the
        // same device name as the trial one.
        string name = PlayerPrefs.GetString("DeviceNameActivation");

        WWWForm form = new WWWForm();
        form.AddField("DeviceName", name);
        form.AddField("status", "Premium");

        using (UnityWebRequest www = UnityWebRequest.Post("https://medbilling.example/med/php/ver3/Devicename.php", form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                loadingView.SetActive(false);

            }
            else
            {

                string text = www.downloadHandler.text;
                // The licence start is stored as text and parsed straight back. EndBegin is one
                // calendar year later, so a given day of the year ends on the same day of the next
                // year.
                PlayerPrefs.SetString("ActiveBegin", (System.DateTime.Now).ToString());
                var dsa = System.DateTime.Parse(PlayerPrefs.GetString("ActiveBegin"));

                System.DateTime d = new System.DateTime();
                d = dsa.AddYears(1);
                d = d.AddMonths(0);

                PlayerPrefs.SetString("EndBegin", d.ToString());
                    // Reloading scene 1 reruns Start, which now takes the premium branch because
                    // Trial is "Disabled".
                    SecurityKeyScreen.SetActive(false);
                    loadingView.SetActive(false);
                    SceneManager.LoadScene(1);

            }
        }
    }
    #endregion

    /// <summary>
    /// The attribute applies to DailyChekDeviceName below, which Start only runs on premium
    /// launches.
    /// </summary>
    [Obsolete]
    #region DAILY CHECK
    //device name daily check , only 10 allowed
    private IEnumerator DailyChekDeviceName()
    {
        string name = PlayerPrefs.GetString("DeviceNameActivation");

        WWWForm form = new WWWForm();
        form.AddField("DeviceName", name);

        using (UnityWebRequest www = UnityWebRequest.Post("https://medbilling.example/med/php/DailyCheck.php", form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                // On a network or HTTP failure, DailyQuota goes up at most once per calendar day,
                // because TodaysDate records the last day counted. Three failed launches on one
                // day count once; failures on ten different days since the last success reach 10
                // and the app quits.
                if (PlayerPrefs.GetString("TodaysDate") != System.DateTime.Now.Date.ToString())
                {
                    PlayerPrefs.SetInt("DailyQuota", PlayerPrefs.GetInt("DailyQuota") + 1);
                    PlayerPrefs.SetString("TodaysDate", System.DateTime.Now.Date.ToString());
                }
                if (PlayerPrefs.GetInt("DailyQuota") >= 10)
                {

                    Application.Quit();

                }




            }
            else
            {

                var text = www.downloadHandler.text;




                // Only the exact reply "yesyes" confirms the device and resets the count of
                // offline days; any other reply shows the key screen.
                if (text == "yesyes")
                {
                    PlayerPrefs.SetInt("DailyQuota", 0);
                    SecurityKeyScreen.SetActive(false);



                }
                else
                {
                    SecurityKeyScreen.SetActive(true);



                }



            }
        }
    }
    #endregion


    #region DATE CHECK
    /// <summary>
    /// check if expire
    /// </summary>
    public void dateCheck()
    {
        // Skipped when no key has ever been accepted, because ActiveBegin is then empty.
        if (PlayerPrefs.GetString("ActiveBegin") != "")
        {
            System.DateTime initalDate = System.DateTime.Parse(PlayerPrefs.GetString("ActiveBegin"));


            DateTime d1 = new DateTime();
            // Premium lasts one calendar year from ActiveBegin; once that moment has passed, days
            // is zero or below.
            d1 = initalDate.AddYears(1);
            d1 = d1.AddMonths(0);
            double diffDatesDay = d1.Subtract(System.DateTime.Now).TotalDays;
            float days = 0;
            float.TryParse(((diffDatesDay).ToString()), out days);
            Debug.Log("Days:" + (days).ToString() + "  " + d1.ToString() + "  ");
            if (days <= 0)
            {
                Debug.Log("araaa");
                SecurityKeyScreen.SetActive(true);
                // Setting Trial back to "Active" makes the next Start take the trial branch, where
                // the old TrialDate keeps the key screen showing.
                PlayerPrefs.SetString("Trial", "Active");
            }
            else
            {

                SecurityKeyScreen.SetActive(false);
            }
        }
    }
    #endregion


    #region PREMIUM DETAILS
    //premium details in home views
    private IEnumerator PremiumDetails()
    {
        // Looks up activation details for this device's registered name.
        string name = PlayerPrefs.GetString("DeviceNameActivation");

        WWWForm form = new WWWForm();
        form.AddField("DeviceName", name);

        using (UnityWebRequest www = UnityWebRequest.Post("https://medbilling.example/med/php/dateyear.php", form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {

            }
            else
            {

                var text = www.downloadHandler.text;
                // A reply "A_B" shows A as the activation date and B as the plan. The reply needs
                // at least one underscore for _output[1] to exist.
                string[] _output = text.Split(char.Parse("_"));

                preDate.text = "Activate Date :" + _output[0];
                prePlan.text = "Plan :" + _output[1];
            }
        }
    }
    #endregion


    #region EDIT ENABLE
    /// <summary>
    /// check for edits
    /// </summary>
    private IEnumerator EditOption()
    {
        string name = PlayerPrefs.GetString("DeviceNameActivation");

        WWWForm form = new WWWForm();
        form.AddField("DeviceName", name);
        using (UnityWebRequest www = UnityWebRequest.Post("https://medbilling.example/med/php/editoption.php", form))
        {
            yield return www.SendWebRequest();

            // A failed request leaves EnableEdit as it was stored on an earlier run.
            if (www.isNetworkError || www.isHttpError)
            {

            }
            else
            {

                var text = www.downloadHandler.text;
             

                // Three outcomes: "yes" enables edits, "shut" disables them and also brings up the
                // key screen, and any other reply disables them.
                if (text == "yes")
                {
                    PlayerPrefs.SetString("EnableEdit", "yes");
                }
                else if (text == "shut")
                {
                    SecurityKeyScreen.SetActive(true);
                    PlayerPrefs.SetString("EnableEdit", "no");
                }
                else
                {

                    PlayerPrefs.SetString("EnableEdit", "no");
                }

            }
        }
    }

    #endregion
    [Obsolete]
    #region TRIAL DEVICENAME 
    //upload device name to indentify trial and premium
    private IEnumerator TrailDeviceName()
    {
        // Random.Range with int arguments excludes the upper bound, so the suffix runs from 100 to
        // 99999. A machine named PC with 4821 drawn becomes PC4821.
        string name = System.Environment.MachineName;
        int no = UnityEngine.Random.Range(100, 100000);
        // Stored before the request, so coroutines started later in the same Start already see it,
        // even if the upload then fails.
        PlayerPrefs.SetString("DeviceNameActivation", name + no.ToString());
        WWWForm form = new WWWForm();
        form.AddField("DeviceName", name + no.ToString());
        form.AddField("status", "Trail");

        using (UnityWebRequest www = UnityWebRequest.Post("https://medbilling.example/med/php/ver3/Devicename.php", form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                loadingView.SetActive(false);

                // "NotAdded" makes Start retry registration on the next launch.
                PlayerPrefs.SetString("DeviceName", "NotAdded");
            }
            else
            {

                var text = www.downloadHandler.text;
                PlayerPrefs.SetString("DeviceName", "Added");
                // Shows the registered name in the label that premium mode uses for days left.
                versionNameText.text = (PlayerPrefs.GetString("DeviceNameActivation")).ToString();

            }
        }
    }
    #endregion



    #region EXIT BUTTONS
    public void exitApp()
    {
        // Closes the player; Application.Quit does nothing inside the editor.
        Application.Quit();
    }

    public void exitAlertBut()
    {
        // Opens the exit confirmation; exitApp or noexit answers it.
        exitAlert.SetActive(true);
    }

    public void noexit()
    {
        // Dismisses the confirmation and leaves the app running.
        exitAlert.SetActive(false);
    }
    #endregion
    #region DATABASE UPLOAD


    /// <summary>
    /// SerializeField exposes the value in the Inspector, and a value saved there replaces this
    /// initializer.
    /// </summary>
    [SerializeField]
    private string serverUrl = "https://medbilling.example/med/php/upload.php";

    /// <summary>
    /// upload the paitents and prodcuts offline database to the server
    /// </summary>
    public void UploadDatabase()
    {
        // The status text moves from "Uploading..." to "Still Uploading..." after the first file,
        // then to "Uploaded Successfully" after the second.
        uploadText.text="Uploading...";
        StartCoroutine(UploadFile());
    }
    /// <summary>
    /// get the files and send
    /// </summary>
    private IEnumerator UploadFile()
    {
        // supplier.db is sent first. patients.db is handled inside the else branch below, so it is
        // sent only when supplier.db was found.
        string filePath = JsonToSqlite.Instance.databasePath("supplier.db");

        // Check if the file exists
        if (!File.Exists(filePath))
        {
            Debug.LogError("Database file not found: " + filePath);
        }
        else
        {
       

        // Copy the file to a temporary location
        string tempPath = Path.Combine(Application.temporaryCachePath, Path.GetFileName(filePath));
        // The bytes are read from a copy in the temporary cache, not from the live file; a copy
        // left from an earlier upload with the same name is overwritten.
        File.Copy(filePath, tempPath, true);

        // Read the copied file as byte array
        byte[] fileData = File.ReadAllBytes(tempPath);

        // Each file goes in its own request: foldName carries the device's activation name, and
        // the file field carries the bytes under the original file name.
        WWWForm form = new WWWForm();
        form.AddField("foldName", PlayerPrefs.GetString("DeviceNameActivation"));
        form.AddBinaryData("file", fileData, Path.GetFileName(filePath), "application/octet-stream");

        using (UnityWebRequest request = UnityWebRequest.Post(serverUrl, form))
        {
            yield return request.SendWebRequest();

            // A success here covers only the first of the two files.
            if (request.result == UnityWebRequest.Result.Success)
                {
                    uploadText.text = "Still Uploading...";
                    Debug.Log("File uploaded successfully: " + request.downloadHandler.text);
                }
            else
                {
                    uploadText.text = "Upload failed...";
                    Debug.LogError("File upload failed: " + request.error);
                }
        }

        // Delete the temporary copy
        if (File.Exists(tempPath))
        {
            // The copy is removed after the request, whatever its result.
            File.Delete(tempPath);
        }

            //2nd one
            // Check if the file exists
            string filePath1 = JsonToSqlite.Instance.databasePath("patients.db");
            // Same copy, read and post steps for the patients database, sent to the same
            // serverUrl.
            if (!File.Exists(filePath1))
            {
                Debug.LogError("Database file not found: " + filePath1);
            }
            else
            {


                // Copy the file to a temporary location
                string tempPath1 = Path.Combine(Application.temporaryCachePath, Path.GetFileName(filePath1));
                // Copied into the same temporary folder under its own name, so it does not
                // overwrite the supplier copy.
                File.Copy(filePath1, tempPath1, true);

                // Read the copied file as byte array
                byte[] fileData1 = File.ReadAllBytes(tempPath1);

                WWWForm form1 = new WWWForm();
                form1.AddField("foldName", PlayerPrefs.GetString("DeviceNameActivation"));
                form1.AddBinaryData("file", fileData1, Path.GetFileName(filePath1), "application/octet-stream");

                using (UnityWebRequest request = UnityWebRequest.Post(serverUrl, form1))
                {
                    yield return request.SendWebRequest();

                    if (request.result == UnityWebRequest.Result.Success)
                    {
                        // A failed supplier upload keeps its message.
                        if (uploadText.text != "Upload failed...")
                            uploadText.text = "Uploaded Successfully";
                        Debug.Log("File uploaded successfully: " + request.downloadHandler.text);
                    }
                    else
                    {
                        // A failure on the second upload shows the failure text whatever happened
                        // to the first.
                        uploadText.text = "Upload failed...";
                        Debug.LogError("File upload failed: " + request.error);
                    }
                }




                // Delete the temporary copy
                if (File.Exists(tempPath1))
                {
                    // Removes the second copy once its request has finished.
                    File.Delete(tempPath1);
                }

            }
        }
    }










    #endregion
}
