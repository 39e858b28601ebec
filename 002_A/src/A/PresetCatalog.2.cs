/*
 * Keeps an in-memory catalog of licensing products keyed by product ID and a list of presets kept
 * sorted by localized name. Products sit in a Hashtable and presets in a List, and the two are
 * linked through each preset's ProductID. A ProductID of -1 (NoProduct) marks a standalone preset
 * that belongs to no product. AddOrReplacePreset re-sorts after every insert, and Clear empties
 * both collections together.
 */
namespace A
{
	using System.Collections;
	using ZalriDor.VoiceMorph;

	public class PresetCatalog
	{
		/// <summary>
		/// Keyed by ProductID and holding LicensingProduct values, so reads need a cast.
		/// </summary>
		System.Collections.Hashtable _productsById;
		System.Collections.Generic.List<PresetItem> _presets;
		public const int NoProduct = -1;

		public PresetCatalog()
		{
			this._productsById = new System.Collections.Hashtable();
			this._presets = new System.Collections.Generic.List<PresetItem>();
		}

		public void Clear()
		{
			this._productsById.Clear();
			this._presets.Clear();
		}

		/// <summary>
		/// Returns the live list, so items added through it bypass the sort done in
		/// AddOrReplacePreset.
		/// </summary>
		public System.Collections.Generic.List<PresetItem> Presets
		{
			get { return this._presets; }
		}

		public bool ContainsPresetName(string presetName)
		{
			bool found = false;
			foreach (PresetItem item in this._presets)
			{
				// Exact, case-sensitive match on PresetName, whereas the sort order uses the
				// localized name case-insensitively.
				if (item.PresetName == presetName)
				{
					found = true;
					break;
				}
			}
			return found;
		}

		public bool ContainsProduct(int productId)
		{
			return this._productsById.ContainsKey(productId);
		}

		public LicensingProduct GetProduct(int productId)
		{
			LicensingProduct product = null;
			if (this._productsById.ContainsKey(productId))
			{
				product = (LicensingProduct)this._productsById[productId];
			}
			return product;
		}

		public void AddProduct(LicensingProduct product)
		{
			// Hashtable.Add throws ArgumentException when a product with the same ProductID is
			// already present.
			this._productsById.Add(product.ProductID, product);
		}

		public void AddOrReplacePreset(PresetItem preset)
		{
			// Removes at most the first preset with the same PresetID; the break also stops
			// enumeration before the changed list could throw InvalidOperationException.
			foreach (PresetItem _PresetItem in this._presets)
			{
				if (_PresetItem.PresetID == preset.PresetID)
				{
					this._presets.Remove(_PresetItem);
					break;
				}
			}
			this._presets.Add(preset);
			PresetCatalog.PresetNameComparer comparer;
			comparer = new PresetCatalog.PresetNameComparer();
			this._presets.Sort(comparer);
		}

		public void RemovePreset(System.Guid presetId)
		{
			// Matches are gathered first because removing from _presets inside its own foreach
			// would throw InvalidOperationException, and this removes every preset sharing the ID.
			ArrayList matches = new ArrayList();
			foreach (PresetItem _PresetItem in this._presets)
			{
				if (_PresetItem.PresetID == presetId)
				{
					matches.Add(_PresetItem);
				}
			}
			foreach (PresetItem _PresetItem in matches)
			{
				this._presets.Remove(_PresetItem);
			}
		}

		public LicensingProduct GetProductForPreset(PresetItem preset)
		{
			// The Hashtable indexer yields null for an unknown key, so a missing or standalone
			// product gives null rather than an exception.
			return this._productsById[preset.ProductID] as LicensingProduct;
		}

		public PresetItem FindStandalonePreset(System.Guid presetId)
		{
			foreach (PresetItem _PresetItem in this._presets)
			{
				if (_PresetItem.PresetID == presetId)
				{
					// Presets with the right ID but a product attached are skipped, and the search
					// goes on to later entries.
					if (-1 == _PresetItem.ProductID)
					{
						return _PresetItem;
					}
				}
			}
			return null;
		}

		public PresetItem FindPreset(System.Guid presetId)
		{
			foreach (PresetItem _PresetItem in this._presets)
			{
				if (_PresetItem.PresetID == presetId)
				{
					return _PresetItem;
				}
			}
			return null;
		}

		public class PresetNameComparer : System.Collections.Generic.IComparer<PresetItem>
		{
			public PresetNameComparer() {}

			public int Compare(PresetItem itemX, PresetItem itemY)
			{
				// Orders by GetLocalizedName case-insensitively, so "alpha" and "Alpha" compare
				// equal.
				return new System.Collections.CaseInsensitiveComparer().Compare(itemX.GetLocalizedName(), itemY.GetLocalizedName());
			}
		}
	}
}
