/*
 * Holds the player's option settings: sound, language, display, camera and cube-control values.
 * The constructor applies defaults through four grouped reset methods. The public setters log a
 * warning for out-of-range input and clamp it to the public Min/Max fields, while the default
 * methods and Read assign the fields directly without clamping. Write and Read handle the same
 * seventeen values in one fixed order after a leading int checksum. Read recomputes that checksum
 * from the values it has just loaded.
 */
using UnityEngine;
using System.IO;

public sealed class OptionContext : IMyIO
{
    private bool isBgm;			// BGM ON/OFF
    private float bgmVolumeScale;			// BGM音量
    /// <summary>
    /// Never given a value here, so it stays 0 unless a caller assigns it. The BgmVolumeScale
    /// setter clamps against it.
    /// </summary>
    public float BgmVolumeScaleMin;	// BGM音量の下限

    private bool isSe;					// SE ON/OFF
    private float seVolumeScale;			// SE音量
    /// <summary>
    /// Stays 0 unless assigned, and it is the lower clamp used by SeVolumeScale.
    /// </summary>
    public float SeVolumeScaleMin;	// SE音量の下限

    private int language;			// 言語

    private bool isGameGuide;			// ゲームガイド
    private bool isShowFps;				// fps表示
    private int effectLevel;    		// エフェクト表示量

    /// <summary>
    /// Stays 0 unless assigned, so by default CubeMoveDelay accepts values down to 0.
    /// </summary>
    public float CubeMoveDelayMin;	// キューブ移動開始までの時間 [s]
    private float cubeMoveDelay;
    private float cubeMoveTime;		// キューブ移動時間 [s]

    /// <summary>
    /// プレイヤー操作切り替え 　キューブ移動操作とカメラ操作が逆になる
    /// </summary>
    private bool isSwitchControl;

    /// <summary>
    /// カメラ操作向き反転
    /// true  カメラ回転方向に角度をプラスする。
    /// false カメラ回転方向に角度をマイナスする。
    /// </summary>
    private bool isReverseControl;	// カメラ操作向き反転

    /// <summary>
    /// カメラ Orthographic or Perspective
    /// true  Orthographic
    /// false Perspective
    /// </summary>
    private bool cameraOrthographic;

    private int cameraControllerNumber;	// カメラコントローラ種別
    private float rotationSpeed;		// カメラ回転の加速比率
    private float zoomSpeed;			// カメラズームの加速比率

    private int gameControllerNumber;	// ゲームパッドコントロール入力種別

    /// <summary>
    /// These bounds are public, so callers can change the ranges. Each setter reads the bound
    /// current at the time of the call, and values already stored are not clamped again.
    /// </summary>
    public float BgmVolumeScaleMax = 1.0f;
    public float SeVolumeScaleMax = 1.0f;
    public float CubeMoveDelayMax = 1.0f;
    public float CubeMoveTimeMin = 0.17f;
    public float CubeMoveTimeMax = 1.0f;
    public float RotationSpeedMin = 1.0f;
    public float RotationSpeedMax = 10.0f;
    public float ZoomSpeedMin = 1.0f;
    public float ZoomSpeedMax = 5.0f;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public OptionContext()
    {
        SetDefaultSettings();
    }

    /// <summary>
    /// BGM ON/OFF
    /// </summary>
    public bool IsBgm
    {
        get { return isBgm; }
        set { isBgm = value; }
    }
    /// <summary>
    /// BGM音量
    /// </summary>
    public float BgmVolumeScale
    {
        get { return bgmVolumeScale; }
        set
        {
            // The warning and the clamp are separate checks. A value of exactly Min or Max passes
            // without a warning, and the <= comparisons then store the bound itself. Example: 1.3
            // logs a warning and stores 1.0 with the default Max.
            if (value < BgmVolumeScaleMin || BgmVolumeScaleMax < value)
            {
                Debug.LogWarning("不正値 : BgmVolumeScale " + value);
            }
            if (value <= BgmVolumeScaleMin)
            {
                value = BgmVolumeScaleMin;
            }
            if (BgmVolumeScaleMax <= value)
            {
                value = BgmVolumeScaleMax;
            }

            bgmVolumeScale = value;
        }
    }
    /// <summary>
    /// SE ON/OFF
    /// </summary>
    public bool IsSe
    {
        get { return isSe; }
        set { isSe = value; }
    }
    /// <summary>
    /// SE音量
    /// </summary>
    public float SeVolumeScale
    {
        get { return seVolumeScale; }
        set
        {
            if (value < SeVolumeScaleMin || SeVolumeScaleMax < value)
            {
                Debug.LogWarning("不正値 : seVolumeScale " + value);
            }
            if (value <= SeVolumeScaleMin)
            {
                value = SeVolumeScaleMin;
            }
            if (SeVolumeScaleMax <= value)
            {
                value = SeVolumeScaleMax;
            }

            seVolumeScale = value;
        }
    }
    /// <summary>
    /// 言語
    /// </summary>
    public int Language
    {
        get { return language; }
        set { language = value; }
    }
    /// <summary>
    /// ガイド
    /// </summary>
    public bool IsGameGuide
    {
        get { return isGameGuide; }
        set { isGameGuide = value; }
    }
    /// <summary>
    /// fps表示
    /// </summary>
    public bool IsShowFps
    {
        get { return isShowFps; }
        set { isShowFps = value; }
    }
    /// <summary>
    /// エフェクトレベル
    /// </summary>
    public int EffectLevel
    {
        get { return effectLevel; }
        set
        {
            // The 0..3 range is written into the code, unlike the float settings, which use
            // fields. Example: 5 logs a warning and stores 3, and -1 stores 0.
            if (value < 0 || 3 < value )
            {
                Debug.LogWarning("不正値 : effectLevel " + value);
            }
            if (value < 0)
            {
                value = 0;
            }
            if (3 < value)
            {
                value = 3;
            }

            effectLevel = value;
        }
    }
    /// <summary>
    /// キューブ移動開始までの時間 [s]
    /// </summary>
    public float CubeMoveDelay
    {
        get { return cubeMoveDelay; }
        set
        {
            if (value < CubeMoveDelayMin || CubeMoveDelayMax < value)
            {
                Debug.LogWarning("不正値 : cubeMoveDelay " + value);
            }
            if (value <= CubeMoveDelayMin)
            {
                value = CubeMoveDelayMin;
            }
            if (CubeMoveDelayMax <= value)
            {
                value = CubeMoveDelayMax;
            }

            cubeMoveDelay = value;
        }
    }
    /// <summary>
    /// キューブ移動時間 [s]
    /// </summary>
    public float CubeMoveTime
    {
        get { return cubeMoveTime; }
        set
        {
            // With the defaults, 0.1 logs a warning and stores 0.17, and 2.0 stores 1.0.
            if (value < CubeMoveTimeMin || CubeMoveTimeMax < value)
            {
                Debug.LogWarning("不正値 : cubeMoveTime " + value);
            }
            if (value <= CubeMoveTimeMin)
            {
                value = CubeMoveTimeMin;
            }
            if (CubeMoveTimeMax <= value)
            {
                value = CubeMoveTimeMax;
            }

            cubeMoveTime = value;
        }
    }
    /// <summary>
    /// プレイヤー操作切り替え 　キューブ移動操作とカメラ操作が逆になる
    /// </summary>
    public bool IsSwitchControl
    {
        get { return isSwitchControl; }
        set { isSwitchControl = value; }
    }
    /// <summary>
    /// カメラ操作向き反転
    /// true  カメラ回転方向に角度をプラスする。
    /// false カメラ回転方向に角度をマイナスする。
    /// </summary>
    public bool IsReverseControl
    {
        get { return isReverseControl; }
        set { isReverseControl = value; }
    }
    /// <summary>
    /// カメラ Orthographic or Perspective
    /// true  Orthographic
    /// false Perspective
    /// </summary>
    public bool CameraOrthographic
    {
        get { return cameraOrthographic; }
        set { cameraOrthographic = value; }
    }
    /// <summary>
    /// カメラコントローラ種別
    /// </summary>
    public int CameraControllerNumber
    {
        get { return cameraControllerNumber; }
        set
        {
            // Accepts 0..2. Out-of-range input is warned about and clamped, so 4 becomes 2 and -3
            // becomes 0.
            if (value < 0 || 2 < value)
            {
                Debug.LogWarning("不正値 : cameraControllerNumber " + value);
            }
            if (value < 0)
            {
                value = 0;
            }
            if (2 < value)
            {
                value = 2;
            }

            cameraControllerNumber = value;
        }
    }
    /// <summary>
    /// カメラ回転の加速比率
    /// </summary>
    public float RotationSpeed
    {
        get { return rotationSpeed; }
        set
        {
            if (value < RotationSpeedMin || RotationSpeedMax < value)
            {
                Debug.LogWarning("不正値 : rotationSpeed " + value);
            }
            if (value <= RotationSpeedMin)
            {
                value = RotationSpeedMin;
            }
            if (RotationSpeedMax <= value)
            {
                value = RotationSpeedMax;
            }

            rotationSpeed = value;
        }
    }
    /// <summary>
    /// カメラズームの加速比率
    /// </summary>
    public float ZoomSpeed
    {
        get { return zoomSpeed; }
        set
        {
            if (value < ZoomSpeedMin || ZoomSpeedMax < value)
            {
                Debug.LogWarning("不正値 : zoomSpeed " + value);
            }
            if (value <= ZoomSpeedMin)
            {
                value = ZoomSpeedMin;
            }
            if (ZoomSpeedMax <= value)
            {
                value = ZoomSpeedMax;
            }

            zoomSpeed = value;
        }
    }
    /// <summary>
    /// ゲームパッドコントロール入力種別
    /// </summary>
    public int GameControllerNumber
    {
        get { return gameControllerNumber; }
        set
        {
            // Same 0..2 warning and clamp as CameraControllerNumber.
            if (value < 0 || 2 < value)
            {
                Debug.LogWarning("不正値 : gameControllerNumber " + value);
            }
            if (value < 0)
            {
                value = 0;
            }
            if (2 < value)
            {
                value = 2;
            }

            gameControllerNumber = value;
        }
    }

    /// <summary>
    /// Assigns the fields directly, not through the setters, so no warnings are logged. Language -1
    /// is stored as is, because the Language setter has no range check.
    /// </summary>
    public void SetDefaultSettingsForSystem()
    {
        effectLevel = 3;

        language = -1;
        isGameGuide = true;

        isShowFps = false;
    }
    public void SetDefaultSettingsForSounds()
    {
        isBgm = true;
        bgmVolumeScale = 0.5f;
        isSe = true;
        seVolumeScale = 0.7f;
    }
    public void SetDefaultSettingsForCameraController()
    {
        isReverseControl = true;
        cameraOrthographic = false;
        cameraControllerNumber = 0;		// スライド、ドラッグの両方を有効
        rotationSpeed = 4.0f;
        zoomSpeed = 2.0f;
    }
    public void SetDefaultSettingsForGameController()
    {
        gameControllerNumber = 0;		// スライド、ドラッグの両方を有効
        cubeMoveDelay = 0.0f;
        // 0.3 lies within the default CubeMoveTimeMin..Max range of 0.17..1.0, and 0.0 equals
        // CubeMoveDelayMin while that stays 0. So these defaults match what the setters would
        // accept.
        cubeMoveTime = 0.3f;
        isSwitchControl = false;
    }

    /// <summary>
    /// Called by the constructor. Callers can also use this method, or one of the four group
    /// methods, to restore all or part of the settings.
    /// </summary>
    public void SetDefaultSettings()
    {
        SetDefaultSettingsForSystem();
        SetDefaultSettingsForSounds();
        SetDefaultSettingsForCameraController();
        SetDefaultSettingsForGameController();
    }

    /// <summary>
    /// Reads in exactly the order Write writes. Adding or reordering a field on only one side
    /// shifts every later value. Values go straight into the fields, so out-of-range numbers from a
    /// file are not clamped. On a checksum mismatch the loaded values stay in place, and only the
    /// -1 return reports the problem.
    /// </summary>
    public int Read(BinaryReader reader)
    {
        // チェックサム読込み
        int checksum = reader.ReadInt32();

        isBgm = reader.ReadBoolean();
        bgmVolumeScale = reader.ReadSingle();
        isSe = reader.ReadBoolean();
        seVolumeScale = reader.ReadSingle();
        language = reader.ReadInt32();
        isGameGuide = reader.ReadBoolean();
        isShowFps = reader.ReadBoolean();
        effectLevel = reader.ReadInt32();
        cubeMoveDelay = reader.ReadSingle();
        cubeMoveTime = reader.ReadSingle();
        isSwitchControl = reader.ReadBoolean();
        isReverseControl = reader.ReadBoolean();
        cameraOrthographic = reader.ReadBoolean();
        cameraControllerNumber = reader.ReadInt32();
        rotationSpeed = reader.ReadSingle();
        zoomSpeed = reader.ReadSingle();
        gameControllerNumber = reader.ReadInt32();

        // チェックサム確認
        int checksum2 = UniqueNumber();
        Debug.Log("OptionContext Read() checksum : " + checksum + " =?= " + checksum2);
        if (checksum != checksum2)
        {
            string str = "オプションデータが破損しています。 "
                + (uint)checksum + " "
                + (uint)checksum2;
            Debug.LogError(str);
            return -1;
        }

        return 0;
    }

    public int Write(BinaryWriter writer)
    {
        // チェックサム作成
        int checksum = UniqueNumber();
        // The checksum is written first, so Read must consume it before any setting.
        writer.Write(checksum);
        writer.Write(isBgm);
        writer.Write(bgmVolumeScale);
        writer.Write(isSe);
        writer.Write(seVolumeScale);
        writer.Write(language);
        writer.Write(isGameGuide);
        writer.Write(isShowFps);
        writer.Write(effectLevel);
        writer.Write(cubeMoveDelay);
        writer.Write(cubeMoveTime);
        writer.Write(isSwitchControl);
        writer.Write(isReverseControl);
        writer.Write(cameraOrthographic);
        writer.Write(cameraControllerNumber);
        writer.Write(rotationSpeed);
        writer.Write(zoomSpeed);
        writer.Write(gameControllerNumber);

        return 0;
    }

    /// <summary>
    /// An additive sum, not a hash. A true boolean adds 1, an integer adds its value, and a float
    /// adds its value times 100 truncated toward zero. Example: a BGM volume of 0.5 adds 50 and a
    /// rotation speed of 4.0 adds 400. Floats that differ by less than 0.01 can therefore produce
    /// the same sum.
    /// </summary>
    public int UniqueNumber()
    {
        int checksum = 0;
        if (isBgm == true) { checksum += 1; }
        checksum += (int)(bgmVolumeScale * 100.0f);
        if (isSe == true) { checksum += 1; }
        checksum += (int)(seVolumeScale * 100.0f);
        checksum += language;
        if (isGameGuide == true) { checksum += 1; }
        if (isShowFps == true) { checksum += 1; }
        checksum += effectLevel;
        checksum += (int)(cubeMoveDelay * 100.0f);
        checksum += (int)(cubeMoveTime * 100.0f);
        if (isSwitchControl == true) { checksum += 1; }
        if (isReverseControl == true) { checksum += 1; }
        if (cameraOrthographic == true) { checksum += 1; }
        checksum += cameraControllerNumber;
        checksum += (int)(rotationSpeed * 100.0f);
        checksum += (int)(zoomSpeed * 100.0f);
        checksum += gameControllerNumber;
        return checksum;
    }
}
