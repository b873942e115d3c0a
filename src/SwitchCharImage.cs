/*
 * Shows a selected and a neighbouring character sprite from CharacterList, stepping the selection
 * forward or backward with wraparound.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchCharImage : MonoBehaviour
{
    public Image CharacterImageSelected;

    public Image CharacterImageNext;

    public Sprite[] CharacterList;
    private int _currentIndex;
    private int _nextIndex;

    void Start()
    {
        CharacterImageSelected.sprite = CharacterList[_currentIndex];
        // Start needs at least two sprites, since it reads index 1 without wrapping.
        CharacterImageNext.sprite = CharacterList[_currentIndex + 1];
    }

    public void InvokePositive()
    {
        _currentIndex += 1;
        _currentIndex %= CharacterList.Length;
        _nextIndex = _currentIndex + 1;
        _nextIndex %= CharacterList.Length;

        CharacterImageSelected.sprite = CharacterList[_currentIndex];
        CharacterImageNext.sprite = CharacterList[_nextIndex];
    }

    public void InvokeNegative()
    {
        _currentIndex -= 1;
        // Adding Length after % turns C#'s negative remainder into a valid index: with 4 sprites,
        // -1 % 4 is -1, and (-1 + 4) % 4 gives 3.
        _currentIndex = ((_currentIndex % CharacterList.Length) + CharacterList.Length) % CharacterList.Length;
        // Going backward, the second image shows the entry before the selection rather than after
        // it.
        _nextIndex = _currentIndex - 1;
        _nextIndex = ((_nextIndex % CharacterList.Length) + CharacterList.Length) % CharacterList.Length;

        CharacterImageSelected.sprite = CharacterList[_currentIndex];
        CharacterImageNext.sprite = CharacterList[_nextIndex];
    }
}
