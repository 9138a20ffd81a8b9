using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads a config table from Resources (a TextAsset): one row a line, tab separated; lines starting
/// with # are comments; the first other line names the columns, each the name of a public field of
/// the row type. Numbers are plain, byte[] fields hold UTF-8 text, arrays are comma separated, and an
/// array of rows (e.g. EquipDecomposeGet[]) is ';' separated with ',' between its fields in the order
/// the row type declares them.
/// </summary>
public static class ConfTable
{
    public static List<T> Load<T>(string path) where T : new()
    {
        List<T> rows = new List<T>();
        TextAsset table = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        if (table == null)
        {
            ssLogger.LogError("config table not found: " + path);
            return rows;
        }
        FieldInfo[] columns = null;
        string[] lines = table.text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            if (line.Trim().Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            string[] cols = line.Split('\t');
            if (columns == null)
            {
                columns = new FieldInfo[cols.Length];
                for (int c = 0; c < cols.Length; c++)
                {
                    columns[c] = typeof(T).GetField(cols[c].Trim());
                    if (columns[c] == null)
                    {
                        ssLogger.LogError(path + ": no field " + cols[c]);
                    }
                }
                continue;
            }
            T row = new T();
            for (int c = 0; c < cols.Length && c < columns.Length; c++)
            {
                if (columns[c] != null)
                {
                    columns[c].SetValue(row, Parse(cols[c].Trim(), columns[c].FieldType));
                }
            }
            rows.Add(row);
        }
        return rows;
    }

    private static object Parse(string text, Type type)
    {
        if (type == typeof(byte[]))
        {
            return Encoding.UTF8.GetBytes(text);
        }
        if (type == typeof(string))
        {
            return text;
        }
        if (type.IsArray)
        {
            Type element = type.GetElementType();
            bool isRow = element.IsClass && element != typeof(string) && element != typeof(byte[]);
            string[] parts = text.Length == 0 ? new string[0] : text.Split(isRow ? ';' : ',');
            Array values = Array.CreateInstance(element, parts.Length);
            for (int i = 0; i < parts.Length; i++)
            {
                values.SetValue(isRow ? ParseRow(parts[i], element) : Parse(parts[i].Trim(), element), i);
            }
            return values;
        }
        if (text.Length == 0)
        {
            return Activator.CreateInstance(type);
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, text);
        }
        return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    private static object ParseRow(string text, Type type)
    {
        object row = Activator.CreateInstance(type);
        FieldInfo[] fields = type.GetFields();
        string[] parts = text.Split(',');
        for (int i = 0; i < parts.Length && i < fields.Length; i++)
        {
            fields[i].SetValue(row, Parse(parts[i].Trim(), fields[i].FieldType));
        }
        return row;
    }
}
