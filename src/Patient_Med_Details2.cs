/*
 * Row shape for medicine lines read from the Medicines table of the patients database.
 * FetchBillsMeds fills a list of these for each BillId, and the bill views show the name, generic
 * name, quantity, batch and amount.
 */
using SQLite4Unity3d;
 public class Patient_Med_Details2
    {
        public string MedicineName  { get; set; }
        public string BatchNo  { get; set; } 
        public string HSN  { get; set; } 
        /// <summary>
        /// Quantity and Amount are numeric and shown with ToString, while MRP, expiry and the
        /// tablet prices are kept as text.
        /// </summary>
        public int Quantity  { get; set; } 
        public float Amount  { get; set; } 
        public string GenericName  { get; set; } 
        public string ManufactureName  { get; set; } 
        public string MRP  { get; set; }
        public string Expiry  { get; set; }
        public string SupplierName  { get; set; }
        public string SupplierRecieveDate  { get; set; }
        public string TabletSellPrice  { get; set; }
        public string TabletBuyPrice  { get; set; }
        public string EditedOrNot  { get; set; }
        public float TaxPer  { get; set; }
        public float TaxAmount  { get; set; }
        public float Discount1  { get; set; }
        public float DiscountAmount1  { get; set; }
    }
