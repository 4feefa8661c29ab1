using System.Collections.Generic;
using System;
using UnityEngine;


/// <summary>
/// Field names are the keys used when this class is serialized to JSON, so renaming a field changes
/// the stored format and older data no longer fills it.
/// </summary>
[System.Serializable]
public class PatientsData
{
    // Serializable class PatientsData can be use to store data in JSON files
    public string Patient_Name;
    public string Patient_No;
    public string Added_date;
    public string Phone_No;
    public string Patient_Address;
    public string Age;
    /// <summary>
    /// The initializer gives an empty list when the object is built without this constructor, as a
    /// deserializer does.
    /// </summary>
    public List<bill_Details> Bill_detail = new List<bill_Details>(); // have another serializable class bill_Details deal with invoice details

    /// <summary>
    /// The list passed in is stored as given, not copied. Passing null replaces the empty default,
    /// so later code would find no list to add invoices to.
    /// </summary>
    public PatientsData(string patient_name, string patient_no, string added_date,string phone_no,string patient_adr,string agetext, List<bill_Details> bill_detail)//constructor
    {//for inserting new data for a patient by specifying values ( patienmt details bill_details )
        this.Patient_Name = patient_name;
        this.Patient_No = patient_no;
        this.Added_date = added_date;
        this.Phone_No = phone_no;
        this.Patient_Address = patient_adr;
        this.Age = agetext;
        this.Bill_detail = bill_detail; // A field that contains a list of serializable class bill_Detail
    }
}


/// <summary>
/// One invoice of a patient; its medicine lines hang off P_Med_detail.
/// </summary>
[System.Serializable]
public class bill_Details
{   // Store all invoices related to a patients
    public string Bill_No; // bill number
    public string Bill_Date;
    /// <summary>
    /// Total_Amount, Discount, DiscountAmount and TotalBill1 are stored side by side and never
    /// recomputed from one another here, so the caller must keep them consistent.
    /// </summary>
    public float Total_Amount;
    public float Discount; // To store Discount Percentage
    public float DiscountAmount; // To store discounted value in terms of Amount( currency)
    public string Discount_Type;
    public string Payment_Type;
    public float TotalBill1; // Final Bill amount after disounut etc.
    public string DoctorName; // Doc Name
    public string ClinicName; // Clinic or Hospital
    public List<PatientMedDetails> P_Med_detail = new List<PatientMedDetails>(); // A fields contain different medicines purchased and its details

    /// <summary>
    /// The parameter order differs from the field order: payment_type comes before totalbills1.
    /// Check it when calling with positional arguments.
    /// </summary>
    public bill_Details(string bill_no, string bill_date, float total_amount, float discount, float discount_amount,string discounttype,string payment_type, float totalbills1,string docname,string clinicname, List<PatientMedDetails> p_med_detail1)
    {
        this.Bill_No = bill_no;
        this.Bill_Date = bill_date;
        this.Total_Amount = total_amount;
        this.Discount = discount;
        this.DiscountAmount = discount_amount;
        this.Discount_Type = discounttype;
        this.TotalBill1 = totalbills1;
        this.DoctorName = docname;
        this.ClinicName = clinicname;
        // The medicine list is kept by reference, like the invoice list in PatientsData.
        this.P_Med_detail = p_med_detail1; // Contain medicines imported in DATA fields that contain serialised data PatientMedDetails
        this.Payment_Type = payment_type;
    }
}

/// <summary>
/// One medicine line of an invoice. MRP, expiry and the tablet prices are kept as text exactly as
/// entered, so they are not parsed as numbers here.
/// </summary>
[System.Serializable]
public class PatientMedDetails
{ // To store medicines purchased and its details
    public string P_Med_Name; // Mediceine name
    public string P_Batch_no; // Batch No for tracking trace ability
    public string P_HSN; // For tax calculation by accountants
    public int P_Quantity; // Total no of tabs purchased
    public float P_Amount; // igst amount paid by buying this item
    public string P_Med_GenericName; // generic Meds related to invented meds
    public string P_ManufactureName; // Manufacturer name instead of patent or pantent name sold to the customer
    public string MRP;  // maximum retail price  
    public string P_Expiry; // Expiry date
    public string P_SupplierName; // From which Supplier this item is imported
    public string P_Supplier_RecieveDate; // When this item is imported
    public string P_tabletSellPrice; // Tab selling price
    public string P_tabletBuyPrice; // tab buying price

    public string editedOrNot; // Edited or not -editing after billing
    public float TaxPer; // Tax percentage for this item
    public float TaxAmount; // Tax amount for this item
    public float Discount1; // discounted percentage for this itme
    public float DiscountAmount1; // discounted amount for thes item
    // constructor for specifying medDetails for PatientMedDetails serialized fields 
    public PatientMedDetails(string p_med_name, string p_batch_no, string p_hsn, int p_quantity, float p_amount, string p_med_genericname, string p_manufacturename, string mrp, string p_expiry, string p_suppliername, string p_supplier_recieveDate, string p_tabsellprice, string p_tabbuyprice, string editedornot, float taxper, float taxamount,
                                float discount1, float discount_amount1)
        
    {
        this.P_Med_Name = p_med_name;
        this.P_Batch_no = p_batch_no;
        this.P_HSN = p_hsn;
        this.P_Quantity = p_quantity;
        this.P_Amount = p_amount;
        this.P_Med_GenericName = p_med_genericname;
        this.P_ManufactureName = p_manufacturename;
        this.MRP = mrp;
        this.P_Expiry = p_expiry;
        this.P_SupplierName = p_suppliername;
        this.P_Supplier_RecieveDate = p_supplier_recieveDate;
        this.P_tabletSellPrice = p_tabsellprice;
        this.P_tabletBuyPrice = p_tabbuyprice;
        this.editedOrNot = editedornot;
        this.TaxPer = taxper;
        this.TaxAmount = taxamount;
        this.Discount1 = discount1;
        this.DiscountAmount1 = discount_amount1;

    }


}
