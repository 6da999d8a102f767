/*
 * Destroys its GameObject once a lifetime runs out. The lifetime is given in frames at 30 per
 * second and counted down in real time scaled by Time.timeScale, and the countdown holds while the
 * battle is paused.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Effect/DestroyTimer")]
public class DestroyTimer : MonoBehaviour
{
    /// <summary>
    /// LengthFrame 단위로 파티클이 파괴됨
    /// </summary>
	public float	LengthFrame ;
    /// <summary>
    /// Start overwrites any value set here before it runs, because it recomputes lifeTime from
    /// LengthFrame.
    /// </summary>
    public float _lifeTime { get { return lifeTime; } set { lifeTime = value; } }
    private float	lifeTime		= 0f;
    private float _lastUpdateTime = 0;
    private bool isStart = false;
    // Use this for initialization
    void Start()
    {
        _lastUpdateTime = Time.realtimeSinceStartup;
        // LengthFrame 45 gives 45 / 30 = 1.5 seconds.
        lifeTime = LengthFrame / 30.0f;
        isStart = true;
    }
	
    // Update is called once per frame
    void Update()
    {
        if (!isStart)
            return;
        if (BattleManager.Instance != null && BattleManager.Instance.IsPause())
        {
            // Moving the timestamp forward while paused keeps the paused span from being
            // subtracted once play resumes.
            _lastUpdateTime = Time.realtimeSinceStartup;
            return;
        }
		
        // At timeScale 0.5, one real second removes only 0.5 seconds of lifetime.
        lifeTime -= (Time.realtimeSinceStartup - _lastUpdateTime) * Time.timeScale;
		
        if(lifeTime <= 0 )
        {
            GameObject.Destroy(gameObject) ;
        }
        _lastUpdateTime = Time.realtimeSinceStartup;
    }
}
