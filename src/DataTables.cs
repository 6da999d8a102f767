/*
 * Persistent singleton that survives scene loads and clears Instance when it is destroyed.
 */
using UnityEngine;

public class DataTables : MonoBehaviour {
    public static DataTables Instance;

    void Awake() {
        Instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public void LoadTable() {
    }

    void OnDestroy() {
        Instance = null;
    }
}
