/*
 * Builds the rows of the help screens as a flat list of IHelp models, in display order. Each Add
 * method fills one category once. It checks isCategoryAdded first and returns true without adding
 * when any row of that category is already present; otherwise it appends the rows and returns
 * false. Visible text is looked up from TextManager keys when the rows are built. Rows already
 * built keep their strings until RemoveAll runs and the categories are added again.
 */
using ru.evrevex.spades;
using System.Collections.Generic;
namespace ru.evrevex.spades.models
{
    public class HelpCollection
    {
        /// <summary>
        /// The list is public, so rows added from outside also count toward isCategoryAdded.
        /// </summary>
        public List<IHelp> items;

        public event MainGameController.DChanged OnAdded;

        public HelpCollection()
            : base()
        {
            items = new List<IHelp>();
            OnAdded += new MainGameController.DChanged((object[] a) =>
            {
            }

            );
        }

        /// <summary>
        /// Appends without any duplicate or category check; the public methods guard with
        /// isCategoryAdded.
        /// </summary>
        private void Add(IHelp m)
        {
            items.Add(m);
        }

        /// <summary>
        /// Returns true when main rules were already present and nothing was added, and false after
        /// appending them.
        /// </summary>
        public bool AddMainRules()
        {
            if (isCategoryAdded(CategoryTypes.MAIN_RULES))
            {
                return true;
            }
            // The usual section pattern is a TEXT heading at size 65 and a spacing of width 10 and
            // height 5. Body rows at size 50 or marker rows at 45 follow, each block closed by a
            // 10 by 10 spacing.
            Add(new TextHelpModel(65, TextManager.GetString("main rules header 1"), CategoryTypes.MAIN_RULES, HelpTypes.TEXT));
            Add(new SpacingHelpModel(10, 5, CategoryTypes.MAIN_RULES));
            Add(new TextHelpModel(50, TextManager.GetString("main rules body 1"), CategoryTypes.MAIN_RULES, HelpTypes.SIMPLE_TEXT));
            Add(new SpacingHelpModel(10, 10, CategoryTypes.MAIN_RULES));
            // The three marker rows sit back to back, with no spacing between them.
            Add(new TextHelpModel(45, TextManager.GetString("main rules marker 1"), CategoryTypes.MAIN_RULES, HelpTypes.MARKER_TEXT));
            Add(new TextHelpModel(45, TextManager.GetString("main rules marker 2"), CategoryTypes.MAIN_RULES, HelpTypes.MARKER_TEXT));
            Add(new TextHelpModel(45, TextManager.GetString("main rules marker 3"), CategoryTypes.MAIN_RULES, HelpTypes.MARKER_TEXT));
            Add(new TextHelpModel(65, TextManager.GetString("main rules header 2"), CategoryTypes.MAIN_RULES, HelpTypes.TEXT));
            Add(new SpacingHelpModel(10, 5, CategoryTypes.MAIN_RULES));
            Add(new TextHelpModel(50, TextManager.GetString("main rules body 2"), CategoryTypes.MAIN_RULES, HelpTypes.SIMPLE_TEXT));
            Add(new SpacingHelpModel(10, 10, CategoryTypes.MAIN_RULES));
            Add(new TextHelpModel(65, TextManager.GetString("main rules header 3"), CategoryTypes.MAIN_RULES, HelpTypes.TEXT));
            Add(new SpacingHelpModel(10, 5, CategoryTypes.MAIN_RULES));
            Add(new TextHelpModel(50, TextManager.GetString("main rules body 3"), CategoryTypes.MAIN_RULES, HelpTypes.SIMPLE_TEXT));
            Add(new SpacingHelpModel(10, 10, CategoryTypes.MAIN_RULES));
            // These markers lead straight into a body row, without the usual spacing.
            Add(new TextHelpModel(45, TextManager.GetString("main rules marker 4"), CategoryTypes.MAIN_RULES, HelpTypes.MARKER_TEXT));
            Add(new TextHelpModel(45, TextManager.GetString("main rules marker 5"), CategoryTypes.MAIN_RULES, HelpTypes.MARKER_TEXT));
            Add(new TextHelpModel(50, TextManager.GetString("main rules body 4"), CategoryTypes.MAIN_RULES, HelpTypes.SIMPLE_TEXT));
            Add(new SpacingHelpModel(10, 10, CategoryTypes.MAIN_RULES));
            Add(new TextHelpModel(65, TextManager.GetString("main rules header 4"), CategoryTypes.MAIN_RULES, HelpTypes.TEXT));
            Add(new SpacingHelpModel(10, 5, CategoryTypes.MAIN_RULES));
            Add(new TextHelpModel(50, TextManager.GetString("main rules body 5"), CategoryTypes.MAIN_RULES, HelpTypes.SIMPLE_TEXT));
            Add(new SpacingHelpModel(10, 10, CategoryTypes.MAIN_RULES));
            Add(new TextHelpModel(50, TextManager.GetString("main rules body 6"), CategoryTypes.MAIN_RULES, HelpTypes.SIMPLE_TEXT));
            Add(new SpacingHelpModel(10, 10, CategoryTypes.MAIN_RULES));
            Add(new TextHelpModel(50, TextManager.GetString("main rules body 7"), CategoryTypes.MAIN_RULES, HelpTypes.SIMPLE_TEXT));
            Add(new SpacingHelpModel(10, 10, CategoryTypes.MAIN_RULES));
            Add(new TextHelpModel(50, TextManager.GetString("main rules body 8"), CategoryTypes.MAIN_RULES, HelpTypes.SIMPLE_TEXT));
            Add(new SpacingHelpModel(10, 10, CategoryTypes.MAIN_RULES));
            Add(new TextHelpModel(65, TextManager.GetString("main rules header 5"), CategoryTypes.MAIN_RULES, HelpTypes.TEXT));
            Add(new SpacingHelpModel(10, 5, CategoryTypes.MAIN_RULES));
            Add(new TextHelpModel(50, TextManager.GetString("main rules body 9"), CategoryTypes.MAIN_RULES, HelpTypes.SIMPLE_TEXT));
            Add(new SpacingHelpModel(10, 10, CategoryTypes.MAIN_RULES));
            Add(new TextHelpModel(50, TextManager.GetString("main rules body 10"), CategoryTypes.MAIN_RULES, HelpTypes.SIMPLE_TEXT));
            Add(new SpacingHelpModel(10, 10, CategoryTypes.MAIN_RULES));
            Add(new TextHelpModel(65, TextManager.GetString("main rules header 6"), CategoryTypes.MAIN_RULES, HelpTypes.TEXT));
            Add(new SpacingHelpModel(10, 5, CategoryTypes.MAIN_RULES));
            Add(new TextHelpModel(50, TextManager.GetString("main rules body 11"), CategoryTypes.MAIN_RULES, HelpTypes.SIMPLE_TEXT));
            Add(new SpacingHelpModel(10, 10, CategoryTypes.MAIN_RULES));
            Add(new TextHelpModel(50, TextManager.GetString("main rules body 12"), CategoryTypes.MAIN_RULES, HelpTypes.SIMPLE_TEXT));
            Add(new SpacingHelpModel(10, 10, CategoryTypes.MAIN_RULES));
            Add(new TextHelpModel(50, TextManager.GetString("main rules body 13"), CategoryTypes.MAIN_RULES, HelpTypes.SIMPLE_TEXT));
            Add(new SpacingHelpModel(10, 10, CategoryTypes.MAIN_RULES));
            // Reaching this line means the category was absent before this call.
            return false;
        }

        /// <summary>
        /// Same contract as AddMainRules: true means the currency rows already existed and nothing
        /// was added.
        /// </summary>
        public bool AddGameCurrency()
        {
            if (isCategoryAdded(CategoryTypes.GAME_CURRENCY))
            {
                return true;
            }
            // After this title come three sections: collection, friends and time bonus. Each opens
            // with a HeaderHelpModel and a size 55 text, and closes with spacing, a
            // BottomHelpModel and more spacing.
            Add(new TextHelpModel(65, TextManager.GetString("game currency 0"), CategoryTypes.GAME_CURRENCY, HelpTypes.TEXT));
            Add(new HeaderHelpModel("collection", TextManager.GetString("game currency 1"), CategoryTypes.GAME_CURRENCY));
            Add(new TextHelpModel(55, TextManager.GetString("game currency 2"), CategoryTypes.GAME_CURRENCY, HelpTypes.TEXT));
            // The first argument is a literal icon name; the two localized strings become the Text
            // and Info of the reward row.
            Add(new RewardHelpModel("coins", TextManager.GetString("game currency 3"), TextManager.GetString("game currency 4"), CategoryTypes.GAME_CURRENCY));
            Add(new RewardHelpModel("exp", TextManager.GetString("game currency 5"), TextManager.GetString("game currency 6"), CategoryTypes.GAME_CURRENCY));
            Add(new RewardHelpModel("daily bonus", TextManager.GetString("game currency 7"), TextManager.GetString("game currency 8"), CategoryTypes.GAME_CURRENCY));
            Add(new RewardHelpModel("free spin", TextManager.GetString("game currency 9"), TextManager.GetString("game currency 10"), CategoryTypes.GAME_CURRENCY));
            Add(new SpacingHelpModel(10, 5, CategoryTypes.GAME_CURRENCY));
            Add(new BottomHelpModel(CategoryTypes.GAME_CURRENCY));
            Add(new SpacingHelpModel(10, 10, CategoryTypes.GAME_CURRENCY));
            Add(new HeaderHelpModel("friends", TextManager.GetString("game currency 11"), CategoryTypes.GAME_CURRENCY));
            Add(new TextHelpModel(55, TextManager.GetString("game currency 12"), CategoryTypes.GAME_CURRENCY, HelpTypes.TEXT));
            // Table cells are literal strings, each containing one underscore, and are not passed
            // through TextManager.
            Add(new TableHelpModel("friends",
            new string[] { "1_100", "10_500", "25_1500", "50_3000", "100_5000" },
            CategoryTypes.GAME_CURRENCY));
            Add(new SpacingHelpModel(10, 5, CategoryTypes.GAME_CURRENCY));
            Add(new BottomHelpModel(CategoryTypes.GAME_CURRENCY));
            Add(new SpacingHelpModel(10, 10, CategoryTypes.GAME_CURRENCY));
            Add(new HeaderHelpModel("time bonus", TextManager.GetString("game currency 13"), CategoryTypes.GAME_CURRENCY));
            Add(new TextHelpModel(55, TextManager.GetString("game currency 14"), CategoryTypes.GAME_CURRENCY, HelpTypes.TEXT));
            Add(new RewardHelpModel("safe", TextManager.GetString("game currency 15"), TextManager.GetString("game currency 16"), CategoryTypes.GAME_CURRENCY));
            Add(new SpacingHelpModel(10, 10, CategoryTypes.GAME_CURRENCY));
            // The time bonus table follows a 10 by 10 spacing after its reward row, unlike the
            // friends table, which comes straight after its text.
            Add(new TableHelpModel("time bonus",
            new string[] { "05:00_25", "07:30_50", "15:00_100", "25:00_250", "50:00_500" },
            CategoryTypes.GAME_CURRENCY));
            Add(new SpacingHelpModel(10, 5, CategoryTypes.GAME_CURRENCY));
            Add(new BottomHelpModel(CategoryTypes.GAME_CURRENCY));
            Add(new SpacingHelpModel(10, 10, CategoryTypes.GAME_CURRENCY));

            return false;
        }

        /// <summary>
        /// Scans the list in order and returns true on the first row with the category; an empty
        /// list gives false.
        /// </summary>
        public bool isCategoryAdded(CategoryTypes category)
        {
            foreach (IHelp item in items)
            {
                if (item.Category == category)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clears every category, so the next Add call for any category rebuilds its rows from
        /// fresh TextManager lookups.
        /// </summary>
        public void RemoveAll()
        {
            items.Clear();
        }
    }
}
