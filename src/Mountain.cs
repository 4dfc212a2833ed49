using UnityEngine;

/// <summary>
/// Takes Hill's size-based speed and tint; nothing changes it here.
/// </summary>
public class Mountain : Hill
{
}
