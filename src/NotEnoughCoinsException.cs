/*
 * Exception type with no data; callers can only distinguish it by type.
 */
using System;
using UnityEngine;

public class NotEnoughCoinsException : Exception
{
	public NotEnoughCoinsException(){}
}
