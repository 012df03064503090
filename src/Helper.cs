using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Save file, data tables, deep copies, amounts kept as a value and a unit of a thousand, and the
/// UTC clock.
/// </summary>
public static class Helper
{
    const double Step = 1000d;

    static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, GameConfig.FileName); }
    }

    /// <summary>
    /// Reads the save file into GameManager.gameData.
    /// </summary>
    public static void Load()
    {
        GameManager.gameData = JsonConvert.DeserializeObject<GameData>(File.ReadAllText(SavePath));
    }

    /// <summary>
    /// Writes GameManager.gameData to the save file.
    /// </summary>
    public static void Save()
    {
        File.WriteAllText(SavePath, JsonConvert.SerializeObject(GameManager.gameData));
    }

    /// <summary>
    /// A JSON table from Resources, enum values by their names.
    /// </summary>
    public static T LoadTable<T>(string path)
    {
        return JsonConvert.DeserializeObject<T>(Resources.Load<TextAsset>(path).text);
    }

    public static T Copy<T>(T source)
    {
        return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source));
    }

    /// <summary>
    /// Moves whole thousands into the unit, e.g. 12500 at unit 0 becomes 12.5 at unit 1, and a
    /// value below 1 back down while the unit allows.
    /// </summary>
    public static void FixUnit(ref double value, ref int unit)
    {
        while (value >= Step)
        {
            value /= Step;
            unit++;
        }
        while (value != 0 && Math.Abs(value) < 1 && unit > 0)
        {
            value *= Step;
            unit--;
        }
    }

    public static void AddValue(ref double value, ref int unit, double addValue, int addUnit)
    {
        int top = Math.Max(unit, addUnit);
        value = value / Math.Pow(Step, top - unit) + addValue / Math.Pow(Step, top - addUnit);
        unit = top;
        FixUnit(ref value, ref unit);
    }

    public static void MinusValue(double value, int unit, double minusValue, int minusUnit, out double result, out int resultUnit)
    {
        int top = Math.Max(unit, minusUnit);
        result = value / Math.Pow(Step, top - unit) - minusValue / Math.Pow(Step, top - minusUnit);
        resultUnit = top;
        FixUnit(ref result, ref resultUnit);
    }

    /// <summary>
    /// True when the first amount is smaller than the second.
    /// </summary>
    public static bool IsSmaller(double value, int unit, double otherValue, int otherUnit = 0)
    {
        return value * Math.Pow(Step, unit) < otherValue * Math.Pow(Step, otherUnit);
    }

    public static DateTime GetUtcTime()
    {
        return DateTime.UtcNow;
    }

    /// <summary>
    /// UTC now, in a form DateTime.Parse reads back as the same clock time.
    /// </summary>
    public static string GetUtcTimeString()
    {
        return GetUtcTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }
}
