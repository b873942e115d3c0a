using UnityEngine;

/// <summary>
/// Classes inheriting this receive a callback based on the class used for SlideAnimation class.
/// </summary>
public class ICallback : MonoBehaviour
{
    virtual public void Callback(CallbackType ct)
    {
    }
}
