/*
 * Holds one level-select entry: textures, position, level identity and card requirement.
 */
using UnityEngine;

[System.Serializable]
public class LevelIconButton
{
	public Texture icon;
	public Texture blockedIcon;

	public Vector2 coords;
	public string levelName;
	public int levelNumber;
	public int needCards;
}
