/*
 * Blinks every renderer's _Color alpha on its children during the last StartTime seconds of a
 * LengthTime countdown, then destroys the object. Start gathers the materials that have _Color and
 * removes this component when there are none. The sign of _twinkleDelay marks the phase: positive
 * is shown time left and negative is hidden time left. Every frame the first material's color is
 * written to all the materials, even before blinking starts.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Effect/TwinkleAlphaTimer")]
public class TwinkleAlphaTimer : MonoBehaviour
{
    private List<Material> _materials;
    private Color _color;
    /// <summary>
    /// Starting at 0 sends the first blink step to the else branch, which hides the materials at
    /// once.
    /// </summary>
    private float _twinkleDelay = 0.0f;

    public float LengthTime = 10.0f;
    public float StartTime = 7.0f;
    public float Frequency = 20.0f;
    // Use this for initialization
    void Start ()
    {
        Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
        _materials = new List<Material>();
        for (int n = 0; n < renderers.Length; n++)
        {
            if (renderers[n].material.HasProperty("_Color"))
            {
                _materials.Add(renderers[n].material);
            }
        }

        if (_materials.Count == 0)
        {
            // Only this component is removed, so the object then has no countdown to destroy it.
            Destroy(this);
            return;
        }

        _color = _materials[0].GetColor("_Color");
    }
	
    // Update is called once per frame
    void Update ()
    {
        if ( LengthTime < StartTime )
        {
            if ( _twinkleDelay < 0.0f )
            {
                _twinkleDelay += Time.deltaTime;
                if ( _twinkleDelay >= 0.0f )
                {
                    // The shown phase shrinks with the time left: at 6 seconds with Frequency 20
                    // it lasts 6 / 20 = 0.3 seconds.
                    _twinkleDelay = LengthTime / Frequency;
                    _color.a = 1.0f;
                }
            }
            else
            {
                _twinkleDelay -= Time.deltaTime;
                if ( _twinkleDelay <= 0.0f )
                {
                    // The hidden phase is 30% of that, capped at 0.1 seconds: at 7 seconds, -0.105
                    // becomes -0.1.
                    _twinkleDelay = -LengthTime / Frequency * 0.3f;
                    if ( _twinkleDelay < -0.1f )
                    {
                        _twinkleDelay = -0.1f;
                    }
                    _color.a = 0.0f;
                }
            }
        }

        foreach ( Material material in _materials )
        {
            material.SetColor("_Color",_color);
        }

        LengthTime -= Time.deltaTime;
        if ( LengthTime <= 0.0f )
        {
            Destroy(gameObject);
        }
    }
}
