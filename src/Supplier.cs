/*
 * Defines serializable records for a supplier purchase: a SupplierData header with invoice details
 * and a list of Item_details lines, one per medicine batch, plus a mednameTempData record of a
 * medicine's name, manufacturer and two composition strings. Each constructor copies its arguments
 * into fields unchanged, with no checks or conversion, so most amounts and counts stay as text.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using UnityEngine.Networking;

/// <summary>
/// Public fields on a Serializable class let Unity's serializers read and write every field here.
/// </summary>
[Serializable]
public class SupplierData
{
    public string supplier_Name;
    public string invoiceNo;
    public string Supplier_recei_date;
    public string invoice_date;
    public string invoice_Amount;
    public string supp_payment;
    public int id;
    /// <summary>
    /// The constructor replaces this initial empty list with the reference it is given, so a null
    /// argument leaves item_detail null and later changes to the caller's list appear here too.
    /// </summary>
    public List<Item_details> item_detail = new List<Item_details>();

    /// <summary>
    /// id comes second here but sits after supp_payment among the fields, so call sites must follow
    /// this signature rather than the field layout.
    /// </summary>
    public SupplierData(string supplier_Name1,int id1, string Inv_no, string Sup_Rece_Date, string Inv_date, string Inv_amount, string Sup_Payment, List<Item_details> item_detail1)
    {
        supplier_Name          = supplier_Name1;
        id = id1;
        invoiceNo              = Inv_no;
        Supplier_recei_date    = Sup_Rece_Date;
        invoice_date           = Inv_date;
        invoice_Amount         = Inv_amount;
        supp_payment           = Sup_Payment;
        item_detail            = item_detail1;
        
    }
}

[Serializable]
public class Item_details
{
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
    /// Only Sold_Tablet and the four tax and after-discount figures are numeric.
    /// </summary>
    public int Sold_Tablet;
    public float TaxPercent;
    public float TaxAmount;
    public string GenericName;
    public string ManufactureName;
    public float AfterDiscTaxAmount;
    public float AfterDiscNetAmount;

    /// <summary>
    /// Generic and manufacturer names come right after freeStrip, before the cost strings, unlike
    /// the field order.
    /// </summary>
    public Item_details(string name, string quantity, string price, string mrp, string batchNo, string hsnNo, string ExDate, string EntryDate, string stripNo, string boxNo, string tabletNo, string freeStrip, string genericName, string manufactureName, string netcost1, string perTabCost1, string perTabSPrice1, int sold_tablets, float taxpercent1, float taxamount1, float afterdisc_taxamount, float afterdisc_netamount)
    {
        Medicene_Name  = name;
        Price          = price;
        Quantity       = quantity;
        Mrp            = mrp;
        BatchNo        = batchNo;
        HsnNo          = hsnNo;
        exDate         = ExDate;
        entryDate      = EntryDate;
        StripNo        = stripNo;
        BoxNo          = boxNo;
        TabletNo       = tabletNo;
        FreeStrip      = freeStrip;
        GenericName    = genericName;
        ManufactureName = manufactureName;
        netCost         = netcost1;
        perTabCost      = perTabCost1;
        perTabSPrice    = perTabSPrice1;
        Sold_Tablet     = sold_tablets;
        TaxPercent      = taxpercent1;
        TaxAmount       = taxamount1;
        AfterDiscTaxAmount = afterdisc_taxamount;
        AfterDiscNetAmount = afterdisc_netamount;
    }
}

[Serializable]
public class mednameTempData
{
    public string name;
    public string manufacturer_name;
    public string short_composition1;
    public string short_composition2;

    public mednameTempData(string med_Name1, string Manufacturer_name1, string Short_Composition1, string Short_Composition2)
    {
        name                = med_Name1;
        manufacturer_name   = Manufacturer_name1;
        short_composition1  = Short_Composition1;
        short_composition2  = Short_Composition2;
    }
}
