/*
 * Lists supplier invoice records from a local SQLite database as UI rows built from a prefab. At
 * start and on every dropdown change, option 0 loads the current month's records, and any other
 * option opens the date-range panel. The go button then loads records between two chosen dates.
 * Each load destroys the old rows and rebuilds them from Supplier_Details1. The name search shows
 * or hides rows by index, so it relies on the row list matching the record list in length and
 * order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using LitJson;
using TMPro;
using UnityEngine.SceneManagement;
using SQLite4Unity3d;
using UnityEngine.Events;
using UnityEngine.EventSystems;
public class SupplierListView : MonoBehaviour
{
	public GameObject listItems;
	public GameObject listitemsContent;
	public GameObject specificDate;
	/// <summary>
	/// Records from the latest load, read by both the row rebuild and the name search.
	/// </summary>
	List<SupplierData_Detail> Supplier_Details1 { get; set; }
	GameObject SupplierDetailItemDefault;
	public TMP_Dropdown Suppdropdown;
	/// <summary>
	/// Spawned rows, kept in the same order as Supplier_Details1 so that row i shows record i.
	/// </summary>
	private List<GameObject> SupplierItemAddObj = new List<GameObject>();
	public TMP_Text SpecificDate_text;
	public TMP_Text ToSpecificDate_text;
	public TMP_InputField SupplierName_Text;
	void Start()
	{

		// Applies the starting dropdown value once, because the listener below fires only on later
		// changes.
		DropdownItemSelected(Suppdropdown);

		Suppdropdown.onValueChanged.AddListener(delegate {
			DropdownItemSelected(Suppdropdown);
		});

	}

	void Update()
	{

	}
	void DropdownItemSelected(TMP_Dropdown drop)
	{

		if (drop.value == 0)
		{
			Supplier_Details1 = FetchSupplierDetails();
			SupplierDetails();
		}
		else
		{
			specificDate.SetActive(true);

		}


	}



	private List<SupplierData_Detail> FetchSupplierDetails()
	{
		using (var db = new SQLiteConnection(JsonToSqlite.Instance.databasePath("supplier.db"), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, false))
		// Compares only year and month, against the local date.
		return db.Query<SupplierData_Detail>("SELECT * FROM SupplierData_Detail WHERE strftime('%Y-%m',Supplier_recei_date) = strftime('%Y-%m', 'now', 'localtime');");

	}
	public void SupplierDetails()
	{
		// Iterates a copy because items are removed from the list inside the loop.
		foreach (var item in SupplierItemAddObj.ToArray())
		{
			Destroy(item);
			SupplierItemAddObj.Remove(item);
		}
		if (SupplierItemAddObj.Count == 0)
		{
			Debug.Log("nnn");
			int j = 0;
			for (int i = 0; i < Supplier_Details1.Count; i++)
			{
				SupplierDetailItemDefault = Instantiate(listItems, listitemsContent.transform, false);
				j++;
				SupplierDetailItemDefault.transform.localScale = new Vector3(1f, 1f, 1f);
				// Children 2 to 6 of the prefab must hold, in order, the row number, name, invoice
				// number, date and amount texts; j numbers rows from 1.
				SupplierDetailItemDefault.transform.GetChild(2).GetComponentInChildren<TMP_Text>().text = j.ToString();
				SupplierDetailItemDefault.transform.GetChild(3).GetComponentInChildren<TMP_Text>().text = Supplier_Details1[i].supplier_Name;
				SupplierDetailItemDefault.transform.GetChild(4).GetComponentInChildren<TMP_Text>().text = Supplier_Details1[i].invoiceNo.ToString();
				SupplierDetailItemDefault.transform.GetChild(5).GetComponentInChildren<TMP_Text>().text = Supplier_Details1[i].Supplier_recei_date.ToString();

				SupplierDetailItemDefault.transform.GetChild(6).GetComponentInChildren<TMP_Text>().text = Supplier_Details1[i].invoice_Amount.ToString();
				SupplierItemAddObj.Add(SupplierDetailItemDefault);
			}
			
		}

	}
	public void sup_Name_search()
	{
		for (int i = 0; i < Supplier_Details1.Count; i++)
		{
			// Case-insensitive substring match; an empty search text matches at index 0, so every
			// row is shown.
			if (SupplierItemAddObj[i].transform.GetChild(3).GetComponentInChildren<TMP_Text>().text.ToLower().IndexOf(SupplierName_Text.text.ToLower()) >= 0)
			{
				SupplierItemAddObj[i].SetActive(true);
			}
			else
			{
				SupplierItemAddObj[i].SetActive(false);
			}
		}

	}
	public void goBut()
	{
		string d, m, y;
		// Takes characters 0–3 as year, 5–6 as month and 8–9 as day, so the text must be laid out
		// as yyyy-MM-dd; shorter text makes Substring throw.
		d = SpecificDate_text.text.Substring(8, 2).ToUpper();
		m = SpecificDate_text.text.Substring(5, 2).ToUpper();
		y = SpecificDate_text.text.Substring(0, 4).ToUpper();
		var startDate = new DateTime(Int32.Parse(y), Int32.Parse(m), Int32.Parse(d));

		d = ToSpecificDate_text.text.Substring(8, 2).ToUpper();
		m = ToSpecificDate_text.text.Substring(5, 2).ToUpper();
		y = ToSpecificDate_text.text.Substring(0, 4).ToUpper();


		Supplier_Details1 = FetchSpecificSupplier(startDate, ToSpecificDate_text.text);
		SupplierDetails();
	}
	private List<SupplierData_Detail> FetchSpecificSupplier(DateTime startdate, String enddate)
	{
		using var db = new SQLiteConnection(JsonToSqlite.Instance.databasePath("supplier.db"), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, false);
		Debug.Log("StartDate: " + startdate.ToString());
		Debug.Log("EndDate: " + enddate);


		// Both bounds reach SQL as strings, so the comparison below is textual against
		// Supplier_recei_date.
		string st = startdate.ToString("yyyy-MM-dd");

		Debug.Log("StartDate: " + st);

		return db.Query<SupplierData_Detail>("SELECT * FROM SupplierData_Detail WHERE Supplier_recei_date >= ? AND Supplier_recei_date <= ?", st, enddate);
	}
}
