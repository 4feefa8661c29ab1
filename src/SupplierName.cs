using System;
using UnityEngine;
using UnityEngine.Networking;
using TMPro;
/// <summary>
/// Serializable wrapper holding a single supplier name.
/// </summary>
[Serializable]
public class SupplierName {
    public string SupplierName1;
};
