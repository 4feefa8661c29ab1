/*
 * Lets Unity's JsonUtility read and write arrays, which it cannot do at the top level, by wrapping
 * the array in an object with an Items field. FromJson therefore expects JSON shaped like
 * {"Items":[...]}, and both ToJson overloads produce that shape.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Events;
using SmartDLL;
using UnityEngine.UI;
using TMPro;

public static class JsonHelper
{
    public static T[] FromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    public static string ToJson<T>(T[] array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper);
    }

    public static string ToJson<T>(T[] array, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper, prettyPrint);
    }

    [Serializable]
    private class Wrapper<T>
    {
        /// <summary>
        /// The field name must match the JSON key Items exactly, or FromJson returns null for the
        /// array.
        /// </summary>
        public T[] Items;
    }
}
