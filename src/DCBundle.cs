/*
 * Holds a loaded asset bundle with its lowercased path, kept alive across scene loads.
 */
using UnityEngine;

public class DCBundle
{
	public AssetBundle _bundle = null;
	
	public string _path = string.Empty;
	
	public DCBundle(WWW res, string path)
	{
		this._path = path.ToLower();
		this._bundle = res.assetBundle;
		Object.DontDestroyOnLoad(this._bundle);
	}
}
