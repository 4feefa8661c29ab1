/*
 * Declares a serializable product record of string fields plus an integer Id, an array wrapper for
 * it, and a helper that builds a text file path under the streaming assets folder.
 */
using UnityEngine;
using SQLite4Unity3d;
using System.Xml.Schema;
using System;
using TMPro;
using static UnityEngine.Networking.UnityWebRequest;



[System.Serializable]
public class productSave
{
    public int Id;
    public string ProductName;
    public string GenericName;
    public string SupplierName;
    public string ManufactureName;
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

}

public class detail
{
    public productSave[] productSav;
}
public class FilePathSet
{
    public static string textFileSavePath = Application.streamingAssetsPath;

    /// <summary>
    /// Joins the parts with backslashes, a Windows path form.
    /// </summary>
    public static string SaveFolderPath()
    {
        return textFileSavePath + "\\StoreTextFile\\" + "PrintThisTextFile" + ".txt";
    }
}
