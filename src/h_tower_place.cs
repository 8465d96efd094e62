/*
 * Declares a MonoBehaviour with no members, adding no behaviour to its object.
 */
using UnityEngine;

public class h_tower_place : MonoBehaviour
{
}
