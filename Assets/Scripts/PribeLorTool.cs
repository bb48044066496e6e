using UnityEngine;
/// <summary>
/// 变化器
/// </summary>
public class PribeLorTool : MonoBehaviour
{
	/// <summary>
	/// 变化器播放的方式
	/// </summary>
	enum State:byte{
		Once = 0,
		Loop = 1,
		PingPong = 2,
	}
	/// <summary>
	/// 变化过程播放的时间
	/// </summary>
	public float mPlayTime = 1;
	/// <summary>
	/// 变化值 的起始值
	/// </summary>
	public float mStartValue = 0;
	/// <summary>
	/// 变化值 的终点值
	/// </summary>
	public float mTargetValue = 1;
	/// <summary>
	/// 变化值 的变化曲线
	/// </summary>
	public AnimationCurve mCurve;
	/// <summary>
	/// 变化值 的方向
	/// </summary>
	public bool mDir = true;
	/// <summary>
	/// 是否变化 position.x
	/// </summary>
	public bool mMovePositionX = false;
	/// <summary>
	/// 是否变化 position.y
	/// </summary>
	public bool mMovePositionY = false;
	/// <summary>
	/// 是否变化 position.z
	/// </summary>
	public bool mMovePositionZ = false;
	/// <summary>
	/// 是否变化 rotation.x
	/// </summary>
	public bool mMoveRotationX = false;
	/// <summary>
	/// 是否变化 rotation.y
	/// </summary>
	public bool mMoveRotationY = false;
	/// <summary>
	/// 是否变化 rotation.z
	/// </summary>
	public bool mMoveRotationZ = false;
	/// <summary>
	/// 是否变化 scale.x
	/// </summary>
	public bool mMoveScaleX = false;
	/// <summary>
	/// 是否变化 scale.y
	/// </summary>
	public bool mMoveScaleY = false;	
	/// <summary>
	/// 是否变化 scale.z
	/// </summary>
	public bool mMoveScaleZ = false;
	/// <summary>
	/// 变化器播放的方式
	/// </summary>
	public WrapMode mWrapMode;
	/// <summary>
	/// 变化器是否自动运行
	/// </summary>
	public bool mAutoPlay = true;
	/// <summary>
	/// gameobject 每次运行的时间
	/// </summary>
	private float mRunTime = 0;
	/// <summary>
	/// 取得 AnimationCurve 组成关键帧的最后关键帧时间
	/// </summary>
	private float mLastTime;
	/// <summary>
	/// Animation Curve组成关键帧
	/// </summary>
	private Keyframe[] mKs;
	/// <summary>
	/// 变化器是否继续运行
	/// </summary>
	private byte mCanRun = 0;
	/// <summary>
	/// 变化器是否运行
	/// </summary>
	private bool mRun = false;
	/// <summary>
	/// 变化器每次变化后的值
	/// </summary>
	private float mChangeValue;
	/// <summary>
	/// 设置旋转值的transform变量
	/// </summary>
	private Quaternion mQua;
	/// <summary>
	/// 初始化
	/// </summary>
	void Start()
	{
		// Throws when the curve has no keys, since index length-1 is then -1; mCurve must be
		// assigned and hold at least one key.
		mLastTime = mCurve[mCurve.length-1].time;
		// The wrap mode makes Evaluate keep producing values once mRunTime/mPlayTime passes the
		// last key time, so Loop or PingPong keep animating.
		mCurve.postWrapMode = mWrapMode;
		mCurve.preWrapMode = mWrapMode;
		// The curve is evaluated in normalised time, so the component only animates when the
		// curve's last key time is at most 1; e.g. last key 1.5 leaves mCanRun at 0 and Update
		// does nothing.
		if(mLastTime <= 1)
		{
			mCanRun = 1;
		}else{
			mCanRun = 0;
		}
		mRun = mAutoPlay;
	}
	/// <summary>
	/// 每次画面更新
	/// </summary>
	void Update()
	{
		if(mCanRun == 0)
			return;
		// Normalised time; mPlayTime of zero gives infinity or NaN here. With mPlayTime 2 and
		// mRunTime 0.5 this is 0.25.
		float normalizedTime = mRunTime/mPlayTime;
		if(mDir)
		{
			mChangeValue = mCurve.Evaluate(normalizedTime);
		}else{
			mChangeValue = mCurve.Evaluate(1-normalizedTime);
		}		
		// A curve value of 0.5 with start 2 and target 6 gives 4.
		mChangeValue = mStartValue + mChangeValue * (mTargetValue-mStartValue);
		// Time stands still while stopped, so Play resumes where Stop left the curve.
		if(mRun)
		{
			mRunTime+= Time.deltaTime;
			UpdateTransform();
		}
	}
	/// <summary>
	/// 变化值设定给预定的Transform
	/// </summary>
	void UpdateTransform()
	{
		// Each enabled axis receives the same mChangeValue, replacing that axis outright rather
		// than offsetting from its starting value.
		if(mMovePositionX)
		{
			transform.localPosition = new Vector3(mChangeValue,transform.localPosition.y,transform.localPosition.z);
		}
		if(mMovePositionY)
		{
			transform.localPosition = new Vector3(transform.localPosition.x,mChangeValue,transform.localPosition.z);
		}
		if(mMovePositionZ)
		{
			transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y,mChangeValue);
		}

		if(mMoveScaleX)
		{
			transform.localScale = new Vector3(mChangeValue,transform.localScale.y,transform.localScale.z);
		}
		if(mMoveScaleY)
		{
			transform.localScale = new Vector3(transform.localScale.x,mChangeValue,transform.localScale.z);
		}
		if(mMoveScaleZ)
		{
			transform.localScale = new Vector3(transform.localScale.x,transform.localScale.y,mChangeValue);
		}		
		
		// Rebuilds the rotation from current Euler angles, so the untouched axes may come back as
		// equivalent but different angles.
		if(mMoveRotationX)
		{
			mQua = Quaternion.Euler(mChangeValue,transform.localEulerAngles.y,transform.localEulerAngles.z);
			transform.localRotation = mQua;
		}
		if(mMoveRotationY)
		{
			mQua = Quaternion.Euler(transform.localEulerAngles.x,mChangeValue,transform.localEulerAngles.z);
			transform.localRotation = mQua;
		}
		if(mMoveRotationZ)
		{
			mQua = Quaternion.Euler(transform.localEulerAngles.x,transform.localEulerAngles.y,mChangeValue);
			transform.localRotation = mQua;
		}
	}
	/// <summary>
	/// 公开接口 变化器播放
	/// </summary>
	public void Play()
	{
		mRun = true;
	}
	/// <summary>
	/// 公开接口 变化器停止
	/// </summary>
	public void Stop()
	{
		mRun = false;
	}
}
