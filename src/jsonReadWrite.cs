/*
 * Stores shop items as numbered JSON files under Application.dataPath and lists them as
 * instantiated rows. The PlayerPrefs key "Id" counts saved items. SaveToJson increments it and
 * writes file N, so LoadFromJson reads files 1 through that count. Each row's edit button passes
 * its number to EditButton, which stores it as "editId" so saveButton rewrites that same file. The
 * remaining methods toggle panels, and showItemView also rebuilds the list.
 */
using System;
using UnityEngine;
using System.IO;
using TMPro;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;

[Serializable]
public class GenericName
{
    public string GenericName1;
}

public class jsonReadWrite : MonoBehaviour
{
    public TMP_InputField itemName;
    public TMP_InputField editItemName;
    public TMP_InputField price;
    public TMP_InputField editprice;
    public GameObject listItems;
    public GameObject listitemsContent;
    public GameObject AddItemViews;
    public GameObject ShowItemViews;
    public GameObject EdititemView;
    private GameObject listItemsDefault;
    private List<GameObject> itemAddObj = new List<GameObject>();


    public void SaveToJson()
    {

        // Incrementing before use makes the first item 1, matching the 1-based loop in
        // LoadFromJson. With no key yet, GetInt returns 0.
        PlayerPrefs.SetInt("Id", PlayerPrefs.GetInt("Id") + 1);

        ShopData shopData = new ShopData()
        {
            Id = PlayerPrefs.GetInt("Id"),
            ItemName = itemName.text,
            Price = price.text
        };
        string json = JsonUtility.ToJson(shopData, true);
        File.WriteAllText(Application.dataPath + "/" + PlayerPrefs.GetInt("Id").ToString() + ".json", json);

        AddItemViewBack();
        showItemView();
    }


    public void LoadFromJson()
    {
        // Rows from an earlier load are destroyed first so that reloading does not stack duplicate
        // rows.
        for (int cx = 0; cx < itemAddObj.Count; cx++)
        {
            Destroy(itemAddObj[cx]);
        }

        // Every file from 1 up to the Id count must exist, or ReadAllText throws.
        for (int x = 1; x <= PlayerPrefs.GetInt("Id"); x++)
        {

            string json = File.ReadAllText(Application.dataPath + "/" + x.ToString() + ".json");
            ShopData shopData = JsonUtility.FromJson<ShopData>(json);


            listItemsDefault = Instantiate(listItems, listitemsContent.transform, false);
            listItemsDefault.transform.localScale = new Vector3(1f, 1f, 1f);
            listItemsDefault.transform.GetChild(0).GetComponentInChildren<TMP_Text>().text = shopData.ItemName;
            listItemsDefault.transform.GetChild(1).GetComponentInChildren<TMP_Text>().text = shopData.Price;


            // A fresh local per iteration gives each listener its own number, so the third row
            // calls EditButton(3). Capturing the shared loop variable x would not do that.
            int indexNumber = x;
            listItemsDefault.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(() => EditButton(indexNumber));

            itemAddObj.Add(listItemsDefault);


        }
    }

    public void AddItemView()
    {
        AddItemViews.SetActive(true);
    }
    public void AddItemViewBack()
    {
        AddItemViews.SetActive(false);
    }

    public void showItemView()
    {
        ShowItemViews.SetActive(true);
        LoadFromJson();
    }
    public void showItemViewback()
    {
        ShowItemViews.SetActive(false);
        SceneManager.LoadScene(1);
    }

    public void EditButton(int f)
    {
        Debug.Log(f);
        // Kept in PlayerPrefs so that saveButton, a later separate click, knows which file to
        // overwrite.
        PlayerPrefs.SetInt("editId", f);
        EdititemView.SetActive(true);
        string json = File.ReadAllText(Application.dataPath + "/" + f.ToString() + ".json");
        ShopData shopData = JsonUtility.FromJson<ShopData>(json);

        editItemName.text = shopData.ItemName;
        editprice.text = shopData.Price;

    }

    public void saveButton()
    {

        ShopData shopData = new ShopData()
        {
            Id = PlayerPrefs.GetInt("editId"),
            ItemName = editItemName.text,
            Price = editprice.text
        };
        string json = JsonUtility.ToJson(shopData, true);
        // Rewrites the existing file for that id rather than adding one, so the "Id" counter stays
        // unchanged.
        File.WriteAllText(Application.dataPath + "/" + PlayerPrefs.GetInt("editId").ToString() + ".json", json);
        EdititemView.SetActive(false);
        ShowItemViews.SetActive(false);
    }
}
