/*
 * An empty sealed MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

public sealed class SaveLoader : MonoBehaviour
{
	
}
