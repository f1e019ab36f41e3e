using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

/// <summary>
/// Shared helpers: cloning prefabs, damage rolls, CSV splitting and the saved-data serializer.
/// </summary>
public static class CustomMathf
{
    #region[ Instantiate ]
    /// <summary>
    /// Clones the prefab and returns the clone (T = GameObject) or the T component on its root.
    /// </summary>
    public static T Instantiate<T>(GameObject prefab)
    {
        return GetRoot<T>((GameObject)UnityEngine.Object.Instantiate(prefab));
    }

    public static T Instantiate<T>(GameObject prefab, Vector3 pos)
    {
        return GetRoot<T>((GameObject)UnityEngine.Object.Instantiate(prefab, pos, prefab.transform.rotation));
    }

    public static T Instantiate<T>(GameObject prefab, Vector3 pos, Quaternion rot)
    {
        return GetRoot<T>((GameObject)UnityEngine.Object.Instantiate(prefab, pos, rot));
    }

    public static T Instantiate<T>(GameObject prefab, Transform parent)
    {
        return GetRoot<T>((GameObject)UnityEngine.Object.Instantiate(prefab, parent));
    }

    private static T GetRoot<T>(GameObject clone)
    {
        if (typeof(T) == typeof(GameObject))
        {
            return (T)(object)clone;
        }
        return clone.GetComponent<T>();
    }
    #endregion

    /// <summary>
    /// With a chance of probability percent (0 to 100) multiplies damage by value; returns whether
    /// it did.
    /// </summary>
    public static bool CriticalDamage(ref int damage, float probability, float value)
    {
        if (UnityEngine.Random.Range(0f, 100f) < probability)
        {
            damage = (int)(damage * value);
            return true;
        }
        return false;
    }

    public static Color IntToColor(int r, int g, int b, int a)
    {
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    public static string StringFormat(string format, params object[] args)
    {
        return string.Format(format, args);
    }

    /// <summary>
    /// Picks a key with chance weight / sum of weights.
    /// </summary>
    public static T WeightedRandomizer<T>(Dictionary<T, int> weights)
    {
        int sum = 0;
        foreach (var iter in weights)
        {
            sum += iter.Value;
        }

        int pick = UnityEngine.Random.Range(0, sum);
        foreach (var iter in weights)
        {
            pick -= iter.Value;
            if (pick < 0)
            {
                return iter.Key;
            }
        }
        return default(T);
    }

    public static void SetTimeScale(float scale)
    {
        Time.timeScale = scale;
    }

    #region[ CSV ]
    /// <summary>
    /// Splits one CSV line on commas and converts each cell to T. With isQuoted a cell in double
    /// quotes may hold commas (and quoted text written as doubled quotes ""), and the surrounding
    /// quotes are removed; without it every comma splits (plain number or id lists). Empty cells
    /// become emptyValue; an empty line gives no cells.
    /// </summary>
    public static T[] SplitCsvLine<T>(string line, bool isQuoted, string emptyValue)
    {
        List<T> cells = new List<T>();
        if (string.IsNullOrEmpty(line))
        {
            return cells.ToArray();
        }

        if (!isQuoted)
        {
            string[] nodes = line.Split(',');
            for (int i = 0; i < nodes.Length; i++)
            {
                cells.Add(ConvertCell<T>(nodes[i], emptyValue));
            }
            return cells.ToArray();
        }

        StringBuilder cell = new StringBuilder();
        bool inQuotes = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (inQuotes)
            {
                if (c != '"')
                {
                    cell.Append(c);
                }
                else if (i + 1 < line.Length && line[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else
                {
                    inQuotes = false;
                }
            }
            else if (c == ',')
            {
                cells.Add(ConvertCell<T>(cell.ToString(), emptyValue));
                cell.Length = 0;
            }
            else if (c == '"')
            {
                inQuotes = true;
            }
            else
            {
                cell.Append(c);
            }
        }
        cells.Add(ConvertCell<T>(cell.ToString(), emptyValue));
        return cells.ToArray();
    }

    private static T ConvertCell<T>(string cell, string emptyValue)
    {
        if (cell == string.Empty)
        {
            cell = emptyValue;
        }
        return (T)Convert.ChangeType(cell, typeof(T), CultureInfo.InvariantCulture);
    }
    #endregion

    #region[ Serialize ]
    /// <summary>
    /// JSON of public fields and of properties with any setter (the saved data keeps its lists
    /// behind private setters); get-only properties are computed and not stored.
    /// </summary>
    private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions
    {
        IncludeFields = true,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver
        {
            Modifiers = { SetPrivateSetters },
        },
    };

    private static void SetPrivateSetters(JsonTypeInfo typeInfo)
    {
        if (typeInfo.Kind != JsonTypeInfoKind.Object)
        {
            return;
        }

        for (int i = typeInfo.Properties.Count - 1; i >= 0; i--)
        {
            JsonPropertyInfo property = typeInfo.Properties[i];
            PropertyInfo info = property.AttributeProvider as PropertyInfo;
            if (property.Set != null || info == null)
            {
                continue;
            }

            MethodInfo setter = info.GetSetMethod(true);
            if (setter == null)
            {
                typeInfo.Properties.RemoveAt(i);
            }
            else
            {
                property.Set = (obj, value) => setter.Invoke(obj, new object[] { value });
            }
        }
    }

    public static string SerializeToString(object data)
    {
        // Declared as object, so the value is written by its run-time type.
        return JsonSerializer.Serialize(data, jsonOptions);
    }

    public static T DeserializeFromString<T>(string data)
    {
        return JsonSerializer.Deserialize<T>(data, jsonOptions);
    }

    public static byte[] SerializeToByte(object data)
    {
        return Encoding.UTF8.GetBytes(SerializeToString(data));
    }

    public static T DeserializeFromByte<T>(byte[] data)
    {
        return JsonSerializer.Deserialize<T>(data, jsonOptions);
    }
    #endregion
}
