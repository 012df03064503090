/*
 * Turns a story list into a dialogue view: Show stores the entries, reads the two speaker names
 * and resets the counter, and Next advances the counter. AddDialogue takes a left or right pooled
 * bubble by speaker, and SpawnDialogue fills it from the current entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialoguePanel : BasePanel
{
    private List<StoryData> storyList;
    private string left;
    private string right;
    private int DialogueNum;
    private Dialogue[] _dialogues;
    private Transform dialoguesTrans;

    public void Show(List<StoryData> storyData)
    {
        storyList = storyData;
        DialogueNum = 0;
        // Needs at least two entries, because the first names the right speaker and the second
        // names the left.
        _dialogues = new Dialogue[storyList.Count];
        //UI设置
        right = storyList[0].name;
        left = storyList[1].name;
        //显示
        Next();
    }

    public void Next()
    {
        DialogueNum++;
        if (DialogueNum >= storyList.Count)
        {
            return;
        }
    }

    private void AddDialogue(string role)
    {
        if (left.Equals(role))
        {
            SpawnDialogue(Singleton<PoolManager>.Instance.GetObj(PoolType.LeftDialogue));
        }
        else
        {
            SpawnDialogue(Singleton<PoolManager>.Instance.GetObj(PoolType.RightDialogue));
        }
    }

    private void SpawnDialogue(GameObject dialogue)
    {
        _dialogues[DialogueNum] = dialogue.GetComponent<Dialogue>();
        _dialogues[DialogueNum].Init(storyList[DialogueNum].content);
        _dialogues[DialogueNum].transform.SetParent(dialoguesTrans);
    }
}
