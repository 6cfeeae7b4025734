/*
 * Holds an emoji's id, count and level as plain public fields.
 */
using UnityEngine;

public class EmojiAddData
{
	public int id;
	public int count;
	public int level;
}
