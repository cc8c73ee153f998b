/*
 * Pairs a game mode with a text, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class HelpText
{
	public GameMode gameMode;
	public string text;
}
