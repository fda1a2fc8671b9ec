/*
 * Holds the string ID field that the prop types deriving from it inherit.
 */
using UnityEngine;

public class BaseProp
{
    public string ID;
}
