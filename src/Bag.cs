/*
 * Holds one capacity number for a bag object.
 */
using UnityEngine;

public class Bag : MonoBehaviour
{
    public int capacity;
}
