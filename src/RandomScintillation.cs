/*
 * Runs a packed sprite through a loop of random twinkles. Show starts a random delay. When the
 * delay passes, Update plays animation 1 with a random position near the start point, a random Z
 * rotation, scale and duration. When that animation ends, Update starts another delay. Hide sets
 * state Hide and sprite state 0, which Update ignores until Show is called again. Offsets are
 * always taken from the position stored in Start, so the sprite never drifts.
 */
using UnityEngine;

public class RandomScintillation : MonoBehaviour
{
	private PackedSprite sprite;
	
    // ランダム時間設定
    public float DelayMin = 1f;  // 最小ディレイ
    public float DelayMax = 3f;  // 最大ディレイ
    public float DurationMin = 0.5f;  // 最小持続時間
    public float DurationMax = 1.5f;  // 最大持続時間
	
    // ランダムスケール設定
    public float ScaleMin = 0.3f;  // 最小の大きさ
    public float ScaleMax = 1.3f;  // 最大の大きさ
    public float Offset = 3f;  // ランダムにずらせる範囲

    // キャッシュ
    private Transform thisTransform = null;
    private Vector3 startPos = Vector3.zero;
    private float startTime = 0;
    private float delay = 0;
    private float speed = 0;

	// 状態。
	private State state = State.Hide;
	private enum State
	{
		Hide,
		Delay,
		Move,
	}

	// 予めスプライトを取得しておく
    void Awake()
    {
		sprite = gameObject.GetComponent<PackedSprite>();
		state = State.Hide;
    }

    void Start()
    {
        thisTransform = transform;
        startPos = thisTransform.localPosition;
    }

    void Update()
    {// 時間が経過した？
        // Elapsed time is measured from the Time.time that setDelay stored.
        if (state == State.Delay && delay <= (Time.time - startTime))
        {
			setAnim();
        }

        if (state == State.Move && !sprite.IsAnimating())
        {
			setDelay();
        }
    }
	
	void setDelay()
	{
        // 現在の経過時間と最大ディレイを登録しておく
        startTime = Time.time;
        // Float Random.Range includes both ends, so by default the wait lasts 1 to 3 seconds.
        delay = Random.Range(DelayMin, DelayMax);

        // 状態遷移
		state = State.Delay;
	}
	
	void setAnim()
	{
        // ランダムにオフセットを求めて、現在位置にオフセット加算
        float x = Random.Range(startPos.x - Offset, startPos.x + Offset);
        float y = Random.Range(startPos.y - Offset, startPos.y + Offset);
        // Z is read from the current position rather than startPos.
        float z = thisTransform.localPosition.z;	// Zはこのままでいい
        thisTransform.localPosition = new Vector3(x, y, z);

        // Z軸をランダムに回転
        float angle = Random.Range(0f, 360f);
        thisTransform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
		
        // 大きさをランダムに
        float scale = Random.Range(ScaleMin, ScaleMax);
        // Only X and Y are scaled, both by the same factor.
        thisTransform.localScale = new Vector3(scale, scale, 1);
		
        // 持続時間をランダムに
        float duration = Random.Range(DurationMin, DurationMax);
        // The frame rate is set so the whole animation lasts the chosen duration: 12 frames over
        // 1.5 s give 8 frames per second.
        sprite.animations[1].framerate = (sprite.animations[1].GetFrameCount() / duration);
		
		sprite.SetState(1);
		sprite.PlayAnim(1);

        // 状態遷移
		state = State.Move;// 実際にランダムを表現している処理はここまで

	}

    /// <summary>
    /// オブジェクトを非表示にする
    /// </summary>
    public void Hide()
    {
		state = State.Hide;
		sprite.SetState(0);
    }

    /// <summary>
    /// オブジェクトを表示する
    /// </summary>
    public void Show()
    {
		// The Move state is replaced at once by setDelay, which sets Delay.
		state = State.Move;
		setDelay();
    }
}
