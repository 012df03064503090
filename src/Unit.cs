/*
 * Asset holding id and extension pairs that are read by array position.
 */
using UnityEngine;

public class Unit : ScriptableObject
{
    [System.Serializable]
    private struct UnitProperty
    {
        public int Id;
        public string Extension;
    }

    [SerializeField]
    private UnitProperty[] _UnitProperties;


    public string GetExtensionWithIndex(int id)
    {
        // An index past the end returns the last entry's extension, so with 3 entries index 5
        // gives entry 2. The Id field is never compared.
        if (id >= _UnitProperties.Length)
        {
            return _UnitProperties[_UnitProperties.Length - 1].Extension;
        }
        return _UnitProperties[id].Extension;
    }
}
