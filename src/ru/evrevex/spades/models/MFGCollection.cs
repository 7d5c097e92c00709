/*
 * Base collection of IMFGModel items with OnAdded and OnRemoved events. Add and Remove do nothing
 * here, so subclasses supply the parsing and the notification.
 */
using System;
using System.Collections.Generic;
namespace ru.evrevex.spades.models
{
    public class MFGCollection : IMFGCollection
    {
        private List<IMFGModel> models;

        /// <summary>
        /// Returns the backing list itself, so callers can change it directly without raising
        /// either event.
        /// </summary>
        public List<IMFGModel> Models
        {
            get
            {
                return this.models;
            }
        }

        public virtual event MainGameController.DChanged OnAdded;

        public virtual event MainGameController.DChanged OnRemoved;

        public MFGCollection()
            : base()
        {
            this.models = new List<IMFGModel>();
            // Empty handlers keep the events non-null for Invoke; += goes through the accessors, so
            // they land in a subclass's overriding events too.
            this.OnAdded += new MainGameController.DChanged((object[] args) =>
            {
            }

            );
            this.OnRemoved += new MainGameController.DChanged((object[] args) =>
            {
            }

            );
        }

        public virtual void Add(LitJson.JsonData data)
        {
        }

        public virtual void Remove(IMFGModel model)
        {
        }

        /// <summary>
        /// Empties the list without raising OnRemoved for the models it drops.
        /// </summary>
        public virtual void RemoveAll()
        {
            this.models.Clear();
        }
    }
}
