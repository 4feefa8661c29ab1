/*
 * Builds and keeps a draft supplier invoice of medicine lines, then writes it to a local SQLite
 * database. Start reloads the draft from two JSON autosave files through FileHandler. add checks
 * the form, works out the line's tax, appends the line, rewrites both files, records the medicine
 * name in medicines.db and calls CreateList. CreateList recomputes each line's discounted amount
 * and tax, and the labels for the whole invoice. save writes the header and all lines to
 * supplier.db in one transaction, and only on "SuccessDone" clears the draft and loads scene 1.
 * Typing in name fields runs searches that fill drop-downs of up to 50 rows.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using SQLite4Unity3d;

/// <summary>
/// The public GameObjects and input fields are wired in the Inspector and must be assigned before
/// the methods that use them run.
/// </summary>
public class productAddView : MonoBehaviour
{
    /// <summary>
    /// Rows under listitemsContent. CreateList and LoadFromJson both clear and refill this same
    /// list, so calling either one destroys the rows the other made.
    /// </summary>
    private List<GameObject> productAddObj = new List<GameObject>();
    /// <summary>
    /// Generic-name picker rows built by LoadFromJsonGeneric. GenericNameValueChange shows or hides
    /// them by prefix.
    /// </summary>
    private List<GameObject> genericAddObj = new List<GameObject>();
    /// <summary>
    /// Manufacturer picker rows. They are rebuilt by LoadFromJsonManufacture and filtered by
    /// ManufactureNameValueChange.
    /// </summary>
    private List<GameObject> ManufactureAddObj = new List<GameObject>();
    /// <summary>
    /// Supplier picker rows. They are rebuilt by LoadFromJsonSupplier and filtered by
    /// SupplierNameValueChange.
    /// </summary>
    private List<GameObject> SupplierAddObj = new List<GameObject>();
    /// <summary>
    /// Medicine drop-down rows in the order built. The row numbers captured by their buttons are
    /// positions in this list, so rows are only ever removed all at once.
    /// </summary>
    private List<GameObject> TempMedName = new List<GameObject>();
    /// <summary>
    /// Generic drop-down rows, indexed the same way for clickGenericAdd.
    /// </summary>
    private List<GameObject> TempGenName = new List<GameObject>();
    public GameObject productScroller;
    public GameObject genericScroller;
    public GameObject ManufactureScroller;
    public GameObject SupplierScroller;
    public GameObject saveBut;
    public GameObject savelog;
    private GameObject listItemsDefault;
    private GameObject genericlistItemDefault;
    private GameObject ManufaturelistItemDefault;
    private GameObject SupplierlistItemDefault;
    private GameObject tempMednameDefault;
    private GameObject tempGenericnameDefault;
    public GameObject listItems;
    public GameObject listitemsContent;
    public GameObject alertView;
    public GameObject genericItem;
    public GameObject genericitemContent;
    public GameObject ManufactureItem;
    public GameObject ManufactureitemContent;
    public GameObject SupplierItem;
    public GameObject SupplieritemContent;
    public GameObject loadingView;
    public GameObject listtempmedname;
    public GameObject listtempmedContent;
    public GameObject listtempgenericname;
    public GameObject listtempgenericContent;
    
    /// <summary>
    /// Each save call appends one entry here; the new entry's index is the count before the append.
    /// </summary>
    [SerializeField] private List<SupplierData> _SupplierData = new List<SupplierData>();
    /// <summary>
    /// Draft invoice lines. They are written to TempProductAutoSave.json after every add and
    /// delete, so a restart restores them.
    /// </summary>
    [SerializeField] private List<Item_details> _TempItemData = new List<Item_details>();
    /// <summary>
    /// Draft invoice header. add and Deleteclickproduct clear it and add exactly one entry before
    /// writing it to TempSupplierAutoSave.json.
    /// </summary>
    [SerializeField] private List<TempSupplierData> _TempSupplierData = new List<TempSupplierData>();
    [SerializeField] private List<mednameTempData> _TempDefautMedName = new List<mednameTempData>();
    /// <summary>
    /// Shared result buffer. StaticMedNames and StaticGenericNames each replace it with a fresh
    /// query result; GetMedicinesFromDatabase appends to it.
    /// </summary>
    [SerializeField] private List<Medicine> _TempDefautMedName1 = new List<Medicine>();

    public TMP_InputField ProductName_Text,Quantity,unitprice,mrp,batchno,hsncode,expdate,genericName,manufactureName,supplierName,box_text
    ,stripe_text,freeStripes,tablet_text,netCost_text,perTabPrice_text,perTabSellPrice_text,invoice_No_text,pay_received_date_text,invoice_date,invoice_Amount;
    public TMP_Text tax_Percent_text,TotalTax_text,Discount_Text,Supp_PayStatus;
    public TMP_Text   debuglog1; 
    /// <summary>
    /// Running tax and invoice totals. Start restores them from the autosaved header and add
    /// increases them; CreateList does not change them.
    /// </summary>
    private float tempTotaltax, tempTotalInvoiceAmount;

    /// <summary>
    /// includeSupTax1 is shown while IncludeSupTax is 0, the mode where the entered net cost
    /// already contains the tax.
    /// </summary>
    public GameObject includeSupTax1, MedicinedropDownList,GenericdropDownList;
    // Start is called before the first frame update
    void Start()
    {
        // Setup runs only when the "View" preference equals "ProductAddView"; otherwise Start
        // leaves the screen untouched.
        if(PlayerPrefs.GetString("View") == "ProductAddView"){
            saveBut.SetActive(false);
            tempTotaltax = 0;
            tempTotalInvoiceAmount = 0;
            PlayerPrefs.SetString("DatePicked", "");
        
            // An unset IncludeSupTax reads as 0, so tax-inclusive mode is the default.
            if(PlayerPrefs.GetInt("IncludeSupTax") == 0){
                includeSupTax1.SetActive(true);
            }else{
                includeSupTax1.SetActive(false);
            }
            MedicinedropDownList.SetActive(false);
            _TempItemData = FileHandler.ReadListFromJSON<Item_details>("TempProductAutoSave.json");
        
            if(_TempDefautMedName.Count == 0){
                Debug.Log(_TempDefautMedName.Count);
            }
            // With no draft lines the header file is not read. With lines, index 0 is read, which
            // relies on add and Deleteclickproduct writing both files together.
            if(_TempItemData.Count == 0){
                Debug.Log("No Temp Data");
            }else{
        
                _TempSupplierData = FileHandler.ReadListFromJSON<TempSupplierData>("TempSupplierAutoSave.json");
                supplierName.text = _TempSupplierData[0].Temp_supplier_Name;
                invoice_No_text.text = _TempSupplierData[0].Temp_invoiceNo;
                pay_received_date_text.text = _TempSupplierData[0].Temp_Supplier_recei_date;
                invoice_date.text = _TempSupplierData[0].Temp_invoice_date;
                invoice_Amount.text =  _TempSupplierData[0].Temp_invoice_Amount;
                TotalTax_text.text = _TempSupplierData[0].Temp_Tax;
                // float.TryParse yields 0 for empty or non-numeric text, so a blank saved total
                // restarts the running sum at 0.
                float.TryParse(TotalTax_text.text, out tempTotaltax);
                float.TryParse(invoice_Amount.text,out tempTotalInvoiceAmount);
                    // CreateList replaces the tax and amount texts just loaded with values
                    // recomputed from the lines, but tempTotaltax and tempTotalInvoiceAmount keep
                    // the loaded numbers.
                    CreateList();
            }
            Debug.Log("ProductAddView");
        }
    }

    /// <summary>
    /// Any stored value other than 0 is treated as 1 and switched back to 0. Totals already on
    /// screen are recomputed in the new mode only on the next CreateList.
    /// </summary>
    public void includeSupTaxBut(){
        if(PlayerPrefs.GetInt("IncludeSupTax") == 0){
            PlayerPrefs.SetInt("IncludeSupTax", 1);
            includeSupTax1.SetActive(false);
        }else{
            PlayerPrefs.SetInt("IncludeSupTax", 0);
            includeSupTax1.SetActive(true);
        }
    }

    public void add()
    {
        // The loading view is shown and hidden in the same call with no yield between, so both
        // happen before the next frame is drawn.
        loadingView.SetActive(true);
        // Product name, quantity, MRP, batch number, expiry date, net cost and strips are
        // required; any empty one shows alertView and nothing is added. Unit price, HSN, tablets,
        // generic and manufacturer may be blank.
        if (ProductName_Text.text.Equals(""))
        {
            alertView.SetActive(true);
        }
        else if (Quantity.text.Equals(""))
        {
            alertView.SetActive(true);
        }else if(mrp.text.Equals(""))
        {
            alertView.SetActive(true);
        }else if(batchno.text.Equals(""))
        {
            alertView.SetActive(true);
        }else if(expdate.text.Equals(""))
        {
            alertView.SetActive(true);
        }else if (netCost_text.text.Equals(""))
        {
            alertView.SetActive(true);
        }else if (stripe_text.text.Equals(""))
        {
            alertView.SetActive(true);
        }
        else
        {
            saveBut.SetActive(true);

            // The entry date is built as the year, then month, then day, each zero-padded. For
            // example, day 05 of month 03 gives the four-digit year followed by "0305".
            string outputDate,month,yearOutput;
            
            DateTime temp = DateTime.UtcNow;
            temp = temp.ToLocalTime();
            outputDate = temp.ToString("dd"); 
            temp = DateTime.UtcNow;
            temp = temp.ToLocalTime();
            month = temp.ToString("MM"); 
            temp = DateTime.UtcNow;
            temp = temp.ToLocalTime();
            yearOutput = temp.ToString("yyyy")+month+outputDate;
            // An empty or non-numeric tax percent counts as 0%, giving a line tax of 0 in both
            // modes.
            float TaxPercent = 0;
            float.TryParse(tax_Percent_text.text, out TaxPercent);
            float Cal_tax_text = 0, Cal_invoice_amount = 0;


            // The net cost text is the line amount used for tax. If it cannot be parsed, both the
            // amount and its tax are 0.
            if(Cal_invoice_amount == 0){
                float.TryParse(netCost_text.text, out Cal_invoice_amount);
            }
            // The tax is taken out of a tax-inclusive amount (118 at 18% gives 118 - 118/1.18 =
            // 18), or added on top of one without it (100 at 18% gives 18), as in CreateList.
            if(PlayerPrefs.GetInt("IncludeSupTax") == 0){
                Cal_tax_text = Cal_invoice_amount - (Cal_invoice_amount /( 1+(TaxPercent/100)));
            }else{
                Cal_tax_text = Cal_invoice_amount /100* TaxPercent;
            }

            Debug.Log("Tax: " +Cal_tax_text.ToString()+ "  "+ Cal_invoice_amount.ToString()+"  "+ TaxPercent.ToString());

            // These running sums use the undiscounted amount. They go into the header written
            // below, while CreateList later shows discounted totals in the same two text fields.
            tempTotaltax = tempTotaltax + Cal_tax_text;
            TotalTax_text.text = tempTotaltax.ToString();

            tempTotalInvoiceAmount = tempTotalInvoiceAmount + Cal_invoice_amount;
            invoice_Amount.text = tempTotalInvoiceAmount.ToString();

            // The line is recorded with today's entry date, the tax percent and the computed tax,
            // alongside the raw form texts.
            _TempItemData.Add(new Item_details(ProductName_Text.text, Quantity.text , unitprice.text, mrp.text, batchno.text, hsncode.text, expdate.text, yearOutput,  stripe_text.text, box_text.text, tablet_text.text, freeStripes.text, genericName.text, manufactureName.text, netCost_text.text,  perTabPrice_text.text, perTabSellPrice_text.text, 0, TaxPercent,Cal_tax_text ,0,0));

            // The header keeps a single entry with the current totals. Both files are rewritten so
            // that Start can restore exactly this state.
            _TempSupplierData.Clear();
            _TempSupplierData.Add(new TempSupplierData(supplierName.text, invoice_No_text.text , pay_received_date_text.text,invoice_date.text,invoice_Amount.text,tempTotaltax.ToString()));
            FileHandler.SaveToJSON<Item_details>(_TempItemData, "TempProductAutoSave.json");
            FileHandler.SaveToJSON<TempSupplierData>(_TempSupplierData, "TempSupplierAutoSave.json");
            // insertMedicines reads the product, manufacturer and generic fields, so it must run
            // before they are cleared below.
            insertMedicines();


            // Only the per-medicine fields are cleared. Supplier, invoice number, dates, box
            // count, tax percent and discount stay for the next line.
            ProductName_Text.text = "";
            Quantity.text = "";
            unitprice.text = "";
            mrp.text = "";
            batchno.text = "";
            expdate.text = "";
            genericName.text = "";
            tablet_text.text = "";
            hsncode.text = "";
            manufactureName.text = "";
            netCost_text.text = "";
            stripe_text.text = "";
            freeStripes.text = "";
            perTabPrice_text.text = "";
            perTabSellPrice_text.text = "";
            GenericdropDownList.SetActive(false);
            MedicinedropDownList.SetActive(false);
            // CreateList rebuilds the rows and the totals shown, and shows saveBut because the
            // draft now has at least one line.
            CreateList();
        }

        loadingView.SetActive(false);
    }

    /// <summary>
    /// Returns the amount left after the percentage in Discount_Text. For example, 200 with "10"
    /// gives 200/100*10 = 20 off, so 180. A discount of exactly 100 returns 0.
    /// </summary>
    public float discountcalcReturn(float total_Amount){
        float DiscAmount = 0;

        DiscAmount = total_Amount/100;
        // An empty discount is written back into the UI as "0", so the amount comes back
        // unchanged. Non-numeric text makes float.Parse throw a FormatException.
        if(Discount_Text.text == ""){
            Discount_Text.text = "0";
        }
        DiscAmount = DiscAmount * float.Parse(Discount_Text.text);
        DiscAmount = total_Amount - DiscAmount;

        if(float.Parse(Discount_Text.text) == 100){
            DiscAmount = 0;
        }

        return DiscAmount;
    }

    /// <summary>
    /// Destroys the old rows and builds one row per draft line. Line fields go into the listItems
    /// prefab's children 12–17 and 19–23, and the delete button is child 24, so those indices must
    /// match the prefab.
    /// </summary>
    public void CreateList()
    {
        float temptotal = 0, temptax = 0 ;
        // The loop runs over a ToArray copy, so removing from productAddObj during the loop does
        // not disturb it.
        foreach (var DatabaseObject in productAddObj.ToArray())
        {
            Destroy(DatabaseObject);
            productAddObj.Remove(DatabaseObject);
        }
        for (int i = 0; i < _TempItemData.Count; i++)
        {
            listItemsDefault = Instantiate(listItems, listitemsContent.transform, false);
            listItemsDefault.transform.localScale= new Vector3(1,1,1);//setting scale to 1 for instantiated object
            
            //setting text to instantiated object
            listItemsDefault.transform.GetChild(12).GetComponentInChildren<TMP_Text>().text = _TempItemData[i].Medicene_Name;
            listItemsDefault.transform.GetChild(13).GetComponentInChildren<TMP_Text>().text = _TempItemData[i].Quantity;
            listItemsDefault.transform.GetChild(14).GetComponentInChildren<TMP_Text>().text = _TempItemData[i].TabletNo;
            listItemsDefault.transform.GetChild(15).GetComponentInChildren<TMP_Text>().text = _TempItemData[i].Mrp;
            listItemsDefault.transform.GetChild(16).GetComponentInChildren<TMP_Text>().text = _TempItemData[i].BatchNo;
            listItemsDefault.transform.GetChild(17).GetComponentInChildren<TMP_Text>().text = _TempItemData[i].exDate;
            listItemsDefault.transform.GetChild(19).GetComponentInChildren<TMP_Text>().text = _TempItemData[i].ManufactureName;
            listItemsDefault.transform.GetChild(20).GetComponentInChildren<TMP_Text>().text = _TempItemData[i].FreeStrip;
            listItemsDefault.transform.GetChild(21).GetComponentInChildren<TMP_Text>().text = _TempItemData[i].StripNo;
            listItemsDefault.transform.GetChild(22).GetComponentInChildren<TMP_Text>().text = _TempItemData[i].netCost;
            listItemsDefault.transform.GetChild(23).GetComponentInChildren<TMP_Text>().text = _TempItemData[i].perTabSPrice;

            // row is copied inside the loop so each button keeps its own index. The indices stay
            // valid because every delete rebuilds all rows from the list.
            int row = i;
            listItemsDefault.transform.GetChild(24).GetComponent<Button>().onClick.AddListener(delegate { Deleteclickproduct(row); });
            
            // A line with an empty or non-numeric netCost makes float.Parse throw here, which
            // add's required net cost prevents for lines it creates.
            float Cal_invoice_amount = discountcalcReturn(float.Parse(_TempItemData[i].netCost));
            // The total adds the unrounded discounted amount, while the line stores the value
            // rounded to two decimals. For example, 224 at a 50% discount adds 112 and stores
            // 112.00.
            temptotal = Cal_invoice_amount+temptotal;

            
            Cal_invoice_amount = changeTwoDigit(Cal_invoice_amount);
            _TempItemData[i].AfterDiscNetAmount = Cal_invoice_amount;

            

            float tempTaxPercent = _TempItemData[i].TaxPercent;

            // In inclusive mode the tax is extracted from the line. For example, 112 at 12% gives
            // 12. Otherwise the tax is added on top (100 at 12% gives 12). Either is stored on the
            // line and counted in the total.
            if(PlayerPrefs.GetInt("IncludeSupTax") == 0){
                // The tax is worked out from the discounted amount. For example, 224 at 50% off
                // gives 112, and at 12% inclusive that is 12 of tax.
                float Cal_tax_text = Cal_invoice_amount - (Cal_invoice_amount /( 1+(tempTaxPercent/100)));

                _TempItemData[i].AfterDiscTaxAmount = Cal_tax_text;
                
                temptax = temptax + Cal_tax_text;
            }else{
                float tempTax_text =  Cal_invoice_amount /100* tempTaxPercent;
                _TempItemData[i].AfterDiscTaxAmount = tempTax_text;
                temptax = temptax + tempTax_text;
            }
            // These texts are overwritten on every pass, so after the loop they hold the totals
            // over all lines.
            TotalTax_text.text = temptax.ToString();
            invoice_Amount.text = temptotal.ToString();
            productAddObj.Add(listItemsDefault);
        }
        // With no lines, both totals are reset to "0" and saving is disabled.
        if(_TempItemData.Count == 0){
            TotalTax_text.text = "0";
            invoice_Amount.text = "0";
            saveBut.SetActive(false);
            
        }else{
            saveBut.SetActive(true);
        }

    }

    /// <summary>
    /// Deletes line d and rebuilds the list. The rewritten header takes its amount from
    /// invoice_Amount as CreateList just set it, and its tax from tempTotaltax minus the line's
    /// stored TaxAmount.
    /// </summary>
    public void Deleteclickproduct(int d){
        tempTotaltax = tempTotaltax - _TempItemData[d].TaxAmount;
        _TempItemData.RemoveAt(d);
        CreateList();

        _TempSupplierData.Clear();
        _TempSupplierData.Add(new TempSupplierData(supplierName.text, invoice_No_text.text , pay_received_date_text.text,invoice_date.text,invoice_Amount.text,tempTotaltax.ToString()));
        FileHandler.SaveToJSON<Item_details>(_TempItemData, "TempProductAutoSave.json");
        FileHandler.SaveToJSON<TempSupplierData>(_TempSupplierData, "TempSupplierAutoSave.json");
    }

     /// <summary>
     /// Tab moves focus in a fixed order: supplier, invoice number, product, manufacturer, generic,
     /// HSN, tablets, MRP, batch, strips, free strips, net cost. The else-if chain handles one step
     /// per frame.
     /// </summary>
     private void Update()
     {
        if (Input.GetKeyDown(KeyCode.Tab) && supplierName.isFocused)
        {
            invoice_No_text.ActivateInputField();
        }else if (Input.GetKeyDown(KeyCode.Tab) && invoice_No_text.isFocused)
        {
            ProductName_Text.ActivateInputField();
        }else if (Input.GetKeyDown(KeyCode.Tab) && ProductName_Text.isFocused)
        {
            // Leaving the product field closes both drop-downs and destroys the medicine rows, so
            // their captured row numbers never outlive them.
            MedicinedropDownList.SetActive(false);
            GenericdropDownList.SetActive(false);
            manufactureName.ActivateInputField();
            DestroyMedicinedropDownList();
        }else if (Input.GetKeyDown(KeyCode.Tab) && manufactureName.isFocused)
        {
            MedicinedropDownList.SetActive(false);
            GenericdropDownList.SetActive(false);
            // Leaving the manufacturer field destroys the generic rows before focus moves to the
            // generic field.
            DestroyGenericdropDownList();
            genericName.ActivateInputField();
        }else if (Input.GetKeyDown(KeyCode.Tab) && genericName.isFocused)
        {
            hsncode.ActivateInputField();
        }else if (Input.GetKeyDown(KeyCode.Tab) && hsncode.isFocused)
        {
            tablet_text.ActivateInputField();
        }else if (Input.GetKeyDown(KeyCode.Tab) && tablet_text.isFocused)
        {
            mrp.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.Tab) && mrp.isFocused)
        {
            batchno.ActivateInputField();
        }else if (Input.GetKeyDown(KeyCode.Tab) && batchno.isFocused)
        {
            stripe_text.ActivateInputField();
        }else if (Input.GetKeyDown(KeyCode.Tab) && stripe_text.isFocused)
        {
            freeStripes.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.Tab) && freeStripes.isFocused)
        {
            netCost_text.ActivateInputField();
        }
        

        // Return closes both drop-downs without changing any field text.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            MedicinedropDownList.SetActive(false);
            GenericdropDownList.SetActive(false);
        }
        // While any of these fields has focus, both drop-downs are forced closed every frame.
        if(freeStripes.isFocused == true || stripe_text.isFocused == true || batchno.isFocused == true || mrp.isFocused == true || tablet_text.isFocused == true || hsncode.isFocused == true || manufactureName.isFocused == true)
        {
            MedicinedropDownList.SetActive(false);
            GenericdropDownList.SetActive(false);
        }
     }

     /// <summary>
     /// Iterates over a copy so entries can be removed from TempMedName during the loop. The list
     /// is empty afterwards.
     /// </summary>
     public void DestroyMedicinedropDownList(){
        foreach (var DatabaseObject in TempMedName.ToArray())
        {
            Destroy(DatabaseObject.gameObject);
            TempMedName.Remove(DatabaseObject);
        }
     }
     /// <summary>
     /// Same as DestroyMedicinedropDownList, for TempGenName.
     /// </summary>
     public void DestroyGenericdropDownList(){
        foreach (var DatabaseObject in TempGenName.ToArray())
        {
            Destroy(DatabaseObject.gameObject);
            TempGenName.Remove(DatabaseObject);
        }
     }

    public void onselectProductName()
    {
        // The picker opens only when at least one product file has been recorded; a count of 0 or
        // an unset count keeps it closed.
        if(PlayerPrefs.GetInt("ProductNameNo") != 0){
        productScroller.SetActive(true);
        }
    }
    public void onDeselectProductName()
    {
        productScroller.SetActive(false);
    }

    /// <summary>
    /// Opens the generic picker only when the stored GenricNo count is non-zero.
    /// </summary>
    public void onselectGenericName()
    {
        if(PlayerPrefs.GetInt("GenricNo") != 0){
        genericScroller.SetActive(true);
        }
    }
    public void onDeselectGenericName()
    {
        genericScroller.SetActive(false);
    }

    /// <summary>
    /// Opens the manufacturer picker only when the stored ManuNo count is non-zero.
    /// </summary>
    public void onselectManufatureName()
    {
        if(PlayerPrefs.GetInt("ManuNo") != 0){
        ManufactureScroller.SetActive(true);
        }
    }
    public void onDeselectManufactureName()
    {
        ManufactureScroller.SetActive(false);
    }

    /// <summary>
    /// Opens the supplier picker only when the stored SupplierNo count is non-zero.
    /// </summary>
    public void onselectSupplierName()
    {
        if(PlayerPrefs.GetInt("SupplierNo") != 0){
        SupplierScroller.SetActive(true);
        }
    }
    public void onDeselectSupplierName()
    {
        SupplierScroller.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the supplier picker from files Supplier0.json to Supplier(n-1).json under
    /// Application.dataPath/SupplierName, where n is SupplierNo. For example, 3 reads Supplier0,
    /// Supplier1 and Supplier2. A missing file makes File.ReadAllText throw.
    /// </summary>
    public void LoadFromJsonSupplier()
    {
        for(int i =0;i<SupplierAddObj.Count;i++){
            Destroy(SupplierAddObj[i]);
        }
        SupplierAddObj.Clear();
        for (int i = 1; i <= PlayerPrefs.GetInt("SupplierNo"); i++)
        {
            SupplierName jsonScript = JsonUtility.FromJson<SupplierName>(System.IO.File.ReadAllText(Application.dataPath + "/SupplierName/Supplier" + (i - 1).ToString() + ".json"));

            Debug.Log("unda" + PlayerPrefs.GetInt("SupplierNo").ToString());
            SupplierlistItemDefault = Instantiate(SupplierItem, SupplieritemContent.transform, false);
            SupplierlistItemDefault.transform.localScale= new Vector3(1,1,1);//setting scale to 1 for instantiated object
            SupplierlistItemDefault.transform.GetChild(1).GetComponentInChildren<TMP_Text>().text = jsonScript.SupplierName1;
            // tempStr is copied inside the loop so each button fills in its own supplier name.
            string tempStr = jsonScript.SupplierName1;
            SupplierlistItemDefault.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(()=>{ supplierName.text = tempStr; SupplierScroller.SetActive(false); });
            SupplierAddObj.Add(SupplierlistItemDefault);
        }
    }

    /// <summary>
    /// Shows rows whose name starts with the typed text, with a case-sensitive match. For example,
    /// "Ab" shows "Abc" and hides "Ac" and "A". Empty text matches every row, since Substring(0,0)
    /// is "".
    /// </summary>
    public void SupplierNameValueChange(){
        for(int j = 0;j<SupplierAddObj.Count;j++){
            Debug.Log("Unda "+supplierName.text.Length.ToString());
            if(SupplierAddObj[j].transform.GetChild(1).GetComponentInChildren<TMP_Text>().text.Length >= (supplierName.text.Length)){
                string Temp_Text = SupplierAddObj[j].transform.GetChild(1).GetComponentInChildren<TMP_Text>().text.Substring(0,supplierName.text.Length);
                if(supplierName.text == Temp_Text){
                    SupplierAddObj[j].SetActive(true);
                }else{
                    SupplierAddObj[j].SetActive(false);
                }
            }else{
                SupplierAddObj[j].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same as LoadFromJsonSupplier, reading ManufactureName/Manufacture{i}.json up to ManuNo
    /// files. Each button copies its name into manufactureName.
    /// </summary>
    public void LoadFromJsonManufacture()
    {
        for(int i =0;i<ManufactureAddObj.Count;i++){
            Destroy(ManufactureAddObj[i]);
        }
        ManufactureAddObj.Clear();
        for (int i = 1; i <= PlayerPrefs.GetInt("ManuNo"); i++)
        {
            ManufactureName jsonScript = JsonUtility.FromJson<ManufactureName>(System.IO.File.ReadAllText(Application.dataPath + "/ManufactureName/Manufacture" + (i - 1).ToString() + ".json"));

            Debug.Log("unda" + PlayerPrefs.GetInt("ManuNo").ToString());
            ManufaturelistItemDefault = Instantiate(ManufactureItem, ManufactureitemContent.transform, false);
            ManufaturelistItemDefault.transform.localScale= new Vector3(1,1,1);//setting scale to 1 for instantiated object
            ManufaturelistItemDefault.transform.GetChild(1).GetComponentInChildren<TMP_Text>().text = jsonScript.ManufactureName1;
            string tempStr = jsonScript.ManufactureName1;
            ManufaturelistItemDefault.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(()=>{ manufactureName.text = tempStr; ManufactureScroller.SetActive(false); });
            ManufactureAddObj.Add(ManufaturelistItemDefault);
        }
    }

    /// <summary>
    /// Case-sensitive prefix filter over manufacturer rows, following the same rules as
    /// SupplierNameValueChange.
    /// </summary>
    public void ManufactureNameValueChange(){
        for(int j = 0;j<ManufactureAddObj.Count;j++){
            Debug.Log("Unda "+manufactureName.text.Length.ToString());
            if(ManufactureAddObj[j].transform.GetChild(1).GetComponentInChildren<TMP_Text>().text.Length >= (manufactureName.text.Length)){
                string Temp_Text = ManufactureAddObj[j].transform.GetChild(1).GetComponentInChildren<TMP_Text>().text.Substring(0,manufactureName.text.Length);
                if(manufactureName.text == Temp_Text){
                    ManufactureAddObj[j].SetActive(true);
                }else{
                    ManufactureAddObj[j].SetActive(false);
                }
            }else{
                ManufactureAddObj[j].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Reads product{i}.json directly under Application.dataPath for ProductNameNo files. These
    /// rows use children 1 and 2 of listItems, the same prefab and list as CreateList.
    /// </summary>
    public void LoadFromJson()
    {
        for(int i =0;i<productAddObj.Count;i++){
            Destroy(productAddObj[i]);
        }
        productAddObj.Clear();
        for (int i = 1; i <= PlayerPrefs.GetInt("ProductNameNo"); i++)
        {
            productSave jsonScript = JsonUtility.FromJson<productSave>(System.IO.File.ReadAllText(Application.dataPath + "/product" + (i - 1).ToString() + ".json"));

            listItemsDefault = Instantiate(listItems, listitemsContent.transform, false);
            listItemsDefault.transform.localScale= new Vector3(1,1,1);//setting scale to 1 for instantiated object
            listItemsDefault.transform.GetChild(1).GetComponentInChildren<TMP_Text>().text = jsonScript.ProductName;
            string tempStr = jsonScript.ProductName;
            listItemsDefault.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(()=>Editclick(tempStr));

            productAddObj.Add(listItemsDefault);
        }
    }

    /// <summary>
    /// Reads GenericName/Generic{i}.json for GenricNo files. Each button passes its name to
    /// EditclickGeneric.
    /// </summary>
    public void LoadFromJsonGeneric()
    {
        for(int i =0;i<genericAddObj.Count;i++){
            Destroy(genericAddObj[i]);
        }
        genericAddObj.Clear();
        for (int i = 1; i <= PlayerPrefs.GetInt("GenricNo"); i++)
        {
            GenericName jsonScript = JsonUtility.FromJson<GenericName>(System.IO.File.ReadAllText(Application.dataPath + "/GenericName/Generic" + (i - 1).ToString() + ".json"));

            Debug.Log("unda" + PlayerPrefs.GetInt("GenricNo").ToString());
            genericlistItemDefault = Instantiate(genericItem, genericitemContent.transform, false);
            genericlistItemDefault.transform.localScale= new Vector3(1,1,1);//setting scale to 1 for instantiated object
            genericlistItemDefault.transform.GetChild(1).GetComponentInChildren<TMP_Text>().text = jsonScript.GenericName1;
            string tempStr = jsonScript.GenericName1;
            genericlistItemDefault.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(()=>EditclickGeneric(tempStr));
            genericAddObj.Add(genericlistItemDefault);
        }
    }

    /// <summary>
    /// Normalizes the text to a capital first letter and lowercase rest, so "pARACETAMOL" becomes
    /// "Paracetamol". It then filters rows by case-sensitive prefix against the normalized text.
    /// </summary>
    public void GenericNameValueChange(){
        if(genericName.text.Length >= 1){
            genericName.text = genericName.text.Substring(0,1).ToUpper() + genericName.text.Substring(1).ToLower();
        }
        for(int j = 0;j<genericAddObj.Count;j++){
            Debug.Log("Unda "+genericName.text.Length.ToString());
            if(genericAddObj[j].transform.GetChild(1).GetComponentInChildren<TMP_Text>().text.Length >= (genericName.text.Length)){
                string Temp_Text = genericAddObj[j].transform.GetChild(1).GetComponentInChildren<TMP_Text>().text.Substring(0,genericName.text.Length);
                if(genericName.text == Temp_Text){
                    genericAddObj[j].SetActive(true);
                }else{
                    genericAddObj[j].SetActive(false);
                }
            }else{
                genericAddObj[j].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Applies the same first-letter capitalization to the product name as it is typed.
    /// </summary>
    public void productNameValueChange(){
        if(ProductName_Text.text.Length >= 1){
            ProductName_Text.text = ProductName_Text.text.Substring(0,1).ToUpper() + ProductName_Text.text.Substring(1).ToLower();
        }
    }

    /// <summary>
    /// Works out quantity as tablets × strips × boxes + tablets × free strips. For example, 10
    /// tablets, 3 strips, 2 boxes and 1 free strip give 60 + 10 = 70.
    /// </summary>
    public void StripOrBoxNameValueChange(){
        // Blank box, strip and tablet counts count as 1, blank free strips as 0, and blank net
        // cost and MRP as 1. Non-integer counts make int.Parse throw.
        int box = 1, stripe = 1, Fstripe = 0 , tabletno = 1, totalTabletNo = 0;
        float netcost = 0,perSellTab;

        if(box_text.text == ""){
            box = 1;
        }else{
            box = int.Parse(box_text.text);
        }
        if(stripe_text.text == ""){
            stripe = 1;
        }else{
            stripe = int.Parse(stripe_text.text);
        }
        if(freeStripes.text == ""){
            Fstripe = 0;
        }else{
            Fstripe = int.Parse(freeStripes.text);
        }
        if(tablet_text.text == ""){
            tabletno = 1;
        }else{
            tabletno = int.Parse(tablet_text.text);
        }
        if(netCost_text.text == ""){
            netcost = 1;
        }else{
            netcost = float.Parse(netCost_text.text);
        }
        if(mrp.text == ""){
            perSellTab = 1;
        }else{
            perSellTab = float.Parse(mrp.text);
        }

        totalTabletNo = tabletno*stripe;
        totalTabletNo = box * totalTabletNo;
        totalTabletNo = tabletno*Fstripe + totalTabletNo;

        Quantity.text = totalTabletNo.ToString();

        float TotalCost1 = 1;
        
        // Quantity is read back from the text just written, so it equals totalTabletNo.
        TotalCost1 = float.Parse(Quantity.text);

        float TotalCost2 = 1;

        // Cost per tablet is net cost over total tablets: 700 over 70 gives 10. Float division by
        // zero gives Infinity or NaN text, not an exception.
        TotalCost2 = netcost/TotalCost1;

        perTabPrice_text.text = TotalCost2.ToString();

        // Selling price per tablet is the MRP over tablets per strip. For example, 50 over 10
        // gives 5.
        float ptSell = perSellTab / tabletno;
        perTabSellPrice_text.text = ptSell.ToString();
    }

    /// <summary>
    /// Called by a product picker row. It copies the chosen name into the product field and closes
    /// the picker.
    /// </summary>
    public void Editclick(string b)
    {
        Debug.Log("mm");
        ProductName_Text.text = b;
        productScroller.SetActive(false);
    }
    public void EditclickGeneric(string b)
    {
        Debug.Log("mm");
        genericName.text = b;
        genericScroller.SetActive(false);
    }

    /// <summary>
    /// The save button is hidden first so it cannot be pressed again while the write runs. It is
    /// shown again only if the write fails.
    /// </summary>
    public void save(){
        saveBut.SetActive(false);
        savelog.SetActive(true);

        // The new entry gets index newIndex, so _SupplierData[newIndex] is the one just added.
        int newIndex = _SupplierData.Count;
        Debug.Log(newIndex);
        // The entry takes the current header texts and the draft line list. A failed save leaves
        // the entry here, so a retry appends another at the next index.
        _SupplierData.Add(new SupplierData(supplierName.text,newIndex,invoice_No_text.text,pay_received_date_text.text,invoice_date.text,invoice_Amount.text,Supp_PayStatus.text,_TempItemData));

        // Only the exact result "SuccessDone" clears the draft. "ErrorDone" keeps both autosave
        // files for another attempt.
        if(CreateAndPopulateSupplier_DatabaseWithTransaction(_SupplierData[newIndex]) == "SuccessDone"){
            _TempItemData.Clear();
            FileHandler.SaveToJSON<Item_details>(_TempItemData, "TempProductAutoSave.json");
            _TempSupplierData.Clear();
            FileHandler.SaveToJSON<TempSupplierData>(_TempSupplierData, "TempSupplierAutoSave.json");
            SceneManager.LoadScene(1);
        }else{
            debuglog1.text = "Not Saved, Please Try Again";
            saveBut.SetActive(true);
        }
    }
    /// <summary>
    /// Rounds to two decimals with Math.Round on a double, so 12.3456 becomes 12.35. Midpoints
    /// round to the even digit by default. The result then goes through text and back to float.
    /// </summary>
    public float changeTwoDigit(float val){

        float netBill = 0;

        double  total_amt = Math.Round( val, 2);
        netBill = float.Parse(total_amt.ToString());
        float.TryParse(total_amt.ToString(), out netBill);

        return netBill;
    }

    /// <summary>
    /// Hides the alert raised by add when a required field was empty.
    /// </summary>
    public void alertView1()
    {
        alertView.SetActive(false);
    }

    public void medDropDownClose(){
        Debug.Log(this.gameObject.tag);
    }

    /// <summary>
    /// Queries medicines.db by name prefix, using "a" when the field is empty. It filters the
    /// results again in C# by lowercase prefix and builds up to 50 rows. Each row has name in child
    /// 0, select button in child 1, manufacturer in child 2 and composition in child 3.
    /// </summary>
    public void StaticMedNames(){
        MedicinedropDownList.SetActive(true);
        GenericdropDownList.SetActive(false);
        foreach (var DatabaseObject in TempMedName.ToArray())
        {
            Destroy(DatabaseObject.gameObject);
            TempMedName.Remove(DatabaseObject);
        }
        int rowCount = 0;

        if(ProductName_Text.text == ""){
            _TempDefautMedName1 = SearchFetchMedicines("a");
        }else{
            _TempDefautMedName1 = SearchFetchMedicines(ProductName_Text.text);
        }
        for (int i = 0; i < _TempDefautMedName1.Count; i++)
        {
            // Null columns become "" so the ToLower and equality checks below do not throw on
            // them.
            _TempDefautMedName1[i].Name = nullchecker(_TempDefautMedName1[i].Name);
            _TempDefautMedName1[i].Manufacturer_Name = nullchecker(_TempDefautMedName1[i].Manufacturer_Name);
            _TempDefautMedName1[i].Short_Composition1 = nullchecker(_TempDefautMedName1[i].Short_Composition1);
            _TempDefautMedName1[i].Short_Composition2 = nullchecker(_TempDefautMedName1[i].Short_Composition2);
            // An empty product field has length 0, so every returned name passes this check and
            // the prefix test below.
            if(_TempDefautMedName1[i].Name.ToLower().Length >= ProductName_Text.text.ToLower().Length){
                
                MedicinedropDownList.SetActive(true);

                if(_TempDefautMedName1[i].Name.ToLower().Substring(0,ProductName_Text.text.ToLower().Length) == ProductName_Text.text.ToLower() && rowCount<50)
                {
                    tempMednameDefault = Instantiate(listtempmedname, listtempmedContent.transform, false);
                    tempMednameDefault.transform.localScale= new Vector3(1,1,1);//setting scale to 1 for instantiated object
                    tempMednameDefault.transform.GetChild(0).GetComponentInChildren<TMP_Text>().text = _TempDefautMedName1[i].Name;
                    if(_TempDefautMedName1[i].Manufacturer_Name == ""){
                        tempMednameDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().text = "";
                    }
                
                    // Composition text is the first part alone when the second is empty, the
                    // second alone when the first is empty, or both joined with "+".
                    if(_TempDefautMedName1[i].Short_Composition2 == ""){
                        tempMednameDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().text = _TempDefautMedName1[i].Short_Composition1;
                    }else if(_TempDefautMedName1[i].Short_Composition1 == ""){
                        tempMednameDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().text = _TempDefautMedName1[i].Short_Composition2;
                    }else if(_TempDefautMedName1[i].Short_Composition2 == "" && _TempDefautMedName1[i].Short_Composition1 == ""){
                        tempMednameDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().text = "";
                    }else{
                        tempMednameDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().text = _TempDefautMedName1[i].Short_Composition1 + "+" +_TempDefautMedName1[i].Short_Composition2;
                    }
                
                    tempMednameDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().text = _TempDefautMedName1[i].Manufacturer_Name;
                    // row is this entry's position in TempMedName, which clickMedicineAdd uses to
                    // read that row's texts back.
                    int row = rowCount;
                    tempMednameDefault.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(delegate { clickMedicineAdd(row); });
                    TempMedName.Add(tempMednameDefault);
                    rowCount++;
                }
            }
        }
        // If no row was built, the list opened above is closed again.
        if(TempMedName.Count == 0){
            MedicinedropDownList.SetActive(false);
        }
        
    }

    /// <summary>
    /// Returns "" for null or empty input and leaves any other string unchanged.
    /// </summary>
    private string nullchecker(string str){
        if(string.IsNullOrEmpty(str))
            str = "";

        return str;
    }

    /// <summary>
    /// Copies the chosen row's composition, manufacturer and name into the form, then destroys all
    /// medicine rows. clickMedicineAdd reads the same child indices that StaticMedNames wrote.
    /// </summary>
    public void clickMedicineAdd(int v){
            genericName.text = TempMedName[v].transform.GetChild(3).GetComponentInChildren<TMP_Text>().text;
            manufactureName.text = TempMedName[v].transform.GetChild(2).GetComponentInChildren<TMP_Text>().text;
            ProductName_Text.text = TempMedName[v].transform.GetChild(0).GetComponentInChildren<TMP_Text>().text;
            MedicinedropDownList.SetActive(false);
            GenericdropDownList.SetActive(false);
            DestroyMedicinedropDownList();

    }

    /// <summary>
    /// Searches both composition columns for the typed text anywhere in the value, using "a" when
    /// the field is empty. Rows go through the same 50-row cap and composition joining as
    /// StaticMedNames.
    /// </summary>
    public void StaticGenericNames(){
        MedicinedropDownList.SetActive(false);
        GenericdropDownList.SetActive(true);

        foreach (var DatabaseObject in TempGenName.ToArray())
        {
            Destroy(DatabaseObject.gameObject);
            TempGenName.Remove(DatabaseObject);
        }
        int rowCount = 0;

        if(genericName.text == ""){
            _TempDefautMedName1 = SearchFetchGenericName("a");
        }else{
            _TempDefautMedName1 = SearchFetchGenericName(genericName.text);
        }

        for (int i = 0; i < _TempDefautMedName1.Count; i++)
        {
            // The list is opened as soon as there is any result, and closed at the end if no row
            // passed the filter.
            GenericdropDownList.SetActive(true);
            _TempDefautMedName1[i].Name = nullchecker(_TempDefautMedName1[i].Name);
            _TempDefautMedName1[i].Manufacturer_Name = nullchecker(_TempDefautMedName1[i].Manufacturer_Name);
            _TempDefautMedName1[i].Short_Composition1 = nullchecker(_TempDefautMedName1[i].Short_Composition1);
            _TempDefautMedName1[i].Short_Composition2 = nullchecker(_TempDefautMedName1[i].Short_Composition2);

                // IndexOf is case-insensitive here through ToLower on both sides. Empty text gives
                // index 0, so every result matches.
                if(_TempDefautMedName1[i].Short_Composition1.ToLower().IndexOf(genericName.text.ToLower()) >= 0 || _TempDefautMedName1[i].Short_Composition2.ToLower().IndexOf(genericName.text.ToLower()) >= 0)
                {
                    if( rowCount<50)
                    {
                        tempGenericnameDefault = Instantiate(listtempgenericname, listtempgenericContent.transform, false);
                        tempGenericnameDefault.transform.localScale= new Vector3(1,1,1);//setting scale to 1 for instantiated object
                        if(_TempDefautMedName1[i].Short_Composition2 == ""){
                            tempGenericnameDefault.transform.GetChild(0).GetComponentInChildren<TMP_Text>().text = _TempDefautMedName1[i].Short_Composition1;
                        }else if(_TempDefautMedName1[i].Short_Composition1 == ""){
                            tempGenericnameDefault.transform.GetChild(0).GetComponentInChildren<TMP_Text>().text = _TempDefautMedName1[i].Short_Composition2;
                        }else if(_TempDefautMedName1[i].Short_Composition2 == "" && _TempDefautMedName1[i].Short_Composition1 == ""){
                            tempGenericnameDefault.transform.GetChild(0).GetComponentInChildren<TMP_Text>().text = "";
                        }else{
                            tempGenericnameDefault.transform.GetChild(0).GetComponentInChildren<TMP_Text>().text = _TempDefautMedName1[i].Short_Composition1 + "+" +_TempDefautMedName1[i].Short_Composition2;
                        }
                        int row = rowCount;
                        tempGenericnameDefault.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(delegate { clickGenericAdd(row); });
                        TempGenName.Add(tempGenericnameDefault);
                        rowCount++;
                    }
            }
        }
        if(TempGenName.Count == 0){
            GenericdropDownList.SetActive(false);
        }
        
    }

    /// <summary>
    /// Copies the chosen composition text into the generic field and destroys all generic rows.
    /// </summary>
    public void clickGenericAdd(int v){
            genericName.text = TempGenName[v].transform.GetChild(0).GetComponentInChildren<TMP_Text>().text;
            GenericdropDownList.SetActive(false);
            DestroyGenericdropDownList();

    }

    /// <summary>
    /// Appends every Medicine row to _TempDefautMedName1 without clearing it first, and returns
    /// that same list.
    /// </summary>
    private List<Medicine> GetMedicinesFromDatabase()
    {
        SQLiteConnection _connection= new SQLiteConnection(JsonToSqlite.Instance.databasePath("medicines.db"),SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
        
        // Query all the records from the Medicine table
        foreach (var medicine in _connection.Table<Medicine>())
        {
            _TempDefautMedName1.Add(medicine);
        }

        return _TempDefautMedName1;
    }

    /// <summary>
    /// Returns every Medicine row. If the first attempt throws, it logs the error and repeats the
    /// same open and query once, and an exception from the retry propagates.
    /// </summary>
    private List<Medicine> FetchMedicines()
    {
        try
        {
            SQLiteConnection _connection= new SQLiteConnection(JsonToSqlite.Instance.databasePath("medicines.db"),SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
            // Query all medicines from the database
            return _connection.Query<Medicine>("SELECT * FROM Medicine");
            
        }
        catch (Exception e)
        {
            // Handle any potential database issues
            Debug.LogError("Failed to create database or table: " + e.Message);
            
            SQLiteConnection _connection= new SQLiteConnection(JsonToSqlite.Instance.databasePath("medicines.db"),SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
            // Query all medicines from the database
            return _connection.Query<Medicine>("SELECT * FROM Medicine");
        }    
    }

    /// <summary>
    /// Prefix search, with "Par" becoming "Par%". The value is bound as a parameter, so a typed %
    /// or _ works as a LIKE wildcard. The using block closes the connection once the query returns.
    /// </summary>
    private List<Medicine> SearchFetchMedicines(string mediName)
    {
        mediName = mediName + "%";
        
        using (SQLiteConnection _connection= new SQLiteConnection(JsonToSqlite.Instance.databasePath("medicines.db"),SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create))
        // Query matching medicines from the database
        return _connection.Query<Medicine>("SELECT * FROM Medicine WHERE Name LIKE ? LIMIT 50", mediName);
    }

    /// <summary>
    /// Substring search, with "para" becoming "%para%". The same parameter is bound to both
    /// composition columns, and results are capped at 50 like the name search.
    /// </summary>
    private List<Medicine> SearchFetchGenericName(string mediName)
    {
        mediName = "%"+mediName+"%";
        using (SQLiteConnection _connection= new SQLiteConnection(JsonToSqlite.Instance.databasePath("medicines.db"),SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create))
        // Query matching medicines from the database
        return _connection.Query<Medicine>("SELECT * FROM Medicine WHERE Short_Composition1 LIKE ? OR Short_Composition2 LIKE ? LIMIT 50", mediName, mediName);
    }

    /// <summary>
    /// Inserts a Medicine row unless one matches exactly on name, manufacturer and first
    /// composition. The second composition is stored as "". Later searches can then suggest what
    /// was entered.
    /// </summary>
    private void insertMedicines(){
        SQLiteConnection _connection= new SQLiteConnection(JsonToSqlite.Instance.databasePath("medicines.db"),SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
        // Check if the medicine name already exists
        int count = _connection.ExecuteScalar<int>("SELECT EXISTS(SELECT 1 FROM Medicine WHERE Name = ? AND Manufacturer_Name = ? AND Short_Composition1 = ?)", ProductName_Text.text,manufactureName.text,genericName.text);

        // If count is 0, that means there is no record with the same name, so we add a new one
        if (count == 0)
        {
            // Insert the new record
            _connection.Execute("INSERT INTO Medicine (Name, Manufacturer_Name, Short_Composition1, Short_Composition2) VALUES (?, ?, ?, ?)", ProductName_Text.text, manufactureName.text, genericName.text, "");
            Debug.Log("Inserted new record.");
        }
        else
        {
            Debug.Log("Record already exists.");
        }
        _connection.Close();
    }

/// <summary>
/// Creates both tables if missing, then inserts the header and its lines in one transaction. It
/// returns "SuccessDone" after a successful commit and "ErrorDone" after a rollback; "Done" is
/// appended in finally after the connection is closed.
/// </summary>
private string CreateAndPopulateSupplier_DatabaseWithTransaction(SupplierData items)
{
    string temp = "";

    // Establish connection to the SQLite database
    SQLiteConnection _connection = new SQLiteConnection(
        JsonToSqlite.Instance.databasePath("supplier.db"), 
        SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create
    );

    // Create the suppliers table and medicines table
    _connection.CreateTable<SupplierData_Detail>(CreateFlags.None);
    // CREATE TABLE IF NOT EXISTS leaves an existing table as it is. This column list must match
    // the INSERT in AddMedicinesForInvoice.
    _connection.Execute(@"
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

    // Commit happens only after the header and every line were inserted. Any exception before it
    // reaches the catch, which rolls everything back.
    try
    {
        // Begin transaction manually
        _connection.BeginTransaction();

        // Insert the invoice and its medicines within the transaction
        int PatientId = AddSupplierInvoice(_connection, items.supplier_Name, items.invoiceNo, items.Supplier_recei_date, items.invoice_date, items.invoice_Amount, items.supp_payment);
        // AddSupplierInvoice and AddMedicinesForInvoice work on this connection, inside this
        // transaction.
        string temp1 = AddMedicinesForInvoice(_connection, PatientId, items);

        // Commit the transaction if successful
        _connection.Commit();
        Debug.Log("Data inserted successfully using transactions.");

        // A failure inside AddMedicinesForInvoice is thrown on to the catch below, which rolls
        // back the invoice with its lines.
        if (temp1 == "SuccessDone")
            temp = "Success";
        else 
            temp = "Error";
    }
    catch (Exception ex)
    {
        // Rollback in case of an error
        _connection.Rollback();
        Debug.LogError($"Error during transaction: {ex.Message}");
        temp = "Error";
    }
    finally
    {
        _connection.Close();
        temp = temp + "Done";
    }

    return temp;
}

/// <summary>
/// Inserts the header row and reads last_insert_rowid on the same connection, so the returned id is
/// that row's. A null payment status is stored as "".
/// </summary>
private int AddSupplierInvoice(SQLiteConnection _connection, string su_name, string su_invoiceNo, string su_Supplier_recei_date, string su_invoice_date, string su_invoice_Amount, string sup_payment_status)
{
    sup_payment_status = nullchecker(sup_payment_status);

    _connection.Insert(new SupplierData_Detail(){supplier_Name = su_name, invoiceNo = su_invoiceNo, Supplier_recei_date = su_Supplier_recei_date, invoice_date = su_invoice_date, invoice_Amount = su_invoice_Amount, payment_type = sup_payment_status});
    int PatientId = _connection.ExecuteScalar<int>("SELECT last_insert_rowid()");
    Debug.Log($"Added Patient: {this.name}, ID: {PatientId}");
    return PatientId;
}

/// <summary>
/// Inserts one row per invoice line, linked by patientId. It returns "SuccessDone" once all lines
/// are inserted; an empty item list also returns "SuccessDone", leaving only the header.
/// </summary>
private string AddMedicinesForInvoice(SQLiteConnection _connection, int patientId, SupplierData invoice)
{
    string temp = "";
try
    {
        foreach (var Medicine in invoice.item_detail)
        {   
            string medicene_Name,Quantity,Price,Mrp,BatchNo,HsnNo,exDate,entryDate,StripNo,BoxNo,TabletNo,FreeStrip,netCost,perTabCost,perTabSPrice,GenericName1,ManufactureName1;
            int Sold_Tablet;
            float TaxPercent,TaxAmount,AfterDiscTaxAmount,AfterDiscNetAmount;

            medicene_Name = nullchecker(Medicine.Medicene_Name);
            Quantity = nullchecker(Medicine.Quantity);
            Price = nullchecker(Medicine.Price);
            Mrp = nullchecker(Medicine.Mrp);
            BatchNo = nullchecker(Medicine.BatchNo);
            HsnNo = nullchecker(Medicine.HsnNo);
            exDate = nullchecker(Medicine.exDate);
            entryDate = nullchecker(Medicine.entryDate);
            StripNo = nullchecker(Medicine.StripNo);
            BoxNo = nullchecker(Medicine.BoxNo);
            TabletNo = nullchecker(Medicine.TabletNo);
            FreeStrip = nullchecker(Medicine.FreeStrip);
            netCost = nullchecker(Medicine.netCost);
            perTabCost = nullchecker(Medicine.perTabCost);
            perTabSPrice = nullchecker(Medicine.perTabSPrice);
            Sold_Tablet = nullcheckerInt(Medicine.Sold_Tablet);
            TaxPercent = nullcheckerfloat(Medicine.TaxPercent);
            TaxAmount = nullcheckerfloat(Medicine.TaxAmount);
            GenericName1 = nullchecker(Medicine.GenericName);
            ManufactureName1 = nullchecker( Medicine.ManufactureName);
            AfterDiscTaxAmount = nullcheckerfloat(Medicine.AfterDiscTaxAmount);
            AfterDiscNetAmount = nullcheckerfloat(Medicine.AfterDiscNetAmount);

            // There are 23 placeholders, bound in order to the 23 listed columns, starting with
            // patientId. Adding a column means changing the table definition, this list and the
            // values together.
            _connection.Execute("INSERT INTO SupplierData_Medicines_Detail (PatientId, Medicene_Name, Quantity, Price, Mrp, BatchNo, HsnNo, exDate, entryDate, StripNo, BoxNo, TabletNo, FreeStrip, netCost, perTabCost, perTabSPrice, Sold_Tablet, TaxPercent, TaxAmount, GenericName, ManufactureName, AfterDiscTaxAmount, AfterDiscNetAmount) VALUES (?, ?, ?, ?,?, ?, ?, ?,?, ?, ?, ?,?, ?, ?, ?,?, ?, ?, ?,?, ?, ?)", patientId, medicene_Name, Quantity, Price, Mrp, BatchNo, HsnNo, exDate, entryDate, StripNo, BoxNo, TabletNo, FreeStrip, netCost, perTabCost, perTabSPrice, Sold_Tablet, TaxPercent, TaxAmount, GenericName1, ManufactureName1, AfterDiscTaxAmount, AfterDiscNetAmount);
        }
        Debug.Log($"Medicines added for Patient ID: {patientId}");
        temp = "Success";
    }
    catch
    {
        // Any failed insert is thrown on, so the caller rolls back the invoice and every line.
        Debug.LogError("Failed to add medicines for the patient.");
        throw;
    }
    finally
    {
        // This runs on success before the return. After a rethrow the return is never reached, so
        // the caller sees the exception instead.
        temp = temp + "Done";
    }

    return temp;
}

/// <summary>
/// Returns its argument as is, since an int has no null value.
/// </summary>
private int nullcheckerInt(int value){
        return value;
    }

    /// <summary>
    /// Turns NaN into 0, so a NaN amount from a 0/0 division is stored as 0. Infinity passes
    /// through unchanged.
    /// </summary>
    private float nullcheckerfloat(float value){
        if(float.IsNaN(value)){
            value = 0;
        }

        return value;
    }
}
