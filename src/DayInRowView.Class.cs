/*
 * Fields of one day cell in the daily bonus row: its background, overlay, day number and blink
 * counter.
 */
using UnityEngine;

public partial class DayInRowView : GameComponentBase, IGameComponent
{

    public UnityEngine.UI.Image dayBkg;
    public UnityEngine.UI.Image dayOver;
    public int dayNum;
    public UnityEngine.UI.Text dayInfo;

    public Sprite[] bkgSprites;

    int countBlink = 5;
}
