/*
 * Describes achievements earned in a game as a name plus a parameter array. Each subclass stores
 * its values in its constructor, and GetParams returns them as object[], while the base returns
 * null. Callers read the array by position, so each subclass's order is part of its contract.
 * LevelAchievementItem instead computes level-bar steps from experience totals when it is
 * constructed.
 */
namespace ru.evrevex.spades.models
{
    public class AchievementItem : IAchievementItem
    {
        private string name;

        public AchievementItem(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Base items carry no parameters, so callers must handle a null result.
        /// </summary>
        public virtual object[] GetParams()
        {  return null; }

        #region Properties

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        #endregion      
    }

    public class RewardAchievementItem : AchievementItem
    {
        private int reward;

        public RewardAchievementItem(string name, int reward)
            : base(name)
        {
            this.reward = reward;
        }

        public override object[] GetParams()
        {
            return new object[] { reward };
        }
    }

    public class XpAchievementItem : AchievementItem
    {
        private int xp;

        public XpAchievementItem(string name, int xp)
            : base(name)
        {
            this.xp = xp;
        }

        public override object[] GetParams()
        {
            return new object[] { xp };
        }
    }

    public class RingAchievementItem : AchievementItem
    {
        private string ringId;

        public RingAchievementItem(string name, string ringId)
            : base(name)
        {
            this.ringId = ringId;
        }

        public override object[] GetParams()
        {
            return new object[] { ringId };
        }
    }

    public class CurrentWinAchievementItem : AchievementItem
    {
        private int currentCount;
        private int needCount;

        public CurrentWinAchievementItem(string name, int _currentCount, int _needCount)
            : base(name)
        {
            currentCount = _currentCount;
            needCount = _needCount;
        }

        public override object[] GetParams()
        {
            return new object[] { currentCount, needCount };
        }
    }

    public class RatingAchievementItem : AchievementItem
    {
        private int rating;

        public RatingAchievementItem(string name, int rating)
            : base(name)
        {
            this.rating = rating;
        }

        public override object[] GetParams()
        {
            return new object[] { rating };
        }
    }

    public class CollectionAchievementItem : AchievementItem
    {
        private string[] itemsId;

        public CollectionAchievementItem(string name, string[] itemsId)
            : base(name)
        {
            this.itemsId = itemsId;
        }

        public override object[] GetParams()
        {
            // Returns the ids and their count; itemsId must not be null here.
            return new object[] { itemsId, itemsId.Length };
        }
    }

    public class LevelAchievementItem : AchievementItem
    {
        private int current_xp;
        public int New_Xp
        {
            get { return new_xp; }
        }

        private int new_xp;
        /// <summary>
        /// Experience gained: the nxp constructor argument.
        /// </summary>
        public int dXp;


        /// <summary> current level </summary>
        public LevelInfo currentLevel;
        /// <summary> new level </summary>
        public LevelInfo newLevel;

        private object[] actions;

        /// <summary>
        /// cxp is the experience total after the gain and nxp the amount gained. Example: cxp 1200,
        /// nxp 200 gives current_xp 1000, new_xp 1200, dXp 200.
        /// </summary>
        public LevelAchievementItem(string name, int cxp, int nxp) : base(name)
        {
            current_xp = cxp - nxp;
            new_xp = cxp;
            dXp = nxp;


            // Each LevelInfo holds the progress within its level, the level itself and the
            // experience that level needs, all computed by MyXpController.
            int level = MyXpController.Instance.XpToLvl(current_xp);
            currentLevel = new LevelInfo(MyXpController.Instance.CurXpByLvl(level, current_xp), level, MyXpController.Instance.GetNeedXp(level));

            level = MyXpController.Instance.XpToLvl(new_xp);
            newLevel = new LevelInfo(MyXpController.Instance.CurXpByLvl(level, new_xp), level, MyXpController.Instance.GetNeedXp(level));
           
            UnityEngine.Debug.Log(" cur xp = " + current_xp + " new xp = " + new_xp + " dXP = " + dXp);
            UnityEngine.Debug.Log(currentLevel);
            UnityEngine.Debug.Log(newLevel);

            // Each action is {start xp, end xp, need, level}. At the same level there is one step
            // from the old progress to the new. On a level-up, the old bar fills to its need and
            // the new level starts from 0: 3 at 80/100 to 4 at 30/150 gives {80,100,100,3} and
            // {0,30,150,4}. If the new level is lower, actions stays null.
            if (currentLevel.level == newLevel.level)
            {
                actions = new object[1];
                int[] old = new int[] { currentLevel.xp, newLevel.xp, newLevel.need, newLevel.level };
                actions[0] = old;
            }
            else if (currentLevel.level < newLevel.level)
            {
                // currentlevel
                actions = new object[2];
                int[] old = new int[] { currentLevel.xp, currentLevel.need, currentLevel.need, currentLevel.level };
                int[] newO = new int[] { 0, newLevel.xp, newLevel.need, newLevel.level };
                actions[0] = old;
                actions[1] = newO;
            }
        }

        public override object[] GetParams()
        {
            return actions;
        }
    }
}
