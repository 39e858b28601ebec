/*
 * Wraps CollectionBase with SoundEffect-typed methods that forward to its inner list, so lookups
 * such as IndexOf, Contains and Remove rely on reference equality, since SoundEffect doesn't
 * override Equals.
 */
using System.Collections;

namespace A
{
	public class SoundEffectCollection : CollectionBase
	{
        public int Add(SoundEffect effect)
        {
            return base.List.Add(effect);
        }
        public void Insert(int index, SoundEffect effect)
        {
            base.List.Insert(index, effect);
        }
        public int IndexOf(SoundEffect effect)
        {
            return base.List.IndexOf(effect);
        }
		public void Remove(SoundEffect effect)
		{
			base.List.Remove(effect);
		}
		public bool Contains(SoundEffect effect)
		{
			return base.List.Contains(effect);
		}
		public void CopyTo(SoundEffect[] array, int index)
		{
			base.List.CopyTo(array, index);
		}
		public SoundEffect this[int index]
		{
			get
			{
				// The cast throws if an object of another type was stored through the untyped
				// IList interface.
				return (SoundEffect)base.List[index];
			}
			set
			{
				base.List[index] = value;
			}
		}
	}
}
