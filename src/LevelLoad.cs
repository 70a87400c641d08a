using UnityEngine;

/// <summary>
/// Level-loading state shared between levels; Sidescroll reads first2 when a level starts.
/// </summary>
[System.Serializable]
public class LevelLoad : MonoBehaviour
{
	public static bool first2 = false;
}
