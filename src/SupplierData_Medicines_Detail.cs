/*
 * Row shape for medicine stock bought from suppliers. Most of its counts, prices and dates are
 * kept as strings, while the sold count, tax and after-discount amounts are numeric.
 */
using SQLite4Unity3d;

public class SupplierData_Medicines_Detail{ // Tp store and manage suplier purchased meds
    public int id { get; set;} 
    public int PatientId { get; set; }

    public string Medicene_Name { get; set; }
    public string Quantity {get;set;}
    public string Price {get;set;}

    public string Mrp { get; set; }

    public string BatchNo { get; set; }

    public string HsnNo { get; set; }

    public string exDate { get; set;}

    public string entryDate { get; set;}
    
    public string StripNo { get; set;}

    public string BoxNo { get; set;}

    public string TabletNo { get; set;}
    public string FreeStrip { get; set;}

    public string netCost { get; set; }

    public string perTabCost { get; set; }

    public string perTabSPrice { get; set; }

    /// <summary>
    /// Unlike the string stock counts above, Sold_Tablet is an int, so it can be added to or
    /// compared without parsing.
    /// </summary>
    public int Sold_Tablet {get;set;}

    public float TaxPercent {get;set;}
    public float TaxAmount {get;set;}

    public string GenericName {get;set;}

    public string ManufactureName {get;set;}

    public float AfterDiscTaxAmount {get;set;}

    public float AfterDiscNetAmount {get;set;}
}
