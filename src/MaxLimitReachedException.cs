using System;
using UnityEngine;

/// <summary>
/// Thrown when a bet would pass the table's maximum.
/// </summary>
public class MaxLimitReachedException : Exception
{
	public MaxLimitReachedException(){}
}
