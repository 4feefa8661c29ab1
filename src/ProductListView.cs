/*
 * Builds a scrolling stock list of medicines from the SupplierData_Medicines_Detail table of
 * supplier.db, with one row prefab per record and a label for the total quantity. Start loads the
 * table once into Supplier_Details1 and draws the ViewAll filter. The filter dropdown calls
 * expirySoon, which maps its index to a filter name and redraws every row through LoadFromJson.
 * The sort dropdown calls sort, which reorders the rows held in productAddObj and rebuilds them by
 * copying text from the old rows. productNameValueChange only shows or hides the existing rows by
 * a name search. All three share productAddObj, the stripe toggle and totalQty, and each
 * recomputes the total from the rows it leaves kept or visible.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.IO;


/// <summary>
/// Rows are read back by fixed child index of the row prefab. Child 0 holds the stripe Image, 2 the
/// name, 3 the generic name, 4 the net quantity, 5 Mrp, 6 the batch number and 7 the expiry date,
/// so sort and the search depend on LoadFromJson having written those texts.
/// </summary>
public class ProductListView : MonoBehaviour
{
    [SerializeField]
    List<SupplierData> _SupplierData = new List<SupplierData>(); 
    /// <summary>
    /// Scratch reference to the row most recently instantiated by LoadFromJson or sort; it is
    /// overwritten for each row and can be left pointing at a row that was destroyed.
    /// </summary>
    private GameObject listItemsDefault;
    /// <summary>
    /// Row prefab cloned for each record; listitemsContent is the parent its clones are placed
    /// under.
    /// </summary>
    public GameObject listItems;
    public GameObject listitemsContent;

    public TMP_InputField ProductName_Text;
    public TMP_Text totalqty_text;
    /// <summary>
    /// Sum of the net quantities of the rows a method keeps or shows; LoadFromJson, sort and
    /// productNameValueChange each reset it and write it to totalqty_text.
    /// </summary>
    private int totalQty;
    /// <summary>
    /// Sum of net quantity times perTabCost over every record with a usable expiry date, added up
    /// before the filter is applied, so it does not depend on DropSelection.
    /// </summary>
    private float totalAmount;

    /// <summary>
    /// Filter dropdown; expirySoon maps its index to a filter name, and index 6 (SoldOut) also
    /// changes which rows the name search shows.
    /// </summary>
    public TMP_Dropdown Meddropdown;
    /// <summary>
    /// Records read once from the database in Start; every LoadFromJson call redraws from this
    /// cached list, not from the database.
    /// </summary>
    private List<SupplierData_Medicines_Detail> Supplier_Details1 { get; set; }
    /// <summary>
    /// Rows currently kept in the list, in display order. Rows filtered out by LoadFromJson are
    /// destroyed instead of added, and rows hidden by the search stay here but inactive.
    /// </summary>
    private List<GameObject> productAddObj = new List<GameObject>();

    /// <summary>
    /// Staging list that sort fills in the chosen order before the old rows are destroyed and
    /// rebuilt.
    /// </summary>
    private List<GameObject> TempproductAddObj = new List<GameObject>();

    /// <summary>
    /// Sort dropdown: 1 is name A to Z, 2 name Z to A, 3 quantity low to high and 4 quantity high
    /// to low; any other index leaves the rows as they are.
    /// </summary>
    public TMP_Dropdown SortBy;


    /// <summary>
    /// Supplier_Details1 must be filled before the first LoadFromJson call, which reads it. The
    /// listeners are added after the first draw, so the initial ViewAll list is built directly and
    /// not through the dropdown.
    /// </summary>
    void Start()
    {
        Supplier_Details1 = FetchSuppliersMedicine();
        LoadFromJson("ViewAll");

        Meddropdown.onValueChanged.AddListener(delegate {
            DropdownItemSelected(Meddropdown);
        });

        SortBy.onValueChanged.AddListener(delegate
        {
            DropdownSortSelected(SortBy);
        });
    }

    /// <summary>
    /// Forwards the dropdown's index to expirySoon, which clears and redraws the list.
    /// </summary>
    void DropdownItemSelected(TMP_Dropdown drop)
    {
        expirySoon(drop.value);
    }

    /// <summary>
    /// The dropdown argument is not read; sort reads SortBy.value itself.
    /// </summary>
    void DropdownSortSelected(TMP_Dropdown drop)
    {
        sort();
    }

    void Update()
    {

    }
    /// <summary>
    /// Destroys every kept row, then walks all cached records. For each one it instantiates a row,
    /// computes net stock and days to expiry, colours warnings red, and keeps or destroys the row
    /// according to DropSelection. Kept rows are added to productAddObj in record order and striped
    /// alternately.
    /// </summary>
    public void LoadFromJson(string DropSelection)
    {
        // Both totals restart so each redraw sums only the records it walks.
        totalQty = 0;
        totalAmount = 0;
        // Iterates over a copy because the loop removes from productAddObj. Destroy takes effect
        // at the end of the frame, so the old rows are gone before the new list is rendered.
        foreach (GameObject A in productAddObj.ToArray())
        {
            Destroy(A.gameObject);
            productAddObj.Remove(A);
        }
        // Stripe toggle: the first kept row gets its background Image disabled, the next enabled,
        // and so on. Only kept rows flip it, so destroyed rows do not break the alternation.
        int toggle = 0;
        for (int i = 0; i < Supplier_Details1.Count; i++)
        {
            // Placed under listitemsContent with worldPositionStays false so it lays out in the
            // content's local space, and its scale is forced to 1.
            listItemsDefault = Instantiate(listItems, listitemsContent.transform, false);
            listItemsDefault.transform.localScale = new Vector3(1f, 1f, 1f);
            listItemsDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().text = Supplier_Details1[i].Medicene_Name;
            listItemsDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().text = Supplier_Details1[i].GenericName;
            int totalq = 0;
            // An empty Quantity leaves totalq at 0 and marks the row red. A non-empty one must
            // parse as an integer, or int.Parse throws and the rest of the list is not drawn.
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
                totalq = int.Parse(Supplier_Details1[i].Quantity);
                if (totalq <= 0)
                {
                    listItemsDefault.transform.GetChild(4).GetComponentInChildren<TMP_Text>().color = Color.red;
                    listItemsDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().color = Color.red;
                    listItemsDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().color = Color.red;
                    listItemsDefault.transform.GetChild(5).GetComponentInChildren<TMP_Text>().color = Color.red;
                    listItemsDefault.transform.GetChild(6).GetComponentInChildren<TMP_Text>().color = Color.red;
                    listItemsDefault.transform.GetChild(7).GetComponentInChildren<TMP_Text>().color = Color.red;
                }
            }
            // Net stock is the stored quantity minus Sold_Tablet. For example, Quantity "50" with
            // 20 sold gives 30, while Quantity "" with 5 sold gives -5, which is shown red and
            // counts as sold out.
            totalq -= Supplier_Details1[i].Sold_Tablet;
            if (totalq <= 0)
            {
                listItemsDefault.transform.GetChild(4).GetComponentInChildren<TMP_Text>().color = Color.red;
                listItemsDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().color = Color.red;
                listItemsDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().color = Color.red;
                listItemsDefault.transform.GetChild(5).GetComponentInChildren<TMP_Text>().color = Color.red;
                listItemsDefault.transform.GetChild(6).GetComponentInChildren<TMP_Text>().color = Color.red;
                listItemsDefault.transform.GetChild(7).GetComponentInChildren<TMP_Text>().color = Color.red;
            }
            Debug.Log("Expiry Date :" + Supplier_Details1[i].exDate);
            Debug.Log("Medicine :" + Supplier_Details1[i].Medicene_Name);
            Debug.Log("Quantity :" + totalq.ToString());
            // Rows with no usable expiry ("", null or "0") skip the date maths and are destroyed,
            // as every filter below leaves them out.
            if (Supplier_Details1[i].exDate == "" || Supplier_Details1[i].exDate == null || Supplier_Details1[i].exDate == "0")
            {
                Destroy(listItemsDefault.gameObject);
            }
            else
            {

                // Preday is the fractional number of days from now to the expiry date and turns
                // negative once the date has passed. For example, an expiry 10 days and 6 hours
                // away gives 10.25, which falls in the one-, two- and three-month windows.
                // DateTime.Parse throws on text it cannot read.
                DateTime exDate = DateTime.Parse(Supplier_Details1[i].exDate);
                double Preday = exDate.Subtract(DateTime.Now).TotalDays;
                Debug.Log("preday" + Preday.ToString());
                // Rounding to two decimals comes before every comparison, so a date passed by less
                // than about seven minutes rounds to 0 and still counts as not expired.
                Preday = Math.Round(Preday, 2);

                // Expired stock still on hand is flagged red; expired rows with no stock are
                // already red from the net-stock check.
                if (Preday < 0 && totalq > 0)
                {
                    listItemsDefault.transform.GetChild(4).GetComponentInChildren<TMP_Text>().color = Color.red;
                    listItemsDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().color = Color.red;
                    listItemsDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().color = Color.red;
                    listItemsDefault.transform.GetChild(5).GetComponentInChildren<TMP_Text>().color = Color.red;
                    listItemsDefault.transform.GetChild(6).GetComponentInChildren<TMP_Text>().color = Color.red;
                    listItemsDefault.transform.GetChild(7).GetComponentInChildren<TMP_Text>().color = Color.red;
                }
                // Child 4 gets the net quantity, not the raw Quantity, and sort and the search
                // read it back from there.
                listItemsDefault.transform.GetChild(4).GetComponentInChildren<TMP_Text>().text = totalq.ToString();
                listItemsDefault.transform.GetChild(6).GetComponentInChildren<TMP_Text>().text = Supplier_Details1[i].BatchNo;
                listItemsDefault.transform.GetChild(5).GetComponentInChildren<TMP_Text>().text = Supplier_Details1[i].Mrp;
                listItemsDefault.transform.GetChild(7).GetComponentInChildren<TMP_Text>().text = Supplier_Details1[i].exDate;

                // TryParse leaves tabcost at 0 when perTabCost is missing or not a number, so such
                // a record adds nothing to totalAmount.
                float tabcost = 0;
                float.TryParse(Supplier_Details1[i].perTabCost, out tabcost);

                totalAmount = totalAmount + totalq * tabcost;



                // ViewAll keeps a row only when its net stock is above 0 and its Quantity is not
                // "0"; expired rows that still have stock stay and are shown red.
                if (DropSelection == "ViewAll")
                {
                    if ((Preday < 0 && totalq <= 0) || Supplier_Details1[i].exDate == "" || Supplier_Details1[i].exDate == null || Supplier_Details1[i].exDate == "0" || totalq <= 0 || Supplier_Details1[i].Quantity == "0"
                        )
                    {
                        Destroy(listItemsDefault.gameObject);
                    }
                    else
                    {
                        if (toggle == 0)
                        {
                            listItemsDefault.transform.GetChild(0).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            listItemsDefault.transform.GetChild(0).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }
                        // The total label is rewritten on each kept row, and once more after the
                        // loop, so it shows 0 when no row passes.
                        totalQty = totalq + totalQty;
                        totalqty_text.text = totalQty.ToString();
                        productAddObj.Add(listItemsDefault);
                    }
                }
                else if (DropSelection == "SoldOut")
                {
                    if (totalq <= 0)
                    {
                        if (toggle == 0)
                        {
                            listItemsDefault.transform.GetChild(0).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            listItemsDefault.transform.GetChild(0).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }
                        totalQty = totalq + totalQty;
                        totalqty_text.text = totalQty.ToString();
                        productAddObj.Add(listItemsDefault);
                    }
                    else
                    {
                        Destroy(listItemsDefault.gameObject);
                    }
                }
                else if (DropSelection == "Expiry")
                {
                    if (Preday < 0)
                    {
                        if (toggle == 0)
                        {
                            listItemsDefault.transform.GetChild(0).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            listItemsDefault.transform.GetChild(0).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }
                        totalQty = totalq + totalQty;
                        totalqty_text.text = totalQty.ToString();
                        productAddObj.Add(listItemsDefault);
                    }
                    else
                    {
                        Destroy(listItemsDefault.gameObject);
                    }
                }
                else if (DropSelection == "NonExpiry")
                {
                    if (Preday >= 0 && totalq > 0)
                    {
                        if (toggle == 0)
                        {
                            listItemsDefault.transform.GetChild(0).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            listItemsDefault.transform.GetChild(0).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }
                        totalQty = totalq + totalQty;
                        totalqty_text.text = totalQty.ToString();
                        productAddObj.Add(listItemsDefault);
                    }
                    else
                    {
                        Destroy(listItemsDefault.gameObject);
                    }
                }
                else if (DropSelection == "OneMonth")
                {
                    if (Preday >= 0 && Preday <= 30)
                    {
                        if (toggle == 0)
                        {
                            listItemsDefault.transform.GetChild(0).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            listItemsDefault.transform.GetChild(0).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }

                        totalQty = totalq + totalQty;
                        totalqty_text.text = totalQty.ToString();
                        productAddObj.Add(listItemsDefault);
                    }
                    else
                    {
                        Destroy(listItemsDefault.gameObject);
                    }
                }
                else if (DropSelection == "TwoMonth")
                {
                    if (Preday >= 0 && Preday <= 60)
                    {
                        if (toggle == 0)
                        {
                            listItemsDefault.transform.GetChild(0).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            listItemsDefault.transform.GetChild(0).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }

                        totalQty = totalq + totalQty;
                        totalqty_text.text = totalQty.ToString();
                        productAddObj.Add(listItemsDefault);
                    }
                    else
                    {
                        Destroy(listItemsDefault.gameObject);
                    }
                }
                else if (DropSelection == "ThreeMonth")
                {
                    if (Preday >= 0 && Preday <= 90)
                    {
                        if (toggle == 0)
                        {
                            listItemsDefault.transform.GetChild(0).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            listItemsDefault.transform.GetChild(0).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }

                        totalQty = totalq + totalQty;
                        totalqty_text.text = totalQty.ToString();
                        productAddObj.Add(listItemsDefault);
                    }
                    else
                    {
                        Destroy(listItemsDefault.gameObject);
                    }
                }
            }
        }
        totalqty_text.text = totalQty.ToString();
    }
    /// <summary>
    /// Reorders the kept rows by the SortBy choice. For choices 1 to 4 it destroys the current rows
    /// and instantiates fresh ones in the new order, copying each old row's texts. The old rows can
    /// still be read after Destroy because Unity removes them only at the end of the frame. Hiding
    /// set by the name search is not copied to the rebuilt rows.
    /// </summary>
    public void sort()
    {
        // The staging list starts empty on every sort, so it holds only the rows being sorted now.
        TempproductAddObj = new List<GameObject>();
        if (SortBy.value == 1)
        {
            Debug.Log("Unda ");
            // Names are compared lowercased, so "aspirin" and "Aspirin" sort together; OrderBy is
            // stable, so rows with equal keys keep their current order.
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
            // Sorting by quantity parses child 4, which LoadFromJson and this method fill from
            // totalq.ToString() for every kept row.
            foreach (var row in productAddObj.OrderBy(p => Int32.Parse(p.transform.GetChild(4).GetComponentInChildren<TMP_Text>().text)).ToList())
            {
                TempproductAddObj.Add(row);
            }
        }
        else if (SortBy.value == 4)
        {
            foreach (var row in productAddObj.OrderByDescending(p => Int32.Parse(p.transform.GetChild(4).GetComponentInChildren<TMP_Text>().text)).ToList())
            {
                TempproductAddObj.Add(row);
            }
        }
        else
        {
            // Any other choice makes the staging list the same list object as productAddObj, and
            // the rebuild below is skipped, so the rows stay in place.
            TempproductAddObj = productAddObj;
        }

        if (SortBy.value == 1 || SortBy.value == 2 || SortBy.value == 3 || SortBy.value == 4)
        {
            // Iterates over a copy of productAddObj; the old rows stay readable through
            // TempproductAddObj until Unity destroys them at the end of the frame.
            foreach (var j in productAddObj.ToArray())
            {
                Destroy(j.gameObject);
            }
            productAddObj.Clear();
            // The total and the stripe pattern restart so they follow the new order.
            totalQty = 0;
            int toggle = 0;
            for (int i = 0; i < TempproductAddObj.Count; i++)
            {
                if (TempproductAddObj[i].gameObject != null)
                {
                    listItemsDefault = Instantiate(listItems, listitemsContent.transform, false);
                    listItemsDefault.transform.localScale = new Vector3(1f, 1f, 1f);
                    listItemsDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().text = TempproductAddObj[i].transform.GetChild(2).GetComponentInChildren<TMP_Text>().text;
                    listItemsDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().text = TempproductAddObj[i].transform.GetChild(3).GetComponentInChildren<TMP_Text>().text;
                    int totalq = 0;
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
                        totalq = int.Parse(TempproductAddObj[i].transform.GetChild(4).GetComponentInChildren<TMP_Text>().text);
                        if (totalq <= 0)
                        {
                            listItemsDefault.transform.GetChild(4).GetComponentInChildren<TMP_Text>().color = Color.red;
                            listItemsDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().color = Color.red;
                            listItemsDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().color = Color.red;
                            listItemsDefault.transform.GetChild(5).GetComponentInChildren<TMP_Text>().color = Color.red;
                            listItemsDefault.transform.GetChild(6).GetComponentInChildren<TMP_Text>().color = Color.red;
                            listItemsDefault.transform.GetChild(7).GetComponentInChildren<TMP_Text>().color = Color.red;
                        }
                    }
                    // The quantity read back is already net of Sold_Tablet, so it is not
                    // subtracted again here.
                    totalq = int.Parse(TempproductAddObj[i].transform.GetChild(4).GetComponentInChildren<TMP_Text>().text);
                    // Rows in productAddObj come only from records with a usable expiry date, so
                    // the date check below runs for them. The red flag for expired stock is
                    // recomputed, not copied from the old row.
                    if (TempproductAddObj[i].transform.GetChild(7).GetComponentInChildren<TMP_Text>().text == "" || TempproductAddObj[i].transform.GetChild(7).GetComponentInChildren<TMP_Text>().text == null
                        || TempproductAddObj[i].transform.GetChild(7).GetComponentInChildren<TMP_Text>().text == "0")
                    {
                    }
                    else
                    {
                        DateTime exDate = DateTime.Parse(TempproductAddObj[i].transform.GetChild(7).GetComponentInChildren<TMP_Text>().text);
                        double Preday = exDate.Subtract(DateTime.Now).TotalDays;
                        Debug.Log("preday" + Preday.ToString());
                        Preday = Math.Round(Preday, 2);

                        if (Preday < 0 && totalq > 0)
                        {
                            listItemsDefault.transform.GetChild(4).GetComponentInChildren<TMP_Text>().color = Color.red;
                            listItemsDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().color = Color.red;
                            listItemsDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().color = Color.red;
                            listItemsDefault.transform.GetChild(5).GetComponentInChildren<TMP_Text>().color = Color.red;
                            listItemsDefault.transform.GetChild(6).GetComponentInChildren<TMP_Text>().color = Color.red;
                            listItemsDefault.transform.GetChild(7).GetComponentInChildren<TMP_Text>().color = Color.red;
                        }
                    }
                    listItemsDefault.transform.GetChild(4).GetComponentInChildren<TMP_Text>().text = totalq.ToString();
                    listItemsDefault.transform.GetChild(6).GetComponentInChildren<TMP_Text>().text = TempproductAddObj[i].transform.GetChild(6).GetComponentInChildren<TMP_Text>().text;
                    listItemsDefault.transform.GetChild(5).GetComponentInChildren<TMP_Text>().text = TempproductAddObj[i].transform.GetChild(5).GetComponentInChildren<TMP_Text>().text;
                    listItemsDefault.transform.GetChild(7).GetComponentInChildren<TMP_Text>().text = TempproductAddObj[i].transform.GetChild(7).GetComponentInChildren<TMP_Text>().text;
                    
                    // Same stripe alternation as in LoadFromJson, over the rebuilt rows in their
                    // new order.
                    if (toggle == 0)
                    {
                        listItemsDefault.transform.GetChild(0).GetComponentInChildren<Image>().enabled = false;
                        toggle = 1;
                    }
                    else
                    {
                        listItemsDefault.transform.GetChild(0).GetComponentInChildren<Image>().enabled = true;
                        toggle = 0;
                    }
                    totalQty = totalq + totalQty;
                    totalqty_text.text = totalQty.ToString();
                    productAddObj.Add(listItemsDefault);
                }
            }
        }
        
    }
    /// <summary>
    /// Filters the kept rows in place by the text in ProductName_Text, without rebuilding them. A
    /// row is shown when its name, or else its generic name, contains the text case-insensitively
    /// and its stock fits the current filter; otherwise it is hidden. Visible rows are restriped
    /// and their quantities summed into totalQty.
    /// </summary>
    public void productNameValueChange()
    {
        if(ProductName_Text.text.Length >= 1)
        {
            // Capitalises the first letter and lowercases the rest, so "pARA" becomes "Para". The
            // match below lowercases both sides, so this only changes what is displayed.
            ProductName_Text.text = ProductName_Text.text.Substring(0, 1).ToUpper() + ProductName_Text.text.Substring(1).ToLower();
        }
        totalQty = 0;
        int toggle = 0;
        // An empty search text matches every row, since IndexOf of an empty string returns 0.
        for (int i = 0; i < productAddObj.Count; i++)
        {
            Debug.Log("Unda " + ProductName_Text.text.Length.ToString());
            if (productAddObj[i].transform.GetChild(2).GetComponentInChildren<TMP_Text>().text.ToLower().IndexOf(ProductName_Text.text.ToLower()) >= 0)
            {
                // With the SoldOut filter (index 6), only rows with net stock of 0 or below are
                // shown. With any other filter those rows are hidden, so sold-out rows kept by
                // Expiry or the one- to three-month filters disappear once a search runs.
                if (Meddropdown.value == 6)
                {
                    if (int.Parse(productAddObj[i].transform.GetChild(4).GetComponentInChildren<TMP_Text>().text) <= 0)
                    {
                        if (toggle == 0)
                        {
                            productAddObj[i].transform.GetChild(0).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            productAddObj[i].transform.GetChild(0).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }
                        productAddObj[i].SetActive(true);
                        totalQty = int.Parse(productAddObj[i].transform.GetChild(4).GetComponentInChildren<TMP_Text>().text) + totalQty;
                        Debug.Log(productAddObj.Count.ToString() + "bbbbb" + totalQty.ToString());
                        totalqty_text.text = totalQty.ToString();
                    }
                    else
                    {
                        productAddObj[i].SetActive(false);
                    }
                }
                else
                {
                    if (int.Parse(productAddObj[i].transform.GetChild(4).GetComponentInChildren<TMP_Text>().text) <= 0)
                    {
                        productAddObj[i].SetActive(false);
                    }
                    else
                    {
                        if (toggle == 0)
                        {
                            productAddObj[i].transform.GetChild(0).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            productAddObj[i].transform.GetChild(0).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }
                        productAddObj[i].SetActive(true);
                        totalQty = int.Parse(productAddObj[i].transform.GetChild(4).GetComponentInChildren<TMP_Text>().text) + totalQty;
                        totalqty_text.text = totalQty.ToString();
                    }
                }
            }
            else if (productAddObj[i].transform.GetChild(3).GetComponentInChildren<TMP_Text>().text.ToLower().IndexOf(ProductName_Text.text.ToLower()) >= 0)
            {
                // Same stock rule as for a product-name match.
                if (Meddropdown.value == 6)
                {
                    if (int.Parse(productAddObj[i].transform.GetChild(4).GetComponentInChildren<TMP_Text>().text) <= 0)
                    {
                        if (toggle == 0)
                        {
                            productAddObj[i].transform.GetChild(0).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            productAddObj[i].transform.GetChild(0).GetComponentInChildren<Image>().enabled = true;
                            toggle = 0;
                        }
                        productAddObj[i].SetActive(true);
                        totalQty = int.Parse(productAddObj[i].transform.GetChild(4).GetComponentInChildren<TMP_Text>().text) + totalQty;
                        Debug.Log(productAddObj.Count.ToString() + "bbbbb" + totalQty.ToString());
                        totalqty_text.text = totalQty.ToString();
                    }
                    else
                    {
                        productAddObj[i].SetActive(false);
                    }
                }
                else
                {
                    if (int.Parse(productAddObj[i].transform.GetChild(4).GetComponentInChildren<TMP_Text>().text) <= 0)
                    {
                        productAddObj[i].SetActive(false);
                    }
                    else
                    {
                        if (toggle == 0)
                        {
                            productAddObj[i].transform.GetChild(0).GetComponentInChildren<Image>().enabled = false;
                            toggle = 1;
                        }
                        else
                        {
                            productAddObj[i].transform.GetChild(0).GetComponentInChildren<Image>().enabled = true;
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
                // Rows matching neither name are deactivated but stay in productAddObj, so a later
                // sort or search still sees them.
                productAddObj[i].SetActive(false);
            }
        }
        totalqty_text.text = totalQty.ToString();
    }
    /// <summary>
    /// Maps the filter dropdown index to a LoadFromJson filter: 0 ViewAll, 1 Expiry, 2 NonExpiry, 3
    /// OneMonth, 4 TwoMonth, 5 ThreeMonth and 6 SoldOut; any other index redraws nothing. The list
    /// is rebuilt in record order, and the current sort and search text are not reapplied.
    /// </summary>
    public void expirySoon(int x)
    {
        totalQty = 0;
        if (x == 0)
        {
            LoadFromJson("ViewAll");
        }
        else if (x == 1)
        {
            LoadFromJson("Expiry");
        }
        // This starts a second if chain, but x holds one value, so at most one LoadFromJson call
        // runs.
        if (x == 2)
        {
            LoadFromJson("NonExpiry");
        }
        else if (x == 3)
        {
            LoadFromJson("OneMonth");
        }
        else if (x == 4)
        {
            LoadFromJson("TwoMonth");
        }
        else if (x == 5)
        {
            LoadFromJson("ThreeMonth");
        }
        else if (x == 6)
        {
            LoadFromJson("SoldOut");
        }

    }
    /// <summary>
    /// Opens supplier.db at the path given by JsonToSqlite.Instance.databasePath, creating the file
    /// if it does not exist, and returns every row of SupplierData_Medicines_Detail as a list. The
    /// using block closes the connection once the query returns.
    /// </summary>
    List<SupplierData_Medicines_Detail> FetchSuppliersMedicine()
    {
        using (var con = new SQLite4Unity3d.SQLiteConnection(JsonToSqlite.Instance.databasePath("supplier.db"), SQLite4Unity3d.SQLiteOpenFlags.ReadWrite | SQLite4Unity3d.SQLiteOpenFlags.Create, false))
        return con.Query<SupplierData_Medicines_Detail>("SELECT * FROM SupplierData_Medicines_Detail");
    }
}
