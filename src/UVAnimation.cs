/*
 * Plays a sprite-sheet flipbook by moving the renderer material's mainTextureOffset. Size is one
 * cell in UV units, and frames advance at FramePerSec in FixedUpdate, either in order or at
 * random. Ready computes the interval and column count, and must run again after those fields
 * change.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Scripts/Effect/UVAnimation")]
public class UVAnimation : MonoBehaviour
{
    public Vector2      Size = new Vector2(1.0f, 1.0f);
    public int          FramePerSec = 10;
    public int          TotalFrame = 16;
    public bool         UseRandomFrame;

    Material            _material;
    int                 _horizBound;
    int                 _curFrame;
    float                   _frameInterval;
    float                   _frameIncreaser;

    public void Awake()
    {
        if( Application.isPlaying )
        {
            // In play mode this per-object material instance is changed; in edit mode the shared
            // material is changed instead.
            _material = renderer.material;
        }
        else
        {
            _material = renderer.sharedMaterial;
        }
    }
    void Start()
    {
        Ready();
    }
    public	void Ready()
    {
        _frameInterval = 1.0f / FramePerSec;
        // Even in sequential mode the animation starts at a random frame.
        _curFrame = Random.Range(0, TotalFrame);
        // Columns per row: Size.x 0.25 gives 4.
        _horizBound = Mathf.RoundToInt(1.0f / Size.x);
        SetFrame(_curFrame);
    }

    void FixedUpdate()
    {
        _frameIncreaser += Time.fixedDeltaTime;
        if (_frameIncreaser > _frameInterval)
        {
            // Subtracting the interval keeps the leftover time, but at most one frame advances per
            // fixed step.
            _frameIncreaser -= _frameInterval;

            if(UseRandomFrame)
            {
                _curFrame = Random.Range(0, TotalFrame);
            }
            else
            {
                // Sequential playback wraps from TotalFrame - 1 back to 0.
                _curFrame = (_curFrame + 1) % TotalFrame;
            }
            SetFrame(_curFrame);
        }
    }

    void SetFrame(int frame)
    {
        // Frame 6 with 4 columns and Size 0.25 gives offset (2 * 0.25, 1 * 0.25) = (0.5, 0.25),
        // because the division is integer.
        _material.mainTextureOffset = new Vector2(frame % _horizBound * Size.x, frame / _horizBound * Size.y);
    }
}
