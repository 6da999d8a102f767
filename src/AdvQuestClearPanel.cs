/*
 * A singleton overlay that plays its "appear" clip on Show and deactivates itself once the clip
 * stops, which Update checks every frame; Awake enables the UI root and starts the overlay hidden.
 */
using UnityEngine;

public class AdvQuestClearPanel : MonoBehaviour
{
    public static AdvQuestClearPanel Instance;
    public GameObject _uiObj;

    public Animation _ani;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            _uiObj.SetActive(true);
            gameObject.SetActive(false);
        }
    }

    void Start()
    {

    }

    void Update()
    {
        if (_ani != null)
        {
            if (_ani.IsPlaying("appear") == false)
                Hide();
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        _ani.Play("appear");
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
