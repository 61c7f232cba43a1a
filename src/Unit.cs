/*
 * Holds a unit's name and integer price as data set in the inspector.
 */
using UnityEngine;

public class Unit : MonoBehaviour
{
    public string unitName;
    public int price;
}
