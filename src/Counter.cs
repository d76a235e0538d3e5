/*
 * Serializable pair of an integer id and a name, kept in counter lists.
 */
using UnityEngine;
using System;

[Serializable]
public class Counter {
	public int item;
	public string itemName;
}
