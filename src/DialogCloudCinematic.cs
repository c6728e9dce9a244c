/*
 * Component type with no members of its own.
 */
using UnityEngine;

public class DialogCloudCinematic : MonoBehaviour
{
}
