/*
 * Ground is a ScrollingObject that adds no members of its own.
 */
using UnityEngine;

public class Ground : ScrollingObject 
{
}
