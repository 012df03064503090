// Stand-in for the tutorial's rectangular highlight mask; the game holds it but calls nothing on it.
using UnityEngine;

public class RectGuidanceController : MonoBehaviour
{
}
