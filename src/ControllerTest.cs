/*
 * Lets a tester pick a game controller, a camera controller and a handedness with on-screen
 * buttons, then saves the picks to UserData and instantiates the matching controller prefabs from
 * Resources. Awake finds the camera objects by tag and spawns the cube, and Start calls its
 * Opening. Each frame, Update asks the game controller for a direction and forwards any value
 * other than None to the cube's DoMove. The create button runs updateConfig before the setup
 * methods because each setup method reads its number back from UserData.Option() rather than from
 * the fields.
 */
using UnityEngine;

public class ControllerTest : MonoBehaviour {
	/// <summary>
	/// Filled by the setup methods; while a field is null, OnGUI shows the selection buttons for
	/// that controller.
	/// </summary>
	private GameControllerBase gameController;
	private CameraControllerBase cameraController;
	private CommonControllerBase commonController;

	[SerializeField]
	private int curtGameControllerNumber;

	[SerializeField]
	private int curtCameraControllerNumber;

	[SerializeField]
	private bool isSwitchControl;

	[SerializeField]
	private GameObject prefabCube;

	private Cube cube;

	/// <summary>
	/// Scratch strings rebuilt on every OnGUI pass; add is reused for all three labels.
	/// </summary>
	private string str;
	private string add;

	private Transform mainCameraTarget;
	private Transform mainCamera;

	/// <summary>
	/// Reset to None at the start of every Update, so a direction never carries over between
	/// frames.
	/// </summary>
	private Compass.WorldDirection actionDir;
	
	void Awake () {
		Debug.Log(transform.name + " : Start()");
		
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
		if (mainCamera == null) {
			Debug.LogError(transform.name + " : not found Tag MainCamara");
		}

		mainCameraTarget = GameObject.FindGameObjectWithTag("MainCameraTarget").transform;
		if (mainCameraTarget == null) {
			Debug.LogError(transform.name + " : not found Object Tag MainCamaraTarget");
		}
		
		// Spawned at the origin and then raised to y = 0.5.
		GameObject cubeObj = (GameObject)Instantiate(prefabCube, Vector3.zero, Quaternion.identity);
		cubeObj.transform.position = new Vector3(0.0f, 0.5f, 0.0f);
		cube = cubeObj.GetComponent< Cube >();
	}
	
	/// <summary>
	/// Runs after Awake, so cube is already assigned here.
	/// </summary>
	void Start() {
		cube.Opening();
	}
	
	void OnGUI() {
		// The number buttons are only drawn while no game controller is held, which locks the
		// choice once one exists.
		if (gameController == null) {
			if (GUI.Button(new Rect(0, 0, 32, 32), "0")) {
				curtGameControllerNumber = 0;
			}
			if (GUI.Button(new Rect(40, 0, 32, 32), "1")) {
				curtGameControllerNumber = 1;
			}
			if (GUI.Button(new Rect(80, 0, 32, 32), "2")) {
				curtGameControllerNumber = 2;
			}
		}
		if (curtGameControllerNumber == 0) {
			add = "\nスライドパッド";
		}
		else if (curtGameControllerNumber == 1) {
			add = "\nビジュアルパッド";
		}
		else if (curtGameControllerNumber == 2) {
			add = "\n加速センサー(Mobile Only)";
		}
		str = "["+curtGameControllerNumber+"]Game Controller"+add;
		GUI.Label(new Rect(0, 32, 256, 40), str);

		if (cameraController == null) {
			if (GUI.Button(new Rect(0, 72, 32, 32), "0")) {
				curtCameraControllerNumber = 0;
			}
			if (GUI.Button(new Rect(40, 72, 32, 32), "1")) {
				curtCameraControllerNumber = 1;
			}
		}
		if (curtCameraControllerNumber == 0) {
			add = "\nマルチタッチ(PCマウス中ボタン)";
		}
		else if (curtCameraControllerNumber == 1) {
			add = "\nビジュアルパッド";
		}
		str = "["+curtCameraControllerNumber+"]Camera Controller"+add;
		GUI.Label(new Rect(0, 104, 256, 40), str);

		// Handedness can only be changed while neither controller exists.
		if (cameraController == null && gameController == null) {
			if (GUI.Button(new Rect(0, 144, 48, 32), "左利")) {
				isSwitchControl = true;
			}
			if (GUI.Button(new Rect(56, 144, 48, 32), "右利")) {
				isSwitchControl = false;
			}
		}
		if (!isSwitchControl) {
			add = "] 右利き用　配置";
		}
		else if (isSwitchControl) {
			add = "] 左利き用　配置";
		}
		str = "Switch["+isSwitchControl+add;
		GUI.Label(new Rect(0, 176, 256, 40), str);

		// updateConfig saves the picks first, and each setup method then loads them back from the
		// saved options.
		if (GUI.Button(new Rect(Screen.width-128-80, 0, 128, 32), "コントローラー作成")) {
			updateConfig();
			setupCameraController();
			setupGameController();
			setupCommonController();
		}
		if (GUI.Button(new Rect(Screen.width-128-80, 32, 128, 32), "コントローラー削除")) {
			// The implicit bool test on a Unity object is false for null or destroyed objects, so
			// only existing controllers are killed.
			if (cameraController) {
				cameraController.Kill();
			}
			if (gameController) {
				gameController.Kill();
			}
			if (commonController) {
				commonController.Kill();
			}
		}
		if (GUI.Button(new Rect(Screen.width-80, 0, 80, 32), "Show")) {
			if (cameraController) {
				cameraController.Show();
			}
			if (gameController) {
				gameController.Show();
			}
			if (commonController) {
				commonController.Show();
			}
		}
		if (GUI.Button(new Rect(Screen.width-80, 32, 80, 32), "Hide")) {
			if (cameraController) {
				cameraController.Hide();
			}
			if (gameController) {
				gameController.Hide();
			}
			if (commonController) {
				commonController.Hide();
			}
		}
	}

	void Update() {
		actionDir = Compass.WorldDirection.None;
		if (gameController) {
			actionDir = gameController.DownDirection();

			if (actionDir != Compass.WorldDirection.None) {
				cube.DoMove(actionDir);
			}
		}
	}

	/// <summary>
	/// Copies all three selections into the options and writes them out with one Save call.
	/// </summary>
	private void updateConfig() {
		UserData.Option().GameControllerNumber = curtGameControllerNumber;
		UserData.Option().CameraControllerNumber = curtCameraControllerNumber;
		UserData.Option().IsSwitchControl = isSwitchControl;
		UserData.Save();
	}

	private void setupCameraController() {
		// An existing camera controller has its camera reset before it is killed and replaced.
		if (cameraController) {
			cameraController.ResetCamera();
			cameraController.Kill();
		}
		
		curtCameraControllerNumber = UserData.Option().CameraControllerNumber;
		string path = string.Empty;
		switch (curtCameraControllerNumber) {
		// default falls through to case 0, so an unknown number such as 5 loads the slide camera
		// prefab.
		default:
		case 0:
			path = "Controllers/CameraControllerSlide";
			break;
		case 1:
			path = "Controllers/CameraControllerVisual";
			break;
		}
		
		// Control - Camera
		cameraController = ((GameObject)Instantiate(Resources.Load(path))).GetComponent< CameraControllerBase >();
		if (cameraController == null) {
			Debug.LogError("not found CameraController : "+curtCameraControllerNumber);
		}
	}

	private void setupGameController() {
		if (gameController) {
			gameController.Kill();
		}

		curtGameControllerNumber = UserData.Option().GameControllerNumber;
		string path = string.Empty;
		switch (curtGameControllerNumber) {
		default:
		case 0:
			path = "Controllers/GameControllerSlide";
			break;
		case 1:
			path = "Controllers/GameControllerVisual";
			break;
		case 2:
			path = "Controllers/GameControllerAccelerator";
			break;
		}
		// Instantiates whichever of the three prefabs was chosen and keeps its GameControllerBase.
		gameController = ((GameObject)Instantiate(Resources.Load(path))).GetComponent< GameControllerBase >();
		if (gameController == null) {
			Debug.LogError("not found GameController : "+curtGameControllerNumber);
		}
	}

	private void setupCommonController() {
		if (commonController) {
			commonController.Kill();
		}

		string path = string.Empty;
		// There is one common prefab whatever is selected. The error log reports the game
		// controller number.
		path = "Controllers/CommonController";
		commonController = ((GameObject)Instantiate(Resources.Load(path))).GetComponent< CommonControllerBase >();
		if (commonController == null) {
			Debug.LogError("not found CommonController : "+curtGameControllerNumber);
		}
	}
}
