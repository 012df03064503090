/*
 * Formats numbers with a unit suffix for display, and caches the coin and coca texts so that a new
 * string is built only when the shown whole number or the unit changes. All formatting goes
 * through one shared StringBuilder, and the suffix comes from the serialized unit table by index.
 */
using System.Text;
using UnityEngine;

public class ApplicationManager : Singleton<ApplicationManager>
{
    [Header("Data"), SerializeField]
    private Unit _Unit;

    private double _CoinsUpdate;
    private int _CoinsUnit;
    private string _CoinsText = "0";
    private double _CocaUpdate;
    private int _CocaUnit;
    private string _CocaText = "0";

    private readonly StringBuilder _StringFast = new StringBuilder();

    public string GetUnit(int unit)
    {
        return _Unit.GetExtensionWithIndex(unit);
    }

    /// <summary>
    /// Unit 0 adds no suffix, and unit n appends the table entry at index n - 1, so value 5 with
    /// unit 1 gives 5 followed by the first suffix.
    /// </summary>
    public string AppendFromUnit(int value, int unit)
    {
        _StringFast.Clear().Append(value);
        if (unit > 0)
        {
            _StringFast.Append(_Unit.GetExtensionWithIndex(unit - 1));
        }

        return _StringFast.ToString();
    }


    public string AppendFromUnit(float value, int unit)
    {
        _StringFast.Clear().Append(value);
        if (unit > 0)
        {
            _StringFast.Append(_Unit.GetExtensionWithIndex(unit - 1));
        }

        return _StringFast.ToString();
    }

    public string AppendFromUnit(double value, int unit)
    {
        _StringFast.Clear().Append(value);
        if (unit > 0)
        {
            _StringFast.Append(_Unit.GetExtensionWithIndex(unit - 1));
        }

        return _StringFast.ToString();
    }

    public string GetPlayerCocaText(double value, int unit)
    {
        // Only the integer parts are compared, so 12.3 and then 12.9 in the same unit reuse the
        // cached text; the starting fields already hold "0" for value 0 in unit 0.
        if (_CocaUnit == unit && (int)_CocaUpdate == (int)value)
        {
            return _CocaText;
        }

        _CocaText = AppendFromUnit((int)value, unit);
        _CocaUpdate = value;
        _CocaUnit = unit;

        return _CocaText;
    }

    public string GetPlayerCoinsText(double value, int unit)
    {
        if (_CoinsUnit == unit && (int)value == (int)_CoinsUpdate)
        {
            return _CoinsText;
        }

        _CoinsText = AppendFromUnit((int)value, unit);
        _CoinsUpdate = value;
        _CoinsUnit = unit;

        return _CoinsText;
    }
}
