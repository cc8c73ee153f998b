/*
 * Pairs a Rect with a flag saying whether it is zooming.
 */
using UnityEngine;

public class MyRect
{
	public Rect rect;
	public bool isZooming;
}
