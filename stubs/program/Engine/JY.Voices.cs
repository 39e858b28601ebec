// Engine stand-in (see JY.cs): the chain of voice effects that the effects page and its editors hand to the engine.
using System.Collections.Generic;
using ZalriDor.MorphGlue;

namespace A
{
	public partial class JY
	{
		private readonly List<PostEffect> effectChain = new List<PostEffect>();

		public void ClearEffects()
		{
			effectChain.Clear();
		}

		public void AddEffect(PostEffect effect)
		{
			effectChain.Add(effect);
		}
	}
}
