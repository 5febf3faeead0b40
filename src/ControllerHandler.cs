using UnityEngine;
using InControl;

public class ControllerHandler : MonoBehaviour
{
#region constants
    private static string KEYBOARD_UP_KEY = "Up";
    private static string KEYBOARD_DOWN_KEY = "Down";
    private static string KEYBOARD_LEFT_KEY = "Left";
    private static string KEYBOARD_RIGHT_KEY = "Right";
    private static string KEYBOARD_ZOOM_OUT_KEY = "ZoomOut";
    private static string KEYBOARD_ZOOM_IN_KEY = "ZoomIn";
    private static string KEYBOARD_INTERACT_KEY = "Interact";
    private static string KEYBOARD_FASTFORWARD_KEY = "FastForward";
    private static string KEYBOARD_PAUSE_KEY = "Pause";
    private static float virtualButtonTimelimit = 0.23f;
    //used for the osx 360 controller
    private static float MAC_360_TRIGGER_ERROR = 0.4285715f;
#endregion constants

    private Vector3 movement = Vector3.zero;

    public float movementAccelerationSpeed = 10;
    public float movementRotationSpeed = 2*Mathf.PI*10;

    public Vector3 Movement
    {
        get { return movement; }
    }

    private static KeyCode interact1Button;
	private static KeyCode interact2Button;
	private static KeyCode backButton1;
	private static KeyCode backButton2;
    private static KeyCode fastForwardButton1;
    private static KeyCode fastForwardButton2;
	private static KeyCode pauseButton;
	private static string moveAxisHorizontal;
	private static string moveAxisVertical;
	private static string lookAxisHorizontal;
	private static string lookAxisVertical;
    private static string leftTriggerAxis;
    private static string rightTriggerAxis;
	private static bool isMobile;
    private static bool osxRightTriggerInitialized = false;
    private static bool osxLeftTriggerInitialized = false;

    private static ControlType controlMode = ControlType.Touch;

    private float joyHorizontal = 0;
    private float joyVertical = 0;
    private float rightJoyHorizontal = 0;
    private float rightJoyVertical = 0;
    private static bool interact = false;
    private static bool pause = false;
    private static bool back = false;


    private static string keyboardUp;
    private static string keyboardDown;
    private static string keyboardLeft;
    private static string keyboardRight;
    private static string keyboardZoomOut;
    private static string keyboardZoomIn;
    private static string keyboardInteract;
    private static string keyboardFastforward;
    private static string keyboardPause;

	private static bool useMobileMoga = false;
    private Moga_ControllerManager mogaManager;

    public GameObject virtualJoystickPrefab;
    private GameObject virtualJoystickObject;
    private UMJDemo_Joystick virtualJoystick;
    public static bool useVirtualJoystick = false;
    private static bool internalJoystickEnabled = false;
    private static Touch currentVirtualButtonTouch; 
    private static float virtualButtonStartTime;

    private TimeManager.State previousTimeManagerState;

    public static bool AnyKey()
    {
		return Moga_Input.anyKey;
	}

	public static float GetRightTriggerAxis()
	{
        if (Input.GetKey(keyboardZoomIn))
        {
            return 0.5f;
        }

		if (useMobileMoga) {
			return Moga_Input.GetAxis (rightTriggerAxis);
		}

        if(inputDevice.Meta.StartsWith("XBox 360 Controller on Mac") && !osxRightTriggerInitialized)
        {
            if (!AlmostEquals((float)inputDevice.RightTrigger, MAC_360_TRIGGER_ERROR, 0.0000001f))
            {
                osxRightTriggerInitialized = true;
            }
            else
            {
                return 0;
            }
        }

        return inputDevice.RightTrigger;
	}

	public static float GetLeftTriggerAxis()
	{
        if (Input.GetKey(keyboardZoomOut))
        {
            return 0.5f;
        }

		if (useMobileMoga) {
			return Moga_Input.GetAxis (leftTriggerAxis);
		}

        if(inputDevice.Meta.StartsWith("XBox 360 Controller on Mac") && !osxLeftTriggerInitialized)
        {
            if (!AlmostEquals((float)inputDevice.LeftTrigger, MAC_360_TRIGGER_ERROR, 0.0000001f))
            {
                osxLeftTriggerInitialized = true;
            }
            else
            {
                return 0;
            }
        }

		return inputDevice.LeftTrigger;
	}
    
    void OnLevelWasLoaded(int level)
    {
        osxLeftTriggerInitialized = false;
        osxRightTriggerInitialized = false;
        if(SceneManager.Instance.CurrentLevel != null)
        {
            ToggleVirtualJoystick(useVirtualJoystick);
        }
        else
        {
            ToggleVirtualJoystick(false);
        }
    }

    void OnApplicationFocus(bool focusStatus)
    {
        osxLeftTriggerInitialized = false;
        osxRightTriggerInitialized = false;
    }

    void CheckMacTriggerError()
    {
        if(AlmostEquals((float)inputDevice.LeftTrigger, MAC_360_TRIGGER_ERROR, 0.0000001f) && AlmostEquals((float)inputDevice.RightTrigger, MAC_360_TRIGGER_ERROR, 0.0000001f))
        {
            osxLeftTriggerInitialized = false;
            osxRightTriggerInitialized = false;
        }
    }

    private static bool AlmostEquals(float v1, float v2, float precision)
    {
        if(v1 == v2)
        {
            return true;
        }
        if (v1 > (v2 - precision) && v1 < (v2 + precision))
        {
            return true;
        }
        return false;
    }

    public static bool GetInteract()
    {
        return interact;
        
    }

    public static bool GetFastForward()
    {
        if(Input.GetKey(keyboardFastforward))
        {
            return true;
        }

		if (useMobileMoga) 
		{
			return (Moga_Input.GetKey(fastForwardButton1) || Moga_Input.GetKey(fastForwardButton2));
		}

        return inputDevice.RightBumper || inputDevice.Action4;
    }

    public static bool GetPause()
    {
		return pause;
    }

    public static bool GetBack()
    {
		return back;
    }

    public static bool GetControllerEnabled()
    {
        if(internalJoystickEnabled)
        {
            return true;
        }

        return (controlMode == ControlType.Controller || controlMode == ControlType.Keyboard);
    }

    public float JoyHorizontal
    {
        get { return joyHorizontal; }
    }

    public float JoyVertical
    {
        get { return joyVertical; }
    }

    public float RightJoyHorizontal
    {
        get { return rightJoyHorizontal; }
    }

    public float RightJoyVertical
    {
        get { return rightJoyVertical; }
    }

    public bool ControllerEnabled
    {
        get {
            if (internalJoystickEnabled)
            {
                return true;
            }
            
            return (controlMode == ControlType.Controller || controlMode == ControlType.Keyboard);
        }
    }

    public bool Interact
    {
        get { return interact; }
    }

    public bool Pause
    {
        get { return pause; }
    }

    public bool Back
    {
        get { return back; }
    }


    public enum ControlType
    {
        Touch,
        Mouse,
        Controller,
        Keyboard
    }

    public ControlType ControlMode
    {
        get { return controlMode; }
    }
    private static ControllerHandler instance;

    public static ControllerHandler Instance
    {
        get
        {
            EnsureExistence();
            return instance;
        }
    }

    public static void EnsureExistence()
    {
        if (instance != null)
        {
            return;
        }
        var newInstance = GameObject.FindObjectOfType<ControllerHandler>();
        if (newInstance == null)
        {
            // Create a game object with the new instance
            var gameObject = new GameObject("InControl", typeof(ControllerHandler));
			gameObject.AddComponent<InControlManager>();

            newInstance = gameObject.GetComponent<ControllerHandler>();
        }

        instance = newInstance;
        newInstance.Initialize();
    }

    void Initialize() {
        DontDestroyOnLoad(this);
    }
    #region unity callbacks

    private static InputDevice inputDevice;

    void Start()
    {
        inputDevice = InputManager.ActiveDevice;
        movement = Vector3.zero;
        BindKeys();

		GameObject managerObject = GameObject.Find ("MogaControllerManager");
		if (managerObject != null) {
			mogaManager = managerObject.GetComponent<Moga_ControllerManager> ();
			if (mogaManager != null) {
				useMobileMoga = isMobile ? mogaManager.isControllerConnected () : false;
			}
		}

        if(virtualJoystickPrefab == null)
        {
            internalJoystickEnabled = false;
        }
        else
        {
            virtualJoystickObject = Instantiate(virtualJoystickPrefab) as GameObject;
            DontDestroyOnLoad(virtualJoystickObject);
            virtualJoystick = virtualJoystickObject.GetComponentInChildren<UMJDemo_Joystick>();
        }

        if (Moga_Input.multiTouchEnabled)
        {
            controlMode = ControlType.Touch;
        }
        else
        {
            controlMode = ControlType.Mouse;
        }
    }

    void Update()
    {
		//mobile moga initialization delay
		if (isMobile && !useMobileMoga && mogaManager != null) {
			useMobileMoga = isMobile ? mogaManager.isControllerConnected () : false;
		}

        if(isMobile)
        {
            CheckMenuPause();
        }

        UpdateJoystick();
        CheckMacTriggerError();
        UpdateMovement();
    }

    private void UpdateMovement()
    {
        Vector3 dir = Vector3.ClampMagnitude(new Vector3(JoyVertical, 0, JoyHorizontal), 1);

        movement = Vector3.RotateTowards(
            movement,
            dir,
            movementRotationSpeed * Time.deltaTime,
            movementAccelerationSpeed * Time.deltaTime);
    }

    private void CheckMenuPause()
    {
        if (SceneManager.Instance.CurrentLevel == null)
        {
            return;
        }

        if(previousTimeManagerState == TimeManager.State.Unpaused && TimeManager.CurrentState == TimeManager.State.Paused)
        {
            ToggleVirtualJoystick(false);
        }
        else if (previousTimeManagerState == TimeManager.State.Paused && TimeManager.CurrentState == TimeManager.State.Unpaused)
        {
            ToggleVirtualJoystick(useVirtualJoystick);
            PersistenceManager.Configuration.SetBool(InitializeGame.VIRTUAL_CONTROLLER_KEY, useVirtualJoystick);
            PersistenceManager.Configuration.Save();
        }

        previousTimeManagerState = TimeManager.CurrentState;
    }

    public void ToggleVirtualJoystick(bool turnOn)
    {
        if (virtualJoystickObject != null)
        {
            virtualJoystickObject.SetActive(turnOn);
        }
        internalJoystickEnabled = turnOn;
    }

    public bool MovedLeftStick()
    {
        if(internalJoystickEnabled || isMobile)
        {
            return Mathf.Abs(joyHorizontal) > 0.1f || Mathf.Abs(joyVertical) > 0.1f;
        }
        else
        {
            return Mathf.Abs(joyHorizontal) > 0.3f || Mathf.Abs(joyVertical) > 0.3f;
        }
        
    }
	#endregion unity callbacks

    //ASSUMES ONLY CALLED ONCE PER UPDATE
    private void UpdateJoystick()
    {
        inputDevice = InputManager.ActiveDevice;

        //virtual joystick
        if (internalJoystickEnabled)
        {
            joyHorizontal = -virtualJoystick.JSK_DirectionNormalized.x * (1 - Mathf.Pow((1 - virtualJoystick.JSK_TouchForce/ 100), 2));
            joyVertical = virtualJoystick.JSK_DirectionNormalized.y * (1 - Mathf.Pow((1 - virtualJoystick.JSK_TouchForce/ 100), 2));

            //very inefficient
            interact = false;
            foreach (Touch touch in Moga_Input.touches)
            {
                if (touch.position.x > (Screen.width / 2))
                {
                    //start of virtual joystick button
                    if(touch.position.y < Screen.height - (Screen.height / 4) && touch.phase == TouchPhase.Began)
                    {
                        currentVirtualButtonTouch = touch;
                        virtualButtonStartTime = Time.time;
                        break;
                    }
                }

                if (currentVirtualButtonTouch.fingerId == touch.fingerId)
                {
                    //end of virtual joystick button
                    if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
                    {
                        if(Time.time - virtualButtonStartTime < virtualButtonTimelimit)
                        {
                            interact = true;
                        }
                    }
                }
            }

			pause = Moga_Input.GetKeyDown(pauseButton);
			back = Moga_Input.GetKeyDown(backButton1) || Moga_Input.GetKeyDown(backButton2) || Moga_Input.GetKeyDown(KeyCode.Escape);
           
        }
        
        //controller
		if (!internalJoystickEnabled || internalJoystickEnabled && !virtualJoystick.TouchDown && !interact) {
			if (useMobileMoga) {
				joyHorizontal = -Moga_Input.GetAxis (moveAxisHorizontal);
				joyVertical = -Moga_Input.GetAxis (moveAxisVertical);
				rightJoyHorizontal = -Moga_Input.GetAxis (lookAxisHorizontal);
				rightJoyVertical = -Moga_Input.GetAxis (lookAxisVertical);
				interact = Moga_Input.GetKeyDown (interact1Button) || Moga_Input.GetKeyDown (interact2Button);
				pause = Moga_Input.GetKeyDown (pauseButton);
				back = Moga_Input.GetKeyDown (backButton1) || Moga_Input.GetKeyDown (backButton2) || Moga_Input.GetKeyDown (KeyCode.Escape);
			} else {
					joyHorizontal = -inputDevice.Direction.X;
					joyVertical = inputDevice.Direction.Y;
					rightJoyHorizontal = -inputDevice.RightStickX;
					rightJoyVertical = -inputDevice.RightStickY;
					interact = inputDevice.Action1.WasPressed || inputDevice.Action3.WasPressed || Moga_Input.GetMouseButtonDown(1);
					pause = inputDevice.MenuWasPressed;
					back = inputDevice.Action2.WasPressed;
			}
		}
        
        //keyboard
        bool isKeyboardInput = CheckKeys();

        if (MovedLeftStick() || interact)
		{
			controlMode = ControlType.Controller;
		}
		
		if (isKeyboardInput)
		{
			controlMode = ControlType.Keyboard;
		}

		if (Moga_Input.GetMouseButton(0) || Moga_Input.GetMouseButton(1) || Moga_Input.GetAxis("Mouse ScrollWheel") != 0)
		{
			controlMode = ControlType.Mouse;
		}

		if(Moga_Input.touchCount > 0)
		{
			controlMode = ControlType.Touch;
		}
    }

    private bool CheckKeys()
    {
        bool isKeyboardInput = false;
        float horAxis = 0;
        float vertAxis = 0;
        if (Input.GetKey(keyboardLeft) || Input.GetKey(KeyCode.LeftArrow))
        {
            if(!Input.GetKey(keyboardRight) && !Input.GetKey(KeyCode.RightArrow))
            {
                horAxis = 1;
            }
        }
        else if(Input.GetKey(keyboardRight) || Input.GetKey(KeyCode.RightArrow))
        {
            horAxis = -1;
        }

        if (Input.GetKey(keyboardUp) || Input.GetKey(KeyCode.UpArrow))  
        {
            if(!Input.GetKey(keyboardDown) && !Input.GetKey(KeyCode.DownArrow))
            {
                vertAxis = 1;
            }
        }
        else if(Input.GetKey(keyboardDown) || Input.GetKey(KeyCode.DownArrow))
        {
            vertAxis = -1;
        }
        if(horAxis != 0)
        {
            joyHorizontal = horAxis;
            isKeyboardInput = true;
        }
        if(vertAxis != 0)
        {
            joyVertical = vertAxis;
            isKeyboardInput = true;
        }

        if (!isMobile && (Input.GetKeyDown(keyboardInteract) || Moga_Input.GetKeyDown(KeyCode.Return)))
        {
            interact = true;
            isKeyboardInput = true;
        }

        if (Input.GetKeyDown(keyboardPause))
        {
            pause = true;
            isKeyboardInput = true;
        }

        return isKeyboardInput;
    }

    private void BindKeys()
    {
        #if (UNITY_ANDROID || UNITY_IPHONE) && !UNITY_EDITOR
        isMobile = true;
        #endif
        interact1Button = KeyCode.Joystick1Button14;
        interact2Button = KeyCode.Joystick1Button15;
        backButton1 = KeyCode.Joystick1Button13;
        backButton2 = KeyCode.Joystick1Button13;
        pauseButton = KeyCode.Joystick1Button0;
        fastForwardButton1 = KeyCode.Joystick1Button12;
        fastForwardButton2 = KeyCode.Joystick1Button9;
        moveAxisHorizontal = "Horizontal";
        moveAxisVertical = "Vertical";
        lookAxisHorizontal = "LookHorizontal";
        lookAxisVertical = "LookVertical";
        leftTriggerAxis = "L2";
        rightTriggerAxis = "R2";

		Moga_Input.RegisterMogaController ();

        keyboardUp = PersistenceManager.Configuration.GetString(KEYBOARD_UP_KEY, "w");
        try{
            Moga_Input.GetKey(keyboardUp);
        }
        catch{
            keyboardUp = "w";
            PersistenceManager.Configuration.SetString(KEYBOARD_UP_KEY, "w");
        }

        keyboardDown = PersistenceManager.Configuration.GetString(KEYBOARD_DOWN_KEY, "s");
        try
        {
            Moga_Input.GetKey(keyboardDown);
        }
        catch
        {
            keyboardDown = "s";
            PersistenceManager.Configuration.SetString(KEYBOARD_DOWN_KEY, "s");
        }

        keyboardLeft = PersistenceManager.Configuration.GetString(KEYBOARD_LEFT_KEY, "a");
        try
        {
            Moga_Input.GetKey(keyboardLeft);
        }
        catch
        {
            keyboardLeft = "a";
            PersistenceManager.Configuration.SetString(KEYBOARD_LEFT_KEY, "a");
        }

        keyboardRight = PersistenceManager.Configuration.GetString(KEYBOARD_RIGHT_KEY, "d");
        try
        {
            Moga_Input.GetKey(keyboardRight);
        }
        catch
        {
            keyboardRight = "d";
            PersistenceManager.Configuration.SetString(KEYBOARD_RIGHT_KEY, "d");
        }

        keyboardZoomOut = PersistenceManager.Configuration.GetString(KEYBOARD_ZOOM_OUT_KEY, "page up");
        try
        {
            Moga_Input.GetKey(keyboardZoomOut);
        }
        catch
        {
            keyboardZoomOut = "page up";
            PersistenceManager.Configuration.SetString(KEYBOARD_ZOOM_OUT_KEY, "page up");
        }

        keyboardZoomIn = PersistenceManager.Configuration.GetString(KEYBOARD_ZOOM_IN_KEY, "page down");
        try
        {
            Moga_Input.GetKey(keyboardZoomIn);
        }
        catch
        {
            keyboardZoomIn = "page down";
            PersistenceManager.Configuration.SetString(KEYBOARD_ZOOM_IN_KEY, "page down");
        }

        keyboardInteract = PersistenceManager.Configuration.GetString(KEYBOARD_INTERACT_KEY, "space");
        try
        {
            Moga_Input.GetKey(keyboardInteract);
        }
        catch
        {
            keyboardInteract = "space";
            PersistenceManager.Configuration.SetString(KEYBOARD_INTERACT_KEY, "space");
        }

        keyboardFastforward = PersistenceManager.Configuration.GetString(KEYBOARD_FASTFORWARD_KEY, "f");
        try
        {
            Moga_Input.GetKey(keyboardFastforward);
        }
        catch
        {
            keyboardFastforward = "f";
            PersistenceManager.Configuration.SetString(KEYBOARD_FASTFORWARD_KEY, "f");
        }

        keyboardPause = PersistenceManager.Configuration.GetString(KEYBOARD_PAUSE_KEY, "p");
        try
        {
            Moga_Input.GetKey(keyboardPause);
        }
        catch
        {
            keyboardPause = "p";
            PersistenceManager.Configuration.SetString(KEYBOARD_PAUSE_KEY, "p");
        }
    }
}
