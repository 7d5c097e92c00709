/*
 * Help row of type TABLE with an icon name and an array of cell strings. Cells returns the same
 * array that was passed in, so later changes to that array show through.
 */
namespace ru.evrevex.spades.models
{
    public class TableHelpModel : HelpModel
    {
        private string icon;

        private string[] cells;

        public string Icon
        {
            get
            {
                return icon;
            }
        }

        public string[] Cells
        {
            get
            {
                return cells;
            }
        }

        public TableHelpModel(string _icon, string[] _cells, CategoryTypes _category)
            : base(HelpTypes.TABLE, _category)
        {
            icon = _icon;
            cells = _cells;
        }
    }
}
