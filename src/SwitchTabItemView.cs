/*
 * A tab button that reports its indexTab through OnTabClick when clicked. It shows the active or
 * inactive state by toggling two child groups, and an optional icon is dimmed to half opacity when
 * inactive. SetInteractable changes only the inactive group: it fades that group's Image and first
 * child Text to 0.3 alpha and keeps the text's RGB.
 */
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class SwitchTabItemView : MonoBehaviour
{
    public int indexTab = 0;
    public GameObject activeTabStateObjects;
    public GameObject inactiveTabStateObjects;
    public Text[] titles;
    public Image icon;

    public event MainGameController.DChanged OnTabClick;

    private void Start()
    {
        // An empty handler lets OnClick raise the event when nothing else has subscribed.
        OnTabClick += delegate(object[] args) { };
    }

    public void OnClick()
    {
        Debug.Log("SwitchTabItemView ON CLICK");
        OnTabClick(indexTab);
    }

    public void SetActive(bool isActive)
    {
        activeTabStateObjects.SetActive(isActive);
        inactiveTabStateObjects.SetActive(!isActive);
        // The icon is optional; without one, only the two state groups change.
        if (icon != null)
        {
            if (isActive)
            {
                icon.color = new Color(1, 1, 1, 1);
            }
            else
            {
                icon.color = new Color(1, 1, 1, 0.5f);
            }
        }
    }

    public void SetTitle(string title)
    {
        string localizedTitle = TextManager.GetString(title);
        // Needs at least two Text entries; both get the same localized title.
        titles[0].text = localizedTitle;
        titles[1].text = localizedTitle;
    }

    public void SetIconTab(Sprite spr)
    {
        icon.sprite = spr;
    }

    public void SetInteractable(bool isInteractable)
    {
        // The current text color is read first, so only its alpha changes below.
        Color color = inactiveTabStateObjects.GetComponentInChildren<Text>().color;
        if (isInteractable)
        {
            inactiveTabStateObjects.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            inactiveTabStateObjects.GetComponentInChildren<Text>().color = new Color(color.r, color.g, color.b, 1f);
        }
        else
        {
            inactiveTabStateObjects.GetComponent<Image>().color = new Color(1, 1, 1, 0.3f);
            inactiveTabStateObjects.GetComponentInChildren<Text>().color = new Color(color.r, color.g, color.b, 0.3f);
        }
    }
}
