/*
 * Serializable entry pairing a deco item with its required level and price.
 */
using System;

using UnityEngine;

[Serializable]
public class DecoData
{
	public DecoItem decoItem;
	public int requiredLevel;
	public int price = 1;
}
