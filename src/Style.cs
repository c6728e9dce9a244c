/*
 * Empty Unity component that adds no behaviour.
 */
using UnityEngine;

public class Style : MonoBehaviour
{
}
