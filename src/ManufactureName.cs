/*
 * Serializable container holding a single public string field, nothing else.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;

[Serializable]
public class ManufactureName
{
    public string ManufactureName1;
}
