/*
 * Holds a supplier invoice header as text, with a tax field in place of SupplierData's payment
 * field and no id or item list. Its constructor copies each argument into the matching field
 * unchanged.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

[Serializable]
public class TempSupplierData
{
    public string Temp_supplier_Name;
    public string Temp_invoiceNo;
    public string Temp_Supplier_recei_date;
    public string Temp_invoice_date;
    public string Temp_invoice_Amount;
    public string Temp_Tax;

    public TempSupplierData(string temp_supplier_Name1, string temp_Inv_no, string temp_Sup_Rece_Date, string temp_Inv_date, string temp_Inv_amount, string temp_tax)
    {
        Temp_supplier_Name    = temp_supplier_Name1;
        Temp_invoiceNo         = temp_Inv_no;
        Temp_Supplier_recei_date = temp_Sup_Rece_Date;
        Temp_invoice_date        = temp_Inv_date;
        Temp_invoice_Amount      = temp_Inv_amount;
        Temp_Tax                 = temp_tax;
    }
}
