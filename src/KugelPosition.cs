using UnityEngine;

/// <summary>
/// Marks a shape in play; gameMaster strips it from the display copies.
/// </summary>
public class KugelPosition : MonoBehaviour {
}
