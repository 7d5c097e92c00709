/*
 * Help row of type HEADER holding an icon name and a text, both read-only. HelpCollection passes
 * already localized text and a literal icon name such as friends.
 */
namespace ru.evrevex.spades.models
{
    public class HeaderHelpModel : HelpModel
    {
        private string icon;

        private string text;

        public string Icon
        {
            get
            {
                return icon;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
        }

        public HeaderHelpModel(string _icon, string _text, CategoryTypes _category)
            : base(HelpTypes.HEADER, _category)
        {
            icon = _icon;
            text = _text;
        }
    }
}
