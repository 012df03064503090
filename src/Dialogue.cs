/*
 * Shows one line of dialogue in its serialized Text component.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialogue : MonoBehaviour
{
    [SerializeField]
    private Text content;

    public void Init(string content)
    {
        this.content.text = content;
    }
}
