// Stand-in for the A* Pathfinding package: AIPath walks its object in a straight line toward the
// AIDestinationSetter's target each frame and says when it is within reach; AstarPath has no
// graph to scan.
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;
    void Awake() { active = this; }
    public void Scan() { }
}

namespace Pathfinding
{
    public class AIDestinationSetter : MonoBehaviour
    {
        public Transform target;
    }

    public class AIPath : MonoBehaviour
    {
        public float maxSpeed = 1f;
        public float endReachedDistance = 0.2f;
        public bool canMove = true;
        public bool reachedEndOfPath { get; private set; }

        void Update()
        {
            var setter = GetComponent<AIDestinationSetter>();
            if (setter == null || setter.target == null) return;
            Vector3 goal = setter.target.position;
            goal.z = transform.position.z;
            if (canMove) transform.position = Vector3.MoveTowards(transform.position, goal, maxSpeed * Time.deltaTime);
            reachedEndOfPath = Vector3.Distance(transform.position, goal) <= endReachedDistance;
        }
    }
}
