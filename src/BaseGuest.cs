/*
 * Counts each click on this guest in PlayerPrefs, under a key made from the npc value's name,
 * starting from 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BaseGuest : MonoBehaviour, IPointerClickHandler
{
    public NpcType npc;
    public void OnPointerClick(PointerEventData eventData)
    {
        PlayerPrefs.SetInt(npc.ToString(), PlayerPrefs.GetInt(npc.ToString(),0)+1);
        Check();
    }

    public void Check()
    {
    }
}
