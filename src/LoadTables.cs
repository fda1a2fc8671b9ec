using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The config tables. Resources/Tables/TableConfig.json names each table and its key field; each
/// table is Resources/Tables/&lt;name&gt;.json, an array of rows. Rows are kept by their key.
/// </summary>
public class LoadTables
{
    private static LoadTables instance;
    private readonly Dictionary<string, Dictionary<int, object>> tables = new Dictionary<string, Dictionary<int, object>>();
    private readonly Dictionary<string, string> keys = new Dictionary<string, string>();

    public static LoadTables GetInstance()
    {
        if (instance == null)
        {
            instance = new LoadTables();
        }
        return instance;
    }

    private LoadTables()
    {
        TextAsset config = Resources.Load<TextAsset>("Tables/TableConfig");
        foreach (TableConfig table in JsonConvert.DeserializeObject<List<TableConfig>>(config.text))
        {
            keys[table.name] = table.key;
        }
    }

    /// <summary>
    /// The row under key, or an empty row when the table has none.
    /// </summary>
    public T GetValue<T>(int key)
    {
        object row;
        if (GetDict<T>().TryGetValue(key, out row))
        {
            return (T)row;
        }
        return default(T);
    }

    public Dictionary<int, object> GetDict<T>()
    {
        string name = typeof(T).Name;
        Dictionary<int, object> rows;
        if (tables.TryGetValue(name, out rows))
        {
            return rows;
        }
        rows = new Dictionary<int, object>();
        TextAsset asset = Resources.Load<TextAsset>("Tables/" + name);
        if (asset != null)
        {
            string key = keys[name];
            foreach (JObject row in JArray.Parse(asset.text))
            {
                rows[row[key].Value<int>()] = row.ToObject<T>();
            }
        }
        tables.Add(name, rows);
        return rows;
    }
}
