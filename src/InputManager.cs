/*
 * Polls up to four controllers every frame and turns their buttons, triggers, sticks and d-pad
 * into events sent to every InputListener found in the scene at start. Each control is read
 * through an input name made of a control name and the 1-based player number, such as "AButton1"
 * or "LT2", so these names must exist in the project's input settings for every polled player.
 * Analogue readings are remembered per player, so an axis event goes out only when its value
 * changes. Each trigger also yields press and release events when it crosses 0.19.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputManager : MonoBehaviour
{
    /// <summary>
    /// Filled once in Start, so listeners that appear later never receive events; Update may use it
    /// because Unity runs Start before the first Update.
    /// </summary>
    private List<InputListener> _listeners;

    public float StickDeadZone = 0.003f;

    /// <summary>
    /// Per-player last sent values, indexed by player number minus one; comparing against them
    /// keeps a held axis from sending repeated events.
    /// </summary>
    private List<float> _rStickMoveLastY;
    private List<float> _rStickMoveLastX;
    private List<float> _lStickMoveLastY;
    private List<float> _lStickMoveLastX;
    private List<float> _dpadAxisLastX;
    private List<float> _dpadAxisLastY;
    private List<float> _rtAxisLastValue;
    private List<float> _ltAxisLastValue;

    /// <summary>
    /// Starts at 4 so Awake sizes every list for the maximum; Start can only lower it, which keeps
    /// player - 1 a valid index.
    /// </summary>
    private int _players = 4;

    [ExposeProperty]
    public int NumberOfPlayers
    {
        get { return _players; }
        // Clamps to 1 through 4: no controllers gives 1 and six controllers give 4.
        set 
        {
            if (value > 4)
            {
                _players = 4;
            }
            else if (value <= 0)
            {
                _players = 1;
            }
            else
            {
                _players = value;
            }
        }
    }

	void Awake ()
    {
        _rStickMoveLastY = new List<float>();
        _rStickMoveLastX = new List<float>();
        _lStickMoveLastY = new List<float>();
        _lStickMoveLastX = new List<float>();
        _rtAxisLastValue = new List<float>();
        _ltAxisLastValue = new List<float>();
        _dpadAxisLastX = new List<float>();
        _dpadAxisLastY = new List<float>();

        // Runs before Start changes _players, so each list always holds four zeros.
        for (int i = 0; i < _players; i++)
        {
            _rStickMoveLastY.Add(0);
            _rStickMoveLastX.Add(0);
            _lStickMoveLastY.Add(0);
            _lStickMoveLastX.Add(0);
            _rtAxisLastValue.Add(0);
            _ltAxisLastValue.Add(0);
            _dpadAxisLastX.Add(0);
            _dpadAxisLastY.Add(0);
        }
	}

    void Start()
    {
        _listeners = new List<InputListener>(FindObjectsOfType<InputListener>());
        // Overwrites the default with the clamped joystick count, so with none connected player 1
        // is still polled.
        NumberOfPlayers = Input.GetJoystickNames().Length;
        foreach (var j in Input.GetJoystickNames())
        {
            Debug.Log(j);
        }
    }

    void Update()
    {
        // Players count from 1 to match the numbered input names.
        for (int player = 1; player <= _players; player++)
        {
            #region ButtonDown
            // GetButtonDown and GetButtonUp are true only on the frame the state changes, so each
            // press and release is sent once.
            if (Input.GetButtonDown("AButton" + player))
            {
                BroadCastEvent(InputEventButton.AButton, player);
            }
            if (Input.GetButtonDown("BButton" + player))
            {
                BroadCastEvent(InputEventButton.BButton, player);
            }
            if (Input.GetButtonDown("XButton" + player))
            {
                BroadCastEvent(InputEventButton.XButton, player);
            }
            if (Input.GetButtonDown("YButton" + player))
            {
                BroadCastEvent(InputEventButton.YButton, player);
            }
            if (Input.GetButtonUp("AButton" + player))
            {
                BroadCastEvent(InputEventButton.AButtonUp, player);
            }
            if (Input.GetButtonUp("BButton" + player))
            {
                BroadCastEvent(InputEventButton.BButtonUp, player);
            }
            if (Input.GetButtonUp("XButton" + player))
            {
                BroadCastEvent(InputEventButton.XButtonUp, player);
            }
            if (Input.GetButtonUp("YButton" + player))
            {
                BroadCastEvent(InputEventButton.YButtonUp, player);
            }
            if (Input.GetButtonUp("Start" + player))
            {
                BroadCastEvent(InputEventButton.StartButtonUp, player);
            }

            if(Input.GetButtonDown("L1" + player))
            {
                BroadCastEvent(InputEventButton.LbButton, player);
            }
            if (Input.GetButtonUp("L1" + player))
            {
                BroadCastEvent(InputEventButton.LbButtonUp, player);
            }
            if (Input.GetButtonDown("R1" + player))
            {
                BroadCastEvent(InputEventButton.RbButton, player);
            }
            if (Input.GetButtonUp("R1" + player))
            {
                BroadCastEvent(InputEventButton.RbButtonUp, player);
            }
            if (Input.GetButtonDown("LStickButton" + player))
            {
                BroadCastEvent(InputEventButton.LStickButton, player);
            }
            if (Input.GetButtonUp("LStickButton" + player))
            {
                BroadCastEvent(InputEventButton.LStickButtonUp, player);
            }
            if (Input.GetButtonDown("RStickButton" + player))
            {
                BroadCastEvent(InputEventButton.RStickButton, player);
            }
            if (Input.GetButtonUp("RStickButton" + player))
            {
                BroadCastEvent(InputEventButton.RStickButtonUp, player);
            }
            
            // Nothing, not even the axis event, is sent while the trigger value stays the same as
            // last frame.
            if (Input.GetAxis("LT" + player) != _ltAxisLastValue[player - 1])
            {
                // Crossing 0.19 turns the trigger into a button: last 0.1 and now 0.5 sends
                // LTriggerButton, then 0.5 to 0.05 sends LTriggerButtonUp; a reading of exactly
                // 0.19 sends neither.
                if (_ltAxisLastValue[player - 1] > 0.19 && Input.GetAxis("LT" + player) < 0.19)
                {
                    BroadCastEvent(InputEventButton.LTriggerButtonUp, player);
                }
                else if (_ltAxisLastValue[player - 1] < 0.19 && Input.GetAxis("LT" + player) > 0.19)
                {
                    BroadCastEvent(InputEventButton.LTriggerButton, player);
                }
                // Stored before broadcasting so listeners get the new value and the next frame
                // compares against it.
                _ltAxisLastValue[player - 1] = Input.GetAxis("LT" + player);
                BroadCastEvent(InputEventAxis.LTriggerAxis, _ltAxisLastValue[player - 1], player);
            }
            if (Input.GetAxis("RT" + player) != _rtAxisLastValue[player - 1])
            {
                // Same 0.19 threshold as the left trigger.
                if (_rtAxisLastValue[player - 1] > 0.19 && Input.GetAxis("RT" + player) < 0.19)
                {
                    BroadCastEvent(InputEventButton.RTriggerButtonUp, player);
                }
                else if (_rtAxisLastValue[player - 1] < 0.19 && Input.GetAxis("RT" + player) > 0.19)
                {
                    BroadCastEvent(InputEventButton.RTriggerButton, player);
                }
                _rtAxisLastValue[player - 1] = Input.GetAxis("RT" + player);
                BroadCastEvent(InputEventAxis.RTriggerAxis, _rtAxisLastValue[player - 1], player);
            }


            // Stick axes send only the raw value on change, with no press events.
            if (Input.GetAxis("LStickHorizontal" + player) != _lStickMoveLastX[player - 1])
            {
                _lStickMoveLastX[player - 1] = Input.GetAxis("LStickHorizontal" + player);
                BroadCastEvent(InputEventAxis.LStickAxisX, _lStickMoveLastX[player-1], player);
            }
            if (Input.GetAxis("LStickVertical" + player) != _lStickMoveLastY[player - 1])
            {
                _lStickMoveLastY[player - 1] = Input.GetAxis("LStickVertical" + player);
                BroadCastEvent(InputEventAxis.LStickAxisY, _lStickMoveLastY[player - 1], player);
            }

            if (Input.GetAxis("RStickHorizontal" + player) != _rStickMoveLastX[player - 1])
            {
                _rStickMoveLastX[player - 1] = Input.GetAxis("RStickHorizontal" + player);
                BroadCastEvent(InputEventAxis.RStickAxisX, _rStickMoveLastX[player - 1], player);
            }
            if (Input.GetAxis("RStickVertical" + player) != _rStickMoveLastY[player - 1])
            {
                _rStickMoveLastY[player - 1] = Input.GetAxis("RStickVertical" + player);
                BroadCastEvent(InputEventAxis.RStickAxisY, _rStickMoveLastY[player - 1], player);
            }
            if (Input.GetAxis("DPadHorizontal" + player) != _dpadAxisLastX[player - 1])
            {
                _dpadAxisLastX[player - 1] = Input.GetAxis("DPadHorizontal" + player);
                BroadCastEvent(InputEventAxis.DpadHorizontal, _dpadAxisLastX[player - 1], player);
            }
            
            if (Input.GetAxis("DPadVertical" + player) != _dpadAxisLastY[player - 1])
            {
                _dpadAxisLastY[player - 1] = Input.GetAxis("DPadVertical" + player);
                BroadCastEvent(InputEventAxis.DPadVertical, _dpadAxisLastY[player - 1], player);
            }

            #endregion
        }
    }

    /// <summary>
    /// Calls Execute on each listener in the order FindObjectsOfType returned them, all within the
    /// same frame.
    /// </summary>
    void BroadCastEvent(InputEventButton id, int player)
    {
        foreach (var item in _listeners)
        {
            item.Execute(id, player);
        }
    }

    /// <summary>
    /// Axis counterpart that passes the new value along with the player number.
    /// </summary>
    void BroadCastEvent(InputEventAxis id, float value, int player)
    {
        foreach (var item in _listeners)
        {
            item.Execute(id, value, player);
        }
    }

}
