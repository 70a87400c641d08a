/*
 * Serializable record holding a parent object, a name, two transforms and a destroy flag.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class ActionConfig
{
	public  GameObject parentObject;
	
	public  string name;
	
	public  Transform objPosition;
	
	public  Transform checkPoint;
	
	public  bool destroy;
}
