/*
 * Shows a banner whose close, download, free and info buttons each open their own address and then
 * destroy the banner. A button appears only once its address setter has run. On mouse down a
 * pressed texture replaces the saved normal one, and mouse up restores it. SetTexture shows the
 * image, sets the shared loaded flag and slides the banner from y = -1 to 0.5.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class BannerManager : MonoBehaviour
{
	public  GUITexture close;
	
	public  GUITexture download;
	public  GUITexture free;
	public  GUITexture info;
	
	public  Texture sdownload;
	private  Texture udownload;
	public  Texture sfree;
	private  Texture ufree;
	public  Texture sinfo;
	private  Texture uinfo;
	public  Texture sclose;
	private  Texture uclose;
	
	private  string url;
	private  string furl;
	private  string iurl;
	
	public virtual void Start()
	{
		// Saves the normal textures so Update can put them back on mouse up.
		ufree = free.texture;
		udownload = download.texture;
		uclose = close.texture;
		uinfo = info.texture;
		int cy = -1;
		Vector3 pos = transform.position;
		pos.y = cy;
		transform.position = pos;
		// The extra buttons stay hidden until SetURL, SetFURL or SetIURL enables them.
		download.gameObject.active = false;
		free.gameObject.active = false;
		info.gameObject.active = false;
	}
	
	public virtual void Update()
	{
		if ( Input.GetMouseButtonDown (0) )
		{
			// Close is tested first, so it wins where buttons overlap.
			if ( close.HitTest(Input.mousePosition) )
			{
				close.texture = sclose;
				Close();
			}
			else if ( download.gameObject.active && download.HitTest(Input.mousePosition) )
			{
				download.texture = sdownload;
				Application.OpenURL(url);
				Close();
			}
			else if ( free.gameObject.active && free.HitTest(Input.mousePosition) )
			{
				free.texture = sfree;
				Application.OpenURL(furl);
				Close();
			}
			else if ( info.gameObject.active && info.HitTest(Input.mousePosition) )
			{
				info.texture = sinfo;
				Application.OpenURL(iurl);
				Close();
			}
		}
		if ( Input.GetMouseButtonUp (0) )
		{
			download.texture = udownload;
			free.texture = ufree;
			close.texture = uclose;
			info.texture = uinfo;
		}
	}
	
	public virtual void SetTexture(Texture2D texture)
	{
		BannerSysVars.loadedBanner = true;
		guiTexture.texture = texture;
		iTween.MoveTo(gameObject, new Hash { { "y", 0.5f }, { "time", 1 } });
	}
	
	public virtual void SetURL(string u)
	{
		download.gameObject.active = true;
		url = u;
	}
	
	public virtual void SetFURL(string u)
	{
		free.gameObject.active = true;
		furl = u;
	}
	
	public virtual void SetIURL(string u)
	{
		info.gameObject.active = true;
		iurl = u;
	}
	
	public virtual void Close()
	{
		// OnDestroy also clears the flag, so it drops however the banner is removed.
		BannerSysVars.loadedBanner = false;
		Destroy(gameObject);
	}
	
	public virtual void OnDestroy()
	{
		BannerSysVars.loadedBanner = false;
	}
	
	public virtual void Main()
	{
	}
}
