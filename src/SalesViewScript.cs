/*
 * Builds a sales report screen from the local patients.db. Each refresh destroys the rows listed
 * before, queries the bills for a date window and keeps those that pass the payment filter. It
 * then adds one row per kept bill, summing the bill totals and the profit on each medicine line.
 * The type-of-sale dropdown shows the date-range panel (1) or the month panel (2), and the payment
 * and sales dropdowns decide which query reruns. Every refresh also refills _Temp_Med_Data_Sales,
 * the per-medicine list that the print and PDF handlers hand to PrintingManager, so output follows
 * the last listing.
 */
using SQLite4Unity3d;
using System.Collections.Generic;
using System;
using UnityEngine;
using TMPro;
using System.IO;
using UnityEngine.UI;

public class SalesViewScript : MonoBehaviour
{
    /// <summary>
    /// Row prefab. Its children at indexes 2, 3, 4, 5 and 11 receive the serial number, patient
    /// name, bill total, payment type and bill date, and child 10 is switched on when a medicine
    /// line was edited.
    /// </summary>
    public GameObject PatientDetailItem;
    /// <summary>
    /// Parent transform that receives every instantiated row.
    /// </summary>
    public GameObject PatientDetailsContent;
    /// <summary>
    /// Passcode panel, shown at start only for the matching stored device name and hidden by
    /// passcheck.
    /// </summary>
    public GameObject passView;
    /// <summary>
    /// TypeOfSaleDropdownItemSelected shows specficsalesOpt only for type 1, MonthSaleOpt only for
    /// type 2, and alltypeOpt for both.
    /// </summary>
    public GameObject specficsalesOpt;
    public GameObject MonthSaleOpt, alltypeOpt;
    public GameObject pdfalertView, printalertview;
    public TMP_Text totalamount_text;
    public TMP_Text profitText;
    public TMP_Text SpecificDate_text;
    public TMP_Text saleDate;
    public TMP_Text ToSpecificDate_text;
    public TMP_InputField passCheckText;
    /// <summary>
    /// Running profit over every listed medicine line, reset to 0 at the start of each rebuild.
    /// </summary>
    private float profitNum;
    /// <summary>
    /// Payment filter from PayDropDown: 0 keeps every bill, 1 only "G-Pay", 2 only "Cash"; any
    /// other value keeps none.
    /// </summary>
    private int PayIndex;
    /// <summary>
    /// Last Salesdropdown value, kept so that a payment change can rerun the same period.
    /// </summary>
    private int indexdrop;
    /// <summary>
    /// Still 0 when Start calls PayDropdownItemSelected, because the type handler runs after it.
    /// </summary>
    private int typeOfSaleIndex;

    /// <summary>
    /// profitlock deactivates this object and profitUNlock activates it.
    /// </summary>
    [SerializeField]
    public GameObject profitLockObj;

    /// <summary>
    /// Most recently instantiated row; only meaningful inside a rebuild loop.
    /// </summary>
    private GameObject PatientDetailItemDefault;
    /// <summary>
    /// Rows created by the last rebuild, tracked so the next rebuild can destroy them.
    /// </summary>
    private List<GameObject> PatientItemAddObj = new List<GameObject>();

    [SerializeField]
    private List<PatientsData> _PatientData = new List<PatientsData>();

    /// <summary>
    /// One flattened record per medicine line of each listed bill. It is cleared and refilled on
    /// every rebuild and passed as it stands to PrintingManager.
    /// </summary>
    [SerializeField]
    private List<PatientMedDetailsSales> _Temp_Med_Data_Sales = new List<PatientMedDetailsSales>();

    /// <summary>
    /// Query results reused across iterations: the patient rows for the current bill, the bills in
    /// the window, and the medicine rows of the current bill.
    /// </summary>
    private List<Patients> Patients_Details1 { get; set; }
    private List<Bill_Details2> Bills_Details2 { get; set; }
    private List<Patient_Med_Details2> Patient_Meds_Details2 { get; set; }

    public TMP_Dropdown Salesdropdown;
    public TMP_Dropdown PayDropDown;
    public TMP_Dropdown typeOfSalesDropDown;
    /// <summary>
    /// Sets the header to today's local date, picks the passcode panel state and lists today's
    /// bills. It then runs each dropdown handler once with its current value before subscribing, so
    /// the screen matches the dropdowns without waiting for a change.
    /// </summary>
    void Start()
    {
        string dayText;
        string monthText;
        string yearText;
        string currentdate;

        DateTime localTime = DateTime.UtcNow;
        localTime = localTime.ToLocalTime();
        dayText = localTime.ToString("dd");

        localTime = DateTime.UtcNow;
        localTime = localTime.ToLocalTime();
        monthText = localTime.ToString("MM");

        localTime = DateTime.UtcNow;
        localTime = localTime.ToLocalTime();
        yearText = localTime.ToString("yyyy");

        // The zero-padded parts give a fixed yyyy-MM-dd form; for example, day 7 becomes "07".
        currentdate = yearText + "-" + monthText + "-" + dayText;
        saleDate.text = "Sales Date :" + currentdate;

        // Update listens for Return under the same condition, so the passcode can only be
        // submitted while this check holds.
        if (PlayerPrefs.GetString("DeviceNameActivation") == "ROBINGRAYSTONE")
        {
            passView.SetActive(true);
            passCheckText.ActivateInputField();
        }
        else
        {
            passView.SetActive(false);
        }

        // Lists today's bills; with Salesdropdown at 0, the handler call below rebuilds the same
        // list again.
        pateintDetails();
        int NumberOfDays = System.DateTime.DaysInMonth(int.Parse(yearText), int.Parse(monthText));
        Debug.Log("NumberOfDays :" + NumberOfDays.ToString());

        // Calling the handler before AddListener applies the dropdown's current value once, since
        // onValueChanged fires only on later changes.
        DropdownItemSelected(Salesdropdown);
        Salesdropdown.onValueChanged.AddListener(delegate
        {
            DropdownItemSelected(Salesdropdown);
        });

        // PayIndex is read only during a rebuild, so the listings above used 0 (all payments). The
        // value read here takes effect from the next rebuild.
        PayDropdownItemSelected(PayDropDown);
        PayDropDown.onValueChanged.AddListener(delegate
        {
            PayDropdownItemSelected(PayDropDown);
        });

        // Runs last, so for type 2 it rebuilds today's list with the PayIndex just read.
        TypeOfSaleDropdownItemSelected(typeOfSalesDropDown);
        typeOfSalesDropDown.onValueChanged.AddListener(delegate
        {
            TypeOfSaleDropdownItemSelected(typeOfSalesDropDown);
        });
    }
    /// <summary>
    /// Stores the choice so payment changes can reuse it, then reruns the matching period.
    /// </summary>
    void DropdownItemSelected(TMP_Dropdown drop)
    {
        indexdrop = drop.value;
        specificDateMonth(indexdrop);
    }

    void PayDropdownItemSelected(TMP_Dropdown drop)
    {
        PayIndex = drop.value;
        // Type 1 reloads the picked date range and type 2 the period chosen in Salesdropdown. With
        // type 0 the index is only stored and applies at the next rebuild.
        if (typeOfSaleIndex == 1)
        {

            // Argument 0 selects the From/To range branch in specificDate.
            specificDate(0);

        }
        else if (typeOfSaleIndex == 2)
        {
            specificDateMonth(indexdrop);
        }
    }

    /// <summary>
    /// Shows the option panels for the chosen type. Only type 2 also reloads, and it lists today's
    /// bills rather than the Salesdropdown period.
    /// </summary>
    void TypeOfSaleDropdownItemSelected(TMP_Dropdown drop)
    {
        typeOfSaleIndex = drop.value;
        if (typeOfSaleIndex == 0)
        {
            specficsalesOpt.SetActive(false);
            MonthSaleOpt.SetActive(false);
            alltypeOpt.SetActive(false);
        }
        else if (typeOfSaleIndex == 1)
        {
            specficsalesOpt.SetActive(true);
            MonthSaleOpt.SetActive(false);
            alltypeOpt.SetActive(true);

        }
        else if (typeOfSaleIndex == 2)
        {
            specficsalesOpt.SetActive(false);
            MonthSaleOpt.SetActive(true);
            alltypeOpt.SetActive(true);
            pateintDetails();
        }
    }

    /// <summary>
    /// Checked every frame: pressing Return submits the passcode, under the same device-name
    /// condition as in Start.
    /// </summary>
    void Update()
    {
        if (PlayerPrefs.GetString("DeviceNameActivation") == "ROBINGRAYSTONE")
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                Debug.Log("Return key was pressed.");
                passcheck();
            }
        }

    }
    /// <summary>
    /// Hides passView only when the typed text equals the fixed code exactly; a wrong entry leaves
    /// the panel and the text as they are.
    /// </summary>
    public void passcheck()
    {
        Debug.Log(passCheckText.text);
        if (passCheckText.text == "628653")
        {
            passView.SetActive(false);
        }
    }

    public void profitlock()
    {
        profitLockObj.SetActive(false);
    }
    public void profitUNlock()
    {
        profitLockObj.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the list from today's bills (FetchBills1) with the same per-bill and per-medicine
    /// steps as specificDate. It resets the totals, the rows and _Temp_Med_Data_Sales first.
    /// </summary>
    public void pateintDetails()
    {
        Bills_Details2 = FetchBills1();
        _Temp_Med_Data_Sales.Clear();
        //Remove the previously listed rows
        foreach (GameObject obj in PatientItemAddObj.ToArray())
        {

            // Iterating over a ToArray copy lets the loop remove entries from PatientItemAddObj
            // without breaking the enumeration. Destroy itself takes effect at the end of the
            // frame.
            Destroy(obj);
            PatientItemAddObj.Remove(obj);
        }

        int j = 0;
        float salesTotal = 0;
        profitNum = 0;

        // Holds after the loop above, since each tracked row was removed.
        if (PatientItemAddObj.Count == 0)
        {
            for (int i = 0; i < Bills_Details2.Count; i++)
            {
                //Payment checkup
                if (PayIndex == 0 || (PayIndex == 1 && Bills_Details2[i].PaymentType == "G-Pay" || PayIndex == 2 && Bills_Details2[i].PaymentType == "Cash"))
                {
                    // j numbers only the bills that pass the payment filter, starting at 1, so
                    // serials stay contiguous when bills are skipped.
                    j++;
                    PatientDetailItemDefault = Instantiate(PatientDetailItem, PatientDetailsContent.transform);
                    // Forces unit scale on the new row, whatever the prefab's own scale.
                    PatientDetailItemDefault.transform.localScale = new Vector3(1f, 1f, 1f);

                    // Takes the first patient with this PatientId. An empty result makes index 0
                    // throw, and the rebuild stops with the rows made so far.
                    Patients_Details1 = FetchPatients(Bills_Details2[i].PatientId);
                    PatientDetailItemDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().text = j.ToString();
                    PatientDetailItemDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().text = Patients_Details1[0].Name;
                    PatientDetailItemDefault.transform.GetChild(4).GetComponentInChildren<TMP_Text>().text = Bills_Details2[i].TotalAmount.ToString();
                    PatientDetailItemDefault.transform.GetChild(5).GetComponentInChildren<TMP_Text>().text = Bills_Details2[i].PaymentType.ToString();
                    PatientDetailItemDefault.transform.GetChild(11).GetComponentInChildren<TMP_Text>().text = Bills_Details2[i].BillDate.ToString();
                    // The sales total uses each bill's stored TotalAmount, while profit comes from
                    // the medicine lines below.
                    salesTotal = salesTotal + Bills_Details2[i].TotalAmount;
                    totalamount_text.text = salesTotal.ToString();

                    Patient_Meds_Details2 = FetchBillsMeds(Bills_Details2[i].BillId);
                    for (int l = 0; l < Patient_Meds_Details2.Count; l++)
                    {
                        string PatientBuy = Patient_Meds_Details2[l].TabletBuyPrice;
                        string PatientSell = Patient_Meds_Details2[l].TabletSellPrice;
                        float buyprice = 0;
                        float sellprice = 0;
                        // Both prices must be present to be parsed, otherwise both stay 0.
                        // float.Parse uses the current culture and throws on text that is not a
                        // number.
                        if (PatientBuy != "" && PatientSell != "")
                        {
                            buyprice = float.Parse(PatientBuy);
                            sellprice = float.Parse(PatientSell);
                        }

                        float profit;
                        // Edited lines take profit from the charged Amount: Amount 40, buy 10,
                        // quantity 3 gives 40 - 30 = 10. Other lines use the unit margin: sell 12,
                        // buy 10, quantity 3 gives (12 - 10) * 3 = 6.
                        if (Patient_Meds_Details2[l].EditedOrNot == "YES")
                        {
                            // Once any line of the bill is edited, this marker stays on for the
                            // row.
                            PatientDetailItemDefault.transform.GetChild(10).gameObject.SetActive(true);
                            profit = Patient_Meds_Details2[l].Amount - (buyprice * Patient_Meds_Details2[l].Quantity);
                        }
                        else
                        {
                            profit = (sellprice - buyprice) * Patient_Meds_Details2[l].Quantity;
                        }
                        float discount = Patient_Meds_Details2[l].DiscountAmount1;
                        // The line's discount amount comes off once, e.g. 6 - 1 = 5. With no
                        // parsed prices, a non-edited line counts as minus the discount.
                        profit = profit - discount;

                        string p_med_name = Patient_Meds_Details2[l].MedicineName;
                        string p_batch_no = Patient_Meds_Details2[l].BatchNo;
                        string p_hsn = Patient_Meds_Details2[l].HSN;
                        int p_quantity = Patient_Meds_Details2[l].Quantity;
                        string p_quantit2 = p_quantity.ToString();
                        float p_amount = Patient_Meds_Details2[l].Amount;
                        float DiscountAmount1 = Patient_Meds_Details2[l].DiscountAmount1;
                        // The amount recorded for printing is net of the same discount.
                        p_amount = p_amount - DiscountAmount1;
                        string p_amount1 = p_amount.ToString();
                        string p_manufactureName = Patient_Meds_Details2[l].ManufactureName;
                        string mrp = Patient_Meds_Details2[l].MRP;
                        string p_expiry = Patient_Meds_Details2[l].Expiry;
                        string TaxPer = Patient_Meds_Details2[l].TaxPer.ToString();
                        string taxamt = Patient_Meds_Details2[l].TaxAmount.ToString();
                        string discount1 = Patient_Meds_Details2[l].Discount1.ToString();
                        string discount_amt1 = Patient_Meds_Details2[l].DiscountAmount1.ToString();
                        string docname = Bills_Details2[i].DoctorName;
                        string clinic_name = Bills_Details2[i].ClinicName;
                        string patient_name = Patients_Details1[0].Name;
                        // Each record copies the bill's doctor, clinic and patient name onto every
                        // medicine line of that bill.
                        _Temp_Med_Data_Sales.Add(new PatientMedDetailsSales(p_med_name, p_batch_no, p_hsn, p_quantit2, p_amount1, p_manufactureName, mrp, p_expiry, TaxPer, taxamt, discount1, discount_amt1, docname, clinic_name, patient_name));

                        // Accumulates across bills, because profitNum is reset only at the start
                        // of the rebuild.
                        profitNum = profit + profitNum;
                        Debug.Log("dddddddrobin" + profitNum.ToString());
                        profitText.text = profitNum.ToString();
                    }

                    PatientItemAddObj.Add(PatientDetailItemDefault);
                }
            }
        }
        // Written again after the loops so that both texts show 0 when no bill passes the filter,
        // since the in-loop updates never run then.
        totalamount_text.text = salesTotal.ToString();
        profitText.text = profitNum.ToString();
    }

    /// <summary>
    /// period 0 lists bills between the two picked date texts, and 1 lists them from the first of
    /// the current month to today. Any other value lists the whole previous month.
    /// </summary>
    public void specificDate(int period)
    {
        //assign Sales date

        saleDate.text = "Sales Date :" + SpecificDate_text.text;
        // Period 0 keeps only the From text set above as the header; the other branches overwrite
        // it with their computed range.
        Debug.Log("SaleDate: " + saleDate.text);
        int j = 0;
        float salesTotal = 0;
        profitNum = 0;

        //Reset our local data
        _Temp_Med_Data_Sales.Clear();

        //Remove the previously listed rows
        foreach (GameObject obj in PatientItemAddObj.ToArray())
        {

            // Same copy-then-remove teardown as in pateintDetails.
            Destroy(obj);
            PatientItemAddObj.Remove(obj);
        }

        Debug.Log(PatientItemAddObj.Count);
        if (PatientItemAddObj.Count == 0)
        {
            //Assign Time and Date
            string dayText;
            string monthText;
            string yearText;

            //done for current day
            DateTime localTime = DateTime.UtcNow;
            localTime = localTime.ToLocalTime();
            dayText = localTime.ToString("dd");

            localTime = DateTime.UtcNow;
            localTime = localTime.ToLocalTime();
            monthText = localTime.ToString("MM");

            localTime = DateTime.UtcNow;
            localTime = localTime.ToLocalTime();
            yearText = localTime.ToString("yyyy");

            // Period 0 reads the From text by position as yyyy-MM-dd: year at 0-3, month at 5-6,
            // day at 8-9. Text shorter than ten characters throws, and an impossible day or month
            // throws in the DateTime constructor.
            if (period == 0)
            {
                //get selected date 
                dayText = SpecificDate_text.text.Substring(8, 2).ToUpper();
                monthText = SpecificDate_text.text.Substring(5, 2).ToUpper();
                yearText = SpecificDate_text.text.Substring(0, 4).ToUpper();
                DateTime SpecificDatetime = new DateTime(int.Parse(yearText), int.Parse(monthText), int.Parse(dayText));


                dayText = ToSpecificDate_text.text.Substring(8, 2).ToUpper();
                monthText = ToSpecificDate_text.text.Substring(5, 2).ToUpper();
                yearText = ToSpecificDate_text.text.Substring(0, 4).ToUpper();

                // The To text is passed unparsed as the inclusive upper bound, so it must already
                // be in yyyy-MM-dd form to compare in the same form as the formatted start.
                Bills_Details2 = FetchBills(SpecificDatetime, ToSpecificDate_text.text);
            }
            else if (period == 1)
            {
                
                // Period 1 runs from the first of the current month to today, with today's bound
                // built from the same zero-padded parts as the header.
                DateTime currentDate12 = DateTime.Now;

                // Get the first day of the month
                DateTime firstDayOfMonth = new DateTime(currentDate12.Year, currentDate12.Month, 1);

                Bills_Details2 = FetchBills(firstDayOfMonth, yearText + "-" + monthText + "-" + dayText);
                saleDate.text = "Sales Date :" + firstDayOfMonth.ToString("yyyy-MM-dd") + " to " + yearText + "-" + monthText + "-" + dayText;
            }
            else
            {
                //when we select the month
                // Get the current year
                int currentYear = DateTime.Now.Year;

                // Create a DateTime object for the first day of the current month
                DateTime firstDayOfCuttentMonth = new DateTime(currentYear, DateTime.Now.Month, 1);

                // Calculate the first day of the preceding month
                DateTime firstDayOfPreceedingMonth = firstDayOfCuttentMonth.AddMonths(-1);

                // Calculate the first day of the month after the preceding one
                DateTime endday = firstDayOfPreceedingMonth.AddMonths(1);
                // Get the last day of the month by subtracting one day from the first day of the next month

                DateTime lastDayOfPreceeding = endday.AddDays(-1);
                // Any other period covers the whole previous month. In March, stepping back gives
                // February 1, one month on gives March 1, and one day less gives February 28 or
                // 29. In January, the step back lands in December of the prior year.
                string lastDayOfPreceedingTopass = lastDayOfPreceeding.ToString("yyyy-MM-dd");
                Bills_Details2 = FetchBills(firstDayOfPreceedingMonth, lastDayOfPreceedingTopass);
                saleDate.text = "Sales Date :" + firstDayOfPreceedingMonth.ToString("yyyy-MM-dd") + " to " + lastDayOfPreceedingTopass;
            }

            Debug.Log("nn");
            // Same payment filtering, row filling and profit arithmetic as pateintDetails; only
            // the bill list differs.
            for (int i = 0; i < Bills_Details2.Count; i++)
            {
                //Payment checkup
                if (PayIndex == 0 || (PayIndex == 1 && Bills_Details2[i].PaymentType == "G-Pay" || PayIndex == 2 && Bills_Details2[i].PaymentType == "Cash"))
                {
                    j++;
                    PatientDetailItemDefault = Instantiate(PatientDetailItem, PatientDetailsContent.transform);
                    PatientDetailItemDefault.transform.localScale = new Vector3(1f, 1f, 1f);

                    Patients_Details1 = FetchPatients(Bills_Details2[i].PatientId);
                    PatientDetailItemDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().text = j.ToString();
                    PatientDetailItemDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().text = Patients_Details1[0].Name;
                    PatientDetailItemDefault.transform.GetChild(4).GetComponentInChildren<TMP_Text>().text = Bills_Details2[i].TotalAmount.ToString();
                    PatientDetailItemDefault.transform.GetChild(5).GetComponentInChildren<TMP_Text>().text = Bills_Details2[i].PaymentType.ToString();
                    PatientDetailItemDefault.transform.GetChild(11).GetComponentInChildren<TMP_Text>().text = Bills_Details2[i].BillDate.ToString();
                    salesTotal = salesTotal + Bills_Details2[i].TotalAmount;
                    totalamount_text.text = salesTotal.ToString();

                    Patient_Meds_Details2 = FetchBillsMeds(Bills_Details2[i].BillId);
                    for (int l = 0; l < Patient_Meds_Details2.Count; l++)
                    {
                        string PatientBuy = Patient_Meds_Details2[l].TabletBuyPrice;
                        string PatientSell = Patient_Meds_Details2[l].TabletSellPrice;
                        float buyprice = 0;
                        float sellprice = 0;
                        if (PatientBuy != "" && PatientSell != "")
                        {
                            buyprice = float.Parse(PatientBuy);
                            sellprice = float.Parse(PatientSell);
                        }

                        float profit = 0;
                        if (Patient_Meds_Details2[l].EditedOrNot == "YES")
                        {
                            PatientDetailItemDefault.transform.GetChild(10).gameObject.SetActive(true);
                            profit = Patient_Meds_Details2[l].Amount - (buyprice * Patient_Meds_Details2[l].Quantity);
                        }
                        else
                        {
                            profit = (sellprice - buyprice) * Patient_Meds_Details2[l].Quantity;
                        }

                        float discount = Patient_Meds_Details2[l].DiscountAmount1;
                        profit = profit - discount;

                        string p_med_name = Patient_Meds_Details2[l].MedicineName;
                        string p_batch_no = Patient_Meds_Details2[l].BatchNo;
                        string p_hsn = Patient_Meds_Details2[l].HSN;
                        int p_quantity = Patient_Meds_Details2[l].Quantity;
                        string p_quantit2 = p_quantity.ToString();
                        float p_amount = Patient_Meds_Details2[l].Amount;
                        float DiscountAmount1 = Patient_Meds_Details2[l].DiscountAmount1;
                        p_amount = p_amount - DiscountAmount1;
                        string p_amount1 = p_amount.ToString();
                        string p_manufactureName = Patient_Meds_Details2[l].ManufactureName;
                        string mrp = Patient_Meds_Details2[l].MRP;
                        string p_expiry = Patient_Meds_Details2[l].Expiry;
                        string TaxPer = Patient_Meds_Details2[l].TaxPer.ToString();
                        string taxamt = Patient_Meds_Details2[l].TaxAmount.ToString();
                        string discount1 = Patient_Meds_Details2[l].Discount1.ToString();
                        string discount_amt1 = Patient_Meds_Details2[l].DiscountAmount1.ToString();
                        string docname = Bills_Details2[i].DoctorName;
                        string clinic_name = Bills_Details2[i].ClinicName;
                        string patient_name = Patients_Details1[0].Name;
                        _Temp_Med_Data_Sales.Add(new PatientMedDetailsSales(p_med_name, p_batch_no, p_hsn, p_quantit2, p_amount1, p_manufactureName, mrp, p_expiry, TaxPer, taxamt, discount1, discount_amt1, docname, clinic_name, patient_name));

                        profitNum = profit + profitNum;

                        profitText.text = profitNum.ToString();
                    }

                    PatientItemAddObj.Add(PatientDetailItemDefault);
                }
            }
        }
        // As in pateintDetails, rewritten so that an empty window shows 0.
        totalamount_text.text = salesTotal.ToString();
        profitText.text = profitNum.ToString();
    }

    /// <summary>
    /// Maps Salesdropdown values: 0 for today, 1 for month to date, 2 for the previous month. Any
    /// other value changes nothing.
    /// </summary>
    public void specificDateMonth(int k)
    {
        if (k == 0)
        {
            pateintDetails();
        }
        else if (k == 1)
        {
            specificDate(1);
        }
        else if (k == 2)
        {
            specificDate(2);
        }
    }

    /// <summary>
    /// Opens the print choice dialog; the two handlers below pick a generator and close it.
    /// </summary>
    public void printSales()
    {
        printalertview.SetActive(true);
    }

    public void printSalesClose()
    {
        printalertview.SetActive(false);

    }

    /// <summary>
    /// Passes the current list with mode "Print". The PDF handlers call the same two generators
    /// with "Open" instead.
    /// </summary>
    public void printSalesasReport()
    {
        PrintingManager.mInstance.GenerateBillInSales(_Temp_Med_Data_Sales, "Print");

        printalertview.SetActive(false);
    }

    /// <summary>
    /// Same list, passed to GenerateBillInSalesWithPaitientName instead.
    /// </summary>
    public void printSalesasPhamasign()
    {
        PrintingManager.mInstance.GenerateBillInSalesWithPaitientName(_Temp_Med_Data_Sales, "Print");

        printalertview.SetActive(false);
    }
    /// <summary>
    /// Opens the PDF choice dialog, mirroring printSales.
    /// </summary>
    public void PDFSales()
    {
        pdfalertView.SetActive(true);
    }

    public void PDFSalesClose()
    {
        pdfalertView.SetActive(false);
    }

    public void pdfSalesasReport()
    {
        PrintingManager.mInstance.GenerateBillInSales(_Temp_Med_Data_Sales, "Open");

        pdfalertView.SetActive(false);
    }

    public void pdfSalesasPhamasign()
    {
        PrintingManager.mInstance.GenerateBillInSalesWithPaitientName(_Temp_Med_Data_Sales, "Open");

        pdfalertView.SetActive(false);
    }



    /// <summary>
    /// Each fetch opens its own connection and disposes it on return, and with ReadWrite | Create a
    /// missing database file is created rather than failing. FetchPatients and FetchBillsMeds run
    /// once per listed bill.
    /// </summary>
    private List<Patients> FetchPatients(int n)
    {
        using (var db = new SQLiteConnection(JsonToSqlite.Instance.databasePath("patients.db"), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create))
        return db.Query<Patients>("SELECT * FROM Patients WHERE PatientId = ?", n);
    }

    /// <summary>
    /// Both bounds are inclusive and passed as parameters. The start DateTime is turned into
    /// yyyy-MM-dd text so that it is compared in the same form as the end string.
    /// </summary>
    private List<Bill_Details2> FetchBills(DateTime startdate, string enddate)
    {
        using var db = new SQLiteConnection(JsonToSqlite.Instance.databasePath("patients.db"), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
        Debug.Log("StartDate: " + startdate);
        Debug.Log("EndDate: " + enddate);

        string formattedDate = startdate.ToString("yyyy-MM-dd");
        Debug.Log("StartDate: " + formattedDate);
        return db.Query<Bill_Details2>("SELECT * FROM Bills WHERE BillDate >= ? AND BillDate <= ?", formattedDate, enddate);

    }
    /// <summary>
    /// DATE(BillDate) compares only the date part, so stored values with or without a time both
    /// match today.
    /// </summary>
    private List<Bill_Details2> FetchBills1()
    {
        using (var db = new SQLiteConnection(JsonToSqlite.Instance.databasePath("patients.db"), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create))
        // The local date, as in the sales date header and the bill date.
        return db.Query<Bill_Details2>("SELECT * FROM Bills WHERE DATE(BillDate) = DATE('now', 'localtime')");
    }

    /// <summary>
    /// Returns every medicine row stored under the given BillId.
    /// </summary>
    private List<Patient_Med_Details2> FetchBillsMeds(int n)
    {
        using (var db = new SQLiteConnection(JsonToSqlite.Instance.databasePath("patients.db"), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create))
        return db.Query<Patient_Med_Details2>("SELECT * FROM Medicines WHERE BillId = ?", n);
    }
}

/// <summary>
/// String-only snapshot of one medicine line plus its bill's doctor, clinic and patient name, built
/// during rebuilds for the print and PDF generators.
/// </summary>
[System.Serializable]
public class PatientMedDetailsSales
{
    public string P_Med_Name;
    public string P_Batch_no;
    public string P_HSN;
    public string P_Quantity;
    /// <summary>
    /// Holds the line amount after DiscountAmount1 is subtracted, as text.
    /// </summary>
    public string P_Amount;
    public string P_ManufactureName;
    public string MRP;
    public string P_Expiry;
    public string TaxPer;
    public string TaxAmount;
    public string Discount1;
    public string DiscountAmount1;
    public string Doctorname;
    public string Clinicname;
    public string Patientname;

    /// <summary>
    /// Arguments are positional and all strings, so two swapped at the call site still compile; the
    /// order must match the fields.
    /// </summary>
    public PatientMedDetailsSales(string p_med_name,
                                string p_batch_no,
                                string p_hsn,
                                string p_quantity,
                                string p_amount,
                                string p_manufacturename,
                                string mrp,
                                string p_expiry,
                                string taxper,
                                string taxamount,
                                string discount1,
                                string discount_amount1,
                                string docname,
                                string clinic_name,
                                string patient_name
                            )
    {
        P_Med_Name = p_med_name;
        P_Batch_no = p_batch_no;
        P_HSN = p_hsn;
        P_Quantity = p_quantity;
        P_Amount = p_amount;
        P_ManufactureName = p_manufacturename;
        MRP = mrp;
        P_Expiry = p_expiry;
        TaxPer = taxper;
        TaxAmount = taxamount;
        Discount1 = discount1;
        DiscountAmount1 = discount_amount1;
        Doctorname = docname;
        Clinicname = clinic_name;
        Patientname = patient_name;


    }
};
