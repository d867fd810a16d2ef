/*
 * Persistent singleton that assigns cameras to the UIManager's per-layer camera slots. Setting a
 * layer writes the slot's mask and ray depth and passes the camera to ReplaceCamera. Clearing a
 * layer writes an empty mask and infinite depth and puts the dummy camera in its place. Static
 * wrappers send every call through the first instance that woke.
 */
using UnityEngine;

public class GuiManager : MonoBehaviour
{
	[SerializeField] private UIManager uiManager;
	[SerializeField] private Camera dummyCamera;

	public enum GuiLayer
	{
		Layer0 = 0,
		Layer1 = 1,
		Layer2 = 2,
		Layer3 = 3,
		Layer4 = 4,
		Layer5 = 5,
		Layer6 = 6,
		Max = 7,
		None = -1,
		/// <summary>
		/// Aliases share a slot. For example, MessageBox and Guide both use Layer0, so setting one
		/// replaces the other's camera.
		/// </summary>
		MessageBox = Layer0,
		Guide = Layer0,
		MainMenu = Layer1,
		PauseMenu = Layer1,
		Option = Layer2,
		GameController = Layer3,
		CameraController = Layer4,
		CommonController = Layer5,
		Result = Layer6,
	}

	private static GuiManager instance = null;

	void Awake()
	{
        if (instance == null)
        {
            instance = this;

            // シーンを超えて、このゲームオブジェクトを保持する
            DontDestroyOnLoad(gameObject);
        }
        else
        {
			Debug.LogError(transform.name + " is Singleton");
        }

		if(uiManager == null)
		{
			Debug.LogError(transform.name + " : dose not attached UIManager");
		}

		// Every named layer needs a slot, so at least Max (7) cameras are expected.
		if (uiManager.uiCameras.Length < (int)GuiLayer.Max)
		{
			Debug.LogError(transform.name + " : UIManager.uiCameras is little");
		}
	}

	private bool isUIManager()
	{
		if (!instance.uiManager)
		{
			Debug.LogWarning(transform.name + " : UIManagerの存在を確認できません。");
			return false;
		}
		return true;
	}

	private void setCamera(Camera cam, LayerMask mask, float depth, GuiLayer layer)
	{
		if (!isUIManager())
		{
			return;
		}
		// Rejects None (-1) and any layer beyond the UIManager's number of slots.
		if (layer < 0 || instance.uiManager.uiCameras.Length <= (int)layer)
		{
			Debug.LogError(instance.transform.name + "指定レイヤーが範囲外");
			return;
		}

		instance.uiManager.uiCameras[(int)layer].mask = mask;
		instance.uiManager.uiCameras[(int)layer].rayDepth = depth;
		instance.uiManager.ReplaceCamera((int)layer, cam);
	}

	private void clearCamera(GuiLayer layer)
	{
		if (!isUIManager())
		{
			return;
		}
		if (layer < 0 || instance.uiManager.uiCameras.Length <= (int)layer)
		{
			Debug.LogError(instance.transform.name + "指定レイヤーが範囲外");
			return;
		}

		instance.uiManager.uiCameras[(int)layer].mask = 0;
		instance.uiManager.uiCameras[(int)layer].rayDepth = float.PositiveInfinity;
		instance.uiManager.ReplaceCamera((int)layer, dummyCamera);
	}

	private void clearCameraAll()
	{
		if (!isUIManager())
		{
			return;
		}
		for (int i = 0; i < instance.uiManager.uiCameras.Length; i++)
		{
			// Loops over every slot the UIManager has, which can be more than the named layers.
			instance.clearCamera((GuiLayer)(i));
		}
	}
	public static GuiManager GetInstance()
	{
		return instance;
	}

	public static UIManager GetUIManager()
	{
		return instance.uiManager;
	}

	public static void SetCamera(Camera cam, LayerMask mask, float depth, GuiLayer layer)
	{
		instance.setCamera(cam, mask, depth, layer);
	}

	public static void ClearCamera(GuiLayer layer)
	{
		instance.clearCamera(layer);
	}
	public static void ClearCameraAll()
	{
		instance.clearCameraAll();
	}

}
