/*
 * Base model for mail and friend entries: an id, a type, an avatar url and a read flag. Only the
 * read flag can change after construction. When its value actually changes, the setter raises
 * OnChangedNotRead with the new value, the id and the type.
 */
using System;
namespace ru.evrevex.spades.models
{
    public class MFGModel : IMFGModel
    {
        private int id;

        private MFGTypes type;

        private bool notRead;

        private string avatarUrl;

        public int Id
        {
            get
            {
                return id;
            }
        }

        public MFGTypes Type
        {
            get
            {
                return type;
            }
        }

        public bool NotRead
        {
            get
            {
                return notRead;
            }
            set
            {
                // Setting the same value again raises nothing: false to false stays silent, while
                // false to true fires once.
                bool prev = notRead;
                notRead = value;
                if (prev != value)
                {
                    OnChangedNotRead.Invoke(new object[] { value, id, type });
                }
            }
        }

        public string AvatarUrl
        {
            get
            {
                return avatarUrl;
            }
        }

        public virtual event MainGameController.DChanged OnChangedNotRead;

        public MFGModel(int _id, MFGTypes _type, bool _notRead = false, string avatarUrl = "")
            : base()
        {
            this.id = _id;
            this.type = _type;
            // The value is written to the field rather than the property, so the initial value
            // never raises the event.
            this.notRead = _notRead;
            this.avatarUrl = avatarUrl;
            // An empty handler is attached so that Invoke in the setter always has a delegate to
            // call.
            this.OnChangedNotRead = (MainGameController.DChanged)System.Delegate.Combine(this.OnChangedNotRead, new MainGameController.DChanged((object[] a) =>
            {
            }

            ));
        }
    }
}
