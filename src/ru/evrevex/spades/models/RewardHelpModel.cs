/*
 * Help row of type REWARD with an icon name, a text and an info string, all read-only. In
 * HelpCollection the text and info come from TextManager, while the icon name is a literal.
 */
namespace ru.evrevex.spades.models
{
    public class RewardHelpModel : HelpModel
    {
        private string icon;

        private string text;

        private string info;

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

        public string Info
        {
            get
            {
                return info;
            }
        }

        public RewardHelpModel(string _icon, string _text, string _info, CategoryTypes _category)
            : base(HelpTypes.REWARD, _category)
        {
            icon = _icon;
            text = _text;
            info = _info;
        }
    }
}
