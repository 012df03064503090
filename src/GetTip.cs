/*
 * Shows one tip message at a time and queues the rest. Add queues a new message and displays it at
 * once when the tip is hidden; Hide deactivates the object and then pulls the next queued message.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GetTip : MonoBehaviour
{
    public Queue<string> queue = new Queue<string>();

    public Text content;

    public void Show(string message)
    {
        if (!gameObject.activeSelf)
        {
            Singleton<SoundManager>.Instance.PlayAudio(SoundType.NewTip);
            gameObject.SetActive(true);
            content.text = message;
        }
    }

    public void Add(string message)
    {
        if (!Contains(message))
        {
            queue.Enqueue(message);
            if (!gameObject.activeSelf)
            {
                Show(queue.Dequeue());
            }
        }
    }

    /// <summary>
    /// Only waiting messages are checked, so the one on screen can be queued again.
    /// </summary>
    private bool Contains(string message)
    {
        foreach (var item in queue)
        {
            if (item.Equals(message))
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
        gameObject.SetActive(false);
        Next();
    }
}
