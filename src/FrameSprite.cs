/*
 * Wraps a sprite list so Unity can serialize lists of these lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class FrameSprite
{
	public List<Sprite> SpriteList;
	
}
