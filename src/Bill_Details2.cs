/*
 * Row shape for bills read from the patients SQLite database. FetchBills in PatientListView maps
 * the columns of each Bills row for one PatientId onto these properties by name.
 */
using SQLite4Unity3d;
public class Bill_Details2{
    public int PatientId { get; set; }
    public int BillId { get; set; }
    public string BillNo  { get; set; }
    public string BillDate  { get; set; }
    public float TotalAmount  { get; set;} 
    public float Discount  { get; set; } 
    /// <summary>
    /// The bill list shows DiscountAmount rather than Discount, turned to text with ToString.
    /// </summary>
    public float DiscountAmount  { get; set; } 
    public string DiscountType  { get; set;} 
    public string PaymentType  { get; set; } 
    public float TotalBill1  { get; set; }
    public string DoctorName  { get; set; }
    public string ClinicName  { get; set; }
}
