/*
 * Serializable shop item record: numeric id, name, and price kept as text.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using TMPro;
[Serializable]
public class ShopData {
    public int Id;
    public string ItemName;
    public string Price;
};
