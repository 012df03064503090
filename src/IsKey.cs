/*
 * On start it asks an Android Java class's static GetInstance for an object, passing this object's
 * name. Two seconds later, back calls KeyMD5 on that object, or shows panel if none came back.
 * IsOuit quits the application when it receives the string "0".
 */
using System;
using UnityEngine;

public class IsKey : MonoBehaviour
{
    AndroidJavaClass jc;
    AndroidJavaObject jo;
    public GameObject panel;

    void Start()
    {
        jc = new AndroidJavaClass("com.norralor.csjad.MainActivity");
        jo = jc.CallStatic<AndroidJavaObject>("GetInstance", gameObject.name);
        Invoke("back", 2);
        
    }

    public void back()
    {
        if (jo != null)
        {
            jo.Call("KeyMD5",gameObject.name);
            print("ad ISKEY");
        }
        else if (jo == null)
        {
            panel.SetActive(true);
        }
    }
    public void IsOuit(string s)
    {
        if (s.Equals("0"))
        {
            Application.Quit();
        }
    }
}
