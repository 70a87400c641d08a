/*
 * Holds static flags across scenes: whether the banner was created and whether one is showing.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class BannerSysVars : MonoBehaviour
{
	[NonSerialized] 
	public static  bool initBanner = false;
	
	[NonSerialized] 
	public static  bool loadedBanner = false;
	
	public virtual void Main()
	{
	}
}
