/*
 * One story line: the speaker's name, face, text and a task tip number.
 */
using UnityEngine;

public class StoryData
{
    public string name;
    public Face face;
    public string content;
    public int taskTip;
}
