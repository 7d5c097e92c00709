/*
 * Holds level progress: the xp earned within the level, the level number and the xp needed.
 * ToString gives, for example, "LEVEL = 3 40/100".
 */
namespace ru.evrevex.spades.models
{
    public struct LevelInfo
    {
        public int xp;
        public int level;
        public int need;

        public LevelInfo(int xp, int level, int need)
        {
            this.xp = xp;
            this.level = level;
            this.need = need;
        }

        public override string ToString()
        {
            return "LEVEL = " + level + " " + xp + "/" + need;
        }
    }
}
