using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Reads the CSV tables in Resources: one record per row, each column into the public field of the
/// header's name; also the key/value text tables.
/// </summary>
public class DataReader
{
    public static List<T> LoadImportData<T>(string tableName) where T : new()
    {
        List<T> list = new List<T>();
        string[] lines = ReadLines(tableName);
        if (lines == null)
        {
            return list;
        }
        // The header names the fields; SaveCsv ends every line with a comma, so the last cell is
        // empty and names nothing.
        string[] header = lines[0].Split(',');
        FieldInfo[] fields = new FieldInfo[header.Length];
        for (int i = 0; i < header.Length; i++)
        {
            fields[i] = typeof(T).GetField(header[i].Trim());
        }
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0)
            {
                continue;
            }
            string[] cells = lines[i].Split(',');
            T data = new T();
            for (int j = 0; j < fields.Length && j < cells.Length; j++)
            {
                // An empty cell keeps the field's own default.
                if (fields[j] != null && cells[j].Length > 0)
                {
                    fields[j].SetValue(data, ToValue(fields[j].FieldType, cells[j]));
                }
            }
            list.Add(data);
        }
        return list;
    }

    /// <summary>
    /// A key/text table: the first column is the key, the rest of the line the text, so texts may
    /// hold commas. The first line is the header.
    /// </summary>
    public static void LoadTable(string tableName, out Dictionary<string, string> table)
    {
        table = new Dictionary<string, string>();
        string[] lines = ReadLines(tableName);
        if (lines == null)
        {
            return;
        }
        for (int i = 1; i < lines.Length; i++)
        {
            int comma = lines[i].IndexOf(',');
            if (comma > 0)
            {
                table[lines[i].Substring(0, comma)] = lines[i].Substring(comma + 1);
            }
        }
    }

    private static string[] ReadLines(string tableName)
    {
        TextAsset textAsset = Resources.Load(tableName, typeof(TextAsset)) as TextAsset;
        if (textAsset == null)
        {
            Debug.LogError("No table " + tableName);
            return null;
        }
        return textAsset.text.Replace("\r", string.Empty).Split('\n');
    }

    /// <summary>
    /// Array fields are written as their items joined with '#', e.g. "10#50#100".
    /// </summary>
    private static object ToValue(Type type, string cell)
    {
        if (type.IsArray)
        {
            string[] items = cell.Split('#');
            Array array = Array.CreateInstance(type.GetElementType(), items.Length);
            for (int i = 0; i < items.Length; i++)
            {
                array.SetValue(ToValue(type.GetElementType(), items[i]), i);
            }
            return array;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, cell);
        }
        if (type == typeof(string))
        {
            return cell;
        }
        return Convert.ChangeType(cell, type, CultureInfo.InvariantCulture);
    }
}
