using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using SQLite4Unity3d;
using System.Linq;
using TMPro;


/// <summary>
/// Row of the Patients table, filled by name-to-column mapping in FetchPatients. PatientId links a
/// patient to the Bills rows.
/// </summary>
public class Patients
{
    public int PatientId { get; set;}
    public string Name { get; set;}
    public string PatientNo { get; set;}

    public string AddedDate { get; set;}

    public string PhoneNo { get; set;}

    public string Address { get; set;}

    public string Age { get; set;}
}
/// <summary>
/// Patient screen: a prefix search list, a popup with one patient's invoices, a per-invoice
/// medicine list and invoice deletion. Every row element is found by child index, so the prefab
/// children must keep their order.
/// </summary>
public class PatientListView : MonoBehaviour
{
    private List<Patients> Patients_Details1 { get; set; } // List contain database Patients details PatientId, name , address etc.
    private List<Bill_Details2> Bills_Details2 { get; set; } // List Contain patient purchased bills details
    private List<Patient_Med_Details2> Patient_Meds_Details2 { get; set; } // List contain patients medicines details purchased
    private List<Patient_Med_Details2> Patient_Meds_Details3 { get; set; } // List contain patients medicines details purchased

    public GameObject PatientSearchItem; // This fields contains default and sample prefab for List Ui all Moddified and added when searching and choose to display in default UI prefab
    public GameObject PatientSearchContent; //This fields contains 'Content' game objects when display UI list displayed
    public GameObject PatientSearchView; // This fields contains View (List puprose )game objects of list UI for search patient name
    public GameObject popView; // This fields contains 'popView' game objects of popup which display patient details and past invoices
    public GameObject PatientBillItem; //This fields contains 'PatientBillItem' game objects of passed invoices 
    public GameObject PatientBillContent; //This fields contains 'PatientBillContent' game objects of pasted invoices list content
    public GameObject PatientBillItemSub; // This fields contains 'PatientItemSub' game objects of medicines purchased in a invoice
    public GameObject PatientBillContentSub; // This fields contains 'PatientItemSub' game objects of medicines purchased in a invoice content
    private GameObject PatientSearchItemDefault; // This fields contains default and sample prefab for List Ui all Moddified and added when stored db patients detials
    private GameObject PatientBillItemDefault; // This fields contains game object copy of PatientBillItem prefab 
    private GameObject PatientBillItemDefaultSub; // This fields contains game object copy of PatientBillItemSub prefab 
    private List<GameObject> PatientSearchAddObj = new List<GameObject>(); // This fields contains the list of PatientSearchItemDefault objects
    private List<GameObject> PatientItemAddObj = new List<GameObject>(); // This fields contains the list of PatientBillItemDefault objects
    private List<GameObject> PatientItemAddObjSub = new List<GameObject>(); // This fields contains the list of PatientBillItemDefaultSub objects
    public TMP_Text pat_name; // This fields contains patient name in popview display
    public TMP_Text pat_no; // This fields contains patient number in popview display
    public TMP_Text pat_phone;  // This fields contains patient phone number in popview display
    public TMP_Text pa_age; // This fields contains patient age in popview display
    public TMP_Text pa_adr;  // This fields contains patient address in popview display
    public TMP_InputField PatientSearch_Text; // This fields contains patient name typed when searching
    private int indexOfBill; // To stroe index value during searching
    [SerializeField]
    private List<PatientsData> _PatientData = new List<PatientsData>(); //This field contain serializeable class PatientData to deal with patient details and thier purchased invoices

    public GameObject deleteAlertView; // This fields contains 'deleteAlertView' game objects of poppup deleting any invoice
    public GameObject medDetailView; // This fields contains 'medDetailView' game objects of in meds detail attribute in invoice list

    public GameObject medDetailItem; // This fields contains 'medDetailItem' game objects of displayed meds details
    public GameObject medDetailContent; // This fields contains the 'Content' game objects of medicines details displayed 
    private GameObject medDetailDefault; // This fields contains the copy of medDetailItem game objects of medicines details displayed 
    private List<GameObject> medDetailDefaultSub = new List<GameObject>(); // This fields contains the copy of medDetailItem list game objects of medicines details displayed 
    private int indexBillDelx; // To stroe index value during invoice deleting
   
    private void Start()
    {   // At the time of Initalisation: FetchPatients until fetch patients from the database and assinged in to Patients_Details1 class
        // The patient list is read once here. Later searches only show or hide rows already built
        // from this snapshot.
        Patients_Details1 = FetchPatients();
        searchPatientnames();
    }

    private void Update()
    {

    }
    public void searchPatientnames()
    {
        // Rewrites the typed text as first letter upper and the rest lower, so "aNNa" becomes
        // "Anna". Matching ignores case.
        if(PatientSearch_Text.text.Length >= 1) //while typing name key to search patient names capitalised values exist
        {
            PatientSearch_Text.text = PatientSearch_Text.text.Substring(0,1).ToUpper() + PatientSearch_Text.text.Substring(1).ToLower(); //The text from the suser has been capitalised , lower for verify any upper key typed.
        }

        // Rows are built only on the first call. Later calls reuse them, so patients added after
        // Start do not appear until the scene reloads.
        if(PatientSearchAddObj.Count == 0)
        {   
            for(int i = 0; i < Patients_Details1.Count; i++)
            {// At the beginning search create copy of default searchitem prefab and modified
            // name on that copy and added to PatientSearchAddObj list

                PatientSearchItemDefault = Instantiate(PatientSearchItem, PatientSearchContent.transform, false);
                PatientSearchItemDefault.transform.localScale = new Vector3(1, 1, 1);

                PatientSearchItemDefault.transform.GetChild(1).GetComponentInChildren<TMP_Text>().text = Patients_Details1[i].Name ;
                PatientSearchItemDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().text = Patients_Details1[i].PatientNo ;
                PatientSearchItemDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().text = Patients_Details1[i].PhoneNo ;

                PatientSearchItemDefault.transform.GetChild(9).GetComponentInChildren<TMP_Text>().text = Patients_Details1[i].Address;


                // Each loop pass gets its own copy of the index for the lambda. Capturing i
                // directly would hand every button the final value of i.
                int x = i;
                // The index points into Patients_Details1, so that list must keep the same order
                // as the rows.
                PatientSearchItemDefault.transform.GetChild(8).GetComponent<Button>().onClick.AddListener(() => EditclickPatient(x)); // x to button eventlistener for use patient index value during clicking

                PatientSearchAddObj.Add(PatientSearchItemDefault);

            }

        }

        // A row stays visible if the text is a prefix of its name, else of its patient number,
        // else of its phone. Empty text is a prefix of everything, so every row shows.
        for(int j = 0; j < PatientSearchAddObj.Count; j++)
        {   // while searchad obj( which contain default ) name doesnt match with text typed hide or display the object with matching name
            // Set to "yes" once a field has matched, so the later checks cannot hide the row
            // again.
            string shown = ""; // shown can check whether the object are shwon already or not to avoid displayed;
            
            
            // Length check first, because Substring would throw when the field is shorter than the
            // typed text.
            if (PatientSearchAddObj[j].transform.GetChild(1).GetComponentInChildren<TMP_Text>().text.Length >= PatientSearch_Text.text.Length)
            {
                string s = PatientSearchAddObj[j].transform.GetChild(1).GetComponentInChildren<TMP_Text>().text.Substring(0,PatientSearch_Text.text.Length);
                if(PatientSearch_Text.text.ToLower() == s.ToLower())
                {   
                    PatientSearchAddObj[j].SetActive(true);
                    shown = "yes";

                }
                else
                {
                    PatientSearchAddObj[j].SetActive(false);
                }

            }
            else
            {
                PatientSearchAddObj[j].SetActive(false);
            }

            //check patient number
            if(shown != "yes")
            {
                if((PatientSearchAddObj[j].transform.GetChild(2).GetComponentInChildren<TMP_Text>().text.Length >= PatientSearch_Text.text.Length))
                {
                    string s = PatientSearchAddObj[j].transform.GetChild(2).GetComponentInChildren<TMP_Text>().text.Substring(0,PatientSearch_Text.text.Length);
                    Debug.Log("Testda" + PatientSearchAddObj[j].transform.GetChild(2).GetComponentInChildren<TMP_Text>().text);
                    Debug.Log("Testda" + s);
                    if(PatientSearch_Text.text.ToLower() == s.ToLower())
                    {   
                        Debug.Log("mudium");
                        PatientSearchAddObj[j].SetActive(true);
                        shown = "yes";

                    }
                    else
                    {
                        PatientSearchAddObj[j].SetActive(false);
                    }

                }
                else
                {
                    PatientSearchAddObj[j].SetActive(false);
                }

            }

            if(shown != "yes")
            {
                if((PatientSearchAddObj[j].transform.GetChild(3).GetComponentInChildren<TMP_Text>().text.Length >= PatientSearch_Text.text.Length))
                {
                    string s = PatientSearchAddObj[j].transform.GetChild(3).GetComponentInChildren<TMP_Text>().text.Substring(0,PatientSearch_Text.text.Length);
                    if(PatientSearch_Text.text.ToLower() == s.ToLower())
                    {   
                        PatientSearchAddObj[j].SetActive(true);


                    }
                    else
                    {
                        PatientSearchAddObj[j].SetActive(false);
                    }

                }
                else
                {
                    PatientSearchAddObj[j].SetActive(false);
                }

            }
                
            
        } 

    }

    public void EditclickPatient(int y) 
    {// while edit button is clicked in List-( to view patinetdetaisl and invoice details  which bought by these patients)
        indexOfBill = y;
        popView.SetActive(true);
        popupBillValues();
    
    }

    public void popupBillValues()
    {   // while clicking epdit button assinged value are displayed in popview ui

        pat_name.text = Patients_Details1[indexOfBill].Name;
        pat_no.text = Patients_Details1[indexOfBill].PatientNo;
        pat_phone.text = Patients_Details1[indexOfBill].PhoneNo;
        pa_age.text = Patients_Details1[indexOfBill].Age;
        pa_adr.text = Patients_Details1[indexOfBill].Address;
        Bills_Details2 = FetchBills(Patients_Details1[indexOfBill].PatientId);// to fetch the patient's bills and display in popview UI

        int p = 0; // variable to store index of patientdetails.
        // Bills are walked from last to first so the newest fetched bill is shown at the top.
        for(var c = Bills_Details2.Count - 1; c >= 0; c-- )
        {   //To display status in reverse  (for varia(variable assinged with last index i.e. count - 1); var greaterthan index 0(2; 2>= 0; 2--)--> ( 1; 1>=0; 1--)--> (0; 0>=0; 0--))

            // Copy of c for the button lambdas. It indexes Bills_Details2, not the on-screen
            // position.
            int x = c;
            PatientBillItemDefault = Instantiate(PatientBillItem, PatientBillContent.transform, false);
            PatientBillItemDefault.transform.localScale = new Vector3(1, 1, 1);

            PatientBillItemDefault.transform.GetChild(1).GetComponentInChildren<TMP_Text>().text = Bills_Details2[c].BillNo;
            PatientBillItemDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().text = Bills_Details2[c].BillDate;

            string discount = Bills_Details2[c].DiscountAmount.ToString();
            Debug.Log("Unda" + discount);
            PatientBillItemDefault.transform.GetChild(5).GetComponentInChildren<TMP_Text>().text = discount;

            PatientBillItemDefault.transform.GetChild(7).GetComponentInChildren<TMP_Text>().text = Bills_Details2[c].PaymentType;
            PatientBillItemDefault.transform.GetChild(9).GetComponentInChildren<TMP_Text>().text = Bills_Details2[c].TotalAmount.ToString();

            // Only the exact stored string "yes" enables deleting. Any other value, or a missing
            // key, hides the delete button.
            if(PlayerPrefs.GetString("EnableEdit") == "yes" ) // For admin Keyword == yes ; for other normal employees No
            {
                PatientBillItemDefault.transform.GetChild(12).GetComponent<Button>().onClick.AddListener(() => DeleteclickBill(x));
            }
            else
            {
                PatientBillItemDefault.transform.GetChild(12).gameObject.SetActive(false);
            }
            
            
            PatientBillItemDefault.transform.GetChild(13).GetComponent<Button>().onClick.AddListener(() => DetailclickBill(x)); //listen details button value x during clciked

            // Medicines for this bill are read while its row is being built, so there is one query
            // per bill.
            Patient_Meds_Details2 = FetchBillsMeds(Bills_Details2[c].BillId);// to display patients bought medicines


            for(int o =0; o < Patient_Meds_Details2.Count; o++)
            {

                Debug.Log("KKKKK" + o.ToString() + " " + c.ToString() + " " + p.ToString());

                // Child p of the content is the bill row built in this pass, because p counts rows
                // added so far. This holds only if the content had no children before this call.
                // Each call adds rows and never removes old ones.
                PatientBillItemDefaultSub = Instantiate(PatientBillItemSub, PatientBillContent.transform.GetChild(p).GetChild(11).GetChild(0).GetChild(0).GetComponentInChildren<Transform>().transform, false);
                // this lengthy code to fetch invoice meds data and display in the correct invoice sub content not in others (find the data correspond to correct patients)
                PatientBillItemDefaultSub.transform.localScale = new Vector3(1, 1, 1);

                PatientBillItemDefaultSub.transform.GetChild(0).GetComponentInChildren<TMP_Text>().text = Patient_Meds_Details2[o].MedicineName;
                PatientBillItemDefaultSub.transform.GetChild(1).GetComponentInChildren<TMP_Text>().text = Patient_Meds_Details2[o].GenericName;
                PatientBillItemDefaultSub.transform.GetChild(2).GetComponentInChildren<TMP_Text>().text = Patient_Meds_Details2[o].Quantity.ToString();
                PatientBillItemDefaultSub.transform.GetChild(3).GetComponentInChildren<TMP_Text>().text = Patient_Meds_Details2[o].BatchNo ;
                PatientBillItemDefaultSub.transform.GetChild(4).GetComponentInChildren<TMP_Text>().text = Patient_Meds_Details2[o].Amount.ToString();

                PatientItemAddObjSub.Add(PatientBillItemDefaultSub);


            }
            // p advances once per bill, whether or not the bill had medicines.
            p++;
            PatientItemAddObj.Add(PatientBillItemDefault);
        }


    }

    /// <summary>
    /// Reloading scene 1 discards every row built for the popup, which is how the next patient
    /// starts with an empty list.
    /// </summary>
    public void popViewClose()

    {// while end button displayed after clciked  popup view closed
        popView.SetActive(false);
        SceneManager.LoadScene(1);
    }


    public  void DeleteclickBill(int x) 
    {
        deleteAlertView.SetActive(true);
        // The chosen index is held until the user confirms in deleteBillYes.
        indexBillDelx = x;
    }

    public void DetailclickBill(int x)
    {
        medDetailView.SetActive(true);

        // Iterates over a copy because the loop removes items from the list it would otherwise be
        // enumerating. Clearing first keeps rows from the previous invoice from piling up.
        foreach(GameObject ob in medDetailDefaultSub.ToArray())
        {//medDetailDefaultsub are cloned already clicked invoice data so to display another clicked invoice remove precceding data from list

            Destroy(ob);
            medDetailDefaultSub.Remove(ob);
        }

        Debug.Log("bill " + Bills_Details2[x].BillId);
        
        Patient_Meds_Details3 = FetchBillsMeds(Bills_Details2[x].BillId);

        Debug.Log("No of bill " + Patient_Meds_Details3.Count);

        for(int i = 0; i < Patient_Meds_Details3.Count; i ++)
        {// display details in small popup
            medDetailDefault = Instantiate(medDetailItem, medDetailContent.transform, false);
           
            medDetailDefault.transform.localScale = new Vector3(1,1,1);

            // Row numbers start at 1 for display: the third medicine shows "3".
            int j=  i+1;
            medDetailDefault.transform.GetChild(0).GetChild(0).GetComponentInChildren<TMP_Text>().text = j.ToString();
            medDetailDefault.transform.GetChild(0).GetChild(1).GetComponentInChildren<TMP_Text>().text = Patient_Meds_Details3[i].MedicineName;
            medDetailDefault.transform.GetChild(0).GetChild(2).GetComponentInChildren<TMP_Text>().text = Patient_Meds_Details3[i].Quantity.ToString();
            medDetailDefault.transform.GetChild(0).GetChild(3).GetComponentInChildren<TMP_Text>().text = Patient_Meds_Details3[i].Amount.ToString();
            
            medDetailDefaultSub.Add(medDetailDefault);

        }

    }

     public  void detailBillClose() // close button in details medicine details
    {
        medDetailView.SetActive(false);
    }

      public  void deleteBillClose() //close button in deleting prompt
    {
        deleteAlertView.SetActive(false);
    }
    
    public  void deleteBillYes() //delte button in deleting prompt
    {
        
       // The index was stored by DeleteclickBill and refers to Bills_Details2 as fetched for the
       // open patient.
       int id_SuppMed = Bills_Details2[indexBillDelx].BillId;
       MarkPatientsBillAsDelete(id_SuppMed);
       deleteAlertView.SetActive(false);
       // The scene is reloaded so the lists are rebuilt without the deleted bill.
       SceneManager.LoadScene(1);

    }

    private void MarkPatientsBillAsDelete(int SupId) 
    {    
        
        // Create is among the flags, so a missing database file is created rather than raising an
        // error.
        var db = new  SQLite4Unity3d.SQLiteConnection(JsonToSqlite.Instance.databasePath("patients.db"), SQLite4Unity3d.SQLiteOpenFlags.ReadWrite | SQLite4Unity3d.SQLiteOpenFlags.Create, false);
        
        // Medicine lines are removed before their bill, so no Medicines row is left pointing at a
        // deleted BillId. The statements run separately, without a transaction.
        db.Execute("DELETE FROM Medicines WHERE BillId = ?", SupId); // Through Billid prompt deleted
        db.Execute("DELETE FROM Bills WHERE BillId = ?", SupId);
        db.Close();
        Debug.Log(string.Format("Medicine with ID {0} marked as sold out.",SupId));
    }


    /// <summary>
    /// Opens a new connection on each call, with the same path and flags as the other fetches. The
    /// query maps columns onto Patients by property name.
    /// </summary>
    List<Patients> FetchPatients() // to fetch all patinets details in the list
    {
        using (SQLiteConnection _connection = new SQLiteConnection(JsonToSqlite.Instance.databasePath("patients.db"), SQLite4Unity3d.SQLiteOpenFlags.ReadWrite | SQLite4Unity3d.SQLiteOpenFlags.Create, false))
        return _connection.Query<Patients>("SELECT * FROM Patients");
    }

    List<Bill_Details2> FetchBills(int n) // to fetch all Bills purchased by patient using id 
    {
        using (SQLiteConnection _connection = new SQLiteConnection(JsonToSqlite.Instance.databasePath("patients.db"), SQLite4Unity3d.SQLiteOpenFlags.ReadWrite | SQLite4Unity3d.SQLiteOpenFlags.Create, false))
        // The patient id is passed as a bound parameter, not pasted into the SQL text.
        return _connection.Query<Bill_Details2>("SELECT * FROM Bills WHERE PatientId = ?",n);
    }

      List<Patient_Med_Details2> FetchBillsMeds(int n) // to fetch all medicines purchased in a single invoice usinf billid
    {
        using (SQLiteConnection _connection = new SQLiteConnection(JsonToSqlite.Instance.databasePath("patients.db"), SQLite4Unity3d.SQLiteOpenFlags.ReadWrite | SQLite4Unity3d.SQLiteOpenFlags.Create, false))
        return _connection.Query<Patient_Med_Details2>("SELECT * FROM Medicines WHERE BillId = ?",n);
    }



}
