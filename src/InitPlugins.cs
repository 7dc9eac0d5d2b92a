using UnityEngine;

/// <summary>
/// Only referenced from MainMenuState's inspector; it has no behaviour of its own.
/// </summary>
public class InitPlugins : MonoBehaviour {
}
