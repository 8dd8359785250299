// Stands in for HUDFPS, an outside frames-per-second display script; the game only disables it.
using UnityEngine;

public class HUDFPS : MonoBehaviour {
}
