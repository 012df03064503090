/*
 * Derives world y and z from the parent's and own local y, plus 100, divided by 100.
 */
using UnityEngine;

public class OnDesk : MonoBehaviour
{
    public void ChangeTransform()
    {
        transform.position = new Vector3(transform.position.x
            , (transform.parent.localPosition.y + transform.localPosition.y + 100) / 100
            , (transform.parent.localPosition.y + transform.localPosition.y + 100) / 100);
    }
}
