/*
 * Tree node for morph favorites that relays favorite actions. Any caller can invoke
 * MorphFavoriteActionNotify, which passes its sender on to every MorphFavoriteAction subscriber.
 * Subscriptions are updated without a lock, and the node is built by passing parent and name to
 * BackgroundNode.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using BackgroundControls;

namespace ZalriDor.VoiceMorph
{
    public class MorphTreeFavorites : BackgroundNode
    {
        private MorphFavoriteHandler morphFavoriteAction;

        /// <summary>
        /// Add and remove swap the delegate in a compare-exchange retry loop, so concurrent
        /// subscriptions are not lost.
        /// </summary>
        public event MorphFavoriteHandler MorphFavoriteAction
        {
            add
            {
                MorphFavoriteHandler a = this.morphFavoriteAction;
                MorphFavoriteHandler b;
                do
                {
                    b = a;
                    MorphFavoriteHandler c = (MorphFavoriteHandler)Delegate.Combine(b, value);
                    a = Interlocked.CompareExchange(ref this.morphFavoriteAction, c, b);
                }
                while (a != b);
            }
            remove
            {
                MorphFavoriteHandler a = this.morphFavoriteAction;
                MorphFavoriteHandler b;
                do
                {
                    b = a;
                    MorphFavoriteHandler c = (MorphFavoriteHandler)Delegate.Remove(b, value);
                    a = Interlocked.CompareExchange(ref this.morphFavoriteAction, c, b);
                }
                while (a != b);
            }
        }

        /// <summary>
        /// Does nothing when nobody has subscribed.
        /// </summary>
        public void MorphFavoriteActionNotify(object sender)
        {
            if (this.morphFavoriteAction != null)
            {
                this.morphFavoriteAction(sender);
            }
        }

        public MorphTreeFavorites(BackgroundNode parent, string name) : base(parent, name)
        {
        }
    }
}
