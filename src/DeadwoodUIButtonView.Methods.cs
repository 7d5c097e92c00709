/*
 * Tints all button images to show state: opaque white when active, grey at half alpha when
 * inactive, and opaque grey while pressed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Статус: Актуальный
/// </summary>
public partial class DeadwoodUIButtonView : MonoBehaviour 
{
    public void SetActive(bool isActive)
    {
        mainButton.interactable = isActive;

        if (isActive)
        {
            SetStateButton(new Color32(255, 255, 255, 255));
        }
        else
        {
            SetStateButton(new Color32(200, 200, 200, 128));
        }
    }

    public void _OnPointerDown()
    {
        // Press and release tints apply only to an interactable button, so an inactive one keeps
        // its dim grey.
        if (mainButton.interactable == true)
        {
            SetStateButton(new Color32(200, 200, 200, 255));
        }

    }

    public void _OnPointerUp()
    {
        if (mainButton.interactable == true)
        {
            SetStateButton(new Color32(255, 255, 255, 255));
        }
       
    }

    private void SetStateButton(Color32 c)
    {

        foreach (Image item in images)
        {
            item.color = c;
        }
   
    }
}
