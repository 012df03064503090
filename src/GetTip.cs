using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Pops up one tip at a time and queues later ones; the next tip is shown when the current one is
/// hidden.
/// </summary>
public class GetTip : MonoBehaviour
{
    public Queue<string> queue = new Queue<string>();

    public Text content;

    public void Show(string content2)
    {
        // An already visible popup keeps its text, so a message passed while it is open is
        // dropped.
        if (!gameObject.activeSelf)
        {
            Singleton<SoundManager>.Instance.PlayAudion(SoundType.NewTip);
            gameObject.SetActive(true);
            content.text = content2;
        }
    }

    public void Add(string content2)
    {
        // Only pending tips are checked, so text that matches the tip on screen can still be
        // queued.
        if (!Contains(content2))
        {
            queue.Enqueue(content2);
            if (!gameObject.activeSelf)
            {
                Show(queue.Dequeue());
            }
        }
    }

    private bool Contains(string content2)
    {
        foreach (var item in queue)
        {
            if (item.Equals(content2))
            {
                return true;
            }
        }
        return false;
    }

    public void Next()
    {
        if (queue.Count > 0)
        {
            Show(queue.Dequeue());
        }
    }

    public void Hide()
    {
        // Deactivating first is required, because Show does nothing while the popup is active.
        gameObject.SetActive(false);
        Next();
    }
}
