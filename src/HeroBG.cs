/*
 * Holds the 3D hero models shown behind the hero screens: three team slots and two placement
 * slots, each parented under an anchor from _characterSlot or _PlaceCharacterSlot. The load
 * methods instantiate a model from its data code only when the slot is empty or the code has
 * changed, and they remember the code per slot. The delete, hide and show methods act on the
 * instances. A single Instance is kept, and later copies destroy themselves.
 */
using UnityEngine;

public class HeroBG : MonoBehaviour 
{
    public static HeroBG Instance;

    public GameObject[] _characterSlot;
    public GameObject[] _PlaceCharacterSlot;
    /// <summary>
    /// Instances per slot; the parallel code arrays record which data code each slot was built
    /// from.
    /// </summary>
    private GameObject[] _heroObj = new GameObject[3];
    private GameObject[] _placeHeroObj = new GameObject[2];
    private string[] _heroDataCodes = new string[3];
    private string[] _placeHeroDataCodes = new string[2];

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

	void Start () {
	}

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reloads when the slot is empty or holds another code; the same code just reactivates the
    /// existing model. Indexes of three or more are ignored.
    /// </summary>
    public void LoadTeamHeroCharacter(string dataCode, int idx)
    {
        if (idx < _heroObj.Length && idx < _heroDataCodes.Length)
        {
            if (_heroObj[idx] == null || _heroDataCodes[idx] != dataCode)
            {
                //------------- 파괴 ---------------//
                GameObject.Destroy(_heroObj[idx]);

                //------------ 로드 ------------//
                string path = ResourceManager.CharacterPath() + dataCode;
                // First holds the loaded prefab, then is replaced by its instance under the slot
                // anchor.
                _heroObj[idx] = ResourceManager.Instance.RetrieveObject<GameObject>(path);

                _heroObj[idx] = (GameObject)NGUITools.AddChild(_characterSlot[idx], _heroObj[idx]);

                UICharacter _uiCharacter = _heroObj[idx].AddComponent<UICharacter>();
                _uiCharacter.SetParticleScale(200);

                _heroDataCodes[idx] = dataCode;
            }
            else
            {
                if (!_heroObj[idx].gameObject.activeSelf)
                {
                    _heroObj[idx].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Keeps the stored code, so loading the same code again rebuilds the model because the slot is
    /// now empty.
    /// </summary>
    public void DeleteTeamCharacter(int idx)
    {
        if (idx < _heroObj.Length && _heroObj[idx] != null)
        {
            GameObject.Destroy(_heroObj[idx]);
            _heroObj[idx] = null;
        }
    }

    public void HideTeamCharacter()
    {
        for (int i = 0; i < _heroObj.Length; i++)
        {
            if (_heroObj[i] != null &&  _heroObj[i].activeSelf)
            {
                _heroObj[i].SetActive(false);
            }
        }
    }

    public void ShowTeamCharacter()
    {
        for (int i = 0; i < _heroObj.Length; i++)
        {
            if (_heroObj[i] != null && !_heroObj[i].activeSelf)
            {
                _heroObj[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Unlike the team version, an unchanged slot is left as it is and is not reactivated. An index
    /// past both arrays fails both checks and does nothing.
    /// </summary>
    public void LoadPlaceHeroCharacter(string dataCode, int idx)
    {
        if ((idx < _placeHeroObj.Length && _placeHeroObj[idx] == null) || (idx < _placeHeroDataCodes.Length && _placeHeroDataCodes[idx] != dataCode))
        {

            //----------------- 파괴--------------------//
            GameObject.Destroy(_placeHeroObj[idx]);
            //------------ 로드 ------------//
            string path = ResourceManager.CharacterPath() + dataCode;
            _placeHeroObj[idx] = ResourceManager.Instance.RetrieveObject<GameObject>(path);
            _placeHeroObj[idx] = (GameObject)NGUITools.AddChild(_PlaceCharacterSlot[idx], _placeHeroObj[idx]);

            UICharacter _uiCharacter = _placeHeroObj[idx].AddComponent<UICharacter>();
            _uiCharacter.SetParticleScale(200);

            _placeHeroDataCodes[idx] = dataCode;
        }
    }

    public void DeletePlaceCharacter(int idx)
    {
        if (idx < _placeHeroObj.Length && _placeHeroObj[idx] != null)
        {
            GameObject.Destroy(_placeHeroObj[idx]);
            _placeHeroObj[idx] = null;
        }
    }

    /// <summary>
    /// Sets the state without checking the current one and skips empty slots.
    /// </summary>
    public void HidePlaceCharacter()
    {
        for (int i = 0; i < _placeHeroObj.Length; i++)
        {
            if (_placeHeroObj[i] != null)
            {
                _placeHeroObj[i].SetActive(false);
            }
        }
    }

    public void ShowPlaceCharacter()
    {
        for (int i = 0; i < _placeHeroObj.Length; i++)
        {
            if (_placeHeroObj[i] != null)
            {
                _placeHeroObj[i].SetActive(true);
            }
        }
    }
}
