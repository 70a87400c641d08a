/*
 * Creates the banner prefab once per run; a static flag makes later Start calls, such as after a
 * scene reload, skip it.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class BannerLoader : MonoBehaviour
{
	public  GameObject banner;
	
	public  Vector3 position = new Vector3(0.5f, -1, 1);
	
	public virtual void Start()
	{
		if ( ! BannerSysVars.initBanner )
		{
			GameObject instBanner = (GameObject)Instantiate(banner, position, Quaternion.identity);
			BannerSysVars.initBanner = true;
			// The instance survives scene loads, so the flag and the live banner stay in step.
			DontDestroyOnLoad(instBanner);
		}
	}
	
	public virtual void Main()
	{
	}
}
