/// <summary>
/// The level curve. Levels start at 1 with 0 XP; level n needs 100 * n XP to pass, so level n
/// starts at 50 * n * (n - 1) XP: 0, 100, 300, 600, ...
/// </summary>
public class MyXpController
{
	private static readonly MyXpController instance = new MyXpController();

	public static MyXpController Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// The level reached with xp in total.
	/// </summary>
	public int XpToLvl(int xp)
	{
		int level = 1;
		while (StartXp(level + 1) <= xp)
		{
			level++;
		}
		return level;
	}

	/// <summary>
	/// XP earned within the level, from 0 up to GetNeedXp(level).
	/// </summary>
	public int CurXpByLvl(int level, int xp)
	{
		return xp - StartXp(level);
	}

	/// <summary>
	/// XP that the level needs from its start to the next level.
	/// </summary>
	public int GetNeedXp(int level)
	{
		return 100 * level;
	}

	private int StartXp(int level)
	{
		return 50 * level * (level - 1);
	}
}
