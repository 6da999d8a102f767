/*
 * Plays a table-driven prologue: rows are read by consecutive ID, and each one runs a text, scene
 * or sound action. NextPlayWait waits that row's NextPlayTime and then moves to the next ID.
 * Running past the last row wraps to ID 1 and sets LoopPlay. The next button jumps to the first
 * row of the following group and wraps to group 1. While the download panel is visible, Update
 * mirrors ResourceManager's download progress on its labels and bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PrologueUI : MonoBehaviour
{

    public static PrologueUI Instance;

    public GameObject _downloadPanelObj;
	public UILabel _label_TotalProgress;
	public UILabel _label_CurFileProgress;
	public UISprite _sprite_CurProgress;
    public UILabel _staticLabel_DownloadTip;

    /// <summary>
    /// Maps each group to the first ID seen for it in the table's order. Show fills it in.
    /// </summary>
    private Dictionary<int, int> _groupStartID = new Dictionary<int, int>();
    private void Awake()
    {
        // The latest object to wake becomes Instance. It starts hidden until Show is called.
        Instance = this;
        gameObject.SetActive(false);
    }
    // Use this for initialization
    void Start()
    {
        _staticLabel_DownloadTip.text = InGameSystemMessage.GetPropertyFromLanguage("_staticLabel_DownloadTip");
    }

    int _prologue_playIdx;

    // Update is called once per frame
    void Update()
    {
        if (_downloadPanelObj.activeInHierarchy)
        {
            _label_CurFileProgress.text = string.Format(InGameSystemMessage.GetPropertyFromLanguage("Label_DownloadCurrentFileProgress"), (int)(ResourceManager.Instance._downloadProgress * 100));
            // The total shows the current file as count + 1 of the end count, for example 2 and 5
            // give 3 of 5.
            _label_TotalProgress.text = string.Format(InGameSystemMessage.GetPropertyFromLanguage("Label_DownloadTotalProgress"), ResourceManager.Instance._downloadCount + 1, ResourceManager.Instance._downloadEndCount);
            _sprite_CurProgress.fillAmount = ResourceManager.Instance._downloadProgress;
        }
    }

    public GameObject[] _sceneList;
    private GameObject _curPlayScene;
   public UILabel[] _labels;
    private PrologueTableData _curData;
    private int _curID;
    private int _curGrop;

    /// <summary>
    /// This becomes true once the sequence first runs past its last row, or when start is clicked.
    /// </summary>
    public bool LoopPlay { get { return _loopPlay; } }
    private bool _loopPlay;

    private int _startGroup;
    private int _lastGroup;

    public void Show()
    {
        foreach (var data in Table<PrologueTableData>.DataList)
        {
            // Later rows of a group already seen are ignored, and repeated Show calls keep the
            // existing entries.
            if (!_groupStartID.ContainsKey(data.Group))
            {
                _groupStartID.Add(data.Group, data.ID);
            }
        }
        _skipButton.SetActive(false);
        gameObject.SetActive(true);
        TextClear();
        SceneOff();
        // A missing ID ends a pass, so the rows must be numbered 1, 2, 3 and so on without gaps.
        _curID = 1;
        Play();
    }

    private void Play()
    {
        _curData = Table<PrologueTableData>.GetProperty(_curID);
        if (_curData != null)
        {
            switch (_curData.ActionType)
            {
                case PrologueActionTypeEnum.kTextClear:
                    TextClear();
                    break;
                case PrologueActionTypeEnum.kScenePlay:
                    ScenePlay();
                    break;
                case PrologueActionTypeEnum.kSceneOff:
                    SceneOff();
                    break;
                case PrologueActionTypeEnum.kText:
                    Text();
                    break;
                case PrologueActionTypeEnum.kPlaySound:
                    PlaySound();
                    break;
            }
            // Stopping first keeps a jump from OnNextButtonClick from leaving two timers running,
            // which would advance the sequence twice.
            StopCoroutine("NextPlayWait");
            StartCoroutine("NextPlayWait");
        }
        else
        {
            _loopPlay = true;
            // When ID 1 itself has no row, playback stops here instead of recursing without end.
            if (_curID != 1)
            {
                _curID = 1;
                Play();
            }
        }


    }
    private void NextPlay()
    {
        _curID++;
        Play();
    }

    private IEnumerator NextPlayWait()
    {
        if (_curData != null)
        {
            // The wait time comes from the row that was current when the coroutine started.
            yield return new WaitForSeconds(_curData.NextPlayTime);
        }
        NextPlay();
    }

    private void TextClear()
    {
        for (int i = 0; i < _labels.Length; i++)
        {
            _labels[i].gameObject.SetActive(false);
        }
    }

    private void ScenePlay()
    {
        SceneOff();
        if (_curData != null)
        {
            for (int i = 0; i < _sceneList.Length; i++)
            {
                // The scene to show is the list entry whose GameObject name equals the row's Text.
                if (_sceneList[i].name.Equals(_curData.Text))
                {
                    _curPlayScene = _sceneList[i];
                    _curPlayScene.SetActive(true);
                }
            }
        }
    }

    private void SceneOff()
    {
        if (_curPlayScene != null)
        {
            _curPlayScene.SetActive(false);
        }
    }

    private void Text()
    {
        // A Position outside the label array is ignored. A valid one fades its label from 0.01 to
        // 1 over 0.5 s and hides it after DurationTime when that is positive.
        if (_curData != null && _curData.Position >= 0 && _curData.Position < _labels.Length)
        {
            _labels[_curData.Position].text = _curData.Text;
            _labels[_curData.Position].alpha = 0.01f;
            _labels[_curData.Position].gameObject.SetActive(true);
            var tstring = UITweener.Begin<TweenAlpha>(_labels[_curData.Position].gameObject, 0.5f);
            tstring.from = 0.01f;
            tstring.to = 1;
            if (_curData.DurationTime > 0)
            {
                StartCoroutine(HideText(_labels[_curData.Position].gameObject));
            }

        }
    }

    private void PlaySound()
    {
        if (_curData != null && SoundManager.Instance)
        {
            SoundManager.Instance.PlayMusic(_curData.Text);
        }
    }

    private IEnumerator HideText(GameObject obj)
    {
        // The coroutine runs up to its first yield as soon as it starts, so the duration is read
        // from the row that showed the text.
        if (_curData != null)
        {
            yield return new WaitForSeconds(_curData.DurationTime);
        }
        obj.SetActive(false);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ShowDownloadUI()
    {
        _downloadPanelObj.SetActive(true);
    }

    public void HideDownloadUI()
    {
        _downloadPanelObj.SetActive(false);
    }

    public GameObject _skipButton;
    public void ShowStartPanel()
    {
        // The first call shows the skip button and hides the download panel. Later calls do
        // nothing while the button is visible.
        if (!_skipButton.activeInHierarchy)
        {
            _skipButton.SetActive(true);
            _downloadPanelObj.SetActive(false);
        }
    }

    public void OnStartClick()
    {
        _loopPlay = true;
    }

    public void OnNextButtonClick()
    {

        if (_curData != null)
        {
            // From group 2 this jumps to the first row of group 3. If there is no group 3, it goes
            // back to group 1.
            int nextGroup = _curData.Group + 1;
            if (_groupStartID.ContainsKey(nextGroup))
            {
                _curID = _groupStartID[nextGroup];
                Play();
            }
            else
            {
                nextGroup = 1;
                if (_groupStartID.ContainsKey(nextGroup))
                {
                    _curID = _groupStartID[nextGroup];
                    Play();
                }
            }
        }
    }
}
