/*
 * Abstract singleton base for table managers. Awake stores the instance, and the last one awakened
 * wins. GetGameLanguage returns "Korean" only for Korean and "English" for every other language.
 */
using UnityEngine;
//! Table Data Manager
/*! 룬 테이블, 스킬 테이블 등
 */
[AddComponentMenu("")]
public abstract class DataTableManager : MonoBehaviour
{
    public static DataTableManager Instance;
    public SystemLanguage CurLanguage = SystemLanguage.Korean;
    public bool NeedBinaryUpdate = false;

	protected virtual void Awake()
	{		
		Instance = this;
	}

    public string GetGameLanguage() {
        if (this.CurLanguage == SystemLanguage.Korean) {
            return this.CurLanguage.ToString();
        } else {
            return SystemLanguage.English.ToString();
        }
    }
}
