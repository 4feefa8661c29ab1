/*
 * Shows medicine stock entries from the SupplierData_Medicines_Detail table of supplier.db as UI
 * rows, filtered by expiry and remaining stock, and lets an admin sort, search, edit and delete
 * them. Start reads every entry into Supplier_Details1 and builds rows through LoadFromJson, and
 * each filter dropdown change goes through expirySoon, which turns the dropdown index into a
 * filter name. Rows that are kept are tracked in productAddObj, which sort() replaces with
 * reordered copies and productNameValueChange() shows or hides by search text. Edits and deletes
 * write to the database through short-lived connections and then rebuild the rows for the current
 * filter. Every method finds row cells by fixed child indexes of the listItems prefab, so that
 * layout is shared by all of them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using System.IO;
using System.Text;
using TMPro;
using System.Linq;
using SQLite4Unity3d;

/// <summary>
/// The Inspector must assign the prefab, the content parent, the panels, the input fields and both
/// dropdowns, because Start and the row builders use them without null checks.
/// </summary>
public class AdminProductListView : MonoBehaviour
{
   
    #region Private Fields
    /// <summary>
    /// Scratch reference to the most recently instantiated row, reused by LoadFromJson and sort()
    /// while each fills a row.
    /// </summary>
    private GameObject listItemsDefault;
    /// <summary>
    /// Rows currently kept on screen. Search and sort only ever work on this list, and rows that
    /// LoadFromJson destroys are never added to it.
    /// </summary>
    private List<GameObject> productAddObj = new List<GameObject>();
    /// <summary>
    /// Staging list for sort(). When no sort order is chosen, it refers to the same list object as
    /// productAddObj instead of holding a copy.
    /// </summary>
    private List<GameObject> TempproductAddObj = new List<GameObject>();
    [SerializeField]
    private List<SupplierData> _SupplierData = new List<SupplierData>();

    #endregion
    #region Public Fields
    /// <summary>
    /// Row prefab. Its children are used as 1 stripe image, 2 name, 3 generic name, 4 received
    /// quantity, 5 selling price, 6 per-tablet cost, 7 batch, 8 sold count, 10 expiry text, 11 edit
    /// button and 12 delete button.
    /// </summary>
    public GameObject listItems;
    /// <summary>
    /// Parent transform that every new row is instantiated under.
    /// </summary>
    public GameObject listitemsContent;

    /// <summary>
    /// Overlay shown at start on the matching device and hidden by passcheck once the entered text
    /// matches.
    /// </summary>
    public GameObject passView;
    public GameObject editMedView;
    public GameObject deletealertView;
    public TMP_InputField ProductName_Text;
    public TMP_InputField edit_Qty;
    public TMP_InputField edit_mrp;
    public TMP_InputField edit_Buyprice;
    public TMP_InputField edit_sellPrice;
    public TMP_InputField edit_soldout;
    public TMP_InputField edit_medname;
    public TMP_Text totalqty_text;
    public TMP_Text total_AmountValue;
    public TMP_Text edit_MedName;
    /// <summary>
    /// Sum of received quantity (not remaining) over the rows being shown. LoadFromJson, sort, the
    /// search and expirySoon all reset it.
    /// </summary>
    private int totalQty = 0;
    /// <summary>
    /// Sum of remaining count times per-tablet cost over the kept rows. Only LoadFromJson resets
    /// and rebuilds it.
    /// </summary>
    private float totalAmount = 0;
    /// <summary>
    /// Filter dropdown. expirySoon maps values 0 to 6 to filter names, and value 6, the sold-out
    /// filter, also changes how the search treats stock.
    /// </summary>
    public TMP_Dropdown Meddropdown;
    public TMP_InputField passCheckText;
    /// <summary>
    /// Index into Supplier_Details1 of the entry open in the edit panel. EditclickProduct sets it
    /// and edit_save_but reads it.
    /// </summary>
    private int supNum;
    private int PatNum;
    /// <summary>
    /// Index remembered by DeleteclickProduct until DeleteOkBut confirms the delete.
    /// </summary>
    private int productdelx;
    /// <summary>
    /// Sort dropdown. Values 1 to 4 mean name ascending, name descending, quantity ascending and
    /// quantity descending. Any other value leaves the order alone.
    /// </summary>
    public TMP_Dropdown SortBy;  
    #endregion
    #region Public Properties

    /// <summary>
    /// In-memory copy of the table. Row names and button listeners hold indexes into this list, so
    /// whenever it is reloaded, the rows must be rebuilt.
    /// </summary>
    List<SupplierData_Medicines_Detail> Supplier_Details1
    {
        get;
        set;
    }

    #endregion
    #region Private Methods
    // Start is called before the first frame update
    void Start()
    {

        // On the device whose stored activation name matches, the overlay is shown and the code
        // field gets focus. On any other device the search field gets focus straight away.
        if (PlayerPrefs.GetString("DeviceNameActivation") == "SAMPLEOWNERDEVICE")
        {
            passView.SetActive(true);
            passCheckText.ActivateInputField();
        }
        else
        {
            passView.SetActive(false);
            ProductName_Text.ActivateInputField();
        }
   
        // Must run before LoadFromJson, which loops over Supplier_Details1.Count.
        Supplier_Details1= FetchSuppliersMedicine();

        // The list is built twice at start: once for ViewAll, then again for the dropdown's
        // current value. If that value is outside 0 to 6, expirySoon builds nothing and the
        // ViewAll rows remain.
        LoadFromJson("ViewAll");
        DropdownItemSelected(Meddropdown);
        // From here on, every filter change rebuilds the rows from Supplier_Details1, while every
        // sort change only reorders the rows already kept.
        Meddropdown.onValueChanged.AddListener(delegate { DropdownItemSelected(Meddropdown); });
        SortBy.onValueChanged.AddListener(delegate { DropdownSortSelected(SortBy); });

    }

    /// <summary>
    /// Only the dropdown's value is used, and it is passed on as the filter index.
    /// </summary>
    void DropdownItemSelected(TMP_Dropdown drop)
    {
        expirySoon(drop.value);
    }
    /// <summary>
    /// The argument is ignored because sort() reads SortBy itself.
    /// </summary>
    void DropdownSortSelected(TMP_Dropdown drop)
    {
        sort();
    }
    /// <summary>
    /// Hides the overlay only when the text equals a fixed value. Any other text changes nothing,
    /// so the overlay stays. The content type is set to Standard on every call, whatever the
    /// result.
    /// </summary>
    public void passcheck()
    {
        print(passCheckText.text);
        passCheckText.contentType = TMP_InputField.ContentType.Standard;
        if (passCheckText.text == "628653")
        {
            passView.SetActive(false);
            ProductName_Text.ActivateInputField();
        }


    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame on the matching device. Return calls passcheck even after the overlay
        // is hidden, which then only hides it again and refocuses the search field.
        if (PlayerPrefs.GetString("DeviceNameActivation") == "SAMPLEOWNERDEVICE")
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                Debug.Log("Return key was pressed.");
                passcheck();
            }
        }

    }
    /// <summary>
    /// Rebuilds every row from the in-memory Supplier_Details1, not from the database. Each entry
    /// gets a row that is filled and colored, and then the DropSelection filter either keeps it in
    /// productAddObj and adds it to the totals, or destroys it.
    /// </summary>
    public void LoadFromJson(string DropSelection)
    {
        // The totals start at zero, so each rebuild reflects only the rows kept this time.
        totalQty = 0;
        totalAmount = 0;

        // Loops over an array copy because Remove changes productAddObj during the loop.
        foreach (var item in productAddObj.ToArray())
        {
            Destroy(item.gameObject);
            productAddObj.Remove(item);//it is an satatement to remove all above destroyed
        }

        // Only rows that are kept flip the stripe toggle, so the alternating background follows
        // the visible rows rather than the table order.
        int toggle = 0;

        for (int i = 0; i < Supplier_Details1.Count; i++)
        {

            // This per-iteration copy is the entry the edit and delete buttons are wired to.
            int entry = i;
            // Every entry gets a row before filtering. Rows that are not kept are destroyed later
            // in the same iteration.
            listItemsDefault = Instantiate(listItems, listitemsContent.transform);
            listItemsDefault.transform.localScale = new Vector3(1f, 1f, 1f);
            listItemsDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().text = Supplier_Details1[i].Medicene_Name;
            listItemsDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().text = Supplier_Details1[i].GenericName;
            // q stays 0 when the quantity text is empty. Then remQty is 0 minus sold, which is
            // zero or below, so such rows also count as out of stock.
            int q = 0;
            int remQty = 0;
            if (Supplier_Details1[i].Quantity == "")
            {
                listItemsDefault.transform.GetChild(4).GetComponentInChildren<TMP_Text>().color = Color.red;
                listItemsDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().color = Color.red;
                listItemsDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().color = Color.red;
                listItemsDefault.transform.GetChild(5).GetComponentInChildren<TMP_Text>().color = Color.red;
                listItemsDefault.transform.GetChild(6).GetComponentInChildren<TMP_Text>().color = Color.red;
                listItemsDefault.transform.GetChild(7).GetComponentInChildren<TMP_Text>().color = Color.red;
            }
            
            else
            {
                // int.Parse throws on non-empty text that is not a whole number, which stops the
                // rebuild partway.
                q = int.Parse(Supplier_Details1[i].Quantity);
                if (q <= 0)
                {
                    Debug.Log("Quantity :" + q.ToString());
                }
                if (q <= 0)
                {
                    listItemsDefault.transform.GetChild(4).GetComponentInChildren<TMP_Text>().color = Color.red;
                    listItemsDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().color = Color.red;
                    listItemsDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().color = Color.red;
                    listItemsDefault.transform.GetChild(5).GetComponentInChildren<TMP_Text>().color = Color.red;
                    listItemsDefault.transform.GetChild(6).GetComponentInChildren<TMP_Text>().color = Color.red;
                    listItemsDefault.transform.GetChild(7).GetComponentInChildren<TMP_Text>().color = Color.red;
                }
                
            }
            // Remaining stock is received minus sold. For example, Quantity "100" with 40 sold
            // gives 60 and the row is not colored. With 100 sold it gives 0 and the row turns red.
            remQty = q - Supplier_Details1[i].Sold_Tablet;
            if (remQty <= 0)
            {
                listItemsDefault.transform.GetChild(4).GetComponentInChildren<TMP_Text>().color = Color.red;
                listItemsDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().color = Color.red;
                listItemsDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().color = Color.red;
                listItemsDefault.transform.GetChild(5).GetComponentInChildren<TMP_Text>().color = Color.red;
                listItemsDefault.transform.GetChild(6).GetComponentInChildren<TMP_Text>().color = Color.red;
                listItemsDefault.transform.GetChild(7).GetComponentInChildren<TMP_Text>().color = Color.red;
            }

            // Rows whose expiry is empty, null or "0" skip this whole block. They are never
            // filled, wired, kept or totalled under any filter, and are destroyed.
            if (Supplier_Details1[i].exDate != "" && Supplier_Details1[i].exDate != null && Supplier_Details1[i].exDate != "0")
            {
                // DateTime.Parse uses the current culture and throws if the text cannot be parsed.
                DateTime exdate = DateTime.Parse(Supplier_Details1[i].exDate);
                // days is fractional. For example, an expiry of tomorrow at 00:00 read at noon
                // today gives 0.5.
                double days = (exdate - System.DateTime.Now).TotalDays;

                // After rounding to 2 places, a date less than about 0.005 day past, such as
                // -0.004, becomes 0 and no longer counts as expired.
                days = Math.Round(days, 2);

                // Expired rows with stock left turn red here. Expired rows with nothing left were
                // already red from the remaining-stock check.
                if (days < 0)
                {
                    if (remQty > 0)
                    {
                        listItemsDefault.transform.GetChild(4).GetComponentInChildren<TMP_Text>().color = Color.red;
                        listItemsDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().color = Color.red;
                        listItemsDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().color = Color.red;
                        listItemsDefault.transform.GetChild(5).GetComponentInChildren<TMP_Text>().color = Color.red;
                        listItemsDefault.transform.GetChild(6).GetComponentInChildren<TMP_Text>().color = Color.red;
                        listItemsDefault.transform.GetChild(7).GetComponentInChildren<TMP_Text>().color = Color.red;
                    }

                }

                // The cell shows the received quantity q, not the remaining count. sort() and the
                // search parse this text back.
                listItemsDefault.transform.GetChild(4).GetComponentInChildren<TMP_Text>().text = q.ToString();
                listItemsDefault.transform.GetChild(7).GetComponentInChildren<TMP_Text>().text = Supplier_Details1[i].BatchNo;
                listItemsDefault.transform.GetChild(5).GetComponentInChildren<TMP_Text>().text = Supplier_Details1[i].perTabSPrice;
                listItemsDefault.transform.GetChild(6).GetComponentInChildren<TMP_Text>().text = Supplier_Details1[i].perTabCost;
                // The search subtracts this sold count from child 4 to get the remaining stock.
                listItemsDefault.transform.GetChild(8).GetComponentInChildren<TMP_Text>().text = Supplier_Details1[i].Sold_Tablet.ToString();
                // The raw expiry text is stored so sort() can parse it again for its copies.
                listItemsDefault.transform.GetChild(10).GetComponentInChildren<TMP_Text>().text = Supplier_Details1[i].exDate;

                // Buttons are wired before filtering. Rows that are destroyed take their listeners
                // with them.
                EditDeleteButtons(listItemsDefault, entry);

                // Stock value uses the per-tablet cost from child 6, not the selling price. Text
                // that is not a number leaves tabcost at 0, so the row adds nothing to the amount.
                float tabcost = 0;
                float.TryParse(listItemsDefault.transform.GetChild(6).GetComponentInChildren<TMP_Text>().text, out tabcost);
                if (DropSelection == "ViewAll")
                {
                    // Inside this block the date is never empty, and remQty > 0 already implies a
                    // quantity other than "0". So in effect a row is kept exactly when remQty > 0.
                    // Expired rows with stock left stay and are shown red, e.g. remQty 5 and days
                    // -3.
                    if (remQty <= 0 && days < 0 || (Supplier_Details1[i].exDate == "" || Supplier_Details1[i].exDate == null || Supplier_Details1[i].exDate == "0") || (remQty <= 0) || (Supplier_Details1[i].Quantity == "0"))
                    {

                        Destroy(listItemsDefault.gameObject);

                    }
                    else
                    {
                        // Alternates the stripe image: the first kept row has it off, the second
                        // on, and so on.
                        if (toggle == 0)
                        {
                            listItemsDefault.transform.GetChild(1).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            listItemsDefault.transform.GetChild(1).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }
                        // For example, q 100, sold 40 and tabcost 2.5 add 60 × 2.5 = 150.
                        totalAmount += ((q - Supplier_Details1[i].Sold_Tablet) * tabcost);
                        // The quantity total adds the received amount q, not q minus sold.
                        totalQty = q + totalQty;
                        totalqty_text.text = totalQty.ToString();
                        {
                            productAddObj.Add(listItemsDefault);
                        }
                    }
                }
                else if (DropSelection == "SoldOut")
                {
                    // Keeps rows with nothing left, including rows with an empty quantity that
                    // reached here with q 0. For these rows q minus sold is zero or below, so they
                    // add zero or less to the amount, e.g. q 100, sold 120 and cost 2 add -40.
                    if (remQty <= 0)
                    {
                        if (toggle == 0)
                        {
                            listItemsDefault.transform.GetChild(1).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            listItemsDefault.transform.GetChild(1).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }
                        totalAmount += ((q - Supplier_Details1[i].Sold_Tablet) * tabcost);
                        totalQty = q + totalQty;
                        totalqty_text.text = totalQty.ToString();
                        {
                            productAddObj.Add(listItemsDefault);
                        }
                    }
                    else
                    {
                        Debug.Log("Quantity :" + q.ToString());
                        Destroy(listItemsDefault.gameObject);
                    }
                }
                else if (DropSelection == "Expiry")
                {
                    // Keeps every expired row, whatever its stock.
                    if (days < 0)
                    {
                        if (toggle == 0)
                        {
                            listItemsDefault.transform.GetChild(1).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            listItemsDefault.transform.GetChild(1).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }
                        totalAmount += ((q - Supplier_Details1[i].Sold_Tablet) * tabcost);
                        totalQty = q + totalQty;
                        totalqty_text.text = totalQty.ToString();
                        {
                            productAddObj.Add(listItemsDefault);
                        }
                    }
                    else
                    {

                        Destroy(listItemsDefault.gameObject);
                    }
                }
                else if (DropSelection == "NonExpiry")
                {
                    // Keeps rows that have not expired and still have stock.
                    if (days >= 0 && remQty > 0)
                    {
                        if (toggle == 0)
                        {
                            listItemsDefault.transform.GetChild(1).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            listItemsDefault.transform.GetChild(1).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }
                        totalAmount += ((q - Supplier_Details1[i].Sold_Tablet) * tabcost);
                        totalQty = q + totalQty;
                        totalqty_text.text = totalQty.ToString();
                        {
                            productAddObj.Add(listItemsDefault);
                        }
                    }
                    else
                    {
                        Destroy(listItemsDefault.gameObject);
                    }
                }
                else if (DropSelection == "OneMonth")
                {
                    // Keeps rows expiring within 0 to 30 days inclusive, with stock ignored. After
                    // rounding, 30.004 becomes 30 and is kept.
                    if (days >= 0 && days <= 30)
                    {
                        if (toggle == 0)
                        {
                            listItemsDefault.transform.GetChild(1).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            listItemsDefault.transform.GetChild(1).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }
                        totalAmount += ((q - Supplier_Details1[i].Sold_Tablet) * tabcost);
                        totalQty = q + totalQty;
                        totalqty_text.text = totalQty.ToString();
                        {
                            productAddObj.Add(listItemsDefault);
                        }
                    }
                    else
                    {
                        Destroy(listItemsDefault.gameObject);
                    }
                }
                else if (DropSelection == "TwoMonth")
                {
                    // Same rule with a 60-day window, so it includes every row the 30-day window
                    // keeps.
                    if (days >= 0 && days <= 60)
                    {
                        if (toggle == 0)
                        {
                            listItemsDefault.transform.GetChild(1).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            listItemsDefault.transform.GetChild(1).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }
                        totalAmount += ((q - Supplier_Details1[i].Sold_Tablet) * tabcost);
                        totalQty = q + totalQty;
                        totalqty_text.text = totalQty.ToString();
                        {
                            productAddObj.Add(listItemsDefault);
                        }
                    }
                    else
                    {
                        Destroy(listItemsDefault.gameObject);
                    }
                }
                else if (DropSelection == "ThreeMonth")
                {
                    // Same rule with a 90-day window, which contains both smaller windows.
                    if (days >= 0 && days <= 90)
                    {
                        if (toggle == 0)
                        {
                            listItemsDefault.transform.GetChild(1).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            listItemsDefault.transform.GetChild(1).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }
                        totalAmount += ((q - Supplier_Details1[i].Sold_Tablet) * tabcost);
                        totalQty = q + totalQty;
                        totalqty_text.text = totalQty.ToString();

                        {
                            productAddObj.Add(listItemsDefault);
                        }
                    }
                    else
                    {
                        Destroy(listItemsDefault.gameObject);
                    }
                }

            }
            else
            {
                Destroy(listItemsDefault.gameObject);
            }
           
        }
        // Both totals are written once more after the loop, so with no rows kept they show 0.
        totalqty_text.text = totalQty.ToString();
        // The float is shown with its default ToString, without fixed decimals.
        total_AmountValue.text = totalAmount.ToString();
    }
    /// <summary>
    /// Edit and delete buttons are wired to entry x only when the stored EnableEdit value is
    /// exactly "yes". Otherwise they are hidden, not disabled. The row carries x in its name, so
    /// sort() can do the same for its copy.
    /// </summary>
    private void EditDeleteButtons(GameObject row, int x)
    {
        // The row name holds the entry index, so sort() can parse it and rewire its copy to the
        // same entry.
        row.name = x.ToString();
        if (PlayerPrefs.GetString("EnableEdit") == "yes")
        {
            // Each lambda captures this row's x, so a click edits or deletes Supplier_Details1[x].
            row.transform.GetChild(11).GetComponent<Button>().onClick.AddListener(() => EditclickProduct(x));
            row.transform.GetChild(12).GetComponent<Button>().onClick.AddListener(() => DeleteclickProduct(x));
        }
        else
        {
            row.transform.GetChild(11).gameObject.SetActive(false);
            row.transform.GetChild(12).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Fills the edit panel from entry x and remembers x in supNum for the save. Generic name,
    /// batch and expiry are not offered for editing.
    /// </summary>
    public void EditclickProduct(int x)
    {
        editMedView.SetActive(true);
        edit_Qty.text = Supplier_Details1[x].Quantity;
        edit_mrp.text = Supplier_Details1[x].Mrp;
        edit_Buyprice.text = Supplier_Details1[x].perTabCost;
        edit_sellPrice.text = Supplier_Details1[x].perTabSPrice;
        edit_soldout.text = Supplier_Details1[x].Sold_Tablet.ToString();
        edit_medname.text = Supplier_Details1[x].Medicene_Name;
        supNum = x;
    }
    /// <summary>
    /// Writes the edited fields to the in-memory entry first, then to the database by id. Sold
    /// count text that is not a whole number makes int.Parse throw before anything is saved. The
    /// rows are then rebuilt for the current filter.
    /// </summary>
    public void edit_save_but()
    {
        // These four fields are changed in memory before the sold count is parsed. If that parse
        // throws, they stay changed in memory.
        Supplier_Details1[supNum].Quantity = edit_Qty.text;
        Supplier_Details1[supNum].Mrp = edit_mrp.text;
        Supplier_Details1[supNum].perTabCost = edit_Buyprice.text;
        Supplier_Details1[supNum].perTabSPrice = edit_sellPrice.text;
        Supplier_Details1[supNum].Sold_Tablet = int.Parse(edit_soldout.text);
        Supplier_Details1[supNum].Medicene_Name = edit_medname.text;

        // The id column links the in-memory entry to its database row.
        int id = Supplier_Details1[supNum].id;
        MarkSupplierAsUpdate(id, Supplier_Details1[supNum].Sold_Tablet, Supplier_Details1[supNum].Quantity, Supplier_Details1[supNum].Mrp, Supplier_Details1[supNum].perTabCost, Supplier_Details1[supNum].perTabSPrice, Supplier_Details1[supNum].Medicene_Name);
        // The rebuild reads the edited in-memory list, not a fresh database query, so the change
        // shows at once.
        DropdownItemSelected(Meddropdown);
        editMedView.SetActive(false);
    }
    /// <summary>
    /// Only opens the confirmation panel. Nothing is deleted until DeleteOkBut runs.
    /// </summary>
    public void DeleteclickProduct(int x)
    {
        deletealertView.SetActive(true);
        productdelx = x;
    }
    /// <summary>
    /// Deletes by the id of the remembered entry, reloads Supplier_Details1 from the database and
    /// rebuilds for the current filter.
    /// </summary>
    public void DeleteOkBut()
    {
        // The id is read before the reload, while productdelx still points at the chosen entry.
        int id = Supplier_Details1[productdelx].id;
        MarkSupplierAsDelete(id);
        // After the reload, entries after the deleted one move down one index. The rebuild that
        // follows rewires every row to the new indexes.
        Supplier_Details1 = FetchSuppliersMedicine();
        DropdownItemSelected(Meddropdown);
        deletealertView.SetActive(false);
    }
    /// <summary>
    /// Leaves productdelx as it was. The next DeleteclickProduct overwrites it.
    /// </summary>
    public void DeleteCancelBut()
    {
        deletealertView.SetActive(false);
    }
    /// <summary>
    /// Runs a parameterized UPDATE whose ? placeholders are bound in argument order: sold,
    /// quantity, MRP, cost, selling price, name and then id. The argument order must match the
    /// column order. An id with no row updates nothing and raises no error.
    /// </summary>
    private void MarkSupplierAsUpdate(int SupId,int soldnum,string qty, string mrp,string pertabcost1,string pertabsprice1, string medicine)
    {
        SQLiteConnection connection1;
        
        // ReadWrite with Create opens the file, or creates it when it does not exist.
        connection1 = new SQLiteConnection(JsonToSqlite.Instance.databasePath("supplier.db"), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, false);
        string query = "UPDATE SupplierData_Medicines_Detail SET Sold_Tablet = ?,Quantity =?, Mrp = ?, perTabCost =?, perTabSPrice = ?, Medicene_Name =?  WHERE id = ?";
        connection1.Execute(query,soldnum,qty, mrp,pertabcost1,pertabsprice1, medicine,SupId);
        connection1.Close();
        Debug.Log(string.Format("Medicine with ID {0} marked as sold out.", SupId));
    }
    /// <summary>
    /// Removes the row with this id. An id with no row removes nothing.
    /// </summary>
    private void MarkSupplierAsDelete(int SupId)
    {
        SQLiteConnection connection1;

        connection1 = new SQLiteConnection(JsonToSqlite.Instance.databasePath("supplier.db"), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, false);
        string query = "DELETE FROM SupplierData_Medicines_Detail WHERE id = ?";
        connection1.Execute(query,SupId);
        connection1.Close();
        Debug.Log(string.Format("Medicine with ID {0} marked as sold out.", SupId));
    }
    /// <summary>
    /// Closes without saving. The fields keep their text until the next EditclickProduct fills them
    /// again.
    /// </summary>
    public void edit_save_but_close()
    {
        editMedView.SetActive(false);
    }
    /// <summary>
    /// Reorders the kept rows by destroying them and instantiating new copies from their displayed
    /// text, in the new order. Only the rows in productAddObj take part, including rows the search
    /// has hidden.
    /// </summary>
    public void sort()
    {
        // The staging list starts empty on every sort, so it holds only the rows being sorted now.
        TempproductAddObj = new List<GameObject>();
        if (SortBy.value == 1)
        {

            Debug.Log("Unda ");
            // ToList materializes the ordered sequence before any row is destroyed. The key is the
            // name in lower case.
            foreach (var row in productAddObj.OrderBy(p => p.transform.GetChild(2).GetComponentInChildren<TMP_Text>().text.ToLower()).ToList())
            {
                Debug.Log("Unda " + row.transform.GetChild(2).GetComponentInChildren<TMP_Text>().text);
                TempproductAddObj.Add(row);
            }

        }
        else if (SortBy.value == 2)
        {

            foreach (var row in productAddObj.OrderByDescending(p => p.transform.GetChild(2).GetComponentInChildren<TMP_Text>().text.ToLower()).ToList())
            {
                TempproductAddObj.Add(row);
            }

        }
        else if (SortBy.value == 3)
        {

            // Quantity sorts parse the number, so 9 comes before 10, unlike a text sort.
            // LoadFromJson always writes q there, so the parse has digits to read.
            foreach (var row in productAddObj.OrderBy(p => int.Parse(p.transform.GetChild(4).GetComponentInChildren<TMP_Text>().text)).ToList())
            {
                TempproductAddObj.Add(row);
            }

        }
        else if (SortBy.value == 4)
        {

            foreach (var row in productAddObj.OrderByDescending(p => int.Parse(p.transform.GetChild(4).GetComponentInChildren<TMP_Text>().text)).ToList())
            {
                TempproductAddObj.Add(row);
            }

        }
        else
        {

            // No order chosen. The condition below is false, so the rows are left as they are.
            TempproductAddObj = productAddObj;
        }
        if (SortBy.value == 1 || SortBy.value == 2 || SortBy.value == 3 || SortBy.value == 4)
        {
            Debug.Log("TempproductAddObj Count " + TempproductAddObj.Count);
            // Unity's Destroy is deferred until later in the frame, so the copying loop below can
            // still read these rows' text.
            foreach (var item in productAddObj.ToArray())
            {
                Destroy(item.gameObject);
            }
            // Emptied so that only the new copies are tracked from here on.
            productAddObj.Clear();
            totalQty = 0;
            int toggle = 0;
            for (int i = 0; i < TempproductAddObj.Count; i++)
            {

                // The old rows are still alive at this point because Destroy is deferred, so each
                // one is copied.
                if (TempproductAddObj[i].gameObject != null)
                {
                    listItemsDefault = Instantiate(listItems, listitemsContent.transform);
                    listItemsDefault.transform.localScale = new Vector3(1f, 1f, 1f);
                    if (toggle == 0)
                    {
                        listItemsDefault.transform.GetChild(1).GetComponentInChildren<Image>().enabled = false;
                        toggle = 1;
                    }
                    else
                    {
                        listItemsDefault.transform.GetChild(1).GetComponentInChildren<Image>().enabled = true;
                        toggle = 0;
                    }
                    listItemsDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().text = TempproductAddObj[i].transform.GetChild(2).GetComponentInChildren<TMP_Text>().text;
                    listItemsDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().text = TempproductAddObj[i].transform.GetChild(3).GetComponentInChildren<TMP_Text>().text;

                    int q = 0;
                    // LoadFromJson always writes a number into child 4, so in practice the else
                    // branch runs.
                    if (TempproductAddObj[i].transform.GetChild(4).GetComponentInChildren<TMP_Text>().text == "")
                    {
                        listItemsDefault.transform.GetChild(4).GetComponentInChildren<TMP_Text>().color = Color.red;
                        listItemsDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().color = Color.red;
                        listItemsDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().color = Color.red;
                        listItemsDefault.transform.GetChild(5).GetComponentInChildren<TMP_Text>().color = Color.red;
                        listItemsDefault.transform.GetChild(6).GetComponentInChildren<TMP_Text>().color = Color.red;
                        listItemsDefault.transform.GetChild(7).GetComponentInChildren<TMP_Text>().color = Color.red;
                    }
                    else
                    {
                        q = int.Parse(TempproductAddObj[i].transform.GetChild(4).GetComponentInChildren<TMP_Text>().text);
                        if (q <= 0)
                        {
                            listItemsDefault.transform.GetChild(4).GetComponentInChildren<TMP_Text>().color = Color.red;
                            listItemsDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().color = Color.red;
                            listItemsDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().color = Color.red;
                            listItemsDefault.transform.GetChild(5).GetComponentInChildren<TMP_Text>().color = Color.red;
                            listItemsDefault.transform.GetChild(6).GetComponentInChildren<TMP_Text>().color = Color.red;
                            listItemsDefault.transform.GetChild(7).GetComponentInChildren<TMP_Text>().color = Color.red;
                        }
                    }
                    // q is parsed again, so the value used below does not depend on the branch
                    // taken above.
                    q = int.Parse(TempproductAddObj[i].transform.GetChild(4).GetComponentInChildren<TMP_Text>().text);
                    // Only dated rows are tracked by LoadFromJson, so every copied row passes this
                    // check.
                    if (TempproductAddObj[i].transform.GetChild(10).GetComponentInChildren<TMP_Text>().text != "" && TempproductAddObj[i].transform.GetChild(10).GetComponentInChildren<TMP_Text>().text != null && TempproductAddObj[i].transform.GetChild(10).GetComponentInChildren<TMP_Text>().text != "0")
                    {
                        DateTime exdate = DateTime.Parse(TempproductAddObj[i].transform.GetChild(10).GetComponentInChildren<TMP_Text>().text);
                        // Days are measured from the current time again, so a row can become
                        // expired between a load and a sort.
                        double days = (exdate - System.DateTime.Now).TotalDays;
                        Debug.Log("preday" + days);
                        days = Math.Round(days, 2);

                        if (days < 0)
                        {
                            if (q > 0)
                            {
                                listItemsDefault.transform.GetChild(4).GetComponentInChildren<TMP_Text>().color = Color.red;
                                listItemsDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().color = Color.red;
                                listItemsDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().color = Color.red;
                                listItemsDefault.transform.GetChild(5).GetComponentInChildren<TMP_Text>().color = Color.red;
                                listItemsDefault.transform.GetChild(6).GetComponentInChildren<TMP_Text>().color = Color.red;
                                listItemsDefault.transform.GetChild(7).GetComponentInChildren<TMP_Text>().color = Color.red;
                            }

                        }
                        // The quantity cell is rewritten from the parsed q.
                        listItemsDefault.transform.GetChild(4).GetComponentInChildren<TMP_Text>().text = q.ToString();

                        listItemsDefault.transform.GetChild(7).GetComponentInChildren<TMP_Text>().text = TempproductAddObj[i].transform.GetChild(7).GetComponentInChildren<TMP_Text>().text;
                        listItemsDefault.transform.GetChild(5).GetComponentInChildren<TMP_Text>().text = TempproductAddObj[i].transform.GetChild(5).GetComponentInChildren<TMP_Text>().text;
                        listItemsDefault.transform.GetChild(6).GetComponentInChildren<TMP_Text>().text = TempproductAddObj[i].transform.GetChild(6).GetComponentInChildren<TMP_Text>().text;
                        listItemsDefault.transform.GetChild(8).GetComponentInChildren<TMP_Text>().text = TempproductAddObj[i].transform.GetChild(8).GetComponentInChildren<TMP_Text>().text;
                        listItemsDefault.transform.GetChild(10).GetComponentInChildren<TMP_Text>().text = TempproductAddObj[i].transform.GetChild(10).GetComponentInChildren<TMP_Text>().text;
                        // The copy is wired or hidden as in LoadFromJson, for the same entry. Only
                        // the quantity total is rebuilt while sorting, not the amount total.
                        EditDeleteButtons(listItemsDefault, int.Parse(TempproductAddObj[i].name));
                        // Adds the received quantity for each copied row.
                        totalQty = q + totalQty;
                        totalqty_text.text = totalQty.ToString();
                        productAddObj.Add(listItemsDefault);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Normalizes the search text and shows only the tracked rows whose name or generic name
    /// contains it, ignoring case. Rows stay in productAddObj and are hidden with SetActive, not
    /// destroyed.
    /// </summary>
    public void productNameValueChange()
    {
        if (ProductName_Text.text.Length >= 1)
        {
            // Capitalizes the first letter and lowercases the rest, e.g. "hELLO" becomes "Hello".
            ProductName_Text.text = ProductName_Text.text.Substring(0, 1).ToUpper() + ProductName_Text.text.Substring(1).ToLower();
        }

        totalQty = 0;
        int toggle = 0;
        for (int i = 0; i < productAddObj.Count; i++)
        {
            Debug.Log("Unda " + ProductName_Text.text.Length);
            // An IndexOf of 0 or more means the text is a substring of the name, so a blank search
            // matches every row.
            if ((productAddObj[i].transform.GetChild(2).GetComponentInChildren<TMP_Text>().text.ToLower().IndexOf(ProductName_Text.text.ToLower())) >= 0)
            {
                // With the sold-out filter (value 6), a match is shown only if its remaining count
                // is 0 or below. Under any other filter it is shown only if stock remains, so
                // sold-out rows kept by filters such as Expiry are hidden while searching.
                if (Meddropdown.value == 6)
                {
                    // Remaining stock is the child 4 quantity minus the child 8 sold count, both
                    // parsed from the row text.
                    if ((int.Parse(productAddObj[i].transform.GetChild(4).GetComponentInChildren<TMP_Text>().text) - int.Parse(productAddObj[i].transform.GetChild(8).GetComponentInChildren<TMP_Text>().text)) <= 0)
                    {
                        if (toggle == 0)
                        {
                            productAddObj[i].transform.GetChild(1).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            productAddObj[i].transform.GetChild(1).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }
                        productAddObj[i].SetActive(true);
                        // Adds the received quantity, not the remaining count, matching
                        // LoadFromJson.
                        totalQty = int.Parse(productAddObj[i].transform.GetChild(4).GetComponentInChildren<TMP_Text>().text) + totalQty;
                        Debug.Log(productAddObj.Count + "bbbbb" + totalQty);
                        totalqty_text.text = totalQty.ToString();
                    }
                    else
                    {
                        productAddObj[i].SetActive(false);
                    }
                }
                else
                {
                    if ((int.Parse(productAddObj[i].transform.GetChild(4).GetComponentInChildren<TMP_Text>().text) - int.Parse(productAddObj[i].transform.GetChild(8).GetComponentInChildren<TMP_Text>().text)) <= 0)
                    {
                        productAddObj[i].SetActive(false);
                    }
                    else
                    {
                        if (toggle == 0)
                        {
                            productAddObj[i].transform.GetChild(1).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            productAddObj[i].transform.GetChild(1).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }
                        productAddObj[i].SetActive(true);
                        totalQty = int.Parse(productAddObj[i].transform.GetChild(4).GetComponentInChildren<TMP_Text>().text) + totalQty;
                        totalqty_text.text = totalQty.ToString();
                    }
                }


            }
            else if ((productAddObj[i].transform.GetChild(3).GetComponentInChildren<TMP_Text>().text.ToLower().IndexOf(ProductName_Text.text.ToLower())) >= 0)
            {
                if (Meddropdown.value == 6)
                {
                    if ((int.Parse(productAddObj[i].transform.GetChild(4).GetComponentInChildren<TMP_Text>().text) - int.Parse(productAddObj[i].transform.GetChild(8).GetComponentInChildren<TMP_Text>().text)) <= 0)
                    {
                        if (toggle == 0)
                        {
                            productAddObj[i].transform.GetChild(1).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            productAddObj[i].transform.GetChild(1).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }
                        productAddObj[i].SetActive(true);
                        totalQty = int.Parse(productAddObj[i].transform.GetChild(4).GetComponentInChildren<TMP_Text>().text) + totalQty;
                        Debug.Log(productAddObj.Count + "bbbbb" + totalQty);
                        totalqty_text.text = totalQty.ToString();
                    }
                    else
                    {
                        productAddObj[i].SetActive(false);
                    }
                }
                else
                {
                    if ((int.Parse(productAddObj[i].transform.GetChild(4).GetComponentInChildren<TMP_Text>().text) - int.Parse(productAddObj[i].transform.GetChild(8).GetComponentInChildren<TMP_Text>().text)) <= 0)
                    {
                        productAddObj[i].SetActive(false);
                    }
                    else
                    {
                        if (toggle == 0)
                        {
                            productAddObj[i].transform.GetChild(1).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            productAddObj[i].transform.GetChild(1).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }
                        productAddObj[i].SetActive(true);
                        totalQty = int.Parse(productAddObj[i].transform.GetChild(4).GetComponentInChildren<TMP_Text>().text) + totalQty;
                        totalqty_text.text = totalQty.ToString();
                    }
                }

            }
            else
            {
                // A row that matches neither name is hidden but stays tracked, so a later sort
                // still copies it.
                productAddObj[i].SetActive(false);
            }
        }
        // Written again after the loop, so the total shows 0 when nothing matches.
        totalqty_text.text = totalQty.ToString();
    }
    /// <summary>
    /// Sets totalQty to 0 and then rebuilds for the filter matching index x. The checks are
    /// separate, so at most one matches, and any value outside 0 to 6 rebuilds nothing.
    /// </summary>
    public void expirySoon(int x)
    {
        totalQty = 0;
        if (x == 0)
        {
            LoadFromJson("ViewAll");
        }
        if (x == 1)
        {

            LoadFromJson("Expiry");
        }
        if (x == 2)
        {
            LoadFromJson("NonExpiry");
        }
        if (x == 3)
        {
            LoadFromJson("OneMonth");
        }
        if (x == 4)
        {
            LoadFromJson("TwoMonth");
        }
        if (x == 5)
        {
            LoadFromJson("ThreeMonth");
        }
        if (x == 6)
        {
            LoadFromJson("SoldOut");
        }
    }
    #endregion
    #region Public Methods
    /// <summary>
    /// Reads every row of the table into a new list. The using block disposes the connection once
    /// Query returns the list.
    /// </summary>
    private List<SupplierData_Medicines_Detail> FetchSuppliersMedicine()
    {
        SQLiteConnection connection1;
   
        using (connection1 = new SQLiteConnection(JsonToSqlite.Instance.databasePath("supplier.db"), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, false))
       return  connection1.Query<SupplierData_Medicines_Detail>("SELECT * FROM SupplierData_Medicines_Detail");

    }
    #endregion
}
