/*
 * Help row holding a size and a text. The Optional and DefaultParameterValue attributes make the
 * type parameter default to HelpTypes.TEXT, so callers get SIMPLE_TEXT or MARKER_TEXT only by
 * passing it explicitly.
 */
using System.Runtime.InteropServices;
namespace ru.evrevex.spades.models
{
    public class TextHelpModel : HelpModel
    {
        private int size;

        private string text;

        public int Size
        {
            get
            {
                return size;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
        }

        public TextHelpModel(int _size, string _text, CategoryTypes _category, [Optional][DefaultParameterValue(HelpTypes.TEXT)] HelpTypes _type)
            : base(_type, _category)
        {
            size = _size;
            text = _text;
        }
    }
}
