/*
 * Help row of type SPACING that carries only a width and a height. HelpCollection always passes a
 * width of 10 with a height of 5 or 10.
 */
namespace ru.evrevex.spades.models
{
    public class SpacingHelpModel : HelpModel
    {
        private int width;

        private int height;

        public int Width
        {
            get
            {
                return width;
            }
        }

        public int Height
        {
            get
            {
                return height;
            }
        }

        public SpacingHelpModel(int _width, int _height, CategoryTypes _category)
            : base(HelpTypes.SPACING, _category)
        {
            width = _width;
            height = _height;
        }
    }
}
