/*
 * Moves a pathfinding agent between two points by moving a shared target transform that its
 * AIDestinationSetter follows, and turns the object to face each way. A coroutine switches the
 * destination every ten seconds, while isSell keeps the target pinned to the right point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class CatMove : MonoBehaviour
{
    private bool isLeft;
    public bool isSell;

    public Transform leftPos;
    public Transform rightPos;
    public Transform target;

    private void Start()
    {
        // The target starts at the right point and isLeft starts false, so the first MoveTo after
        // ten seconds sends the agent left.
        target.transform.position = rightPos.position;
        GetComponent<AIDestinationSetter>().target = target;
        StartCoroutine("Move");
    }

    IEnumerator Move()
    {
        while (true)
        {
            if (!isSell)
            {
                yield return new WaitForSeconds(10f);
                MoveTo();
            }
            else
            {
                // While isSell is set, each pass waits a single frame and re-pins the target, with
                // no ten-second wait.
                yield return 0;
                target.transform.position = rightPos.position;
            }
        }
    }

    public void MoveTo()
    {
        if (isSell)
        {
            isLeft = false;
            target.transform.position = rightPos.position;
            transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            return;
        }
        if (!isLeft)
        {
            isLeft = true;
            target.transform.position = leftPos.position;
            transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }
        else
        {
            isLeft = false;
            target.transform.position = rightPos.position;
            transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        }
    }
}
