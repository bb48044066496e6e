/*
 * Keeps one persistent object that watches the two controller devices and shows a
 * device-connection screen until the devices the game mode needs are connected. Init creates it
 * from a prefab if none exists, and Awake sends the first queries. Update polls once per real
 * second, plays a sound when an awaited device connects, shows the right QR code and moves
 * ProcessType between None, Single and Double. SetProcessType makes the shared state changes:
 * Single or Double shows the screen, saves the time scale and sets it to 1, while None restores it
 * and hands both devices back to play.
 */
using UnityEngine;
using System;
using System.Collections;

public class DeviceProcess : MonoBehaviour
{
	public static bool IsCheckDevice = true;
	public static bool IsEnabled;
	public static EnumDeviceProcessType ProcessType;
	private static float CheckTime;
	private static float OldTimeScale;
	private static bool IsCheckDeviceConnect1;
	private static bool IsCheckDeviceConnect2;
	private static bool IsWaitSetProcessType;

	public static void Init ()
	{
		var obj = GameObject.Find ("DeviceProcess");
		if (!obj) {
			obj = (GameObject)Instantiate (Resources.Load ("PrefabScene/DeviceProcess"));
			obj.name = "DeviceProcess";
		}
	}

	void Awake ()
	{
		IsCheckDevice = GameFifo.IsCheckDevice;
		DontDestroyOnLoad (gameObject);
		GlobalSetting.Init ();
		ProcessType = EnumDeviceProcessType.None;
		IsEnabled = ProcessType != EnumDeviceProcessType.None;
		GameFifo.SendMsg ("UserInfo2");
		GameFifo.SendMsg ("GetDevList");
		// Real time is used here and in Update, so polling keeps its one-second pace whatever
		// Time.timeScale is.
		CheckTime = Time.realtimeSinceStartup + 1f;
	}

	void Update ()
	{
		if (!IsCheckDevice) {
			return;
		}
		if (Time.realtimeSinceStartup > CheckTime) {
			CheckTime = Time.realtimeSinceStartup + 1f;
			GameFifo.GetQRString (1);
			GameFifo.GetQRString (2);
			if (!GameFifo.UserInfo.IsRead) {
				GameFifo.SendMsg ("UserInfo2");
			}
			// The device list is requested again only while device 1 is unconnected and the mode
			// is not Double.
			if (ProcessType != EnumDeviceProcessType.Double) {
				if (GameFifo.Devices [1].Status != enumDeviceStatus.Connect) {
					GameFifo.SendMsg ("GetDevList");
				}
			}
		}
		// Nothing below runs until the UI has finished loading, so no screen switch or connect
		// sound happens before then.
		if (UIProcess.IsLoadFinish == false) {
			return;
		}
		// Each flag is set in SetProcessType for a device that was not connected, and cleared here
		// once it connects, so the sound plays once per wait.
		if (IsCheckDeviceConnect1) {
			if (GameFifo.Devices [1].Status == enumDeviceStatus.Connect) {
				IsCheckDeviceConnect1 = false;
				SoundProcess.SoundPlay (SoundType.Sound1, "DeviceConnect");
			}
		}
		if (IsCheckDeviceConnect2) {
			if (GameFifo.Devices [2].Status == enumDeviceStatus.Connect) {
				IsCheckDeviceConnect2 = false;
				SoundProcess.SoundPlay (SoundType.Sound1, "DeviceConnect");
			}
		}
		if (ProcessType == EnumDeviceProcessType.Single) {
			UIProcess_Device.SetQRCode (1, GameFifo.Devices [1].QREncodeTexture);
		} else if (ProcessType == EnumDeviceProcessType.Double) {
			// In Double mode, device 1's QR code is shown until it connects, then device 2's.
			if (GameFifo.Devices [1].Status != enumDeviceStatus.Connect) {
				UIProcess_Device.SetQRCode (1, GameFifo.Devices [1].QREncodeTexture);
			} else {
				UIProcess_Device.SetQRCode (2, GameFifo.Devices [2].QREncodeTexture);
			}
		}

		if (ProcessType == EnumDeviceProcessType.None) {
			// Modes 2 and 4 need both devices and switch to Double at once. Other modes need only
			// device 1 and switch to Single after a one-second wait.
			if (MainProcess.GameMode == 2 || MainProcess.GameMode == 4) {
				if (GameFifo.Devices [1].Status != enumDeviceStatus.Connect ||
					GameFifo.Devices [2].Status != enumDeviceStatus.Connect) {
					SetProcessType (EnumDeviceProcessType.Double);
				}
			}  else {
				// One wait at a time, so the time scale saved on entry is the one from before the screen.
				if (GameFifo.Devices [1].Status != enumDeviceStatus.Connect && !IsWaitSetProcessType) {
					IsWaitSetProcessType = true;
					StartCoroutine (WaitSetProcessType (EnumDeviceProcessType.Single));
				}
			}
		} else if (ProcessType == EnumDeviceProcessType.Single) {
			if (GameFifo.Devices [1].Status == enumDeviceStatus.Connect) {
				SetProcessType (EnumDeviceProcessType.None);
			}
		} else if (ProcessType == EnumDeviceProcessType.Double) {
			if (GameFifo.Devices [1].Status == enumDeviceStatus.Connect &&
				GameFifo.Devices [2].Status == enumDeviceStatus.Connect) {
				SetProcessType (EnumDeviceProcessType.None);
			}
		}
	}
	
	public static IEnumerator WaitSetProcessType (EnumDeviceProcessType iType)
	{
		yield return new WaitForSeconds (1.0f);
		IsWaitSetProcessType = false;
		// The flag is cleared before the switch, so a later disconnect can start a new wait.
		SetProcessType (iType);
	}

	public static void SetProcessType (EnumDeviceProcessType type)
	{
		Debug.Log (" SetProcessType=" + type);
		ProcessType = type;
		IsEnabled = ProcessType != EnumDeviceProcessType.None;
		if (ProcessType == EnumDeviceProcessType.None) {
			UIProcess.ClearFifoCmd ();
			UIProcess_Device.SetVisabled (false);
			// Restores the scale saved when Single or Double was last set, undoing the forced 1.
			Time.timeScale = OldTimeScale;
			GameFifo.SendDevMsg (1, "SetAsPlayDev");
			GameFifo.SendDevMsg (2, "SetAsPlayDev");
			GameFifo.SetFifoScene (1, GameFifo.Devices [1].FifoNowScene);
			GameFifo.SetFifoScene (2, GameFifo.Devices [2].FifoNowScene);
			MainProcess.Players [1].SetHandControl ();
			MainProcess.Players [2].SetHandControl ();
			// Show runs only while mInMain is false, and setting it to true keeps later returns to
			// None from calling it again.
			if (DYMsgManager.mInMain == false) {
				DYMsgManager.Show ();
				DYMsgManager.mInMain = true;
			}
		} else {
			UIProcess_Device.SetVisabled (true);
			OldTimeScale = Time.timeScale;
			Time.timeScale = 1;
			if (ProcessType == EnumDeviceProcessType.Single) {
				if (GameFifo.Devices [1].Status != enumDeviceStatus.Connect) {
					IsCheckDeviceConnect1 = true;
				}
			} else if (ProcessType == EnumDeviceProcessType.Double) {
				if (GameFifo.Devices [1].Status != enumDeviceStatus.Connect) {
					IsCheckDeviceConnect1 = true;
				}
				if (GameFifo.Devices [2].Status != enumDeviceStatus.Connect) {
					IsCheckDeviceConnect2 = true;
				}
			}
		}
	}

}
