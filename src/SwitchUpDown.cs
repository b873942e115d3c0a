/*
 * A carousel of UI elements. Each switch slides the current element out of MiddlePos and brings
 * the neighbouring element in from the opposite side, and Update animates this until the incoming
 * element reaches the middle. Down moves to the next index, with the incoming element starting
 * above and the outgoing one leaving downward; Up does the reverse. Both directions wrap at the
 * ends of the list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Switches an object up and down
/// </summary>
public class SwitchUpDown : MonoBehaviour
{
    // The array where we'll animate our objects.
    public RectTransform[] ObjectsToSwitch;
    public RectTransform MiddlePos;
    public float Distance = 1.3f;
    public float Speed = 100;
    private List<RectTransform> _objectList;

    private RectTransform _toMoveIn;
    private RectTransform _toMoveOut;

    private Vector3 _startOut;
    private Vector3 _startIn;
    private Vector3 _destinationOut;
    private Vector3 _destinationIn;
    private float _startTime;
    private int _currentIndex;
    private bool _animate;

    void Start()
    {
        // Add all objects to list
        _objectList = new List<RectTransform>();
        foreach (var obj in ObjectsToSwitch)
        {
            _objectList.Add(obj);
        }
    }

    /// <summary>
    /// Called by Button press via code
    /// </summary>
    public void ActivateR1()
    {
        Switch(SwitchType.Up);
    }

    /// <summary>
    /// Called by Button press via code
    /// </summary>
    public void ActivateL1()
    {
        Switch(SwitchType.Down);
    }

    public void Switch(SwitchType type)
    {
        // Check if we're currently animating
        if (_animate)
        {
            // An unfinished switch is snapped to its end first, so the old pair settles in place
            // before the new pair is chosen.
            FinishSwitch();
        }

        _startTime = Time.time;
        _toMoveOut = _objectList[_currentIndex];
        // The neighbour is found with getIndex wrapping: with 3 elements at index 2, Down brings
        // in element 0.
        _toMoveIn = _objectList[getIndex(type, type == SwitchType.Down ? _currentIndex + 1 : _currentIndex - 1)];

        // Every element uses the first element's height, world scale and Distance as its travel
        // offset.
        var outVec = new Vector3(0, _objectList[0].lossyScale.y*_objectList[0].rect.height*Distance, 0);

        _startIn = MiddlePos.position + (type == SwitchType.Down ? outVec : -outVec);
        // The outgoing element starts in the middle and the incoming element ends there.
        _startOut = _destinationIn = MiddlePos.position;
        _destinationOut = MiddlePos.position + (type == SwitchType.Down ? -outVec : outVec);

        // Change the index
        switch (type)
        {
            case SwitchType.Down:
                _currentIndex += 1;
                break;
            case SwitchType.Up:
                _currentIndex -= 1;
                break;
        }

        // getIndex only wraps in the direction given, which is the only direction the index just
        // moved.
        _currentIndex = getIndex(type, _currentIndex);

        _animate = true;
    }

    private int getIndex(SwitchType type, int index)
    {
        switch (type)
        {
            case SwitchType.Down:
                if (index >= _objectList.Count)
                {
                    return 0;
                }
                break;
            case SwitchType.Up:
                if (index < 0)
                {
                    return _objectList.Count - 1;
                }
                break;
        }
        return index;
    }

    public void FinishSwitch()
    {
        _toMoveOut.position = _destinationOut;
        _toMoveIn.position = _destinationIn;
        _animate = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (_animate)
        {
            // Finish the animation once the destination is reached
            if (_toMoveIn.position == _destinationIn)
            {
                // Lerp clamps progress at 1, so the incoming element eventually sits exactly on
                // _destinationIn and this check ends the animation.
                FinishSwitch();
            }

            else
            {
                var timeSince = (Time.time - _startTime)*Speed;
                // Progress is a 0–1 fraction: with rect height 100, Distance 1.3 and Speed 100,
                // traveled reaches 1 after 1.3 seconds.
                var traveled = timeSince/(_objectList[0].rect.height*Distance);
                _toMoveOut.position = Vector3.Lerp(_startOut, _destinationOut, traveled);
                _toMoveIn.position = Vector3.Lerp(_startIn, _destinationIn, traveled);
            }
        }
    }
}
