using System.IO;
using UnityEngine;

/// <summary>
/// Object lookups by name in a hierarchy, and small system helpers.
/// </summary>
public class SystemUtil
{
	/// <summary>
	/// Depth-first search of every descendant of parent, active or not, for the first object
	/// named name; null when there is none or the name is empty.
	/// </summary>
	public static GameObject FindChild(Transform parent, string name)
	{
		if (parent == null || string.IsNullOrEmpty(name))
			return null;

		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform child = parent.GetChild(i);
			if (child.name == name)
				return child.gameObject;

			GameObject found = FindChild(child, name);
			if (found != null)
				return found;
		}
		return null;
	}

	public static GameObject GetChildObjectByName(GameObject parent, string name)
	{
		if (parent == null)
			return null;
		return FindChild(parent.transform, name);
	}

	/// <summary>
	/// Like FindChild, but inactive objects and everything under them are skipped.
	/// </summary>
	public static GameObject FindChildOnActive(Transform parent, string name)
	{
		if (parent == null || string.IsNullOrEmpty(name))
			return null;

		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform child = parent.GetChild(i);
			if (!child.gameObject.activeSelf)
				continue;
			if (child.name == name)
				return child.gameObject;

			GameObject found = FindChildOnActive(child, name);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>
	/// Removes the player data file kept beside the saved settings; PlayerPrefs are left as they
	/// are.
	/// </summary>
	public static void DeleteSavedPlayerData()
	{
		string path = Path.Combine(Application.persistentDataPath, "PlayerData");
		if (File.Exists(path))
		{
			File.Delete(path);
		}
	}

	/// <summary>
	/// Makes copy (an instance of source) match source's current state through the whole
	/// hierarchy: active flags, local transforms and which behaviours are enabled. Sprites are
	/// left out, so the copy's sprites stay drawn even where the source's are switched off.
	/// </summary>
	public static void GameObjectDeepCopyExclusionUISprite(GameObject source, GameObject copy)
	{
		copy.SetActive(source.activeSelf);
		copy.transform.localPosition = source.transform.localPosition;
		copy.transform.localRotation = source.transform.localRotation;
		copy.transform.localScale = source.transform.localScale;

		Behaviour[] sourceBehaviours = source.GetComponents<Behaviour>();
		Behaviour[] copyBehaviours = copy.GetComponents<Behaviour>();
		for (int i = 0; i < sourceBehaviours.Length && i < copyBehaviours.Length; ++i)
		{
			if (sourceBehaviours[i] is UISprite)
				continue;
			copyBehaviours[i].enabled = sourceBehaviours[i].enabled;
		}

		for (int i = 0; i < source.transform.childCount && i < copy.transform.childCount; ++i)
		{
			GameObjectDeepCopyExclusionUISprite(source.transform.GetChild(i).gameObject, copy.transform.GetChild(i).gameObject);
		}
	}
}
