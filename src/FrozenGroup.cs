using UnityEngine;

// Switched off when the group is freed; Building then lets its captives go.
public class FrozenGroup : MonoBehaviour {
}
