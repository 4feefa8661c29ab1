/*
 * Runs a point-of-sale screen in Unity: it builds a text receipt, prints it and keeps daily sales
 * counters in PlayerPrefs. Start resets those counters when the stored day key changes, starts two
 * network checks that can quit the application, and loads item names and prices from numbered JSON
 * files into the dropdown and a parallel price list. Addbutton turns the selected item, its price
 * and the typed quantity into a padded receipt line plus a running total. PrintDocument sends the
 * receipt to the printer and adds the bill to the daily counters, and NewBill clears everything
 * for the next customer.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.Events;
using SmartDLL;
using UnityEngine.UI;
using TMPro;
using System.IO;


public class Example : MonoBehaviour
{
    public SmartPrinter smartPrinter = new SmartPrinter();
    public string headerDirectory; //The directory address of the header image in the root directory.
    public UnityEngine.UI.InputField textInput; //Text Field 
    public TMP_InputField iteminput;
    public TMP_InputField passwordtex;
    public TMPro.TMP_Text text1;
    public TMPro.TMP_Text noofitems;
    public TMP_Text todayscustomercount;
    public TMP_Text totalsalestext;
    public Button printButton; //The button for calling the PrintDocument function.
    public TMP_Dropdown AgedropDown;
    public TMP_Dropdown ItemNumber;
    public TMP_Text dropDownText0;
    public GameObject Name;
    public GameObject Item;
    public GameObject price;
    public GameObject printerbut;
    public GameObject resetView;

    /// <summary>
    /// Receipt header with the current date; NewBill rebuilds this same header, and Addbutton
    /// appends one line per item to it.
    /// </summary>
    private string mainText = "Date:" + DateTime.UtcNow.ToLocalTime().ToString("dd") + "-" + DateTime.UtcNow.ToLocalTime().ToString("MM") + "-" + DateTime.UtcNow.ToLocalTime().ToString("yyyy") + "\n\n         Oak Bistro\n      **************\n Items      No        Price\n--------------------------------\n";
    private string itemStr = "";
    private int itemNum;
    /// <summary>
    /// Sum of the current bill in whole currency units; cleared by Start and NewBill, added to
    /// TotalSales on print.
    /// </summary>
    private int TotalAmount;
    /// <summary>
    /// Parallel lists: entry i of both comes from the same file, so the dropdown index also selects
    /// the price.
    /// </summary>
    private List<string> m_DropOptions = new List<string>();
    private List<string> pricelist = new List<string>();
    private string m_Path;


    void OnEnable()
    {
    }

    void Start()
    {
        string dateday;
        string datemonth;
        dateday = DateTime.UtcNow.ToLocalTime().ToString("dd");
        datemonth = DateTime.UtcNow.ToLocalTime().ToString("MM");
        // Key is day followed by month with no year, e.g. 7 March gives "0703"; the daily counters
        // reset whenever it differs from the stored key.
        dateday += datemonth;
        TotalAmount = 0;
        if (PlayerPrefs.GetString("Todaydate") != dateday)
        {
            PlayerPrefs.SetInt("TotalSales", 0);
            PlayerPrefs.SetInt("TodaysCutomerCount", 0);
            PlayerPrefs.SetString("Todaydate",dateday);
        }

        Debug.Log(gameObject.name);
        
        
        StartCoroutine(Security());
        StartCoroutine(DeviceNameUpload());



        // Reads 1.json up to Id.json under Application.dataPath; if Id is 0 or unset nothing loads
        // and the dropdown is left empty, and a missing file makes ReadAllText throw, ending Start
        // before the dropdown is filled.
        for (int i = 1; i <= PlayerPrefs.GetInt("Id"); i++)
        {
            string jsonstr = File.ReadAllText(Application.dataPath + "/"+ i.ToString() + ".json");
            ShopData m_shopdata = JsonUtility.FromJson<ShopData>(jsonstr);
            m_DropOptions.Add(m_shopdata.ItemName);
            pricelist.Add(m_shopdata.Price);
        }

        AgedropDown.ClearOptions();
        AgedropDown.AddOptions(m_DropOptions);
        noofitems.text ="No of items : "+ PlayerPrefs.GetInt("Id").ToString();

    }
    public void Reset1()
    {
        resetView.SetActive(true);
    }
    public void ResetCancel()
    {
        resetView.SetActive(false);
    }
  
    public void ResetOK()
    {
        // On a match every PlayerPrefs key is deleted, including Id, the daily counters and
        // SecurityDate; the view closes either way.
        if (passwordtex.text == "<RESET_PASSWORD>")
        {
            PlayerPrefs.DeleteAll();
        }
        resetView.SetActive(false);
    }
    public void NewBill()
    {
        TotalAmount = 0;
        printerbut.SetActive(true);
        mainText = "Date:" + DateTime.UtcNow.ToLocalTime().ToString("dd") + "-" + DateTime.UtcNow.ToLocalTime().ToString("MM") + "-" + DateTime.UtcNow.ToLocalTime().ToString("yyyy") + "\n\n         Oak Bistro\n      **************\n Items      No        Price\n--------------------------------\n";
        text1.text="";
    }

    void Update()
    {
        Agedropchk();
        // Counters are re-read every frame, so the display follows changes made by PrintDocument
        // and ResetOK.
        todayscustomercount.text = PlayerPrefs.GetInt("TodaysCutomerCount").ToString();
        totalsalestext.text = PlayerPrefs.GetInt("TotalSales").ToString() + " INR";
    }

    public void PrintDocument()  //The function called on pressing the printer button.
    {
        textInput.text = text1.text;
        Debug.Log(text1.text);
        smartPrinter.PrintDocument(text1.text, headerDirectory); //text is converted to a .pdf file at the root directory.Then that file is refered to print.
        // Totals are added on every call, so calling it again before NewBill adds the same
        // TotalAmount and another customer.
        PlayerPrefs.SetInt("TotalSales", PlayerPrefs.GetInt("TotalSales") + TotalAmount);
        PlayerPrefs.SetInt("TodaysCutomerCount", PlayerPrefs.GetInt("TodaysCutomerCount") + 1);
    }

    public void Agedropchk()
    {
        if (AgedropDown.value == 0)
        {
            // Every branch takes the dropdown's caption text, which Addbutton uses as the item
            // name on the line.
            itemStr = dropDownText0.text;
        }
        else if (AgedropDown.value == 1)
        {
            itemStr = dropDownText0.text;
        }
        else if (AgedropDown.value == 2)
        {
            itemStr = dropDownText0.text;
        }
        else
        {
            itemStr = dropDownText0.text;
        }

    }
    public void itemNumb()
    {
    }
    public void itemNameNext()
    {
        Name.SetActive(false);
        Item.SetActive(true);
    }
    public void Addbutton()
    {
        // With no item files loaded there is no price to add.
        if (pricelist.Count == 0)
        {
            return;
        }
        // A non-numeric quantity leaves itemNum at 0, so the line is still added with price 0.
        int.TryParse(iteminput.text, out itemNum);
        int itemPrice;
        int.TryParse(pricelist[AgedropDown.value], out itemPrice);
        itemPrice = itemNum * itemPrice;
        TotalAmount = TotalAmount + itemPrice;
        int lenthOfitemstr = itemStr.Length;
        int lenthOfitemprice = itemPrice.ToString().Length;
        lenthOfitemstr = lenthOfitemstr + lenthOfitemprice;
        // Spaces so name plus price fill 20 characters: "Tea" (3) and price 40 (2) give 15 spaces
        // after "Tea   x 2"; if they exceed 20 the count is negative and no padding is added.
        lenthOfitemstr = 20 - lenthOfitemstr;
        Debug.Log(lenthOfitemstr);
        string printStr =itemStr + "   x " + itemNum.ToString();
        for (int i = 0; i < lenthOfitemstr; i++)
        {
            printStr = printStr + " ";
        }
        mainText = mainText +
       "\n" + printStr + itemPrice.ToString() + " INR";

        Debug.Log(mainText);
        // The total is written only to text1, never into mainText, so later items keep appending
        // below the previous lines.
        text1.text = mainText + "\n--------------------------------\n" + "                Total : " + TotalAmount.ToString() + " INR";
        PlayerPrefs.SetInt("TotalAmount", TotalAmount);
    }

    IEnumerator Security()
    {
        WWWForm form = new WWWForm();        
        Debug.Log("HI");
        using (UnityWebRequest www = UnityWebRequest.Post("https://license-server.example/security.php", form))
        {
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
               string Enable = www.downloadHandler.text;
                Debug.Log(Enable);
                // Quits only when the body is exactly "5"; network or HTTP errors just log and
                // leave the application running.
                if (Enable == "5")
                {
                    Application.Quit();
                }
            }
        }
    }

    IEnumerator DeviceNameUpload()
    {
        string strDeviceName = System.Environment.MachineName;
        WWWForm form = new WWWForm();
        form.AddField("DeviceName", strDeviceName);
        Debug.Log("HI");
        using (UnityWebRequest www = UnityWebRequest.Post("https://license-server.example/POS/devicename.php", form))
        {
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                // SecurityDate counts consecutive failed uploads and both branches add one; the
                // third failure in a row quits, and any successful response sets it back to 0.
                if (PlayerPrefs.GetInt("SecurityDate") == 0)
                {
                    PlayerPrefs.SetInt("SecurityDate", 1);
                }
                else
                {
                    PlayerPrefs.SetInt("SecurityDate", PlayerPrefs.GetInt("SecurityDate") + 1);
                }
                if (PlayerPrefs.GetInt("SecurityDate") >= 3)
                {
                    Application.Quit();
                }
            }
            else
            {
                Debug.Log(www.downloadHandler.text);
                PlayerPrefs.SetInt("SecurityDate", 0);
            }
        }
    }

    private static string RemoveRichTextDynamicTag(string input, string tag)
    {
        int index = -1;
        while (true)
        {
            // Finds opening tags that carry a value, like "<color=...>", and removes each up to
            // the next '>'.
            index = input.IndexOf("<" + tag + "=");
            if (index == -1)
            {
                break;
            }
            // num is the offset of '>' from the tag start; if none follows, the loop stops and the
            // tag is left in place.
            int num = input.Substring(index, input.Length - index).IndexOf('>');
            if (num > 0)
            {
                input = input.Remove(index, num + 1);
            }
            else
            {
                break;
            }
        }
        // Closing tags such as "</color>" are removed afterwards in a separate pass.
        input = RemoveRichTextTag(input, tag, false);
        return input;
    }

    private static string RemoveRichTextTag(string input, string tag, bool isStart = true)
    {
        while (true)
        {
            int num = input.IndexOf(isStart ? ("<" + tag + ">") : ("</" + tag + ">"));
            if (num == -1)
            {
                break;
            }
            // Length removed: "<b>" for tag "b" is 2 + 1 = 3 characters; the closing "</b>" adds 1
            // for the slash, giving 4.
            input = input.Remove(num, 2 + tag.Length + (isStart ? 0 : 1));
        }
        if (isStart)
        {
            // After opening tags are gone, one recursive call with isStart false strips the
            // closing tags too.
            input = RemoveRichTextTag(input, tag, false);
        }
        return input;
    }
}
