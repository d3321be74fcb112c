using UnityEngine;
using System;

//a named list of sprites played one after another
[Serializable]
public class SpriteAnimation
{
	public string name;
	public float delay;
	public Sprite[] sprites;
	public bool loop;
	[HideInInspector]
	public int frame;

	/// <summary>
	/// Non-looping animations stop on the last sprite; looping ones wrap to the first.
	/// </summary>
	public void NextFrame()
	{
		frame++;
		if(frame >= sprites.Length)
		{
			if(loop)
			{
				frame = 0;
			}
			else
			{
				frame = sprites.Length - 1;
			}
		}
	}
}
