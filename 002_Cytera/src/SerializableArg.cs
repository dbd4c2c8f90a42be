/*
 * A serializable key/value slot with one field per supported type, plus list helpers that treat a
 * List<SerializableArg> as a keyed map. SetValue writes only the field that matches the value's
 * runtime type; other fields keep what they held, and null or an unlisted type changes nothing.
 * Lookups use the first entry whose key is equal.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class SerializableArg
{
    public string key;
    public string stringValue;
    public int intValue;
    public float floatValue;
    public bool boolValue;
    public Color colorValue;
    public AudioClip audioValue;
    public AudioClipMap audioClipMapValue;
    public Transform transformValue;
    public Vector2 vec2Value;
    public Vector3 vec3Value;

    public void SetValue(object value)
    {
        if (value is string)
        {
            stringValue = (string)value;
        }
        else if (value is int)
        {
            intValue = (int)value;
        }
        else if (value is float)
        {
            // A boxed double or long matches neither the int nor the float branch and is dropped.
            floatValue = (float)value;
        }
        else if (value is bool)
        {
            boolValue = (bool)value;
        }
        else if (value is Color)
        {
            colorValue = (Color)value;
        }
        else if (value is AudioClip)
        {
            audioValue = (AudioClip)value;
        }
        else if (value is AudioClipMap)
        {
            audioClipMapValue = (AudioClipMap)value;
        }
        else if (value is Transform)
        {
            transformValue = (Transform)value;
        }
        else if (value is Vector2)
        {
            vec2Value = (Vector2)value;
        }
        else if (value is Vector3)
        {
            vec3Value = (Vector3)value;
        }
    }
}

public static class SerializableArgListUtils
{
    public static SerializableArg Get(this List<SerializableArg> list, string key)
    {
        return list.Find(o => { return o.key == key; });
    }

    public static bool ContainsKey(this List<SerializableArg> list, string key)
    {
        if (list.Count == 0)
        {
            return false;
        }

        return list.Find(o => { return o.key == key; }) != null;
    }

    public static void Add(this List<SerializableArg> list, string key, object value)
    {
        // Always appends, so a repeated key creates an entry that Get and AddOrUpdate never reach
        // past the first.
        var item = new SerializableArg();
        item.key = key;
        item.SetValue(value);
        list.Add(item);
    }

    public static void AddOrUpdate(this List<SerializableArg> list, string key, object value)
    {
        // Updates the first match in place or appends a new entry; setting an int over a string
        // leaves the string field set too.
        var item = Get(list, key);

        if (item == null)
        {
            item = new SerializableArg();
            item.key = key;
            list.Add(item);
        }
        item.SetValue(value);
    }

    /// <summary>
    /// Called as SerializableArgListUtils.Remove(list, key); removes only the first match and
    /// returns whether one existed.
    /// </summary>
    public static bool Remove(List<SerializableArg> list, string key)
    {
        var item = Get(list, key);

        if (item != null)
        {
            return list.Remove(item);
        }

        return false;
    }

}
