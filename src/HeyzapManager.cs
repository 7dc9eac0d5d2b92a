/*
 * Empty MonoBehaviour with no fields or methods; it only imports the Heyzap SDK namespace.
 */
using UnityEngine;
using com.heyzap.sdk;

public class HeyzapManager : MonoBehaviour {
}
