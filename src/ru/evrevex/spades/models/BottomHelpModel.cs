/*
 * Help row of type BOTTOM that carries only its category.
 */
namespace ru.evrevex.spades.models
{
    public class BottomHelpModel : HelpModel
    {
        public BottomHelpModel(CategoryTypes _category)
            : base(HelpTypes.BOTTOM, _category)
        {
        }
    }
}
