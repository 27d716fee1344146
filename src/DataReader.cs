using System;
using System.Collections.Generic;

/// <summary>
/// Reads the CSV tables in Resources: one record per row, each column into the public field of the
/// header's name; also the key/value text tables.
/// </summary>
public class DataReader
{
    public static List<T> LoadImportData<T>(string tableName) where T : new()
    {
        throw new NotImplementedException();
    }

    public static void LoadTable(string tableName, out Dictionary<string, string> table)
    {
        throw new NotImplementedException();
    }
}
