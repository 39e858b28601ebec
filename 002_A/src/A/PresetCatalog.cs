/*
 * Keeps licensed products in a Hashtable keyed by each product's UN, and voice presets in a list
 * that is re-sorted by name after every add. Presets are matched by their Guid PresetID: adding
 * replaces an earlier entry with that id, and removing drops every entry with it. A preset's
 * ProductID links it to a product, and -1 marks a preset with no product.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace A
{
	public class PresetCatalog
	{
		private Hashtable _products;
		private List<ZalriDor.VoiceMorph.PresetItem> _presets;
		public const int NoProductId = -1;

		public PresetCatalog()
		{
			_products = new Hashtable();
			_presets = new List<ZalriDor.VoiceMorph.PresetItem>();
		}

		public void Clear()
		{
			_products.Clear();
			_presets.Clear();
		}

		/// <summary>
		/// Returns the live list, so items added through it skip the replace-and-sort step in
		/// AddPreset.
		/// </summary>
		public List<ZalriDor.VoiceMorph.PresetItem> Presets
		{
			get
			{
				return _presets;
			}
		}

		/// <summary>
		/// The name match here is exact and case-sensitive, unlike the sort order.
		/// </summary>
		public bool ContainsPresetName(string presetName)
		{
			bool found = false;
			foreach (ZalriDor.VoiceMorph.PresetItem preset in _presets)
			{
				if (preset.PresetName == presetName)
				{
					found = true;
					break;
				}
			}
			return found;
		}

		public bool ContainsProduct(int productId)
		{
			return _products.ContainsKey(productId);
		}

		public YJ GetProduct(int productId)
		{
			YJ product = null;
			if (_products.ContainsKey(productId))
			{
				product = (YJ)_products[productId];
			}
			return product;
		}

		public void AddProduct(YJ product)
		{
			// Hashtable.Add throws ArgumentException if a product with the same UN is already
			// present.
			_products.Add(product.UN, product);
		}

		public void AddPreset(ZalriDor.VoiceMorph.PresetItem newPreset)
		{
			foreach (ZalriDor.VoiceMorph.PresetItem preset in _presets)
			{
				if (preset.PresetID == newPreset.PresetID)
				{
					_presets.Remove(preset);
					// Breaking right after Remove is required, because continuing the foreach over
					// a changed list would throw InvalidOperationException.
					break;
				}
			}
			_presets.Add(newPreset);
			PresetNameComparer comparer = new PresetNameComparer();
			_presets.Sort(comparer);
		}

		public void RemovePreset(Guid presetId)
		{
			// Matches are gathered first and removed in a second loop for the same reason. Every
			// preset with the id is removed, not just the first.
			ArrayList list = new ArrayList();
			foreach (ZalriDor.VoiceMorph.PresetItem preset in _presets)
			{
				if (preset.PresetID == presetId)
				{
					int index = list.Add(preset);
				}
			}
			foreach (ZalriDor.VoiceMorph.PresetItem preset2 in list)
			{
				bool removed = _presets.Remove(preset2);
			}
		}

		public YJ GetProductForPreset(ZalriDor.VoiceMorph.PresetItem preset)
		{
			// The indexer returns null for a missing key, so an unowned preset gets null unless
			// some product is keyed -1.
			return _products[preset.ProductID] as YJ;
		}

		public ZalriDor.VoiceMorph.PresetItem FindUnownedPreset(Guid presetId)
		{
			foreach (ZalriDor.VoiceMorph.PresetItem preset in _presets)
			{
				if (preset.PresetID == presetId && -1 == preset.ProductID)
				{
					return preset;
				}
			}
			return null;
		}

		public ZalriDor.VoiceMorph.PresetItem FindPreset(Guid presetId)
		{
			foreach (ZalriDor.VoiceMorph.PresetItem preset in _presets)
			{
				if (preset.PresetID == presetId)
				{
					return preset;
				}
			}
			return null;
		}

		public class PresetNameComparer : IComparer<ZalriDor.VoiceMorph.PresetItem>
		{
			public int Compare(ZalriDor.VoiceMorph.PresetItem itemX, ZalriDor.VoiceMorph.PresetItem itemY)
			{
				// Orders by ecs() text, ignoring case under the current culture, so "alpha" sorts
				// before "Beta".
				CaseInsensitiveComparer caseInsensitiveComparer = new CaseInsensitiveComparer();
				return caseInsensitiveComparer.Compare(itemX.ecs(), itemY.ecs());
			}
		}
	}
}
