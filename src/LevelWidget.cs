/*
 * Tracks the player's level and experience points, and keeps the value each had before its latest
 * set so callers can compare old and new after a refresh.
 */
using UnityEngine;

public class LevelWidget : Widget
{
    /// <summary>
    /// oldLevel and oldPoints are written only by the Level and Points setters, so they stay 0
    /// until the first set.
    /// </summary>
    private int oldLevel;
    private int level;
    private int points;
    private int oldPoints;

    public LevelWidget()
    {

    }

    public LevelWidget(string name, bool saveEnable = true) : base(name, saveEnable)
    {
        this.level = 1;
        this.points = 0;
    }

    public LevelWidget(string name, int level, int points) : base(name, true)
    {
        this.level = level;
        this.points = points;
    }

    public int OldLevel {
        get { return this.oldLevel; }
    }

    public int Level
    {
        get
        {
            return this.level;
        }
        set
        {
            this.oldLevel = this.level;
            this.level = value;
            Save();
        }
    }

    public int Points
    {
        get
        {
            return this.points;
        }
        set
        {
            this.oldPoints = this.points;
            this.points = value;
            Save();
        }
    }

    public int OldPoints
    {
        get { return this.oldPoints; }
    }

    public override void Do(params object[] args)
    {
        switch ((string)args[0])
        {
            case "refresh":
                // Points must be stored first, because the level is derived from the new points
                // through MyXpController.Instance.XpToLvl. Each setter first copies the current
                // value into its old field.
                Points = (int)args[1];
                Level = MyXpController.Instance.XpToLvl(points);
                Debug.LogError("points = " + points + " old points = " + oldPoints + " lvl = " + level + " old lvl = " + oldLevel);
                Save();
                break;
        }
    }
}
