/*
 * One selectable ring entry: it shows its sprite and count and fades to half alpha when the count
 * is zero or less. It toggles a selection frame and raises OnRingClick with indexRing when
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;

public class RewardRingItemView : MonoBehaviour {
    public string title;
    public int indexRing;

    public Image ringImage;
    public Image striker;

    public Text countRings;
    public Image frame;

    public event MainGameController.DChanged OnRingClick;
    
    void Start() {
        OnRingClick += delegate (object[] args) { };
    }
    public void SetSelected(bool isSelected)
    {
        frame.enabled = isSelected;
    }

    /// <summary>
    /// A null sprite keeps the current one. A positive count shows the striker and count at full
    /// alpha; otherwise both are hidden and the image drops to 0.5 alpha with its RGB unchanged.
    /// </summary>
    public void Refresh(Sprite spr, int count) {
        if (spr != null)
        {
            ringImage.sprite = spr;            
        }
        if (count > 0)
        {
            striker.enabled = true;
            countRings.enabled = true;
            countRings.text = count.ToString();

            ringImage.color = new Color(ringImage.color.r, ringImage.color.g, ringImage.color.b, 1);
        }
        else
        {
            striker.enabled = false;
            countRings.enabled = false;
            ringImage.color = new Color(ringImage.color.r, ringImage.color.g, ringImage.color.b, 0.5f);
        }    
    }

    public void OnClick()
    {
        OnRingClick(new object[] { indexRing});
    }
}
