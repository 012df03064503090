/*
 * Sets the attached Text to the localized value for key once, in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationText : MonoBehaviour
{
    public string key = "";
    void Awake()
    {
        GetComponent<Text>().text = LocalizationManager.GetInstance.GetValue(key);
    }
}
