/*
 * Base for the help rows. It stores the row type and category given to the constructor and exposes
 * both read-only; subclasses pass a fixed type and add their own content.
 */
using System;
namespace ru.evrevex.spades.models
{
    public class HelpModel : IHelp
    {
        private HelpTypes type;

        private CategoryTypes category;

        public HelpTypes Type
        {
            get
            {
                return type;
            }
        }

        public CategoryTypes Category
        {
            get
            {
                return category;
            }
        }

        public HelpModel(HelpTypes t, CategoryTypes c)
            : base()
        {
            type = t;
            category = c;
        }
    }
}
